// Plain stand-in for the Unity engine (not Unity's code): immediate-mode GUI that records each control drawn in a frame (GUI, GUISkin, GUIStyle).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>One control drawn in a frame, as the host reads it.</summary>
	public class DrawnControl
	{
		public string Kind;      // Label, Button, Box, Window, Toggle, Slider, TextField, TextArea, Texture
		public string Text;
		public Rect Rect;        // screen rect in GUI coordinates: y down from the top
		public string Style;     // style name, null when none was given
		public Texture Texture;
		public object Value;     // Button: clicked; Toggle/Slider/TextField/TextArea: the new value; Texture: the ScaleMode

		public override string ToString() { return Kind + " \"" + Text + "\" " + Rect; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			alignment = other.alignment;
			fontSize = other.fontSize;
		}

		/// <summary>A style name where a style is expected means GUI.skin's style of that name.</summary>
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }

		public override string ToString() { return name; }
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.Ordinal);

		public GUISkin() { }

		/// <summary>The style of that name, made on first use.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			string key = styleName ?? "";
			GUIStyle s;
			if (!styles.TryGetValue(key, out s))
			{
				s = new GUIStyle();
				s.name = key;
				styles[key] = s;
			}
			return s;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin current;
		static GUISkin defaultSkin;
		static List<DrawnControl> drawn = new List<DrawnControl>();
		static Vector2 offset;             // origin of the window whose function is running
		static int windowId = -1;          // id of that window
		static bool inWindow;              // a window function is running
		static Rect windowRect;            // its rect, moved by DragWindow; the next Window call returns the move
		static Rect? focus;                // screen rect of the text field with keyboard focus
		static int? dragId;                // window being dragged while mouse 0 is held
		static (string, Rect)? hot;        // kind and rect of the button or toggle that took the mouse-down, until the mouse-up
		static List<Action> windows = new List<Action>();                 // window functions to run after this OnGUI
		static Dictionary<int, Vector2> dragged = new Dictionary<int, Vector2>();  // a window's drag, for its next Window call

		/// <summary>The skin in use; a default skin when none is set.</summary>
		public static GUISkin skin
		{
			get
			{
				if (current != null) return current;
				if ((object)defaultSkin == null) { defaultSkin = new GUISkin(); defaultSkin.name = "Default Skin"; }
				return defaultSkin;
			}
			set { current = value; }
		}

		/// <summary>The controls drawn in the last frame (host read).</summary>
		public static IList<DrawnControl> Drawn { get { return drawn.AsReadOnly(); } }

		// ---- controls ----

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }

		public static bool Button(Rect position, string text) { return Button(position, text, (GUIStyle)null); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			DrawnControl c = Record("Button", position, text, style);
			bool clicked = Clicked(c);
			c.Value = clicked;
			return clicked;
		}

		public static void Box(Rect position, string text) { Record("Box", position, text, null); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			DrawnControl c = Record("Toggle", position, text, null);
			if (Clicked(c)) value = !value;
			c.Value = value;
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			DrawnControl c = Record("Slider", position, null, null);
			Vector2 p = MousePoint();
			if (Input.GetMouseButton(0) && c.Rect.Contains(p) && c.Rect.width > 0f)
			{
				float v = leftValue + (p.x - c.Rect.xMin) / c.Rect.width * (rightValue - leftValue);
				value = Mathf.Clamp(v, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
			}
			c.Value = value;
			return value;
		}

		public static string TextField(Rect position, string text) { return EditText("TextField", position, text, -1); }
		public static string TextField(Rect position, string text, int maxLength) { return EditText("TextField", position, text, maxLength); }
		public static string TextArea(Rect position, string text) { return EditText("TextArea", position, text, -1); }

		static string EditText(string kind, Rect position, string text, int maxLength)
		{
			DrawnControl c = Record(kind, position, null, null);
			text = text ?? "";
			if (Pressed(c.Rect)) focus = c.Rect;
			if (focus.HasValue && focus.Value == c.Rect)
			{
				foreach (char ch in Input.inputString)
				{
					if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
					else if (maxLength < 0 || text.Length < maxLength) text += ch;
				}
			}
			if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			c.Text = text;
			c.Value = text;
			return text;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawnControl c = Record("Texture", position, null, null);
			c.Texture = image;
			c.Value = scaleMode;
		}

		// ---- windows ----

		/// <summary>Records the window and returns its rect as it stands (moved by a drag); its function runs after
		/// the OnGUI that called Window returns, with rects relative to the window.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Vector2 drag;
			if (dragged.TryGetValue(id, out drag)) {
				dragged.Remove(id);
				clientRect.x += drag.x;
				clientRect.y += drag.y;
			}
			Record("Window", clientRect, text, null);
			Vector2 origin = new Vector2(offset.x + clientRect.x, offset.y + clientRect.y);
			GUISkin windowSkin = current;
			windows.Add(() => {
				offset = origin; windowId = id; windowRect = clientRect; inWindow = true; current = windowSkin;
				if (func != null) func(id);
				if (windowRect.x != clientRect.x || windowRect.y != clientRect.y)
					dragged[id] = new Vector2(windowRect.x - clientRect.x, windowRect.y - clientRect.y);
			});
			return clientRect;
		}

		/// <summary>Inside a window function: a press in dragArea (relative to the window) drags the window while held.</summary>
		public static void DragWindow(Rect position)
		{
			if (!inWindow) return;
			Rect area = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			if (Input.GetMouseButtonDown(0))
			{
				if (area.Contains(MousePoint())) dragId = windowId;
			}
			else if (Input.GetMouseButton(0) && dragId == windowId)
			{
				Vector3 now = Input.mousePosition, before = Input.previousMousePosition;
				windowRect.x += now.x - before.x;
				windowRect.y -= now.y - before.y;
			}
		}

		// ---- helpers and engine hooks ----

		static Vector2 MousePoint()
		{
			Vector3 m = Input.mousePosition;
			return new Vector2(m.x, Screen.height - m.y);
		}

		static bool Pressed(Rect screenRect) { return Input.GetMouseButtonDown(0) && screenRect.Contains(MousePoint()); }

		/// <summary>The first button or toggle under the mouse-down takes it; it is clicked by a mouse-up inside it.</summary>
		static bool Clicked(DrawnControl c)
		{
			var id = (c.Kind, c.Rect);
			if (hot == null && Pressed(c.Rect)) hot = id;
			if (hot != id || !Input.GetMouseButtonUp(0)) return false;
			hot = null;
			return c.Rect.Contains(MousePoint());
		}

		static DrawnControl Record(string kind, Rect position, string text, GUIStyle style)
		{
			DrawnControl c = new DrawnControl();
			c.Kind = kind;
			c.Text = text;
			c.Rect = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			c.Style = style == null ? null : style.name;
			drawn.Add(c);
			return c;
		}

		/// <summary>Called by the engine before the frame's OnGUI calls.</summary>
		internal static void BeginFrame()
		{
			drawn = new List<DrawnControl>();
			offset = Vector2.zero; windowId = -1; windowRect = new Rect(); inWindow = false;
			current = null;                                     // each frame's OnGUI starts with the default skin
			if (Input.GetMouseButtonDown(0)) focus = null;       // a field hit this frame takes it back
			if (!Input.GetMouseButton(0)) dragId = null;
			if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)) hot = null;
		}

		/// <summary>Called by the engine after each OnGUI: runs the windows it drew, then restores its state.</summary>
		internal static void EndOnGUI()
		{
			GUISkin skinAfter = current;
			List<Action> pending = windows;
			windows = new List<Action>();
			foreach (Action window in pending) {
				try {
					window();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
			offset = Vector2.zero; windowId = -1; windowRect = new Rect(); inWindow = false; current = skinAfter;
		}

		internal static void ResetAll()
		{
			drawn = new List<DrawnControl>();
			offset = Vector2.zero; windowId = -1; windowRect = new Rect(); inWindow = false;
			current = null; defaultSkin = null;
			focus = null; dragId = null; hot = null;
			windows = new List<Action>(); dragged.Clear();
		}
	}
}
