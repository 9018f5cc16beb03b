/*
 * Exercises the lobby's server list against a Backend: creating, joining, quick-playing and
 * searching rooms, and loading built-in and downloaded maps. Lobby logs in as a guest with a fixed
 * random seed and waits for the list. Pick finds a popup by the order its controls are drawn in.
 * Shows steps frames until some text appears, because some messages last a single frame. Each test
 * runs inside a using block of a new Backend.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class ServerBrowserTests
{
    // The server list as a guest sees it, the tutorial already done (else Connect and Create lead into it).
    static Play Lobby()
    {
        // The Preloader runs at most once per process to fill ConduitInputReciever.ht; a nonempty
        // table means an earlier test already ran it.
        if (ConduitInputReciever.ht.Count == 0) new Play("Preloader").Run("wait 0.1"); // its input table, which the maps read
        // The username fields are static, so a login from an earlier test would otherwise carry
        // over.
        AuthGameObject.username = LoginWindow.username = "";
        // Seed 9 gives this lobby the same random numbers on every run.
        Play play = new Play("Menu", 9);
        // The key is set after the Play constructor, which deletes all PlayerPrefs, so it survives
        // into the session.
        PlayerPrefs.SetInt("tutorialKey", 0);
        return play.Run("wait 1", "click Play as Guest", "wait 6");
    }

    static MasterServerScript Master { get { return (MasterServerScript)Object.FindObjectOfType(typeof(MasterServerScript)); } }

    // Opens the popup list drawn just after the label, then picks the entry.
    static void Pick(Play play, string label, string entry)
    {
        int i = HostGUI.Controls.FindIndex(c => c.text == label);
        // The popup's button is taken as the control drawn right after its label, so its index is
        // the label's plus one.
        Rect r = HostGUI.Controls[i + 1].rect;
        // InvariantCulture writes the centre coordinates with a period decimal point whatever the
        // machine's locale. For example, x 300 and width 100 give a click at 350.
        play.Run(string.Format(CultureInfo.InvariantCulture, "clickat {0} {1}", r.x + r.width / 2, r.y + r.height / 2), "click " + entry);
    }

    // Waits until the screen shows the text (some show for a single frame).
    static bool Shows(Play play, string text)
    {
        // The screen is checked before each frame, for up to 1000 frames, so text that is drawn
        // for only one frame is still caught.
        for (int i = 0; i < 1000; i++, play.Game.Frame())
            if (Game.Screen().Contains(text)) return true;
        return false;
    }

    [Fact]
    public void Create_Game_hosts_a_team_death_match_on_the_chosen_map_and_loads_into_it()
    {
        using (new Backend())
        {
            Play play = Lobby().Run("click Create Game", "wait 1");
            // The map's button label is worlds[3] with the "[rainy]" marker removed; the room name
            // is expected to start with that label.
            string chokepoint = Master.worlds[3].Replace("[rainy]", "");
            play.Run("click " + chokepoint);
            Pick(play, "Game Type:", "Team Death-Match");
            play.Run("click Start Server");
            // Shows is used here because the 100% loading text can be on screen for only a single
            // frame.
            Assert.True(Shows(play, "Loading Map - 100%"));
            play.Run("wait 5");
            Assert.Contains("LoadLevel ChokePoint", play.Text);
            Assert.Contains("Box \"Choose a Team\"", play.Text);
            Assert.Equal("Team Death-Match", AuthGameObject.gametype);
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.StartsWith(chokepoint, PhotonNetwork.room.name);
            Assert.True(PhotonNetwork.isMessageQueueRunning);
        }
    }

    [Fact]
    public void Connect_on_an_AI_room_fakes_the_connection_then_hosts_it_with_its_bots()
    {
        using (new Backend())
        {
            Play play = Lobby();
            // Picks the first AI room that has no whirldurl and whose game type isn't Deathmatch.
            AIPlayer ai = Master.aiArray.Cast<AIPlayer>().First(a => a.whirldurl == "" && a.gametype != "Deathmatch");
            // Typing the room's location into field 0 filters the list down to that room before
            // Connect.
            play.Run("type 0 " + ai.location, "wait 0.5", "click Connect");
            Assert.True(Shows(play, "Box \"Connecting To Server\""));
            play.Run("wait 12");
            Assert.Contains("Successfully connected! Joining the game...", play.Text);
            Assert.Contains("Box \"Choose a Team\"", play.Text);
            // The bot's name must appear in the output followed by an escaped newline.
            Assert.Contains(ai.ainame + "\\n", play.Text);
            Assert.True(AuthGameObject.isAIserver);
            Assert.StartsWith(ai.location, PhotonNetwork.room.name);
        }
    }

    [Fact]
    public void Connect_joins_a_players_room_and_loads_its_map()
    {
        using (new Backend())
        {
            Play play = Lobby();
            // The part of the room name before '*' is the map's label, followed by a random
            // suffix. The comment property holds pipe-separated fields; its second field,
            // Deathmatch, is what AuthGameObject.gametype is expected to become.
            PhotonLoopback.AddRoom("Unity Island (Sunny)*" + UnityEngine.Random.Range(0, 999999), 8,
                new Hashtable { { "comment", "rook|Deathmatch|rook||||THIS*SERVER*IS*JOINABLE||500|" } }, "rook");
            play.Run("type 0 rook", "wait 0.5", "click Connect", "wait 10");
            Assert.Contains("Successfully connected! Joining the game...", play.Text);
            Assert.Contains("LoadLevel NewIsland", play.Text);
            Assert.Equal("Deathmatch", AuthGameObject.gametype);
            Assert.False(PhotonNetwork.isMasterClient);
            Assert.True(PhotonNetwork.isMessageQueueRunning);
            Assert.Contains("has joined the server!", ((ChatScript)Object.FindObjectOfType(typeof(ChatScript))).chatlist.Cast<string>().Last());
            // The room's remote owner is made to leave before the test ends.
            PhotonLoopback.PlayerLeaves(PhotonNetwork.playerList.First(p => !p.isLocal));
        }
    }

    [Fact]
    public void Quick_Play_finds_a_room_and_joins_it()
    {
        using (new Backend())
        {
            Play play = Lobby().Run("click Quick Play");
            Assert.True(Shows(play, "Box \"Finding Server\""));
            play.Run("wait 20");
            Assert.Contains("Attempting to join server ", play.Text);
            Assert.Contains("Loading Map - 100%", play.Text);
            Assert.NotNull(PhotonNetwork.room);
            // Any level other than Menu counts, since Quick Play may pick whichever room it finds.
            Assert.NotEqual("Menu", Application.loadedLevelName);
        }
    }

    [Fact]
    public void A_custom_Whirld_URL_that_fails_shows_the_failure_and_goes_back_to_the_menu()
    {
        using (new Backend())
        {
            Play play = Lobby().Run("click Create Game", "wait 1", "click More Maps", "click Custom World URL",
                "type 1 http://nowhere.example/My/Whirld.utw", "click Start Server");
            // This URL's download ends in WWWError, which the test expects to show the failure box
            // and then return to Menu.
            Assert.True(Shows(play, "Box \"Map Loading Failed!\""));
            play.Run("wait 1");
            Assert.Contains("LoadLevel CCWhirldScene", play.Text);
            Assert.Equal(WhirldInStatus.WWWError, WhirldIn.status);
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }

    [Fact]
    public void A_listed_community_world_loads_the_overlay_fades_and_a_team_is_picked()
    {
        using (new Backend())
        {
            Play play = Lobby().Run("click Create Game", "wait 1", "click More Maps", "click Morgan's Freestyle", "click Quinn's Sky King");
            Pick(play, "Game Type:", "Team Death-Match");
            play.Run("click Start Server", "wait 16", "click Red Team (0)", "wait 1");
            Assert.Contains("WWW GET http://maps.example/QuinnsSkyKing/Whirld.utw -> 200", play.Text);
            Assert.Contains("Box \"Map Successfully Loaded!\"", play.Text);
            // Game.Screen() holds only the current frame, while play.Text holds all the output.
            // The message is in the output but gone from the screen, which shows the overlay
            // faded.
            Assert.DoesNotContain("Map Successfully Loaded!", Game.Screen());
            Assert.Contains("allied with the red team", Game.Screen());
        }
    }

    [Fact]
    public void Game_Options_is_greyed_for_Sanctum_whose_older_dialog_has_no_lists()
    {
        using (new Backend())
        {
            // worlds[4], without "[rainy]", is the map whose Game Options button must be disabled.
            Lobby().Run("click Create Game", "wait 1", "click " + Master.worlds[4].Replace("[rainy]", ""), "wait 0.5");
            Assert.Contains("Button (disabled) \"Game Options\"", Game.Screen());
        }
    }

    [Fact]
    public void The_list_sorts_by_players_both_ways_and_a_search_keeps_the_matching_rooms()
    {
        using (new Backend())
        {
            Play play = Lobby();
            int[] players = Players();
            // The list starts sorted by player count, highest first; one click on the Players
            // header must reverse the order.
            Assert.Equal(players.OrderByDescending(p => p), players);
            play.Run("click Players", "wait 0.2");
            Assert.Equal(players.OrderBy(p => p), Players());
            AIPlayer ai = Master.aiArray.Cast<AIPlayer>().First();
            play.Run("type 0 " + ai.ainame, "wait 0.2");
            // A single Connect button left means the search kept exactly one room.
            Assert.Single(HostGUI.Controls, c => c.text == "Connect");
            Assert.Contains(HostGUI.Controls, c => c.text == ai.ainame);
        }
    }

    // The player counts of the listed rooms, top to bottom.
    static int[] Players()
    {
        // Room rows are the labels containing " / ", and the number before the slash is the player
        // count; for example, "3 / 8" gives 3.
        return HostGUI.Controls.Where(c => c.kind == "Label" && c.text.Contains(" / ")).Select(c => int.Parse(c.text.Split('/')[0].Trim())).ToArray();
    }
}
