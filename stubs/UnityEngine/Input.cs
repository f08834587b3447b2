// Stand-in for the Unity engine: frame time, the screen and the input the host hands over each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The frame's time times timeScale.
		/// </summary>
		public static float deltaTime { get; internal set; }

		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended
	}

	public enum KeyCode
	{
		None, Space, Return, Escape,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>
	/// Holds what the host set for the current frame only.
	/// </summary>
	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		internal static void Set(IEnumerable<KeyCode> keysDown, Touch[] touchList)
		{
			keys = new HashSet<KeyCode>(keysDown);
			current = touchList;
		}

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		public static bool anyKeyDown => keys.Count > 0;

		public static int touchCount => current.Length;

		public static Touch[] touches => (Touch[])current.Clone();

		public static Touch GetTouch(int index) => current[index];
	}
}
