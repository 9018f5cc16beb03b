// Stand-in for the host's side of Unity's GUI (UnityEngine.Hosting): the controls each frame's OnGUI
// pass drew, and the clicks and typing that the host's input script sends into them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Hosting
{
    public sealed class DrawnControl
    {
        public string kind;     // Label, Box, Button, Toggle, TextField, Slider, SelectionGrid, Texture
        public string text;     // the label; a TextField's content; a grid's chosen cell; a slider's value; a texture's name
        public Rect rect;       // screen coordinates, origin top-left, group/area/scroll offsets applied
        public float alpha;     // GUI.color.a when drawn
        public bool enabled;    // GUI.enabled when drawn
        public int depth;       // GUI.depth when drawn
        public string owner;    // HostGUI.CurrentOwner when drawn
        public bool visible;    // false when wholly outside its groups, scroll view or the screen
        public string[] items;  // a SelectionGrid's cells
        internal string name;   // GUI.SetNextControlName
        internal bool reachable; // a click by text can reach it (its groups show; a scroll view could bring it into sight)

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" ({2},{3} {4}x{5})", kind, text, rect.x, rect.y, rect.width, rect.height)
                + (items != null ? " [" + string.Join(" | ", items) + "]" : "")
                + (enabled ? "" : " disabled") + (visible ? "" : " hidden") + (alpha < 1f ? " alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture) : "");
        }
    }

    public static class HostGUI
    {
        // The controls drawn in the current frame, in draw order.
        public static readonly List<DrawnControl> Controls = new List<DrawnControl>();

        static string owner;
        // The script whose OnGUI runs next; each script starts with Unity's fresh GUI state
        // (white colour, enabled, depth 0, default skin, no groups, no tooltip).
        public static string CurrentOwner { get { return owner; } set { owner = value; ResetScriptState(); } }

        static readonly Queue<string> clicks = new Queue<string>();
        static readonly List<KeyValuePair<int, string>> types = new List<KeyValuePair<int, string>>();
        static string activeClick;
        static bool looseMatch;
        static bool pointPending, pointActive, pointUsed;
        static Vector2 point;
        static int textFieldCount;

        internal static string nextControlName;
        internal static bool focusActive;
        internal static string focusName;
        static int focusIndex = -1;
        static bool focusIsText, focusSeen, focusSetThisFrame;

        struct Clip { public float ox, oy; public Rect clip, textClip; }
        static readonly List<Clip> clips = new List<Clip>();
        static readonly Rect everywhere = new Rect(-1e7f, -1e7f, 2e7f, 2e7f);

        public static bool ClickPending { get { return clicks.Count > 0 || pointPending || pointActive; } }
        public static bool TypePending { get { return types.Count > 0; } }

        // The next enabled Button, Toggle or SelectionGrid cell drawn with this text is clicked: an
        // exact match, or a trimmed, case-insensitive one when the last frame showed only such. One
        // queued click is tried per frame; it waits until some control takes it.
        public static void QueueClick(string text) { clicks.Enqueue(text ?? ""); }

        // A mouse click at GUI coordinates (origin top-left) in the next frame: Input sees mouse 0
        // (and "Fire1") pressed there, and the first enabled Button, Toggle, grid cell, slider or
        // TextField drawn under the point answers. A click on empty space drops text-field focus.
        public static void QueueClickAt(float x, float y)
        {
            HostInput.SetMousePosition(x, y);
            HostInput.ClickMouse(0);
            point = new Vector2(x, y);
            pointPending = true;
        }

        // Drops the queued clicks (by text and at a point) that nothing has taken yet.
        public static void CancelClick()
        {
            clicks.Clear();
            activeClick = null;
            pointPending = false;
        }

        // The n-th TextField drawn in a frame (0-based, counted over all scripts) returns this text
        // the next frame it is drawn enabled, and takes the keyboard focus.
        public static void QueueType(int n, string text) { types.Add(new KeyValuePair<int, string>(n, text ?? "")); }

        // Called by HostInput.BeginFrame: the mouse press of a queued click lands in this frame.
        internal static void StartPointClick()
        {
            if (!pointPending) return;
            pointPending = false;
            pointActive = true;
            pointUsed = false;
        }

        // Before the frame's OnGUI pass.
        public static void BeginFrame()
        {
            activeClick = clicks.Count > 0 ? clicks.Peek() : null;
            looseMatch = activeClick != null && !Controls.Exists(c => c.enabled && Array.IndexOf(ClickTexts(c), activeClick) >= 0)
                && Controls.Exists(c => c.enabled && Array.Exists(ClickTexts(c), t => Loose(t, activeClick)));
            Controls.Clear();
            textFieldCount = 0;
            focusSeen = focusSetThisFrame = false;
            Event.current = Input.KeyEvent();
            ResetScriptState();
        }

        // After the frame's OnGUI pass. A mouse click lasts one frame; a click by text that nothing
        // took stays queued. Focus lapses when its control was not drawn this frame.
        public static void EndFrame()
        {
            if (pointActive && !pointUsed) Unfocus();
            pointActive = pointUsed = false;
            activeClick = null;
            if (focusActive && !focusSeen && !focusSetThisFrame) Unfocus();
            ResetScriptState();
        }

        internal static bool TextFieldFocused { get { return focusActive && focusIsText; } }

        static void ResetScriptState()
        {
            GUI.ResetState();
            GUILayout.ResetState();
            clips.Clear();
            nextControlName = null;
        }

        static bool Loose(string text, string wanted)
        {
            return string.Equals((text ?? "").Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static string[] ClickTexts(DrawnControl c)
        {
            if (c.kind == "Button" || c.kind == "Toggle") return new[] { c.text };
            return c.items ?? new string[0];
        }

        static Rect ScreenRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
        static Clip Top { get { return clips.Count > 0 ? clips[clips.Count - 1] : new Clip { clip = ScreenRect, textClip = ScreenRect }; } }

        static Rect Intersect(Rect a, Rect b)
        {
            float x0 = Math.Max(a.x, b.x), y0 = Math.Max(a.y, b.y);
            return new Rect(x0, y0, Math.Max(0f, Math.Min(a.xMax, b.xMax) - x0), Math.Max(0f, Math.Min(a.yMax, b.yMax) - y0));
        }

        // Whether r shows inside clip c; a zero-sized control counts where its corner lies.
        static bool Overlaps(Rect r, Rect c)
        {
            return c.width > 0f && c.height > 0f && Span(r.x, r.width, c.x, c.xMax) && Span(r.y, r.height, c.y, c.yMax);
        }

        static bool Span(float a, float length, float lo, float hi)
        {
            float a0 = Math.Min(a, a + length), a1 = Math.Max(a, a + length);
            return a1 > a0 ? a0 < hi && a1 > lo : a0 >= lo && a0 < hi;
        }

        internal static void PushClip(Rect position, Vector2 scroll, bool scrollView)
        {
            Clip t = Top;
            Rect screen = new Rect(position.x + t.ox, position.y + t.oy, position.width, position.height);
            Clip c = new Clip { ox = screen.x - scroll.x, oy = screen.y - scroll.y, clip = Intersect(t.clip, screen) };
            // A scroll view's content could be scrolled into sight, so while the view shows, a click
            // by text reaches all of it.
            c.textClip = !scrollView ? Intersect(t.textClip, screen) : Overlaps(screen, t.textClip) ? everywhere : new Rect();
            clips.Add(c);
        }

        internal static void PopClip()
        {
            if (clips.Count > 0) clips.RemoveAt(clips.Count - 1);
        }

        internal static DrawnControl Record(string kind, string text, Rect position)
        {
            Clip t = Top;
            Rect r = new Rect(position.x + t.ox, position.y + t.oy, position.width, position.height);
            DrawnControl c = new DrawnControl
            {
                kind = kind, text = text ?? "", rect = r, alpha = GUI.color.a, enabled = GUI.enabled, depth = GUI.depth,
                owner = owner, visible = Overlaps(r, t.clip), reachable = Overlaps(r, t.textClip)
            };
            if (kind != "Label" && kind != "Texture")
            {
                c.name = nextControlName;
                nextControlName = null;
                if (focusActive && c.name != null && c.name == focusName) focusSeen = true;
            }
            Controls.Add(c);
            return c;
        }

        // The queued click on this control (or grid cell) happens now.
        internal static bool Press(DrawnControl c) { return PressCell(c, c.text, c.rect); }

        internal static bool PressCell(DrawnControl c, string text, Rect cell)
        {
            if (!c.enabled) return false;
            bool hit = false;
            if (activeClick != null && c.reachable
                && (looseMatch ? Loose(text, activeClick) : text == activeClick))
            {
                clicks.Dequeue();
                activeClick = null;
                hit = true;
            }
            else if (PointIn(cell))
            {
                pointUsed = true;
                hit = true;
            }
            if (hit) Unfocus();
            return hit;
        }

        // A queued mouse click inside this control (a slider); x is where it landed.
        internal static bool PointOn(DrawnControl c, out float x)
        {
            x = point.x;
            if (!c.enabled || !PointIn(c.rect)) return false;
            pointUsed = true;
            return true;
        }

        static bool PointIn(Rect r) { return pointActive && !pointUsed && r.Contains(point) && Top.clip.Contains(point); }

        // Sets GUI.tooltip when the mouse rests on a control with a tooltip.
        internal static DrawnControl Hover(DrawnControl c, GUIContent content)
        {
            Vector2 mouse = new Vector2(Input.mouseX, Input.mouseY);
            if (!string.IsNullOrEmpty(content.tooltip) && c.rect.Contains(mouse) && Top.clip.Contains(mouse)) GUI.tooltip = content.tooltip;
            return c;
        }

        internal static string TextField(Rect position, string text, int maxLength)
        {
            int index = textFieldCount++;
            DrawnControl c = Record("TextField", text, position);
            text = text ?? "";
            if (c.enabled)
            {
                int t = types.FindIndex(p => p.Key == index);
                if (t >= 0)
                {
                    text = types[t].Value;
                    if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
                    types.RemoveAt(t);
                    Focus(c.name, index, true);
                }
                if (PointIn(c.rect))
                {
                    pointUsed = true;
                    Focus(c.name, index, true);
                }
            }
            if (focusActive && (focusName != null ? focusName == c.name : focusIndex == index))
            {
                focusSeen = true;
                focusIsText = true;
            }
            c.text = text;
            return text;
        }

        // Keyboard focus goes to the control named (or, unnamed, to the n-th text field).
        internal static void Focus(string name, int textFieldIndex, bool isText)
        {
            focusActive = true;
            focusName = name;
            focusIndex = textFieldIndex;
            focusIsText = isText;
            focusSetThisFrame = true;
        }

        static void Unfocus()
        {
            focusActive = focusIsText = false;
            focusName = null;
            focusIndex = -1;
        }
    }
}
