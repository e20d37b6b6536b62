// Stand-in for UnityEngine's Input, fed by the host: one touch (also mouse button 0 and mousePosition) and keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool s_bHostDown;
		static Vector2 s_vHostGui;
		static bool s_bDown;
		static bool s_bHasTouch;
		static Touch s_Touch;
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		internal static Vector2 s_vBeganGui, s_vEndedGui;
		internal static bool s_bEndedThisFrame;

		internal static void HostTouch(bool p_bDown, float x, float y)
		{
			s_bHostDown = p_bDown;
			if (p_bDown) s_vHostGui = new Vector2(x, y);
		}

		static Vector2 Screen(Vector2 p_Gui) { return new Vector2(p_Gui.x, UnityEngine.Screen.height - p_Gui.y); }

		internal static void NewFrame()
		{
			if (s_bHostDown && !s_bDown)
			{
				s_Touch = new Touch { position = Screen(s_vHostGui), phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.deltaTime };
				s_vBeganGui = s_vHostGui;
				s_bDown = s_bHasTouch = true;
			}
			else if (s_bHostDown)
			{
				Vector2 p = Screen(s_vHostGui);
				s_Touch.deltaPosition = p - s_Touch.position;
				s_Touch.position = p;
				s_Touch.deltaTime = Host.FrameTime;
				s_Touch.phase = s_Touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
			}
			else if (s_bDown)
			{
				s_Touch.phase = TouchPhase.Ended;
				s_Touch.deltaPosition = Vector2.zero;
				s_vEndedGui = new Vector2(s_Touch.position.x, UnityEngine.Screen.height - s_Touch.position.y);
				s_bDown = false;
				s_bEndedThisFrame = true;
			}
			else s_bHasTouch = false;
		}

		internal static void EndFrame()
		{
			s_Keys.Clear();
			s_bEndedThisFrame = false;
		}

		public static int touchCount { get { return s_bHasTouch ? 1 : 0; } }
		public static Touch[] touches { get { return s_bHasTouch ? new[] { s_Touch } : new Touch[0]; } }
		/// <summary>
		/// The index is ignored and the one tracked touch comes back even when touchCount is 0;
		/// Unity throws for an index outside the current touches.
		/// </summary>
		public static Touch GetTouch(int index) { return s_Touch; }
		public static Vector3 mousePosition { get { return s_Touch.position; } }
		/// <summary>
		/// Only button 0 can read true, and it mirrors the host touch.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_bDown; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
	}
}
