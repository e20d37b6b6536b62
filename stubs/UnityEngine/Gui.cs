// Stand-in for UnityEngine's immediate-mode GUI: GUI, GUILayout (a one-pass layout), GUIUtility, GUIStyle, GUISkin.
// Nothing is drawn: each control is recorded in Host.Draws for the host to print, and a Button is true in the
// frame that a touch ends inside the rect it began in (the first one hit takes the touch).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// GUI state lives in statics shared across scripts. BeginFrame frees the touch once per frame,
	/// and BeginScript resets depth, color, matrix, groups, layout and the control counter for each
	/// script. A text field's focus is therefore the owning script plus its control number in call
	/// order. GUILayout stacks its own groups above GUI's clip groups.
	/// </summary>
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public int fontSize;
		public float fixedHeight;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			font = other.font; fontSize = other.fontSize; fixedHeight = other.fixedHeight;
			normal = Copy(other.normal); active = Copy(other.active); hover = Copy(other.hover);
		}
		static GUIStyleState Copy(GUIStyleState s) { return s == null ? new GUIStyleState() : new GUIStyleState { background = s.background, textColor = s.textColor }; }
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { T t = new T(); Serializer.Fill(t); return t; }
	}

	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			float a = angle * Mathf.Deg2Rad, c = Mathf.Cos(a), s = Mathf.Sin(a);
			Matrix4x4 r = Matrix4x4.identity;
			r.m00 = c; r.m01 = -s; r.m10 = s; r.m11 = c;
			r.m03 = pivotPoint.x - c * pivotPoint.x + s * pivotPoint.y;
			r.m13 = pivotPoint.y - s * pivotPoint.x - c * pivotPoint.y;
			GUI.matrix = r * GUI.matrix;
		}
	}

	public static class GUI
	{
		/// <summary>
		/// Reset per script but never read, so it does not order scripts as Unity's depth does;
		/// GUI.color likewise is not applied to recorded controls.
		/// </summary>
		public static int depth;
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
		internal static string s_sTyped = string.Empty;

		struct Group { public Rect Clip; public Vector2 Offset; }
		static Stack<Group> s_Groups = new Stack<Group>();
		static bool s_bTouchUsed;
		static MonoBehaviour s_Owner;
		static int s_nControl;
		static MonoBehaviour s_FocusOwner;
		static int s_nFocusControl = -1;

		internal static void BeginFrame() { s_bTouchUsed = false; }
		internal static void BeginScript(MonoBehaviour p_Owner)
		{
			depth = 0; color = Color.white; matrix = Matrix4x4.identity;
			s_Groups.Clear(); s_Owner = p_Owner; s_nControl = 0;
			GUILayout.Reset();
		}

		static Vector2 Offset { get { return s_Groups.Count == 0 ? Vector2.zero : s_Groups.Peek().Offset; } }
		static Rect Clip { get { return s_Groups.Count == 0 ? new Rect(-1e6f, -1e6f, 2e6f, 2e6f) : s_Groups.Peek().Clip; } }

		internal static Rect Absolute(Rect r) { Vector2 o = Offset; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }

		static bool Inside(Rect p_Abs, Vector2 p_Screen)
		{
			Vector2 p = matrix.inverse.MultiplyPoint(p_Screen);
			return p_Abs.Contains(p) && Clip.Contains(p);
		}

		// true when the touch that ends in this frame began and ends inside the rect
		static bool Hit(Rect p_Abs)
		{
			return !s_bTouchUsed && Input.s_bEndedThisFrame && Inside(p_Abs, Input.s_vBeganGui) && Inside(p_Abs, Input.s_vEndedGui);
		}

		static void Record(string p_sKind, Rect p_Abs, string p_sText, GUIStyle p_Style)
		{
			Rect c = Clip;
			if (p_Abs.xMax <= c.x || p_Abs.x >= c.xMax || p_Abs.yMax <= c.y || p_Abs.y >= c.yMax) return;
			Texture2D bg = p_Style == null || p_Style.normal == null ? null : p_Style.normal.background;
			Host.Draws.Add(new GuiDraw { Kind = p_sKind, Rect = p_Abs, Text = p_sText, Background = bg == null ? null : bg.name, Font = p_Style == null || p_Style.font == null ? null : p_Style.font.name });
		}

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style)
		{
			s_nControl++;
			Record("Label", Absolute(position), text, style);
		}

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			s_nControl++;
			Rect abs = Absolute(position);
			Record("Button", abs, text, style);
			if (!Hit(abs)) return false;
			s_bTouchUsed = true;
			return true;
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field(position, text, maxLength, style, null); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Field(position, password, maxLength, style, maskChar); }

		static string Field(Rect p_Position, string p_sText, int p_nMax, GUIStyle p_Style, char? p_Mask)
		{
			int id = ++s_nControl;
			Rect abs = Absolute(p_Position);
			if (Hit(abs)) { s_bTouchUsed = true; s_FocusOwner = s_Owner; s_nFocusControl = id; }
			// Typed text is only appended and then cut to maxLength, e.g. ab plus cde with a limit
			// of 4 gives abcd; there is no caret or deletion as in Unity.
			if (s_FocusOwner == s_Owner && s_nFocusControl == id && s_sTyped.Length > 0)
			{
				p_sText = (p_sText ?? string.Empty) + s_sTyped;
				if (p_sText.Length > p_nMax) p_sText = p_sText.Substring(0, p_nMax);
				s_sTyped = string.Empty;
			}
			p_sText = p_sText ?? string.Empty;
			Record(p_Mask.HasValue ? "PasswordField" : "TextField", abs, p_Mask.HasValue ? new string(p_Mask.Value, p_sText.Length) : p_sText, p_Style);
			return p_sText;
		}

		public static void BeginGroup(Rect position)
		{
			Rect abs = Absolute(position);
			Rect c = Clip;
			float x = Mathf.Max(abs.x, c.x), y = Mathf.Max(abs.y, c.y);
			Rect clip = new Rect(x, y, Mathf.Max(0, Mathf.Min(abs.xMax, c.xMax) - x), Mathf.Max(0, Mathf.Min(abs.yMax, c.yMax) - y));
			s_Groups.Push(new Group { Clip = clip, Offset = new Vector2(abs.x, abs.y) });
		}
		public static void EndGroup() { if (s_Groups.Count > 0) s_Groups.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width)), Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height)));
			BeginGroup(position);
			Group g = s_Groups.Pop();
			g.Offset = g.Offset - scrollPosition;
			s_Groups.Push(g);
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }
	}

	public sealed class GUILayoutOption
	{
		internal bool m_bWidth;
		internal float m_nValue;
	}

	public static class GUILayout
	{
		/// <summary>
		/// Controls without a size option or fixedHeight get these fixed sizes, while Unity
		/// measures their content.
		/// </summary>
		const float DefaultHeight = 30, DefaultWidth = 100;

		class Group
		{
			public Rect Rect;
			public bool Horizontal;
			public float Cursor;
			public float Extent;
			public float? Width, Height;
			public bool Area;
		}
		static Stack<Group> s_Groups = new Stack<Group>();

		internal static void Reset() { s_Groups.Clear(); }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { m_bWidth = true, m_nValue = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { m_bWidth = false, m_nValue = height }; }

		static float? Option(GUILayoutOption[] p_Options, bool p_bWidth)
		{
			foreach (GUILayoutOption o in p_Options) if (o.m_bWidth == p_bWidth) return o.m_nValue;
			return null;
		}

		static Group Root()
		{
			if (s_Groups.Count == 0) s_Groups.Push(new Group { Rect = new Rect(0, 0, Screen.width, Screen.height) });
			return s_Groups.Peek();
		}

		static Rect Next(float? p_nW, float? p_nH, GUIStyle p_Style)
		{
			Group g = Root();
			float h = p_nH ?? (p_Style != null && p_Style.fixedHeight > 0 ? p_Style.fixedHeight : DefaultHeight);
			Rect r;
			if (g.Horizontal)
			{
				r = new Rect(g.Rect.x + g.Cursor, g.Rect.y, p_nW ?? DefaultWidth, p_nH ?? (g.Height ?? h));
				g.Cursor += r.width;
				g.Extent = Mathf.Max(g.Extent, r.height);
			}
			else
			{
				r = new Rect(g.Rect.x, g.Rect.y + g.Cursor, p_nW ?? g.Rect.width, h);
				g.Cursor += r.height;
				g.Extent = Mathf.Max(g.Extent, r.width);
			}
			return r;
		}

		static void Begin(bool p_bHorizontal, GUILayoutOption[] p_Options)
		{
			float? w = Option(p_Options, true), h = Option(p_Options, false);
			Group parent = Root();
			float x = parent.Rect.x + (parent.Horizontal ? parent.Cursor : 0);
			float y = parent.Rect.y + (parent.Horizontal ? 0 : parent.Cursor);
			float width = w ?? (parent.Horizontal ? DefaultWidth : parent.Rect.width);
			if (!h.HasValue && parent.Horizontal) h = parent.Height;
			s_Groups.Push(new Group { Rect = new Rect(x, y, width, h ?? 0), Horizontal = p_bHorizontal, Width = w, Height = h });
		}

		static void End()
		{
			Group g = s_Groups.Pop();
			float w = g.Width ?? (g.Horizontal ? g.Cursor : Mathf.Max(g.Extent, g.Rect.width));
			float h = g.Height ?? (g.Horizontal ? g.Extent : g.Cursor);
			if (s_Groups.Count == 0) return;
			Group p = s_Groups.Peek();
			if (p.Horizontal) { p.Cursor += w; p.Extent = Mathf.Max(p.Extent, h); }
			else { p.Cursor += h; p.Extent = Mathf.Max(p.Extent, w); }
		}

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIStyle.none); }
		/// <summary>
		/// The style is ignored, unlike Unity, which draws it behind the area.
		/// </summary>
		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
			GUI.BeginGroup(screenRect);
			s_Groups.Push(new Group { Rect = new Rect(0, 0, screenRect.width, screenRect.height), Area = true, Width = screenRect.width, Height = screenRect.height });
		}
		public static void EndArea()
		{
			while (s_Groups.Count > 0 && !s_Groups.Pop().Area) { }
			GUI.EndGroup();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition)
		{
			Group g = s_Groups.Count == 0 ? null : s_Groups.Peek();
			Rect r = g == null ? new Rect(0, 0, Screen.width, Screen.height) : new Rect(g.Rect.x, g.Rect.y + g.Cursor, g.Rect.width, (g.Height ?? Screen.height) - g.Cursor);
			// Passing r as both area and content clamps the offset to zero, so layout scroll views
			// never scroll here as they do in Unity, and the position comes back unchanged.
			GUI.BeginScrollView(r, scrollPosition, r);
			s_Groups.Push(new Group { Rect = new Rect(0, 0, r.width, 0), Area = true });
			return scrollPosition;
		}
		public static void EndScrollView()
		{
			while (s_Groups.Count > 0 && !s_Groups.Pop().Area) { }
			GUI.EndScrollView();
		}

		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options); }
		/// <summary>
		/// The style is ignored here, while Unity draws it as the group's background.
		/// </summary>
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(false, options); }
		public static void EndVertical() { End(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Begin(true, options); }
		public static void EndHorizontal() { End(); }

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Label(Next(Option(options, true), Option(options, false), style), text, style);
		}
		public static void Label(string text, params GUILayoutOption[] options) { Label(text, GUI.skin.label, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Button(Next(Option(options, true), Option(options, false), style), text, style);
		}
		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, GUI.skin.button, options); }
	}
}
