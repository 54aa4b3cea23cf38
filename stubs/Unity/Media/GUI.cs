// Stand-in for Unity's immediate-mode GUI: GUI, GUIStyle, GUISkin, GUIUtility, Event (Unity engine, absent here).
// Nothing is drawn: each label and button of the frame is recorded with its text and screen rect (the start's `screen`
// command prints them), and GUI.Button is true when a click of this frame falls in its rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Event { }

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
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { label, button })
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

		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static GUISkin skin { get { return s_Skin ?? defaultSkin; } set { s_Skin = value; } }

		internal static Vector2 offset { get { return groups.Count > 0 ? groups.Peek() : Vector2.zero; } }

		static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		internal static void BeginFrame()
		{
			shown.Clear();
			groups.Clear();
			s_Skin = null;
			matrix = Matrix4x4.identity;
			clickUsed = false;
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

		static Rect Show(string kind, Rect position, string text, GUIStyle style)
		{
			Rect r = ToScreen(position);
			shown.Add(new Shown { kind = kind, text = text ?? "", style = style.name, rect = r });
			return r;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Show("Label", position, text, style); }

		/// <summary>
		/// True on the frame the left button goes down over the rect, and only for the first such
		/// button that frame; Unity's button fires when the press is released over it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = Show("Button", position, text, style);
			if (clickUsed || !Input.GetMouseButtonDown(0) || !r.Contains(Mouse))
				return false;
			clickUsed = true;
			return true;
		}

		/// <summary>
		/// Nothing is recorded for a texture, so it leaves no entry in shown.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }

		public static void BeginGroup(Rect position) { groups.Push(offset + position.position); }

		public static void EndGroup() { groups.Pop(); }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 p = GUI.matrix.MultiplyPoint3x4(pivotPoint + GUI.offset);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
