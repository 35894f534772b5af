// Stands in for the Unity engine's Input (touches, keys, mouse) fed by the host one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		// Host entries: what they add is reported during the next frame only.
		public static void AddTouch(Vector2 screenPos)
		{
			touchList.Add(new Touch { position = screenPos, phase = TouchPhase.Began });
			mousePosition = screenPos;
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void EndFrame() { touchList.Clear(); keys.Clear(); }
		internal static void ResetState() { EndFrame(); mousePosition = Vector3.zero; }
	}
}
