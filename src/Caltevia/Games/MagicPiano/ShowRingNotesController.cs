/*
 * A component type that declares no members of its own.
 */
using UnityEngine;

namespace Caltevia.Games.MagicPiano
{
	public class ShowRingNotesController : MonoBehaviour
	{
	}
}
