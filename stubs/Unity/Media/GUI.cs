// Stand-in for Unity's immediate-mode GUI: GUI, GUIStyle, GUISkin, GUIContent, GUIUtility, Event, EventType (Unity engine,
// absent here). Nothing is drawn: each label, button and box of the frame is recorded with its text and screen rect
// (the start's `screen` command prints them), and GUI.Button is true when a click of this frame falls in its rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public class Event
	{
		public static Event current;

		public EventType type;
		public Vector2 mousePosition;
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUIStyle
	{
		public string name = "";

		public static GUIStyle none { get { return new GUIStyle(); } }

		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { label, button, box })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			return Array.Find(customStyles, s => string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s != null)
				return s;
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return GUIStyle.none;
		}
	}

	public static class GUI
	{
		internal struct Shown
		{
			public string kind;
			public string text;
			public string style;
			public Rect rect;
		}

		// What this frame's OnGUI calls showed, in screen pixels with y down from the top.
		internal static readonly List<Shown> shown = new List<Shown>();

		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static readonly GUISkin defaultSkin = new GUISkin { name = "GameSkin" };
		static GUISkin s_Skin;
		static bool clickUsed;

		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool enabled = true;

		public static GUISkin skin { get { return s_Skin ?? defaultSkin; } set { s_Skin = value; } }

		internal static Vector2 offset { get { return groups.Count > 0 ? groups.Peek() : Vector2.zero; } }

		static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		internal static void BeginFrame()
		{
			shown.Clear();
			groups.Clear();
			s_Skin = null;
			color = Color.white;
			matrix = Matrix4x4.identity;
			enabled = true;
			clickUsed = false;
			Event.current = new Event { type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : EventType.Repaint, mousePosition = Mouse };
		}

		static Rect ToScreen(Rect r)
		{
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector2 c in new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax) })
			{
				Vector3 p = matrix.MultiplyPoint3x4(c + offset);
				x0 = Mathf.Min(x0, p.x);
				y0 = Mathf.Min(y0, p.y);
				x1 = Mathf.Max(x1, p.x);
				y1 = Mathf.Max(y1, p.y);
			}
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		static Rect Show(string kind, Rect position, GUIContent content, GUIStyle style)
		{
			Rect r = ToScreen(position);
			shown.Add(new Shown { kind = kind, text = content.text ?? "", style = style.name, rect = r });
			return r;
		}

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Show("Label", position, content, style); }

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Show("Box", position, content, style); }

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Rect r = Show("Button", position, content, style);
			if (!enabled || clickUsed || !Input.GetMouseButtonDown(0) || !r.Contains(Mouse))
				return false;
			clickUsed = true;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) { }

		public static void BeginGroup(Rect position) { groups.Push(offset + position.position); }

		public static void EndGroup() { groups.Pop(); }
	}

	public static class GUIUtility
	{
		static void Around(Vector2 pivot, Quaternion rotation, Vector2 scale)
		{
			Vector3 p = GUI.matrix.MultiplyPoint3x4(pivot + GUI.offset);
			GUI.matrix = Matrix4x4.TRS(p, rotation, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { Around(pivotPoint, Quaternion.identity, scale); }

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { Around(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector2.one); }
	}
}
