// The Player's runner: starts a scene, steps the engine stand-in's frame loop, plays an input
// script and prints what the game shows (GUI controls when they change, log lines, level loads).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Hosting;

public class Game
{
    /// <summary>
    /// Every write goes to this writer, including engine log lines and level loads hooked up in the
    /// constructor.
    /// </summary>
    readonly TextWriter output;
    string lastScreen = "";
    /// <summary>
    /// Starting at -100 makes the first screen change print at once, since FrameCount minus -100 is
    /// always at least 10.
    /// </summary>
    int lastPrint = -100;
    /// <summary>
    /// Set by Do and cleared by PrintScreen, so the first change after a script action prints
    /// without waiting out the ten-frame gap.
    /// </summary>
    bool acted;

    public Game(TextWriter output)
    {
        this.output = output;
        Scenes.Install();
        HostPage.Install();
        Host.LogHandler = (type, text) => output.WriteLine(Prefix(type) + text);
        Scenes.Loaded = name => output.WriteLine("LoadLevel " + name);
    }

    /// <summary>
    /// Errors, exceptions and warnings get a tag; every other log type prints bare.
    /// </summary>
    static string Prefix(LogType type)
    {
        return type == LogType.Error ? "ERROR: " : type == LogType.Exception ? "EXCEPTION: " : type == LogType.Warning ? "WARNING: " : "";
    }

    public void Start(string scene) { Host.PerformLoad(scene); }

    public void Frame()
    {
        Host.Frame();
        PrintScreen();
    }

    /// <summary>
    /// Stops early once the game asks to quit, so later frames are skipped.
    /// </summary>
    public void Frames(int n) { for (int i = 0; i < n && !Host.QuitRequested; i++) Frame(); }

    /// <summary>
    /// Converts seconds to whole frames of Time.Step, at least one: with a 0.02 step, 0.5 s gives
    /// 25 frames and 0.005 s rounds to 0, then rises to 1.
    /// </summary>
    public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / Time.Step))); }

    // Prints the visible controls when they change, at most every ten frames unless an action just ran.
    void PrintScreen()
    {
        string screen = Screen();
        // A skipped change is not lost: lastScreen stays old, so if the screen still differs it
        // prints once ten frames have passed (e.g. last print at 40, change at 45, printed at 50).
        if (screen == lastScreen || (!acted && Host.FrameCount - lastPrint < 10)) return;
        acted = false;
        lastScreen = screen;
        lastPrint = Host.FrameCount;
        output.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s " + Application.loadedLevelName + "]");
        output.Write(screen);
    }

    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (DrawnControl c in HostGUI.Controls)
        {
            // Skips empty, nearly transparent (alpha at most 0.01), hidden and Texture controls;
            // newlines are escaped below so each control stays on one output line.
            if (string.IsNullOrEmpty(c.text) || c.alpha <= 0.01f || !c.visible || c.kind == "Texture") continue;
            sb.Append("  ").Append(c.kind).Append(c.enabled ? "" : " (disabled)").Append(" \"").Append(c.text.Replace("\n", "\\n")).Append("\"\n");
        }
        return sb.ToString();
    }

    public void Run(IEnumerable<string> lines)
    {
        foreach (string line in lines)
        {
            // Checked before each line, so a quit ends the script and the remaining lines are
            // ignored.
            if (Host.QuitRequested) return;
            Do(line);
        }
    }

    // One input-script action (README lists them).
    public void Do(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // rest keeps inner spaces, so click labels and player names may contain them.
        string rest = line.Substring(w[0].Length).Trim();
        // Set even for unknown actions, so the next screen change prints at once.
        acted = true;
        switch (w[0])
        {
            case "wait": Wait(F(w[1])); break;
            case "click":
                HostGUI.QueueClick(rest);
                // Runs up to 500 frames until the GUI consumes the click, then cancels it so a
                // stale click cannot land on a later screen.
                for (int i = 0; i < 500 && HostGUI.ClickPending; i++) Frame();
                if (HostGUI.ClickPending) { HostGUI.CancelClick(); output.WriteLine("(nothing to click: \"" + rest + "\")"); }
                break;
            case "clickat": HostGUI.QueueClickAt(F(w[1]), F(w[2])); Frames(2); break;
            // The first word is an integer and the typed text is whatever follows it.
            case "type": HostGUI.QueueType(int.Parse(w[1]), rest.Substring(w[1].Length).TrimStart()); Frames(2); break;
            case "key":
                HostInput.SetKey(w[1], true);
                // Holds the key for the given seconds, or one frame without a duration; the extra
                // frame after release lets scripts see the key go up.
                Frames(w.Length > 2 ? Math.Max(1, (int)Math.Round(F(w[2]) / Time.Step)) : 1);
                HostInput.SetKey(w[1], false);
                Frame();
                break;
            case "axis": // the name may hold a space ("Mouse X"): it runs up to the first number
                // For "axis Mouse X 0.5 1", v stops at 3: the name is "Mouse X", the value 0.5,
                // held one second and then reset to 0.
                int v = 2;
                while (!float.TryParse(w[v], NumberStyles.Float, CultureInfo.InvariantCulture, out _)) v++;
                string axis = string.Join(" ", w, 1, v - 1);
                HostInput.SetAxis(axis, F(w[v]));
                if (w.Length > v + 1) { Wait(F(w[v + 1])); HostInput.SetAxis(axis, 0f); }
                break;
            case "mouse": HostInput.SetMousePosition(F(w[1]), F(w[2])); break;
            case "send":
                GameObject target = GameObject.Find(w[1]);
                if (target == null) output.WriteLine("(no object " + w[1] + ")");
                else if (w.Length > 3) target.SendMessage(w[2], string.Join(" ", w.Skip(3)));
                else target.SendMessage(w[2]);
                Frame();
                break;
            case "join": PhotonLoopback.PlayerJoins(rest); Frame(); break;
            // First throws if no player has that name.
            case "leave": PhotonLoopback.PlayerLeaves(PhotonNetwork.playerList.First(p => p.name == rest)); Frame(); break;
            case "remote": // NAME joins; your car plays NAME's on their client, and their car here is its copy
                PhotonPlayer other = PhotonLoopback.PlayerJoins(rest);
                while (!PhotonNetwork.playerList.Contains(other)) Frame();
                SpawningScript spawn = (SpawningScript)UnityEngine.Object.FindObjectOfType(typeof(SpawningScript));
                PhotonLoopback.RemoteCopy(SpawningScript.playertrans.gameObject, (SpawningScript.team2 == "blue" ? spawn.pPrefabsB : spawn.pPrefabsR)[0], other);
                Frame();
                break;
            case "print": PrintTree(); break;
            default: output.WriteLine("(unknown action: " + line + ")"); break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    void PrintTree()
    {
        foreach (GameObject go in Host.SceneObjects())
            if (go.transform.parent == null) PrintNode(go.transform, 0);
    }

    void PrintNode(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // Lists the attached component type names, leaving out Transform.
        string comps = string.Join(",", go.GetComponents(typeof(Component)).Where(c => !(c is Transform)).Select(c => c.GetType().Name));
        Vector3 p = t.position;
        string where = string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z);
        Camera cam = Camera.main;
        if (cam != null)
        {
            Vector3 s = cam.WorldToScreenPoint(p);
            // Only points in front of the camera (z > 0) get a screen position, with y measured
            // down from the top.
            if (s.z > 0) where += string.Format(CultureInfo.InvariantCulture, " screen ({0:0}, {1:0})", s.x, UnityEngine.Screen.height - s.y);
        }
        output.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") + (comps.Length > 0 ? " {" + comps + "}" : "") + where);
        foreach (Transform c in t) PrintNode(c, depth + 1);
    }
}
