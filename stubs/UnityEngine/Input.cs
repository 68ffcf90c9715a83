// Stand-in for Unity 4's UnityEngine.Input (the engine can't be had here): the host sets the pointer,
// the buttons held and the touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static HashSet<string> s_Held = new HashSet<string>(), s_HeldLastFrame = new HashSet<string>();
		internal static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetButton(string buttonName) { return s_Held.Contains(buttonName); }

		// True in the frame the button goes down.
		public static bool GetButtonDown(string buttonName) { return s_Held.Contains(buttonName) && !s_HeldLastFrame.Contains(buttonName); }

		internal static void EndFrame() { s_HeldLastFrame = new HashSet<string>(s_Held); }

		internal static void Reset()
		{
			s_MousePosition = Vector3.zero;
			s_Held.Clear(); s_HeldLastFrame.Clear();
			s_Touches = new Touch[0];
		}
	}
}
