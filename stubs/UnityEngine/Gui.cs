// The engine's plain stand-in (not Unity's code): the immediate-mode GUI, which records what it draws, screen, time and input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, where the size follows the window or
        /// device.
        /// </summary>
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, LeftAlt }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }

        static KeyCode[] Keys(string axis, bool positive)
        {
            // Any axis name but Vertical reads the horizontal keys in this stub; Unity throws
            // ArgumentException for an axis that is not set up.
            if (axis == "Vertical") return positive ? new[] { KeyCode.UpArrow, KeyCode.W } : new[] { KeyCode.DownArrow, KeyCode.S };
            return positive ? new[] { KeyCode.RightArrow, KeyCode.D } : new[] { KeyCode.LeftArrow, KeyCode.A };
        }

        public static float GetAxis(string axis)
        {
            // Jumps straight to -1, 0 or 1 the moment a key is held, while Unity's default
            // keyboard axes ramp toward these values over several frames.
            return (Keys(axis, true).Any(GetKey) ? 1 : 0) - (Keys(axis, false).Any(GetKey) ? 1 : 0);
        }

        public static bool GetButton(string axis) { return Keys(axis, true).Concat(Keys(axis, false)).Any(GetKey); }
    }

    public class Texture : Object
    {
        public Texture() { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public enum FontStyle { Normal, Bold }
    public enum TextAnchor { UpperLeft, MiddleCenter }
    public enum ScaleMode { StretchToFill, ScaleToFit }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();

        /// <summary>About 0.6 of the font size a character wide and 1.2 high; the default font is 14.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : 14;
            return new Vector2(size * 0.6f * content.text.Length, size * 1.2f);
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
    }

    /// <summary>A text on the screen while its object is in the scene.</summary>
    public class GUIText : Behaviour
    {
        public string text = "";
    }

    /// <summary>What an OnGUI pass handles. The stand-in runs one pass a frame, the repaint.</summary>
    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type { get { return EventType.Repaint; } }
    }

    public enum EventType { Repaint }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Matrix4x4 matrix = Matrix4x4.identity;

        internal static readonly List<Host.Drawn> drawn = new List<Host.Drawn>();
        internal static Vector2? click;
        internal static string typed;
        static int focus = -1, controls;

        internal static void BeginPass()
        {
            drawn.Clear();
            controls = 0;
            matrix = Matrix4x4.identity;
        }

        internal static void Record(string kind, Rect rect, string text)
        {
            float angle = (float)Math.Round(Math.Atan2(matrix[1, 0], matrix[0, 0]) * Mathf.Rad2Deg, 1);
            drawn.Add(new Host.Drawn { kind = kind, rect = rect, text = text, angle = angle });
        }

        static bool Hit(string kind, Rect rect, string text)
        {
            Record(kind, rect, text);
            if (click == null || !rect.Contains(click.Value)) return false;
            click = null;
            return true;
        }

        public static bool Button(Rect rect, string text, GUIStyle style = null) { return Hit("Button", rect, "\"" + text + "\""); }
        public static bool Button(Rect rect, Texture image, GUIStyle style) { return Hit("Button", rect, image?.name); }
        public static bool RepeatButton(Rect rect, Texture image, GUIStyle style) { return Hit("RepeatButton", rect, image?.name); }
        public static void Label(Rect rect, string text, GUIStyle style) { Record("Label", rect, "\"" + text + "\""); }
        public static void DrawTexture(Rect rect, Texture image, ScaleMode mode = ScaleMode.StretchToFill) { Record("Texture", rect, image?.name); }

        /// <summary>A click gives the field focus; what the host types goes into the focused field.</summary>
        public static string TextField(Rect rect, string text)
        {
            int id = controls++;
            if (Hit("TextField", rect, "")) focus = id;
            if (focus == id && typed != null)
            {
                foreach (char c in typed)
                    text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
                typed = null;
            }
            drawn[drawn.Count - 1].text = "\"" + text + "\"" + (focus == id ? " (focused)" : "");
            return text;
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot)
        {
            float c = (float)Math.Cos(angle * Mathf.Deg2Rad), s = (float)Math.Sin(angle * Mathf.Deg2Rad);
            Matrix4x4 turn = Matrix4x4.Make(c, -s, 0, pivot.x - c * pivot.x + s * pivot.y, s, c, 0, pivot.y - s * pivot.x - c * pivot.y, 0, 0, 1, 0, 0, 0, 0, 1);
            GUI.matrix = turn * GUI.matrix;
        }
    }

    /// <summary>Lays labels out in rows inside an area.</summary>
    public static class GUILayout
    {
        static Rect area;
        static float x, y, rowHeight;
        static bool horizontal;

        public static void BeginArea(Rect screenRect, GUIStyle style) { area = screenRect; x = area.x; y = area.y; }
        public static void EndArea() { }
        public static void BeginHorizontal() { horizontal = true; rowHeight = 0; }
        public static void EndHorizontal() { horizontal = false; x = area.x; y += rowHeight; }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        /// <summary>
        /// Adds a fixed 20 pixels in this stub, unlike Unity, where flexible space takes all the
        /// room left in the row.
        /// </summary>
        public static void FlexibleSpace() { x += 20; }

        public static void Label(string text, GUIStyle style)
        {
            Vector2 size = style.CalcSize(new GUIContent(text));
            GUI.Record("Label", new Rect(x, y, size.x, size.y), "\"" + text + "\"");
            if (horizontal) { x += size.x; rowHeight = Math.Max(rowHeight, size.y); }
            else y += size.y;
        }
    }
}
