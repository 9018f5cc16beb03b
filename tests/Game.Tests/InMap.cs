using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

/// <summary>Into a map the way a player gets there: the server list as a guest (or logged in), Create Game, Start Server, a team
/// (or, with aiRoom, Connect on the first listed AI room of that game type on a built-in map, which hosts it with its bots).</summary>
public static class InMap
{
    public static Play Enter(string gameType = "Team Death-Match", string world = null, string team = "Red Team", string[] login = null, bool aiRoom = false, string timeLimit = null)
    {
        if (ConduitInputReciever.ht.Count == 0) new Play("Preloader").Run("wait 0.1"); // its input table, which the maps read
        AuthGameObject.username = LoginWindow.username = "";
        MasterServerScript.curworld = 0; // the world a fresh run starts on (a test that picked More Maps leaves 5)
        Play play = new Play("Menu");
        PlayerPrefs.SetInt("tutorialKey", 0);
        play.Run("wait 1");
        play.Run(login == null ? new[] { "click Play as Guest" } : new[] { "type 0 " + login[0], "type 1 " + login[1], "click Login" }); // login: user, password (a Backend running)
        play.Run("wait 6");
        if (aiRoom)
        {
            MasterServerScript master = (MasterServerScript)Object.FindObjectOfType(typeof(MasterServerScript));
            play.Run("type 0 " + master.aiArray.Cast<AIPlayer>().First(a => a.gametype == gameType && a.whirldurl == "").ainame, "wait 0.5", "click Connect", "wait 12");
            if (team != null) play.Run("click " + HostGUI.Controls.First(c => c.text.StartsWith(team + " (")).text, "wait 3");
            return play;
        }
        play.Run("click Create Game", "wait 1");
        if (world != null) play.Run("click " + world);
        foreach (string[] pick in new[] { new[] { "Game Type:", gameType }, new[] { "Time Limit:", timeLimit } })
        {
            if (pick[1] == null) continue;
            int i = HostGUI.Controls.FindIndex(c => c.text == pick[0]);
            Rect r = HostGUI.Controls[i + 1].rect;
            play.Run(string.Format(CultureInfo.InvariantCulture, "clickat {0} {1}", r.x + r.width / 2, r.y + r.height / 2), "click " + pick[1]);
        }
        play.Run("click Start Server", "wait 12");
        if (team != null) play.Run("click " + team + " (0)", "wait 3");
        return play;
    }
}
