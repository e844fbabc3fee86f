// Stand-in for the Unity engine: Input (keys and touches set by the host) and Screen
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId; this.position = position; this.deltaPosition = deltaPosition; this.phase = phase;
		}
		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];

		internal static void NextFrame() { keys = nextKeys; nextKeys = new HashSet<KeyCode>(); }
		internal static void EndFrame() { keys.Clear(); }
		internal static void Clear() { NextFrame(); EndFrame(); touches = new Touch[0]; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		// A phone: the host gives touches, and there is no mouse.
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is a fixed 960 by 640 here, whereas Unity reports the real window or device
		/// resolution.
		/// </summary>
		internal static int w = 960, h = 640;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
	}
}
