// Stand-in for the Unity engine's Input and KeyCode (not the real engine), written from what the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keys and axes as the host sets them through Engine.KeyDown/KeyUp/SetAxis.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> downNext = new HashSet<KeyCode>();
		static HashSet<KeyCode> downNow = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>True during the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return downNow.Contains(key);
		}

		/// <summary>True while the key is held.</summary>
		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key) || downNow.Contains(key);
		}

		/// <summary>The value the host set; 0 otherwise.</summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		internal static void Press(KeyCode key)
		{
			downNext.Add(key);
			held.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			held.Remove(key);
		}

		/// <summary>At a frame's start: the keys pressed since the last frame are "down" in this one.</summary>
		internal static void Roll()
		{
			downNow = downNext;
			downNext = new HashSet<KeyCode>();
		}

		internal static void Clear()
		{
			held.Clear();
			downNext.Clear();
			downNow.Clear();
			axes.Clear();
		}
	}

	/// <summary>The engine's key codes (values as in Unity).</summary>
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		C = 99,
		F = 102,
		R = 114,
		T = 116,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319,
		JoystickButton0 = 330,
	}
}
