/*
 * A note object's piano note IDs and whether the player has played it yet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Caltevia.Games.MagicPiano
{
	public class Note : MonoBehaviour
	{
		public List<int> noteID = new List<int> ();
		public bool isClicked;
	}
}
