// Stand-in for the game engine's immediate-mode GUI (UnityEngine.GUI), no renderer: each OnGUI pass
// records what it draws, and a click given by the start goes to the first Button or slider under it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public float fixedWidth;
		public float fixedHeight;
		public bool wordWrap;

		/// <summary>
		/// Each read gives a fresh style, unlike Unity's GUIStyle.none, which is one shared style.
		/// </summary>
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	/// <summary>One thing an OnGUI pass drew, its rectangle on the screen.</summary>
	public class GuiRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Texture;
		public float Value;

		public override string ToString()
		{
			string s = string.Format("{0} ({1:0.#},{2:0.#} {3:0.#}x{4:0.#})", Kind, Rect.x, Rect.y, Rect.width, Rect.height);
			if (!string.IsNullOrEmpty(Text))
				s += " \"" + Text.Replace("\n", "\\n") + "\"";
			if (Texture != null)
				s += " [" + Texture + "]";
			if (Kind.EndsWith("Slider"))
				s += " = " + Value.ToString("0.##");
			return s;
		}
	}

	public static class GUI
	{
		private static List<GuiRecord> records = new List<GuiRecord>();
		private static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		private static Vector2 offset;
		private static bool clickTaken;
		internal static Vector2? pendingClick;

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool changed;
		public static Color contentColor = Color.white;
		public static GUISkin skin = new GUISkin();

		internal static void BeginPass()
		{
			records = new List<GuiRecord>();
			clickTaken = false;
		}

		internal static List<GuiRecord> EndPass()
		{
			pendingClick = null;
			return records;
		}

		// Each script's OnGUI starts with a fresh matrix, no groups and changed false.
		internal static void ResetState()
		{
			matrix = Matrix4x4.identity;
			changed = false;
			offsets.Clear();
			offset = Vector2.zero;
		}

		private static Rect ToScreen(Rect r)
		{
			Vector3 p = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0f));
			return new Rect(p.x, p.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
		}

		private static GuiRecord Record(string kind, Rect position, string text, Texture texture)
		{
			GuiRecord rec = new GuiRecord();
			rec.Kind = kind;
			rec.Rect = ToScreen(position);
			rec.Text = text;
			rec.Texture = texture != null ? texture.name : null;
			records.Add(rec);
			return rec;
		}

		// The first control in drawing order whose rectangle holds the click takes it.
		private static bool Hit(Rect screen)
		{
			if (pendingClick == null || clickTaken || !screen.Contains(pendingClick.Value))
				return false;
			clickTaken = true;
			changed = true;
			return true;
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), GUIStyle.none); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), GUIStyle.none); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }

		/// <summary>
		/// Returns true on the pass that holds the click, whereas Unity's button returns true when
		/// the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			GuiRecord rec = Record("Button", position, content.text, content.image != null ? content.image : style.normal.background);
			return Hit(rec.Rect);
		}

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		/// <summary>
		/// The style is ignored here, so only the rectangle and text are recorded, while Unity
		/// draws the label with the style's font, size, colour and alignment.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }

		public static void Box(Rect position, string text) { Record("Box", position, text, null); }
		public static void Box(Rect position, GUIContent content) { Record("Box", position, content.text, content.image); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }

		/// <summary>
		/// Scale mode, blending and aspect are ignored, so the record keeps the rectangle as given,
		/// not the cropped or fitted area Unity would draw.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Record("Texture", position, null, image);
		}

		/// <summary>
		/// Returns the text unchanged because no typing reaches it here, while Unity's TextField
		/// returns the text after any edit.
		/// </summary>
		public static string TextField(Rect position, string text)
		{
			Record("TextField", position, text, null);
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			GuiRecord rec = Record("HorizontalSlider", position, null, null);
			if (Hit(rec.Rect))
				value = leftValue + (pendingClick.Value.x - rec.Rect.x) / rec.Rect.width * (rightValue - leftValue);
			rec.Value = value;
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			GuiRecord rec = Record("VerticalSlider", position, null, null);
			if (Hit(rec.Rect))
				value = topValue + (pendingClick.Value.y - rec.Rect.y) / rec.Rect.height * (bottomValue - topValue);
			rec.Value = value;
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = offsets.Pop(); }

		/// <summary>Content is drawn at the view's corner less the scroll position, which stays within the content.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			scrollPosition.x = Math.Max(0f, Math.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Math.Max(0f, Math.Min(scrollPosition.y, viewRect.height - position.height));
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() { offset = offsets.Pop(); }
	}
}
