// Stand-in for the engine's immediate-mode GUI, as a recorder: every draw of the Repaint pass is kept
// in GUI.draws (kind, rect on screen, text) for a run to read. GUILayout places rects in a simple
// flow so GetLastRect is real; Button and Toggle answer a mouse-up inside their rect in Event.current.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12,
		mouseDown = 0, mouseUp = 1, repaint = 7, layout = 8, used = 12,
	}

	public class Event
	{
		/// <summary>
		/// Here current is always an object, starting as Layout; in Unity it is null outside GUI
		/// calls.
		/// </summary>
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		public int button;
		/// Set on screen; read back inside the current group, as the engine does.
		public Vector2 screenMousePosition;
		public Vector2 mousePosition { get { return screenMousePosition - GUI.offset; } set { screenMousePosition = value + GUI.offset; } }
		public void Use() { type = EventType.Used; }
	}

	public struct GUIDraw
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture texture;
		public override string ToString() { return kind + " " + rect + " " + text; }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? string.Empty; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? string.Empty; this.image = image; }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public RectOffset margin = new RectOffset();
		public RectOffset padding = new RectOffset();
		public float fixedWidth, fixedHeight;
		public bool wordWrap;
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
		const float lineHeight = 20f;
		/// About seven pixels a character and one line height a line, plus padding.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? string.Empty).Split('\n');
			float w = fixedWidth > 0 ? fixedWidth : lines.Max(l => l.Length) * 7f + padding.horizontal;
			float h = fixedHeight > 0 ? fixedHeight : (content.text == null || content.text.Length == 0 ? 0 : lines.Length * lineHeight) + padding.vertical;
			if (content.image && fixedWidth <= 0) { w += content.image.width; h = Math.Max(h, content.image.height); }
			return new Vector2(w, h);
		}
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0) return fixedHeight;
			float usable = Math.Max(7f, width - padding.horizontal);
			int lines = (content.text ?? string.Empty).Split('\n').Sum(l => Math.Max(1, (int)Math.Ceiling(l.Length * 7f / usable)));
			return lines * lineHeight + padding.vertical;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { label, box, button }.Concat(customStyles))
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
		/// Styles by name; one the skin lacks is added plain.
		public GUIStyle GetStyle(string styleName)
		{
			// Unity's GetStyle instead logs a warning for a missing name and returns the skin's
			// error style, leaving customStyles as it was.
			GUIStyle s = FindStyle(styleName);
			if (s == null) { s = new GUIStyle { name = styleName }; customStyles = customStyles.Concat(new[] { s }).ToArray(); }
			return s;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// A plain field here; in Unity it reads and writes the system clipboard.
		/// </summary>
		public static string systemCopyBuffer = string.Empty;
	}

	public static class GUI
	{
		public static List<GUIDraw> draws = new List<GUIDraw>();
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static bool enabled = true;
		internal static Stack<Vector2> offsets = new Stack<Vector2>();
		internal static Vector2 offset { get { return offsets.Count > 0 ? offsets.Peek() : Vector2.zero; } }

		internal static void Reset() { draws.Clear(); skin = new GUISkin(); offsets.Clear(); GUIUtility.systemCopyBuffer = string.Empty; }
		internal static void BeginFrame() { draws.Clear(); }
		internal static void BeginCall() { offsets.Clear(); GUILayoutUtility.Begin(); }

		internal static void Record(string kind, Rect rect, string text, Texture texture)
		{
			if (Event.current.type != EventType.Repaint) return;
			draws.Add(new GUIDraw { kind = kind, rect = new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height), text = text ?? string.Empty, texture = texture });
		}
		/// <summary>
		/// Any left mouse-up inside counts here; in Unity a button also needs the press to have
		/// started on it.
		/// </summary>
		static bool Clicked(Rect rect)
		{
			Event e = Event.current;
			if (!enabled || e.type != EventType.MouseUp || e.button != 0 || !rect.Contains(e.mousePosition)) return false;
			e.Use();
			return true;
		}

		public static void Label(Rect rect, string text) { Record("Label", rect, text, null); }
		/// <summary>
		/// Here the style argument is ignored, as in Box and Button below; Unity draws the control
		/// with it.
		/// </summary>
		public static void Label(Rect rect, string text, GUIStyle style) { Record("Label", rect, text, null); }
		public static void Box(Rect rect, string text) { Record("Box", rect, text, null); }
		public static void Box(Rect rect, string text, GUIStyle style) { Record("Box", rect, text, null); }
		public static void DrawTexture(Rect rect, Texture image) { Record("Texture", rect, string.Empty, image); }
		public static bool Button(Rect rect, string text) { Record("Button", rect, text, null); return Clicked(rect); }
		public static bool Button(Rect rect, string text, GUIStyle style) { return Button(rect, text); }
		public static bool Toggle(Rect rect, bool value, string text)
		{
			Record("Toggle", rect, (value ? "[x] " : "[ ] ") + text, null);
			return Clicked(rect) ? !value : value;
		}
		public static bool Toggle(Rect rect, bool value, string text, GUIStyle style) { return Toggle(rect, value, text); }
		/// <summary>
		/// Typed keys change nothing here; Unity's field edits the text and returns the new value.
		/// </summary>
		public static string TextField(Rect rect, string text) { Record("TextField", rect, text, null); return text; }
		public static string TextField(Rect rect, string text, GUIStyle style) { return TextField(rect, text); }

		/// <summary>
		/// Nothing is clipped here; Unity clips drawing and clicks to the group's rect.
		/// </summary>
		public static void BeginGroup(Rect rect, string text, GUIStyle style)
		{
			if (text.Length > 0 || style.name != "none") Record("Box", rect, text, null);
			offsets.Push(offset + new Vector2(rect.x, rect.y));
			GUILayoutUtility.Push();
		}
		public static void EndGroup() { GUILayoutUtility.Pop(); offsets.Pop(); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, GUIStyle.none, GUIStyle.none); }
		/// The scroll position is clamped to the content that does not fit.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			offsets.Push(offset + new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			GUILayoutUtility.Push();
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }
	}

	public static class GUILayoutUtility
	{
		class Group { public bool horizontal; public Vector2 origin, cursor, size; public GUIStyle style; }
		static Stack<Stack<Group>> roots = new Stack<Stack<Group>>();
		static Rect last;

		internal static void Begin() { roots.Clear(); Push(); }
		internal static void Push() { Stack<Group> s = new Stack<Group>(); s.Push(new Group()); roots.Push(s); }
		internal static void Pop() { if (roots.Count > 1) roots.Pop(); }
		static Group Current { get { return roots.Peek().Peek(); } }

		internal static Rect Place(float width, float height, GUIStyle style)
		{
			Group g = Current;
			RectOffset m = style != null ? style.margin : new RectOffset();
			Rect r = new Rect(g.cursor.x + m.left, g.cursor.y + m.top, width, height);
			if (g.horizontal) { g.cursor.x += width + m.horizontal; g.size.y = Math.Max(g.size.y, height + m.vertical); g.size.x = g.cursor.x - g.origin.x; }
			else { g.cursor.y += height + m.vertical; g.size.x = Math.Max(g.size.x, width + m.horizontal); g.size.y = g.cursor.y - g.origin.y; }
			last = r;
			return r;
		}
		internal static void BeginGroup(bool horizontal, GUIStyle style)
		{
			Group parent = Current;
			RectOffset m = style != null ? style.margin : new RectOffset();
			RectOffset p = style != null ? style.padding : new RectOffset();
			Vector2 start = parent.cursor + new Vector2(m.left + p.left, m.top + p.top);
			roots.Peek().Push(new Group { horizontal = horizontal, origin = start, cursor = start, style = style });
		}
		internal static Rect EndGroup()
		{
			Group g = roots.Peek().Pop();
			RectOffset p = g.style != null ? g.style.padding : new RectOffset();
			return Place(g.size.x + p.horizontal, g.size.y + p.vertical, g.style);
		}
		public static Rect GetLastRect() { return last; }
	}

	public static class GUILayout
	{
		static void Draw(string kind, string text, GUIStyle style)
		{
			Vector2 size = style.CalcSize(new GUIContent(text));
			GUI.Record(kind, GUILayoutUtility.Place(size.x, size.y, style), text, null);
		}
		public static void Label(string text, GUIStyle style) { Draw("Label", text, style); }
		public static void Box(string text, GUIStyle style) { Draw("Box", text, style); }
		/// <summary>
		/// Takes no room here; in Unity it grows to fill the space its group leaves.
		/// </summary>
		public static void FlexibleSpace() { GUILayoutUtility.Place(0, 0, null); }
		/// <summary>
		/// The text and the style's background are not drawn here; Unity draws them behind the
		/// group.
		/// </summary>
		public static void BeginHorizontal(string text, GUIStyle style) { GUILayoutUtility.BeginGroup(true, style); }
		public static void EndHorizontal() { GUILayoutUtility.EndGroup(); }
		public static void BeginVertical(string text, GUIStyle style) { GUILayoutUtility.BeginGroup(false, style); }
		public static void EndVertical() { GUILayoutUtility.EndGroup(); }
	}
}
