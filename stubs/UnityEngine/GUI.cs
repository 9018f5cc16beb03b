// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUIStyle, GUIContent, GUISkin, Event.
// Nothing is rendered: each control is recorded for the host (UnityEngine.Hosting.HostGUI), and
// buttons, toggles, grids, sliders and text fields answer the host's scripted clicks and typing.
using System;
using System.Globalization;
using UnityEngine.Hosting;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();
        public RectOffset padding = new RectOffset();
    }

    [Serializable]
    public class GUIContent
    {
        public string text = "";
        public string tooltip = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    // A skin only selects how controls look; with nothing drawn, the skin set is just kept.
    public class GUISkin
    {
    }

    // The current GUI event: the first non-modifier key that went down this frame, if any.
    public class Event
    {
        public static Event current { get; internal set; } = new Event(KeyCode.None, false);

        internal Event(KeyCode keyCode, bool shift) { this.keyCode = keyCode; this.shift = shift; }

        /// <summary>
        /// Here isKey follows from keyCode alone, so a key event always has a key code. In Unity
        /// isKey comes from the event type, and a typed-character event can have KeyCode.None.
        /// </summary>
        public bool isKey { get { return keyCode != KeyCode.None; } }
        public KeyCode keyCode { get; }
        public bool shift { get; }
    }

    public static class GUI
    {
        static GUISkin currentSkin;
        static readonly GUISkin defaultSkin = new GUISkin();

        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static string tooltip { get; internal set; } = "";
        public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }

        internal static void ResetState()
        {
            color = Color.white;
            enabled = true;
            depth = 0;
            tooltip = "";
            currentSkin = null;
        }

        public static void Label(Rect position, string text) { HostGUI.Record("Label", text, position); }
        public static void Label(Rect position, string text, GUIStyle style) { HostGUI.Record("Label", text, position); }

        public static void Box(Rect position, string text, GUIStyle style) { HostGUI.Record("Box", text, position); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { HostGUI.Hover(HostGUI.Record("Box", content.text, position), content); }

        public static void DrawTexture(Rect position, Texture image)
        {
            // A null texture records an empty name here. Unity instead logs an error for a null
            // texture passed to DrawTexture.
            HostGUI.Record("Texture", image ? image.name : "", position);
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return HostGUI.Press(HostGUI.Record("Button", text, position)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return HostGUI.Press(HostGUI.Hover(HostGUI.Record("Button", content.text, position), content)); }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return HostGUI.Press(HostGUI.Record("Toggle", text, position)) ? !value : value;
        }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }

        public static string TextField(Rect position, string text) { return HostGUI.TextField(position, text, -1); }
        public static string TextField(Rect position, string text, int maxLength) { return HostGUI.TextField(position, text, maxLength); }

        // A text field that shows only the mask character, once for each typed one.
        public static string PasswordField(Rect position, string password, char maskChar)
        {
            string text = HostGUI.TextField(position, password, -1);
            HostGUI.Controls[HostGUI.Controls.Count - 1].text = new string(maskChar, text.Length);
            return text;
        }

        // A click on the slider moves the value to the clicked point, as dragging the thumb there would.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            DrawnControl c = HostGUI.Record("Slider", "", position);
            float x;
            if (HostGUI.PointOn(c, out x))
            {
                float t = c.rect.width > 0f ? Mathf.Clamp01((x - c.rect.x) / c.rect.width) : 0f;
                value = leftValue + (rightValue - leftValue) * t;
            }
            c.text = value.ToString("0.###", CultureInfo.InvariantCulture);
            return value;
        }

        // Cells fill xCount columns left to right, then rows, sharing the rect equally.
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            DrawnControl c = HostGUI.Record("SelectionGrid", selected >= 0 && selected < texts.Length ? texts[selected] : "", position);
            c.items = (string[])texts.Clone();
            int columns = Math.Max(1, xCount), rows = (texts.Length + columns - 1) / columns;
            for (int i = 0; i < texts.Length; i++)
            {
                float w = position.width / columns, h = rows > 0 ? position.height / rows : 0f;
                Rect cell = new Rect(c.rect.x + (i % columns) * w, c.rect.y + (i / columns) * h, w, h);
                if (HostGUI.PressCell(c, texts[i], cell))
                {
                    c.text = texts[i];
                    return i;
                }
            }
            return selected;
        }

        public static void BeginGroup(Rect position) { HostGUI.PushClip(position, Vector2.zero, false); }
        public static void EndGroup() { HostGUI.PopClip(); }

        // Nothing scrolls by itself: the position comes back as given, kept within the view's content
        // as Unity does (a "scroll to the bottom" of 1000000 shows the last rows).
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Math.Max(0f, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Math.Max(0f, viewRect.height - position.height));
            HostGUI.PushClip(position, scrollPosition, true);
            return scrollPosition;
        }
        public static void EndScrollView() { HostGUI.PopClip(); }

        public static void SetNextControlName(string name) { HostGUI.nextControlName = name; }
        public static string GetNameOfFocusedControl() { return HostGUI.focusActive ? HostGUI.focusName ?? "" : ""; }
        public static void FocusControl(string name) { HostGUI.Focus(name, -1, false); }
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool isWidth;
        internal readonly float value;
        internal GUILayoutOption(bool isWidth, float value) { this.isWidth = isWidth; this.value = value; }
    }

    // A plain one-pass layout: a vertical group stacks controls downwards at its full width, a
    // horizontal group places them side by side (100 wide unless Width is given); controls are 20
    // high unless Height is given. FlexibleSpace takes no room, since the pass can't see what follows.
    public static class GUILayout
    {
        sealed class Group
        {
            public bool horizontal, root;
            public float x, y, width;
            public float cx, cy, extentW, extentH;
            public GUILayoutOption[] options;
        }

        static readonly System.Collections.Generic.List<Group> groups = new System.Collections.Generic.List<Group>();

        internal static void ResetState() { groups.Clear(); }

        static Group Current
        {
            get
            {
                if (groups.Count == 0) groups.Add(NewRoot(Screen.width));
                return groups[groups.Count - 1];
            }
        }

        static Group NewRoot(float width) { return new Group { root = true, width = width }; }

        static float? Option(GUILayoutOption[] options, bool width)
        {
            float? v = null;
            if (options != null) foreach (GUILayoutOption o in options) if (o.isWidth == width) v = o.value;
            return v;
        }

        static void Advance(Group g, float w, float h)
        {
            if (g.horizontal) { g.cx += w; g.extentH = Math.Max(g.extentH, h); }
            else { g.cy += h; g.extentW = Math.Max(g.extentW, w); }
        }

        static Rect GetRect(GUILayoutOption[] options, float defaultHeight)
        {
            Group g = Current;
            float w = Option(options, true) ?? (g.horizontal ? 100f : g.width);
            float h = Option(options, false) ?? defaultHeight;
            Rect r = new Rect(g.cx, g.cy, w, h);
            Advance(g, w, h);
            return r;
        }

        static void Begin(bool horizontal, bool root, float x, float y, float width, GUILayoutOption[] options)
        {
            groups.Add(new Group { horizontal = horizontal, root = root, x = x, y = y, cx = x, cy = y, width = width, options = options });
        }

        static void End()
        {
            // An End with no group open is ignored here. Unity reports an error when a layout
            // group is ended without one having been begun.
            if (groups.Count == 0) return;
            Group g = groups[groups.Count - 1];
            groups.RemoveAt(groups.Count - 1);
            if (g.root || groups.Count == 0) return;
            float w = Option(g.options, true) ?? (g.horizontal ? g.cx - g.x : g.extentW);
            float h = Option(g.options, false) ?? (g.horizontal ? g.extentH : g.cy - g.y);
            Advance(groups[groups.Count - 1], w, h);
        }

        // Closes any groups left open inside an area or scroll view, then the root itself.
        static void EndRoot()
        {
            while (groups.Count > 0 && !groups[groups.Count - 1].root) End();
            End();
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

        public static void BeginArea(Rect screenRect)
        {
            GUI.BeginGroup(screenRect);
            Begin(false, true, 0f, 0f, screenRect.width, null);
        }
        public static void EndArea()
        {
            EndRoot();
            GUI.EndGroup();
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
            Group g = Current;
            Begin(true, false, g.cx, g.cy, Option(options, true) ?? (g.horizontal ? 100f : g.width), options);
        }
        public static void EndHorizontal() { End(); }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
            Group g = Current;
            Begin(false, false, g.cx, g.cy, Option(options, true) ?? (g.horizontal ? 100f : g.width), options);
        }
        public static void EndVertical() { End(); }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            // The view is 100 high unless Height is given, and its content is taken to be exactly
            // the view's size, so the clip is never offset and the position comes back as given.
            // Unity sizes the content from the controls laid out inside and clamps the position to
            // it.
            Rect r = GetRect(options, 100f);
            GUI.BeginScrollView(r, scrollPosition, new Rect(0f, 0f, r.width, r.height));
            Begin(false, true, 0f, 0f, r.width, null);
            return scrollPosition;
        }
        public static void EndScrollView()
        {
            EndRoot();
            GUI.EndScrollView();
        }

        public static void Space(float pixels)
        {
            Group g = Current;
            if (g.horizontal) g.cx += pixels; else g.cy += pixels;
        }
        public static void FlexibleSpace() { }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(GetRect(options, 20f), text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(GetRect(options, 20f), text); }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(GetRect(options, 20f), text, null); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(GetRect(options, 20f), text, style); }

        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TextField(GetRect(options, 20f), text); }
    }
}
