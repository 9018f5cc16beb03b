/*
 * Menu loads the menu scene after clearing the login names and resetting PhotonLoopback, so every
 * test starts unconnected. LoggedIn adds the pilot login and a 6 s wait that passes the lobby
 * join. The tests click buttons by label, type into numbered fields, and compare the GUI dump in
 * play.Text against state seeded in Backend. In that dump, consecutive controls appear as
 * newline-and-indent separated lines.
 */
using GameServer;
using Xunit;

public class MenuTests
{
    // A fresh start at the menu: nobody logged in, Photon not connected yet.
    static Play Menu(params string[] lines)
    {
        AuthGameObject.username = LoginWindow.username = "";
        // Clears the state a previous test left in the loopback, such as its rooms.
        PhotonLoopback.Reset();
        return new Play("Menu").Run(lines);
    }

    // The menu after pilot has logged in (the server list; Photon reaches the lobby at about 3 s).
    static Play LoggedIn(params string[] lines)
    {
        return Menu("wait 1", "type 0 pilot", "type 1 secret", "click Login", "wait 6").Run(lines);
    }

    [Fact]
    public void The_menus_fullscreen_button_goes_fullscreen_at_the_largest_mode_and_back()
    {
        // The button is clicked by position rather than by label; 0.1 s lets the mode change take
        // effect.
        Play play = Menu("wait 1", "clickat 50 753", "wait 0.1");
        Assert.True(UnityEngine.Screen.fullScreen);
        Assert.Equal(1080, UnityEngine.Screen.height);
        play.Run("clickat 50 1065", "wait 0.1"); // the button at the bottom of the larger screen
        Assert.False(UnityEngine.Screen.fullScreen);
    }

    [Fact]
    public void Rankings_show_my_rank_and_points_and_the_players_around()
    {
        using (new Backend())
        {
            Play play = LoggedIn("click Rankings", "wait 1");
            // Ranks come from the backend's seeded users, where pilot's 1200 points place third.
            Assert.Contains("Label \"Your rank: #3 with 1200 points\"", play.Text);
            Assert.Contains("Button \"#1 ace - 9400\"", play.Text);
            Assert.Contains("Button \"#4 rookie - 300\"", play.Text);
            Assert.Equal(1200, DisplayTopPlayers.mypointsStat); // what the shop and the AI difficulty read
        }
    }

    [Fact]
    public void A_ranking_row_opens_that_players_profile()
    {
        using (new Backend())
        {
            Play play = LoggedIn("click Rankings", "wait 1", "click #2 wingman - 2600", "wait 1");
            // The doubled backslashes match literal backslash-n sequences in the dumped label.
            Assert.Contains("Label \"Ranking: 2\\nCredits: 800\\nXP: 2600\\nItems: 1\\nLast Login: Today\\nLoadout: Rocket Launcher\\nWorlds: 1\\nAchievements: 0/15\"", play.Text);
            Assert.False(AdjustCamDistance.showRankWindow);
        }
    }

    [Fact]
    public void A_profile_adds_then_removes_a_friend()
    {
        using (Backend backend = new Backend())
        {
            Play play = LoggedIn("click Profile", "type 0 ace", "click View Profile", "wait 1", "click Add Friend", "wait 2");
            Assert.Contains("Label \"Ranking: 1\\nCredits: 5000\\nXP: 9400\\nItems: 0\\nLast Login: 3 days ago\\nLoadout: Rocket Launcher, Plasma Blaster\\nWorlds: 0\\nAchievements: 0/15\"", play.Text);
            // Adding ace appends it after the existing friend wingman.
            Assert.Equal(new[] { "wingman", "ace" }, backend.State.FindUser("pilot").Friends);
            play.Run("click Chat", "wait 1");
            Assert.Contains("Button \"ace (offline)\"", play.Text);
            play.Run("click ace (offline)", "wait 1", "click Unfriend", "wait 2");
            Assert.Contains("Box \"Unfriended Player\"", play.Text);
            Assert.Equal(new[] { "wingman" }, backend.State.FindUser("pilot").Friends);
        }
    }

    [Fact]
    public void The_world_browser_lists_top_new_and_my_worlds_five_a_page()
    {
        using (Backend backend = new Backend())
        {
            // With six more worlds rated 1 the total is eight: page one holds five, so the next
            // top page holds World 5, World 4 and World 3.
            for (int i = 3; i <= 8; i++)
                backend.State.Worlds.Add(new World { File = "w" + i + ".cwf", Author = "ace", Name = "World " + i, Data = "x*0$", Ratings = { 1 } });
            Play play = LoggedIn("click Worlds", "wait 1");
            // The newline-and-indent joins consecutive controls as the dump prints them, so the
            // order is checked too.
            Assert.Contains("Label \"Tiny Arena - 4.5\"\n  Label \"Ramp Park - 3\"\n  Label \"World 8 - 1\"", play.Text);
            Assert.Contains("Label \"Newest\"\n  Label \"World 8\"", play.Text);
            Assert.Contains("Label \"My Worlds\"\n  Label \"Tiny Arena\"\n", play.Text);
            play.Run("click Next Top", "wait 1");
            Assert.Contains("Label \"World 3 - 1\"\n  Button \"Previous Top\"", play.Text);
            play.Run("click Next New", "wait 1");
            Assert.Contains("Label \"Tiny Arena\"\n  Button \"Previous New\"", play.Text);
        }
    }

    [Fact]
    public void A_lobby_chat_line_comes_back_and_an_empty_one_is_not_sent()
    {
        using (new Backend())
        {
            // The second typed line is only spaces; the missing "pilot: " label shows it was not
            // sent.
            Play play = LoggedIn("click Chat", "wait 1", "type 0 hello lobby", "key Return", "wait 0.5", "type 0   ", "key Return", "wait 0.5");
            Assert.Equal("chatRoom2", PhotonNetwork.room.name);
            Assert.Contains("Label \"pilot: hello lobby\"", play.Text);
            Assert.DoesNotContain("Label \"pilot: \"", play.Text);
            play.Run("click Message wingman", "wait 0.5", "type 0 hi |wingman", "key Return", "wait 0.5");
            Assert.Contains("Label \"[User is not online]\"", play.Text);
        }
    }

    [Fact]
    public void A_chat_line_before_the_chat_room_is_joined_gets_the_error()
    {
        using (new Backend())
        {
            // With canChat forced false and only 0.5 s after login, the send happens before the
            // lobby chat is reachable.
            DisplayTopPlayers.canChat = false;
            Play play = Menu("wait 1", "type 0 pilot", "type 1 secret", "click Login", "wait 0.5", "click Chat", "type 0 too soon", "key Return", "wait 0.5");
            Assert.Contains("Label \"Error: Still connecting to the lobby chat! Please wait a few seconds...\"", play.Text);
            Assert.DoesNotContain("pilot: too soon", play.Text);
        }
    }

    [Fact]
    public void The_achievements_window_shows_the_earned_ones_and_a_new_one_pays_50_credits()
    {
        using (Backend backend = new Backend())
        {
            Play play = LoggedIn("click Achievements", "wait 1");
            Assert.Contains("Label \"I am a Server\"\n  Label \"Host a game.\"\n  Label \"Six in a Row\"\n  Label \"(Description Hidden)\"", play.Text);
            Assert.Contains("Label \"Kill a teammate.\"", play.Text);
            // The 11 s wait covers the award reaching the backend and its notice; credits go from
            // 1550 to 1600.
            play.Run("send /AuthGameObject gotAch Whoosh!", "wait 11");
            Assert.Contains("Label \"Whoosh! - Get launched by a ramp. (+50 credits)\"", play.Text);
            Assert.Equal(1600, backend.State.FindUser("pilot").Credits);
            Assert.StartsWith("1|0|0|1|1|0", backend.State.FindUser("pilot").Achievements);
            // A second short of 7200 s, so the next 11 s of play cross two hours.
            AuthGameObject.timePlayed = 7199f; // two hours of play, less a second
            play.Run("wait 11");
            Assert.Contains("Label \"Two Hours - Play for two hours. (+50 credits)\"", play.Text);
        }
    }

    [Fact]
    public void An_old_version_and_a_banned_address_are_told()
    {
        using (Backend backend = new Backend())
        {
            backend.State.Version = "9.9";
            // A different version and a banned loopback address let one menu load show both
            // messages.
            backend.State.BannedIPs.Add("127.0.0.1");
            Play play = Menu("wait 2");
            Assert.Contains("Label \"A newer version of the game is out! Refresh the page to update.\"", play.Text);
            Assert.Contains("Box \"You were banned from online play.\"", play.Text);
            Assert.True(AuthGameObject.isBanned);
        }
    }
}
