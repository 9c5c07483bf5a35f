// Stand-in of the game engine (UnityEngine), written for this project: the immediate-mode GUI.
// Nothing is drawn: each call records what it would draw, in screen pixels from the top left, for
// the host to read, and the controls answer to the pointer and the mouse button.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = new Color(0, 0, 0, 1);
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public string text, tooltip;

        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    /// <summary>What one GUI call would draw this frame.</summary>
    public class GuiRecord
    {
        public string kind, text;
        public Rect rect;
        public float alpha;

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at {2} alpha {3:F2}", kind, text, rect, alpha);
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static int depth;
        public static string tooltip = "";
        public static readonly List<GuiRecord> records = new List<GuiRecord>();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        static Vector2 pointer => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        /// <summary>Called by the host before each OnGUI call.</summary>
        internal static void Begin()
        {
            matrix = Matrix4x4.identity;
            tooltip = "";
            groups.Clear();
            groups.Push(Vector2.zero);
        }

        static Rect Record(string kind, Rect rect, string text, GUIStyle style, string tip = "")
        {
            var origin = groups.Peek();
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(origin.x + rect.x, origin.y + rect.y, 0));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(origin.x + rect.xMax, origin.y + rect.yMax, 0));
            var screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
            records.Add(new GuiRecord { kind = kind, text = text, rect = screen, alpha = style?.normal.textColor.a ?? 1 });
            if (!string.IsNullOrEmpty(tip) && screen.Contains(pointer)) tooltip = tip;
            return screen;
        }

        /// <summary>True when the button is released this frame with the pointer inside.</summary>
        static bool Released(Rect screen) => Input.released && screen.Contains(pointer);

        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text, style);

        public static void Label(Rect position, GUIContent content) => Record("Label", position, content.text, null, content.tooltip);

        public static bool Button(Rect position, string text, GUIStyle style) => Released(Record("Button", position, text, style));

        public static bool Button(Rect position, GUIContent content, GUIStyle style) =>
            Released(Record("Button", position, content.text, style, content.tooltip));

        /// <summary>Follows the pointer while the button is held inside it.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            var screen = Record("Slider", position, value.ToString("F2", CultureInfo.InvariantCulture), null);
            if (Input.mouseButton && screen.Contains(pointer))
                value = leftValue + (rightValue - leftValue) * Mathf.Clamp((pointer.x - screen.x) / screen.width, 0, 1);
            return value;
        }

        public static void DrawTexture(Rect position, Texture image) => Record("Texture", position, image?.name, null);

        public static void BeginGroup(Rect position) => BeginGroup(position, "");

        public static void BeginGroup(Rect position, string text)
        {
            var origin = groups.Peek();
            groups.Push(new Vector2(origin.x + position.x, origin.y + position.y));
        }

        public static void EndGroup() => groups.Pop();
    }
}
