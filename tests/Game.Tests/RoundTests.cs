/*
 * Plays whole rounds in the car maps and checks what players see and what the backend records:
 * scoreboards, credits, out-of-bounds warnings, spectating, team balancing, evictions and players
 * leaving. Each test enters a map through InMap.Enter, then stands in for other clients or the
 * master by sending RPCs or SendMessage calls straight to scene objects, and lets time pass with
 * wait lines. ClockAt, Kill and Roster wrap the calls used most often, so each step reads as a
 * round event. Checks read either play.Text, everything printed so far, or Game.Screen().
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// The user and password InMap.Enter types into the login fields; the login needs a Backend
    /// running, so each test that passes these wraps itself in one.
    /// </summary>
    static readonly string[] Pilot = { "pilot", "secret" };

    /// <summary>
    /// GameObject.Find returns null when nothing matches, which the spectator test relies on after
    /// r removes the bot.
    /// </summary>
    static GameObject Obj(string path) { return GameObject.Find(path); }

    // The master's clock broadcast (InGameScores.updateAll) with that many seconds left.
    static void ClockAt(int seconds)
    {
        // The first two arguments are the team scores, as the defeat test sets them; here both
        // stay 0, so only the clock changes.
        Obj("/GUI/GameScores").GetComponent<PhotonView>().RPC("updateAll", PhotonTargets.All, 0, 0, seconds, 0);
    }

    // The kill credit the killer's client takes when a car dies (CalculateHealth.findkiller, sent to all).
    static void Kill(string victim)
    {
        // The RPC is sent from the local car's collider view with pilot hard-coded as killer, so
        // the kill credit goes to the logged-in player.
        SpawningScript.playertransCar.Find("Colliders/MainBoxCol").GetComponent<PhotonView>().RPC("findkiller", PhotonTargets.All, "pilot", victim, false, "fragged");
    }

    /// <summary>
    /// First throws when no roster entry has that name, so a missing player fails the test at the
    /// lookup.
    /// </summary>
    static NetPlayer Roster(string name) { return SpawningScript.netPlayers.Cast<NetPlayer>().First(p => p.username == name); }

    [Fact]
    public void A_deathmatch_round_as_red_ends_on_the_clock_with_the_scoreboard_and_credits_then_the_next_starts_and_Leave_goes_to_the_menu()
    {
        using (Backend backend = new Backend())
        {
            // With aiRoom the player joins an existing bot room, and with team null no team button
            // is clicked; the game itself must put both the player and the bot on red.
            Play play = InMap.Enter("Deathmatch", team: null, login: Pilot, aiRoom: true);
            string bot = MasterServerScript.ainame;
            Assert.Equal("red", SpawningScript.team2);
            Assert.Equal("red", Roster(bot).team);
            Assert.NotNull(SpawningScript.playertransCar);
            Assert.Contains(HostGUI.Controls, c => c.kind == "Texture" && c.text == "mainbar");
            Assert.Contains(HostGUI.Controls, c => c.kind == "Texture" && c.text == "rocketicon");
            Assert.Contains("Label \"09:5", play.Text);
            // The master's room comment has to start with the host, the game type and the player
            // list, host first.
            Assert.StartsWith("pilot|Deathmatch|pilot, " + bot, (string)PhotonNetwork.room.customProperties["comment"]);

            // Credits are read before the round ends, so the bonus is checked as a difference
            // rather than as a total.
            int credits = backend.State.FindUser("pilot").Credits;
            // These two messages give pilot one kill and the bot one death, which the summary rows
            // checked below must show.
            Obj("/TeamChooseGUI").SendMessage("addkiller", "pilot"); // what CalculateHealth sends when pilot kills the bot
            Obj("/TeamChooseGUI").SendMessage("addvictim", bot);
            ClockAt(2);
            // Setting two seconds left and then waiting four lets the round end on the clock.
            play.Run("wait 4");
            Assert.Contains("Box \"Battle Summary\"", play.Text);
            // Pilot's row is ranked first with the 1 and 0 just added, and the bot's row below has
            // the two numbers swapped.
            Assert.Contains("Label \"#1\"\n  Label \"pilot\"\n  Label \"1\"\n  Label \"0\"\n  Button \"Friend\"", play.Text);
            Assert.Contains("Label \"" + bot + "\"\n  Label \"0\"\n  Label \"1\"", play.Text);
            Assert.Contains("Round Bonus: Top player in server (+30 credits)", play.Text);
            // The round bonus of 30 must reach the backend as well as the screen.
            Assert.Equal(credits + 30, backend.State.FindUser("pilot").Credits);
            Assert.Contains("Label \"You now have " + (credits + 30) + " credits.\"", play.Text);

            // Sixteen more seconds take the game past the summary into the next round, whose fresh
            // clock and zeroed kill count are checked next.
            play.Run("wait 16");
            Assert.Contains("Label \"10:00\"", play.Text.Substring(play.Text.LastIndexOf("Battle Summary")));
            Assert.Equal(0, Roster("pilot").kills);
            Assert.DoesNotContain("Battle Summary", Game.Screen());
            // Credits are read again, so the kill payment is checked apart from the earlier round
            // bonus.
            credits = backend.State.FindUser("pilot").Credits;
            Kill(bot);
            play.Run("wait 1");
            Assert.Contains("Box \"Credits Earned: 56\\n", Game.Screen()); // 31 for the kill, 25 for the round's first
            Assert.Equal(credits + 56, backend.State.FindUser("pilot").Credits);
            // Leaving needs a second, confirming click, whose label starts its countdown at 5.
            play.Run("click Leave Current Game", "click Click to Confirm (5)", "wait 2");
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }

    [Fact]
    public void A_kills_credits_are_paid_during_a_five_minute_round()
    {
        using (Backend backend = new Backend())
        {
            // A created five-minute round without bots; Kill names a victim who never joined, and
            // the same 56 credits must still be paid.
            Play play = InMap.Enter("Deathmatch", team: null, login: Pilot, timeLimit: "5 minutes");
            int credits = backend.State.FindUser("pilot").Credits;
            Kill("rook");
            play.Run("wait 1");
            Assert.Contains("Box \"Credits Earned: 56\\n", Game.Screen());
            Assert.Equal(credits + 56, backend.State.FindUser("pilot").Credits);
        }
    }

    [Fact]
    public void The_hosts_evict_sends_the_named_player_to_the_menu_which_says_so()
    {
        // The arguments are built after Enter returns, so they read the name the game gave the
        // guest; Return opens the chat, /e with that name evicts, and Return sends it, so the host
        // evicts itself.
        Play play = InMap.Enter().Run("key Return", "type 0 /e " + AuthGameObject.username, "key Return", "wait 3");
        Assert.Equal("Menu", Application.loadedLevelName);
        // Only text printed after the last LoadLevel Menu is searched, so the message must appear
        // on the menu the eviction led to.
        Assert.Contains("Label \"You were evicted from the server.\"", play.Text.Substring(play.Text.LastIndexOf("LoadLevel Menu")));
    }

    [Fact]
    public void Before_picking_a_team_a_player_roams_with_the_spectator_bot_and_r_stops_it()
    {
        // Holding Vertical for two seconds drives the roaming spectator bot forward.
        Play play = InMap.Enter(team: null).Run("click Click Here to Roam", "axis Vertical 1 2");
        Transform bot = Obj("SpectatorBot(Clone)").transform;
        // The bot has to end more than 10 units further along z than the spectator controller.
        Assert.True(bot.position.z > Obj("SpectatorController").transform.position.z + 10);
        Assert.Same(bot, SpawningScript.playertrans);
        Assert.Same(bot, Camera.main.GetComponent<smoothfollow>().target);
        Assert.DoesNotContain("Choose a Team", Game.Screen());
        // Pressing r must remove the bot, clear playertrans and bring back the team chooser with
        // its roam button.
        play.Run("key r", "wait 0.5");
        Assert.Null(Obj("SpectatorBot(Clone)"));
        Assert.Null(SpawningScript.playertrans);
        Assert.Contains("Box \"Choose a Team\"", Game.Screen());
        Assert.Contains("Button \"Click Here to Roam\"", Game.Screen());
    }

    [Fact]
    public void Leaving_the_battlefield_warns_for_ten_seconds_then_kills_the_car()
    {
        Play play = InMap.Enter();
        SpawningScript.playertransCar.position += new Vector3(100, 0, 0); // backed out past the edge behind the red spawn
        play.Run("wait 1");
        Assert.Contains("Box \"Warning: Leaving the Battlefield\"", Game.Screen());
        // One second into the ten-second limit, the warning shows 9 seconds left.
        Assert.Contains("Label \"You have 9 seconds to return to the battle\"", Game.Screen());
        // Another 9.5 seconds run past the limit, so the car is killed and the respawn countdown
        // is printed.
        play.Run("wait 9.5");
        Assert.Contains("was killed trying to leave the battlefield.", play.Text);
        Assert.Contains("Label \"Respawning in 4\"", play.Text);
        // After the respawn the car is inside again, so the warning is no longer drawn.
        play.Run("wait 5");
        Assert.DoesNotContain("Leaving the Battlefield", Game.Screen());
    }

    [Fact]
    public void Coming_back_inside_stops_the_warning_and_the_next_exit_counts_from_ten_again()
    {
        Play play = InMap.Enter();
        // The spawn position is kept as a point known to be inside the battlefield.
        Vector3 inside = SpawningScript.playertransCar.position;
        SpawningScript.playertransCar.position += new Vector3(100, 0, 0);
        // Four seconds outside use up part of the countdown; seeing 9 again after the next exit
        // proves the timer restarted from ten.
        play.Run("wait 4");
        SpawningScript.playertransCar.position = inside;
        play.Run("wait 1");
        Assert.DoesNotContain("Leaving the Battlefield", Game.Screen());
        // This exit crosses a different edge, 300 units along z, to show the warning is not tied
        // to one side.
        SpawningScript.playertransCar.position += new Vector3(0, 0, 300);
        play.Run("wait 1");
        Assert.Contains("Label \"You have 9 seconds to return to the battle\"", Game.Screen());
        Assert.DoesNotContain("was killed trying to leave the battlefield.", play.Text);
    }

    [Fact]
    public void A_teammate_in_sight_wears_a_name_badge_with_its_health()
    {
        // As blue in a bot room, exactly one BlueTeam object is expected; Single throws if there
        // are none or several.
        Play play = InMap.Enter(team: "Blue Team", aiRoom: true);
        Transform mate = GameObject.FindGameObjectsWithTag("BlueTeam").Single().transform;
        mate.position = SpawningScript.playertransCar.position + SpawningScript.playertransCar.forward * 30; // drove into sight
        play.Run("wait 2");
        // The badge shows the teammate's name and its health in percent, full at the start.
        Assert.Contains("Label \"" + mate.GetComponent<AIManager>().ainame + " - 100%\"", Game.Screen());
    }

    [Fact]
    public void A_team_that_loses_the_round_is_shown_its_defeat()
    {
        Play play = InMap.Enter(team: null, aiRoom: true);
        // Picks the first enabled team button, so the test works whichever team balancing leaves
        // open.
        play.Run("click " + HostGUI.Controls.First(c => c.enabled && c.text.Contains(" Team (")).text, "wait 3");
        bool red = SpawningScript.team2 == "red";
        Obj("/GUI/GameScores").GetComponent<PhotonView>().RPC("updateAll", PhotonTargets.All, red ? 0 : 1, red ? 1 : 0, 2, 0); // the other team leads as the clock runs out
        play.Run("wait 4");
        Assert.Contains("Label \"Your team lost this round\"\n  Label \"Defeat\"", play.Text);
    }

    [Fact]
    public void The_hosts_tab_board_in_a_deathmatch_lists_the_players_past_the_fifth()
    {
        // Each join adds a loopback player, and addNetworkPlayer puts it on the roster as red, as
        // its own client would on spawning.
        Play play = InMap.Enter("Deathmatch");
        foreach (string name in new[] { "rook", "quinn", "lane", "casey", "morgan" })
        {
            play.Run("join " + name, "wait 0.2");
            Obj("Spawn Point").GetComponent<PhotonView>().RPC("addNetworkPlayer", PhotonTargets.All, PhotonNetwork.playerList.First(p => p.name == name), name, 0, 0, "red", false);
        }
        // Tab opens the board; every roster entry, including those past the fifth, must be drawn
        // on the same screen.
        play.Run("key Tab", "wait 1");
        foreach (NetPlayer p in SpawningScript.netPlayers) Assert.Contains("Label \"" + p.username + "\"", Game.Screen());
    }

    [Fact]
    public void A_player_the_balance_moves_to_the_other_team_respawns_there_in_one_car()
    {
        Play play = InMap.Enter();
        Obj("RefreshMasterServer").GetComponent<PhotonView>().RPC("changeTeams", PhotonTargets.All, AuthGameObject.username); // the master's balanceTeams
        Obj("Spawn Point").SendMessage("Respawn", 4f); // as HealthBar does when the car dies
        // Six seconds cover the respawn delay of four that was just sent.
        play.Run("wait 6");
        Assert.Contains("was moved to the blue team (auto team balancing)!", play.Text);
        Assert.NotNull(Obj("Spawn Point"));
        // The PlayerCar_Script found in the scene must be the tracked car, and playertrans must
        // point at that same car after the move to blue.
        Assert.Same(SpawningScript.playertransCar, ((PlayerCar_Script)Object.FindObjectOfType(typeof(PlayerCar_Script))).transform);
        Assert.Same(SpawningScript.playertransCar, SpawningScript.playertrans);
    }

    [Fact]
    public void A_player_who_leaves_is_told_and_dropped_from_the_roster()
    {
        Play play = InMap.Enter().Run("join rook", "wait 1");
        // After one join, the only player that isn't local is the one just added.
        PhotonPlayer rook = PhotonNetwork.playerList.First(p => !p.isLocal);
        Obj("Spawn Point").GetComponent<PhotonView>().RPC("addNetworkPlayer", PhotonTargets.All, rook, "rook", 0, 0, "blue", false); // what rook's client sends as it spawns
        // leave removes the player from the room; the game must announce it and drop the roster
        // entry without printing any exception.
        play.Run("wait 1", "leave rook", "wait 2");
        Assert.Contains("Label \"rook has disconnected from the server.\"", play.Text);
        Assert.DoesNotContain(SpawningScript.netPlayers.Cast<NetPlayer>(), p => p.username == "rook");
        Assert.DoesNotContain("EXCEPTION", play.Text);
    }
}
