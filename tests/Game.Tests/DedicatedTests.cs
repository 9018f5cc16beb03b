/*
 * One test follows the headless server path end to end. It sets HeadlesssDedServer.isServerHost,
 * logs in as a guest and starts a server through messages to AuthGameObject and LoginWindow, then
 * checks the host's reduced rates. A scripted player joins and leaves, and finally a room
 * registered through the legacy host list is joined. The finally block restores the static flags,
 * volume and host registration that later tests would otherwise inherit.
 */
using UnityEngine;
using Xunit;

public class DedicatedTests
{
    [Fact]
    public void A_dedicated_host_hosts_until_its_last_player_leaves_then_rejoins_an_admin_host_from_the_menu()
    {
        if (ConduitInputReciever.ht.Count == 0) new Play("Preloader").Run("wait 0.1"); // its input table, which the maps read
        // Clears any name left by an earlier test so the menu starts logged out.
        AuthGameObject.username = LoginWindow.username = "";
        MasterServerScript.curworld = 0;
        HeadlesssDedServer.isServerHost = true; // as the Player's --server sets it
        try
        {
            Play play = new Play("Menu");
            PlayerPrefs.SetInt("tutorialKey", 0);
            play.Run("wait 1", "click Play as Guest", "wait 6", "send /AuthGameObject Gametype Team Death-Match",
                "send /AuthGameObject Timelimit 10 minutes", "send /LoginWindow/MasterServer remotestartserver", "wait 12");
            Assert.Equal("MainScene", Application.loadedLevelName);
            Assert.DoesNotContain("Exception", play.Text); // the login's fade, with the cameras off
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Contains("Label \"Hosting for player guest_", Game.Screen());
            Assert.True(AudioController.hideGUI);
            Assert.Equal(0f, AudioListener.volume);
            // Both rates are 11 while the host is alone; once a player joins, the frame rate goes
            // up to 22.
            Assert.Equal(11, PhotonNetwork.sendRate);
            Assert.Equal(11, Application.targetFrameRate);

            play.Run("wait 5"); // alone, the host waits for players
            Assert.Equal("MainScene", Application.loadedLevelName);
            play.Run("join pilot", "wait 1");
            Assert.Equal(22, Application.targetFrameRate);
            play.Run("leave pilot", "wait 3");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Null(PhotonNetwork.room);

            // Back in the menu, the legacy host list is polled; an "Admin" host's room is joined.
            MasterServer.RegisterHost("CarbonCombat", "admin's game", "Admin");
            MasterServer.RequestHostList("CarbonCombat");
            string room = MasterServer.PollHostList()[0].guid;
            // Adds a loopback room named by the listed host's guid, so ReconnecttoServer has that
            // room to join.
            PhotonLoopback.AddRoom(room, 8, null, "admin");
            play.Run("send /ReconnecttoServer starter admin", "wait 3");
            Assert.Equal(room, PhotonNetwork.room.name);
        }
        finally
        {
            HeadlesssDedServer.isServerHost = AudioController.hideGUI = false;
            AudioListener.volume = 1f;
            MasterServer.UnregisterHost();
        }
    }
}
