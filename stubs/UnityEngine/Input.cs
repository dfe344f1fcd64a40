// Plain stand-in for the Unity engine (not Unity's code): Input (keyboard, mouse, buttons and axes set by the host) and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	/// <summary>The input device. The host sets what is held; Down/Up compare with the end of the previous frame.</summary>
	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string>(StringComparer.Ordinal);
		static readonly HashSet<string> prevButtons = new HashSet<string>(StringComparer.Ordinal);
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.Ordinal);
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
		static readonly HashSet<int> mouse = new HashSet<int>();
		static readonly HashSet<int> prevMouse = new HashSet<int>();
		static Vector3 mousePos;
		static Vector3 prevMousePos;
		static string typed = "";

		// ---- script-facing ----

		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !prevButtons.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !buttons.Contains(buttonName) && prevButtons.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key) && !prevKeys.Contains(key);
		}

		public static bool GetMouseButton(int button) { return mouse.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return mouse.Contains(button) && !prevMouse.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !mouse.Contains(button) && prevMouse.Contains(button); }

		/// <summary>Mouse position in pixels, y up from the bottom of the screen.</summary>
		public static Vector3 mousePosition { get { return mousePos; } }

		/// <summary>True in a frame where any key, button or mouse button went down.</summary>
		public static bool anyKeyDown
		{
			get
			{
				foreach (string b in buttons) if (!prevButtons.Contains(b)) return true;
				foreach (KeyCode k in keys) if (!prevKeys.Contains(k)) return true;
				foreach (int m in mouse) if (!prevMouse.Contains(m)) return true;
				return false;
			}
		}

		/// <summary>Text typed this frame; '\b' is a backspace.</summary>
		public static string inputString { get { return typed; } }

		// ---- host calls ----

		public static void SetButton(string name, bool held)
		{
			if (held) buttons.Add(name); else buttons.Remove(name);
		}

		/// <summary>Sets an axis value; the button of the same name is held while the value is not 0.</summary>
		public static void SetAxis(string name, float value)
		{
			if (value != 0f) axes[name] = value; else axes.Remove(name);
			SetButton(name, value != 0f);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) keys.Add(key); else keys.Remove(key);
		}

		public static void SetMouseButton(int button, bool held)
		{
			if (held) mouse.Add(button); else mouse.Remove(button);
		}

		public static void SetMousePosition(Vector3 position) { mousePos = position; }

		/// <summary>Sets the text of the next frame's inputString ("\b" is backspace).</summary>
		public static void Type(string text) { typed = text ?? ""; }

		// ---- engine hooks ----

		/// <summary>Mouse position at the end of the previous frame (for dragging windows).</summary>
		internal static Vector3 previousMousePosition { get { return prevMousePos; } }

		internal static void EndFrame()
		{
			prevButtons.Clear(); prevButtons.UnionWith(buttons);
			prevKeys.Clear(); prevKeys.UnionWith(keys);
			prevMouse.Clear(); prevMouse.UnionWith(mouse);
			prevMousePos = mousePos;
			typed = "";
		}

		internal static void ResetAll()
		{
			buttons.Clear(); prevButtons.Clear(); axes.Clear();
			keys.Clear(); prevKeys.Clear();
			mouse.Clear(); prevMouse.Clear();
			mousePos = Vector3.zero; prevMousePos = Vector3.zero;
			typed = "";
		}
	}
}
