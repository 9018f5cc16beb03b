using System.Globalization;
using UnityEngine;
using UnityEngine.Hosting;

/// <summary>Into a map the way a player gets there: the server list as a guest, Create Game, Start Server, a team.</summary>
public static class InMap
{
    public static Play Enter(string gameType = "Team Death-Match", string world = null, string team = "Red Team")
    {
        if (ConduitInputReciever.ht.Count == 0) new Play("Preloader").Run("wait 0.1"); // its input table, which the maps read
        AuthGameObject.username = LoginWindow.username = "";
        Play play = new Play("Menu");
        PlayerPrefs.SetInt("tutorialKey", 0);
        play.Run("wait 1", "click Play as Guest", "wait 6", "click Create Game", "wait 1");
        if (world != null) play.Run("click " + world);
        int i = HostGUI.Controls.FindIndex(c => c.text == "Game Type:");
        Rect r = HostGUI.Controls[i + 1].rect;
        play.Run(string.Format(CultureInfo.InvariantCulture, "clickat {0} {1}", r.x + r.width / 2, r.y + r.height / 2), "click " + gameType);
        play.Run("click Start Server", "wait 12");
        if (team != null) play.Run("click " + team + " (0)", "wait 3");
        return play;
    }
}
