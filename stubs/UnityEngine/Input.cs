// Stand-in for UnityEngine.Input (keys, touches, mouse following the first touch, gyroscope) with
// the host's Simulate* calls; KeyCode, Touch, TouchPhase, Gyroscope.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		static Touch[] currentTouches = new Touch[0];
		static readonly Gyroscope gyroscope = new Gyroscope();

		public static void SimulateKeyDown(KeyCode key) { pendingDown.Add(key); }
		public static void SimulateTouches(Touch[] touches) { currentTouches = touches ?? new Touch[0]; }

		// Keys simulated between frames count for the next frame only.
		internal static void BeginFrame()
		{
			downThisFrame.Clear();
			downThisFrame.UnionWith(pendingDown);
			pendingDown.Clear();
		}
		internal static void EndFrame() { downThisFrame.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return downThisFrame.Contains(key); }
		/// <summary>
		/// GetKey is true only in the frame a key was simulated, the same as GetKeyDown, unlike
		/// Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return downThisFrame.Contains(key); }

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }

		public static Vector3 mousePosition { get { return currentTouches.Length > 0 ? (Vector3)currentTouches[0].position : Vector3.zero; } }
		public static bool GetMouseButton(int button)
		{
			return button == 0 && currentTouches.Length > 0 && currentTouches[0].phase != TouchPhase.Ended && currentTouches[0].phase != TouchPhase.Canceled;
		}
		public static bool GetMouseButtonDown(int button) { return button == 0 && currentTouches.Length > 0 && currentTouches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && currentTouches.Length > 0 && currentTouches[0].phase == TouchPhase.Ended; }

		public static Gyroscope gyro { get { return gyroscope; } }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 gravity { get; set; } = new Vector3(0f, 0f, -1f);
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}
}
