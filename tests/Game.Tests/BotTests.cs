/*
 * Scenario tests for the game's bots: each test enters a map through InMap.Enter, drives it with
 * scripted Play.Run commands such as "wait", "key" and "axis", then checks static game state, the
 * on-screen boxes from Game.Screen, the chat log and scene objects found by type or tag. The
 * helpers re-query the scene on every read, so a value read after a Run reflects that run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>The bots: AI cars in an AI room, killer-drone waves for a host alone, the kill-streak drone attack and the host's bots switch.</summary>
public class BotTests
{
    /// <summary>
    /// Reads the chat of the first ChatScript in the scene; Cast&lt;string&gt; throws if any entry
    /// is not a string.
    /// </summary>
    static string[] Chat { get { return ((ChatScript)Object.FindObjectOfType(typeof(ChatScript))).chatlist.Cast<string>().ToArray(); } }
    /// <summary>
    /// Only managers with isAI set count, so managers with isAI unset are left out of every AI
    /// check.
    /// </summary>
    static AIManager[] AIs { get { return Object.FindObjectsOfType(typeof(AIManager)).Cast<AIManager>().Where(a => a.isAI).ToArray(); } }
    static GameObject[] Drones(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    public BotTests() { CloakPickup.iscloakedstat = false; } // a cloak left on by an earlier game hides the player from bots

    // An AI room of the server list, on the team the game lets the player join.
    static Play AIRoom()
    {
        Play play = InMap.Enter(aiRoom: true, team: null);
        // Joins through the first enabled control whose text contains " Team (", the team the game
        // offers; First throws when no such button is enabled.
        return play.Run("click " + HostGUI.Controls.First(c => c.text.Contains(" Team (") && c.enabled).text, "wait 3");
    }

    [Fact]
    public void In_an_AI_room_the_AI_cars_carry_the_rooms_names_drive_at_an_enemy_and_shoot_the_player()
    {
        Play play = InMap.Enter("Deathmatch", aiRoom: true, team: null).Run("wait 3"); // everyone for himself, from spawn spots close by
        // Both sides are sorted and empty ainame slots are dropped, so two non-empty names must
        // match exactly two AI cars, in any order.
        Assert.Equal(new[] { MasterServerScript.ainame, MasterServerScript.ainame2, MasterServerScript.ainame3 }.Where(n => n != "").OrderBy(n => n), AIs.Select(a => a.GetComponent<PlayerCar_Script>().returnName()).OrderBy(n => n));
        play.Run("wait 2");
        // First throws if, after five seconds, no AI targets the player's transform.
        AIManager hunter = AIs.First(a => a.target == SpawningScript.playertrans);
        for (int i = 0; i < 60 && CalculateHealth.healthstat == 100; i++) play.Run("axis Horizontal 1 0.05", "wait 2"); // at the wheel (no idling) until a shot lands
        Assert.NotEqual(0, hunter.wheels[2].motorTorque); // its inputs drive the car
        Assert.True(CalculateHealth.healthstat < 100);
    }

    [Fact]
    public void In_a_team_game_the_AI_cars_go_for_the_other_team_only()
    {
        AIRoom().Run("wait 2");
        // For every AI, the ReturnName team on its target must differ from its own aiteam.
        Assert.All(AIs, a => Assert.NotEqual(a.aiteam, a.target.GetComponent<ReturnName>().team));
    }

    [Fact]
    public void Alone_on_a_map_the_host_gets_a_killer_drone_wave_that_flies_at_and_shoots_the_player_and_the_chat_counts_it()
    {
        Play play = InMap.Enter().Run("wait 20");
        Assert.Single(Drones("Bot"));
        Assert.Contains("Wave 1 of the killer drones has been released (1 drone spawned).", Chat);
        Assert.True(Vector3.Distance(Drones("Bot")[0].transform.position, SpawningScript.playertrans.position) < 40);
        Assert.True(CalculateHealth.healthstat < 100);
    }

    [Fact]
    public void Destroying_a_wave_brings_the_next_one_with_a_drone_more_after_20_seconds()
    {
        Play play = InMap.Enter().Run("wait 1");
        // A "rockethit" message carrying the player's name stands in for one of the player's
        // rockets; the single wave-1 drone is gone one second later.
        Drones("Bot")[0].SendMessage("rockethit", AuthGameObject.username);
        play.Run("wait 1");
        Assert.Empty(Drones("Bot"));
        Assert.Contains("You have destroyed all killer drones in wave 1! Next wave starting in 20 seconds...", Chat);
        // The 18-second and 3-second waits bracket the 20-second delay: no drones at 19 seconds
        // after the kill, two at 22.
        play.Run("wait 18");
        Assert.Empty(Drones("Bot"));
        play.Run("wait 3");
        Assert.Equal(2, Drones("Bot").Length);
        Assert.Contains("Wave 2 of the killer drones has been released (2 drones spawned).", Chat);
    }

    [Fact]
    public void B_before_anyone_joins_turns_the_drones_off_and_on_again()
    {
        Play play = InMap.Enter().Run("wait 1");
        Assert.Contains("Box \"Press [b]\\nTo Turn Bots Off\"", Game.Screen());
        play.Run("key b", "wait 5");
        Assert.Empty(Drones("Bot"));
        Assert.Contains("All killer drones disabled.", Chat);
        Assert.Contains("Box \"Press [b]\\nTo Turn Bots On\"", Game.Screen());
        play.Run("key b", "wait 1");
        Assert.Single(Drones("Bot"));
        Assert.Contains("All killer drones re-enabled.", Chat);
    }

    [Fact]
    public void Six_kills_in_a_row_let_b_send_three_attack_drones_at_an_enemy()
    {
        Play play = AIRoom();
        // The target is the first AI whose aiteam differs from SpawningScript.team2.
        AIManager enemy = AIs.First(a => a.aiteam != SpawningScript.team2);
        // Each round waits one second after the hit, and the loop stops at 60 rounds even if the
        // streak never reaches six.
        for (int i = 0; i < 60 && CalculateHealth.killstreak < 6; i++, play.Run("wait 1")) // the player's rockets, until six kills
            enemy.transform.Find("Colliders/MainBoxCol").SendMessage("rockethit", AuthGameObject.username + "|200");
        play.Run("wait 1");
        Assert.Contains("Box \"6 kill streak!\\nPress [b] for a drone attack\"", Game.Screen());
        play.Run("key b", "wait 2");
        Assert.Equal(3, Drones("AttackBot").Length);
        Assert.Contains(AuthGameObject.username + " got a 6 kill streak and released a bot attack!", Chat);
    }
}
