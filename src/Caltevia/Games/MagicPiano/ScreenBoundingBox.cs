/*
 * Publishes the last awakened instance statically, with edge markers and a camera for other code
 * to read.
 */
using UnityEngine;

namespace Caltevia.Games.MagicPiano
{
	public class ScreenBoundingBox : MonoBehaviour
	{
		public static ScreenBoundingBox Instance;
		public Transform Left;
		public Transform Right;
		public Transform Bottom;
		public Camera targetCamera;

		void Awake ()
		{
			Instance = this;
		}
	}
}
