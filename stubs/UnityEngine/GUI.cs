// A plain stand-in for the Unity engine: headless immediate-mode GUI. Every control records what it drew
// this frame (kind, absolute screen rect, text, tooltip, value); a mouse press the host gives is seen by the
// control that drew under that point in the last frame (a Button returns true, a Toggle flips, a
// SelectionGrid picks the cell, a slider takes the value under the mouse while the button is held).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum EventType { mouseDown = 0, mouseUp = 1, mouseMove = 2, mouseDrag = 3, keyDown = 4, keyUp = 5, scrollWheel = 6, repaint = 7, layout = 8 }

	public class GUIContent
	{
		public string text = "";
		public string tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip ?? ""; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; normal = other.normal; alignment = other.alignment; }
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
		/// <summary>A plain size: 7 pixels a character, 16 a line.</summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2((content.text ?? "").Length * 7f, 16f); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	/// <summary>One control as drawn in a frame.</summary>
	public class DrawnControl
	{
		public string kind, text, tooltip, value;
		public Rect rect;
		public bool inWindow;
		public int columns, count;	// a SelectionGrid's cells
		public bool Clickable { get { return kind == "Button" || kind == "Toggle" || kind == "SelectionGrid" || kind == "HorizontalSlider" || kind == "VerticalSlider"; } }
		public override string ToString()
		{
			return (kind + " (" + rect.x + "," + rect.y + "," + rect.width + "," + rect.height + ")"
				+ (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + (string.IsNullOrEmpty(tooltip) ? "" : " [" + tooltip + "]")
				+ (value == null ? "" : " = " + value)).Replace("\n", "\\n");
		}
	}

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.repaint;
		public Vector2 mousePosition;
		public int button;
		/// <summary>
		/// Use does nothing in this stub; in Unity it sets the event's type to Used, so controls
		/// later in the same pass ignore it.
		/// </summary>
		public void Use() { }
	}

	public static class GUIUtility
	{
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint - GUI.Offset; }
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x + GUI.Offset.x, pivotPoint.y + GUI.Offset.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static bool changed, enabled = true;
		public static int depth;
		public static string tooltip = "";
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>What the controls drew in the frame being drawn, and in the last whole frame.</summary>
		public static List<DrawnControl> drawn = new List<DrawnControl>(), lastFrame = new List<DrawnControl>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static int windowDepth;
		static DrawnControl target;		// the control under the mouse when the button went down
		internal static Vector2 Offset { get { return offsets.Count == 0 ? Vector2.zero : offsets.Peek(); } }

		internal static void Reset() { drawn.Clear(); lastFrame.Clear(); offsets.Clear(); target = null; skin = new GUISkin(); color = Color.white; tooltip = ""; matrix = Matrix4x4.identity; changed = false; windowDepth = 0; }
		internal static void BeginFrame()
		{
			drawn = new List<DrawnControl>();
			tooltip = "";
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) target = ControlAt(Event.current.mousePosition);
			if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButtonUp(0) && !Input.GetMouseButtonUp(1)) target = null;
		}
		internal static void BeginCall() { offsets.Clear(); windowDepth = 0; changed = false; matrix = Matrix4x4.identity; }
		internal static void EndFrame() { lastFrame = drawn; if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1)) target = null; }

		/// <summary>The clickable control drawn last frame under a GUI point (controls in windows lie on top).</summary>
		public static DrawnControl ControlAt(Vector2 p)
		{
			DrawnControl best = null;
			foreach (DrawnControl c in lastFrame)
				if (c.Clickable && c.rect.Contains(p) && (best == null || c.inWindow || !best.inWindow)) best = c;
			return best;
		}

		static DrawnControl Record(string kind, Rect r, GUIContent content, string value)
		{
			Vector2 o = Offset;
			DrawnControl c = new DrawnControl { kind = kind, rect = new Rect(r.x + o.x, r.y + o.y, r.width, r.height), text = content == null ? "" : content.text, tooltip = content == null ? "" : content.tooltip, value = value, inWindow = windowDepth > 0 };
			drawn.Add(c);
			if (content != null && !string.IsNullOrEmpty(content.tooltip) && c.rect.Contains(Event.current.mousePosition)) tooltip = content.tooltip;
			return c;
		}
		static bool Hit(DrawnControl c)
		{
			return target != null && enabled && target.kind == c.kind && target.rect.x == c.rect.x && target.rect.y == c.rect.y && target.rect.width == c.rect.width && target.rect.height == c.rect.height;
		}
		/// <summary>
		/// A control fires on the frame the mouse button goes down. In Unity, Button and Toggle act
		/// only when the mouse is released over the control that was pressed.
		/// </summary>
		static bool Pressed(DrawnControl c) { bool hit = Hit(c) && Input.GetMouseButtonDown(Event.current.button); if (hit) target = null; return hit; }
		static GUIContent Content(string text) { return new GUIContent(text); }
		static GUIContent Content(Texture image) { return new GUIContent(image); }

		public static void Label(Rect r, string text) { Record("Label", r, Content(text), null); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, Content(text), null); }
		public static void Label(Rect r, GUIContent content) { Record("Label", r, content, null); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Record("Label", r, content, null); }
		public static void Label(Rect r, Texture image) { Record("Label", r, Content(image), null); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Record("Label", r, Content(image), null); }

		public static void Box(Rect r, string text) { Record("Box", r, Content(text), null); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, Content(text), null); }
		public static void Box(Rect r, GUIContent content) { Record("Box", r, content, null); }
		public static void Box(Rect r, GUIContent content, GUIStyle style) { Record("Box", r, content, null); }
		public static void Box(Rect r, Texture image) { Record("Box", r, Content(image), null); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Record("Box", r, Content(image), null); }

		public static void DrawTexture(Rect r, Texture image) { Record("Texture", r, new GUIContent(image == null ? "" : image.name), null); }

		public static bool Button(Rect r, string text) { return Button(r, Content(text), null); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, Content(text), style); }
		public static bool Button(Rect r, Texture image) { return Button(r, Content(image), null); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, Content(image), style); }
		public static bool Button(Rect r, GUIContent content) { return Button(r, content, null); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style)
		{
			bool pressed = Pressed(Record("Button", r, content, null));
			if (pressed) changed = true;
			return pressed;
		}

		public static bool Toggle(Rect r, bool value, string text) { return Toggle(r, value, Content(text), null); }
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return Toggle(r, value, Content(text), style); }
		public static bool Toggle(Rect r, bool value, Texture image) { return Toggle(r, value, Content(image), null); }
		public static bool Toggle(Rect r, bool value, Texture image, GUIStyle style) { return Toggle(r, value, Content(image), style); }
		public static bool Toggle(Rect r, bool value, GUIContent content) { return Toggle(r, value, content, null); }
		public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style)
		{
			DrawnControl c = Record("Toggle", r, content, value ? "on" : "off");
			if (Pressed(c)) { value = !value; changed = true; c.value = value ? "on" : "off"; }
			return value;
		}

		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount) { return SelectionGrid(r, selected, Array.ConvertAll(texts, Content), xCount, null); }
		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount, GUIStyle style) { return SelectionGrid(r, selected, Array.ConvertAll(texts, Content), xCount, style); }
		public static int SelectionGrid(Rect r, int selected, Texture[] images, int xCount) { return SelectionGrid(r, selected, Array.ConvertAll(images, Content), xCount, null); }
		public static int SelectionGrid(Rect r, int selected, Texture[] images, int xCount, GUIStyle style) { return SelectionGrid(r, selected, Array.ConvertAll(images, Content), xCount, style); }
		public static int SelectionGrid(Rect r, int selected, GUIContent[] contents, int xCount) { return SelectionGrid(r, selected, contents, xCount, null); }
		public static int SelectionGrid(Rect r, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			string text = string.Join(" | ", Array.ConvertAll(contents, c => c.text));
			DrawnControl d = Record("SelectionGrid", r, new GUIContent(text), selected.ToString());
			d.columns = xCount; d.count = contents.Length;
			if (contents.Length > 0 && Pressed(d))
			{
				int rows = (contents.Length + xCount - 1) / xCount;
				Vector2 p = Event.current.mousePosition;
				int col = Mathf.Clamp((int)((p.x - d.rect.x) / (d.rect.width / xCount)), 0, xCount - 1);
				int row = Mathf.Clamp((int)((p.y - d.rect.y) / (d.rect.height / rows)), 0, rows - 1);
				int cell = Mathf.Min(row * xCount + col, contents.Length - 1);
				if (cell != selected) changed = true;
				selected = cell;
				d.value = selected.ToString();
			}
			return selected;
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right) { return Slider("HorizontalSlider", r, value, left, right); }
		public static float HorizontalSlider(Rect r, float value, float left, float right, GUIStyle slider, GUIStyle thumb) { return Slider("HorizontalSlider", r, value, left, right); }
		public static float VerticalSlider(Rect r, float value, float top, float bottom) { return Slider("VerticalSlider", r, value, top, bottom); }
		public static float VerticalSlider(Rect r, float value, float top, float bottom, GUIStyle slider, GUIStyle thumb) { return Slider("VerticalSlider", r, value, top, bottom); }
		/// <summary>While the mouse button that went down on it is held, the slider takes the value under the mouse.</summary>
		static float Slider(string kind, Rect r, float value, float start, float end)
		{
			DrawnControl d = Record(kind, r, null, value.ToString("0.###"));
			bool horizontal = kind == "HorizontalSlider";
			float length = horizontal ? d.rect.width : d.rect.height;
			if (Hit(d) && length > 0f)
			{
				float t = Mathf.Clamp01(((horizontal ? Event.current.mousePosition.x - d.rect.x : Event.current.mousePosition.y - d.rect.y)) / length);
				float v = start + t * (end - start);
				if (v != value) changed = true;
				value = v;
				d.value = value.ToString("0.###");
			}
			return value;
		}

		public static Rect Window(int id, Rect r, WindowFunction func, string text) { return Window(id, r, func, Content(text), null); }
		public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style) { return Window(id, r, func, Content(text), style); }
		/// <summary>
		/// The window function runs at once, inside this call, and the given rect comes back
		/// unchanged. In Unity, window functions run after the other controls, and the returned
		/// rect follows any drag.
		/// </summary>
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content, GUIStyle style)
		{
			Stack<Vector2> saved = new Stack<Vector2>(offsets);
			offsets.Clear();
			Record("Window", r, content, null);
			offsets.Push(new Vector2(r.x, r.y));
			windowDepth++;
			func(id);
			windowDepth--;
			offsets.Clear();
			foreach (Vector2 o in saved) offsets.Push(o);
			return r;
		}
		/// <summary>
		/// DragWindow does nothing in this stub, so windows never move; in Unity it lets the user
		/// drag the window by its whole area, or by the given rect.
		/// </summary>
		public static void DragWindow() { }
		public static void DragWindow(Rect r) { }

		public static void BeginGroup(Rect r) { offsets.Push(Offset + new Vector2(r.x, r.y)); }
		public static void BeginGroup(Rect r, Texture image) { Record("Texture", r, Content(image == null ? "" : image.name), null); BeginGroup(r); }
		public static void BeginGroup(Rect r, GUIStyle style) { BeginGroup(r); }
		public static void EndGroup() { if (offsets.Count > 0) offsets.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return BeginScrollView(position, scroll, view, false, false, null, null); }
		/// <summary>
		/// Only the content offset is pushed: nothing is clipped, no scrollbars are drawn, and the
		/// scroll position comes back as given. Unity returns the position after the user scrolls
		/// with the bars or wheel.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view, bool alwaysH, bool alwaysV, GUIStyle h, GUIStyle v)
		{
			offsets.Push(Offset + new Vector2(position.x - scroll.x + view.x, position.y - scroll.y + view.y));
			return scroll;
		}
		public static void EndScrollView() { EndGroup(); }
	}
}
