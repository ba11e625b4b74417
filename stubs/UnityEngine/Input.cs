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
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
	}
}
