// Stand-in for Unity's Input (UnityEngine): keys by name or KeyCode, the input manager's virtual
// buttons and axes, and the mouse, all fed frame by frame by the host (UnityEngine.Hosting.HostInput).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
    }

    public static class Input
    {
        // The input manager: each virtual axis/button with its negative and positive keys. Unity's
        // defaults, plus the game's own axes with the keys the game tells its players: "Brake" is
        // Control (ControlsForIdiots: "Brake — Control"; PauseObject: "Brake: cmd/ctrl"), "Shift" is
        // Shift (scope: ControlsForIdiots "Scope (aim) — Shift", TutorialManager "press and hold
        // shift to scope"), "Option" is Alt/Option (level editor modifier, ForgeCam). The mouse axes
        // and the scroll wheel move only when the host sets them (HostInput.SetAxis).
        static readonly Dictionary<string, string[][]> axes = new Dictionary<string, string[][]>
        {
            { "Horizontal", new[] { new[] { "left", "a" }, new[] { "right", "d" } } },
            { "Vertical", new[] { new[] { "down", "s" }, new[] { "up", "w" } } },
            { "Fire1", new[] { new string[0], new[] { "left ctrl", "mouse 0" } } },
            { "Fire2", new[] { new string[0], new[] { "left alt", "mouse 1" } } },
            { "Fire3", new[] { new string[0], new[] { "left cmd", "mouse 2" } } },
            { "Jump", new[] { new string[0], new[] { "space" } } },
            { "Mouse X", new[] { new string[0], new string[0] } },
            { "Mouse Y", new[] { new string[0], new string[0] } },
            { "Mouse ScrollWheel", new[] { new string[0], new string[0] } },
            { "Brake", new[] { new string[0], new[] { "left ctrl", "right ctrl", "left cmd", "right cmd" } } },
            { "Shift", new[] { new string[0], new[] { "left shift", "right shift" } } },
            { "Option", new[] { new string[0], new[] { "left alt", "right alt" } } },
        };

        // Unity's key names by KeyCode.
        static readonly Dictionary<KeyCode, string> names = new Dictionary<KeyCode, string>();
        static readonly Dictionary<string, KeyCode> codes = new Dictionary<string, KeyCode>();

        static Input()
        {
            string[,] special =
            {
                { "Backspace", "backspace" }, { "Tab", "tab" }, { "Clear", "clear" }, { "Return", "return" }, { "Pause", "pause" },
                { "Escape", "escape" }, { "Space", "space" }, { "Delete", "delete" },
                { "KeypadPeriod", "[.]" }, { "KeypadDivide", "[/]" }, { "KeypadMultiply", "[*]" }, { "KeypadMinus", "[-]" },
                { "KeypadPlus", "[+]" }, { "KeypadEnter", "enter" }, { "KeypadEquals", "[equals]" },
                { "UpArrow", "up" }, { "DownArrow", "down" }, { "RightArrow", "right" }, { "LeftArrow", "left" },
                { "Insert", "insert" }, { "Home", "home" }, { "End", "end" }, { "PageUp", "page up" }, { "PageDown", "page down" },
                { "Numlock", "numlock" }, { "CapsLock", "caps lock" }, { "ScrollLock", "scroll lock" },
                { "RightShift", "right shift" }, { "LeftShift", "left shift" }, { "RightControl", "right ctrl" }, { "LeftControl", "left ctrl" },
                { "RightAlt", "right alt" }, { "LeftAlt", "left alt" }, { "RightCommand", "right cmd" }, { "LeftCommand", "left cmd" },
                { "LeftWindows", "left super" }, { "RightWindows", "right super" }, { "AltGr", "alt gr" },
                { "Help", "help" }, { "Print", "print" }, { "SysReq", "sys req" }, { "Break", "break" }, { "Menu", "menu" },
            };
            for (int i = 0; i < special.GetLength(0); i++) Add((KeyCode)Enum.Parse(typeof(KeyCode), special[i, 0]), special[i, 1]);
            for (int c = (int)KeyCode.A; c <= (int)KeyCode.Z; c++) Add((KeyCode)c, ((char)c).ToString());
            for (int d = 0; d <= 9; d++)
            {
                Add(KeyCode.Alpha0 + d, d.ToString());
                Add(KeyCode.Keypad0 + d, "[" + d + "]");
            }
            for (int f = 1; f <= 15; f++) Add(KeyCode.F1 + f - 1, "f" + f);
            for (int m = 0; m <= 6; m++) Add(KeyCode.Mouse0 + m, "mouse " + m);
            // Punctuation keys are named by their character.
            foreach (KeyCode k in new[] { KeyCode.Exclaim, KeyCode.DoubleQuote, KeyCode.Hash, KeyCode.Dollar, KeyCode.Ampersand, KeyCode.Quote,
                KeyCode.LeftParen, KeyCode.RightParen, KeyCode.Asterisk, KeyCode.Plus, KeyCode.Comma, KeyCode.Minus, KeyCode.Period, KeyCode.Slash,
                KeyCode.Colon, KeyCode.Semicolon, KeyCode.Less, KeyCode.Equals, KeyCode.Greater, KeyCode.Question, KeyCode.At,
                KeyCode.LeftBracket, KeyCode.Backslash, KeyCode.RightBracket, KeyCode.Caret, KeyCode.Underscore, KeyCode.BackQuote })
                Add(k, ((char)(int)k).ToString());
        }

        static void Add(KeyCode code, string name)
        {
            names[code] = name;
            codes[name] = code;
        }

        // A key's Unity name, from a Unity name ("left shift") or a KeyCode name ("LeftShift").
        internal static string KeyName(string name)
        {
            if (name != null)
            {
                string lower = name.ToLowerInvariant();
                if (codes.ContainsKey(lower)) return lower;
                KeyCode code;
                if (name.Length > 0 && !char.IsDigit(name[0]) && Enum.TryParse(name, true, out code) && names.ContainsKey(code)) return names[code];
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Frame snapshots made by HostInput.BeginFrame: keys held this frame and last frame, and the
        // axis values the host set.
        internal static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();
        internal static Dictionary<string, float> axisValues = new Dictionary<string, float>(), previousAxisValues = new Dictionary<string, float>();
        internal static float mouseX, mouseY; // GUI coordinates, origin top-left

        // While a GUI text field has keyboard focus, key presses go to it, not to Input.
        public static bool eatKeyPressOnTextFieldFocus { get; set; } = true;

        public static Vector3 mousePosition { get { return new Vector3(mouseX, Screen.height - mouseY, 0f); } }

        static bool Held(HashSet<string> keys, string name)
        {
            if (!name.StartsWith("mouse ", StringComparison.Ordinal) && eatKeyPressOnTextFieldFocus && Hosting.HostGUI.TextFieldFocused) return false;
            return keys.Contains(name);
        }

        static bool Key(HashSet<string> now, HashSet<string> before, string name)
        {
            return Held(now, name) && (before == null || !Held(before, name));
        }

        public static bool GetKey(string name) { return Key(held, null, KeyName(name)); }
        public static bool GetKeyDown(string name) { return Key(held, previous, KeyName(name)); }
        public static bool GetKeyUp(string name) { string k = KeyName(name); return Key(previous, held, k); }
        public static bool GetKey(KeyCode key) { return names.ContainsKey(key) && Key(held, null, names[key]); }
        public static bool GetKeyDown(KeyCode key) { return names.ContainsKey(key) && Key(held, previous, names[key]); }

        public static bool GetMouseButtonUp(int button) { return Key(previous, held, "mouse " + button); }

        static string[][] Axis(string axisName)
        {
            string[][] keys;
            if (axisName == null || !axes.TryGetValue(axisName, out keys)) throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            return keys;
        }

        // A host-set value wins; otherwise each held key counts fully (-1, 0 or 1, no smoothing).
        static float Value(string axisName, HashSet<string> keys, Dictionary<string, float> values)
        {
            string[][] axis = Axis(axisName);
            float v;
            if (values.TryGetValue(axisName, out v) && v != 0f) return v;
            bool neg = Array.Exists(axis[0], k => Held(keys, k)), pos = Array.Exists(axis[1], k => Held(keys, k));
            return (pos ? 1f : 0f) - (neg ? 1f : 0f);
        }

        static bool Button(string buttonName, HashSet<string> keys, Dictionary<string, float> values)
        {
            string[][] axis = Axis(buttonName);
            float v;
            if (values.TryGetValue(buttonName, out v) && v != 0f) return true;
            return Array.Exists(axis[0], k => Held(keys, k)) || Array.Exists(axis[1], k => Held(keys, k));
        }

        public static float GetAxis(string axisName) { return Value(axisName, held, axisValues); }
        public static bool GetButton(string buttonName) { return Button(buttonName, held, axisValues); }
        public static bool GetButtonDown(string buttonName) { return Button(buttonName, held, axisValues) && !Button(buttonName, previous, previousAxisValues); }
        public static bool GetButtonUp(string buttonName) { return !Button(buttonName, held, axisValues) && Button(buttonName, previous, previousAxisValues); }

        // The GUI event for this frame: the first key (not a modifier or mouse button) that went
        // down, with the shift flag.
        internal static Event KeyEvent()
        {
            KeyCode first = KeyCode.None;
            foreach (string k in held)
            {
                KeyCode c = codes[k];
                if (previous.Contains(k) || (c >= KeyCode.Numlock && c <= KeyCode.AltGr) || c >= KeyCode.Mouse0) continue;
                if (first == KeyCode.None || c < first) first = c;
            }
            return new Event(first, held.Contains("left shift") || held.Contains("right shift"));
        }
    }
}

namespace UnityEngine.Hosting
{
    // The host's side of Input: what the input script holds, moves and clicks. Changes take effect
    // at the next BeginFrame, which the frame loop calls once at the start of every frame: a key set
    // held before frame N reads GetKeyDown in frame N only, and GetKeyUp in the frame after release.
    public static class HostInput
    {
        static readonly HashSet<string> hostHeld = new HashSet<string>();
        static readonly HashSet<string> taps = new HashSet<string>();
        static readonly Dictionary<string, float> hostAxes = new Dictionary<string, float>();

        // name: a Unity key name ("left shift", "a", "mouse 0") or a KeyCode name ("LeftShift").
        public static void SetKey(string name, bool held)
        {
            string k = Input.KeyName(name);
            if (held) hostHeld.Add(k); else hostHeld.Remove(k);
        }

        // Overrides the axis (and its button) until set back to 0.
        public static void SetAxis(string name, float value) { hostAxes[name] = value; }

        public static void SetMousePosition(float x, float y)
        {
            Input.mouseX = x;
            Input.mouseY = y;
        }

        // The button is down for the next frame and up the frame after.
        public static void ClickMouse(int button) { taps.Add(Input.KeyName("mouse " + button)); }

        // Lets go of every key and axis, for a new game in the same process.
        public static void Reset() { hostHeld.Clear(); taps.Clear(); hostAxes.Clear(); }

        public static void BeginFrame()
        {
            Input.previous = Input.held;
            Input.held = new HashSet<string>(hostHeld);
            Input.held.UnionWith(taps);
            taps.Clear();
            Input.previousAxisValues = Input.axisValues;
            Input.axisValues = new Dictionary<string, float>(hostAxes);
            HostGUI.StartPointClick();
        }
    }
}
