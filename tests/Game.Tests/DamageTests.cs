/*
 * Each test runs inside a Backend and arms the player with WeaponTests.Armed, then lets the bot
 * fire, shoots it, or rams it. Health is read from the car transforms through WeaponTests.Health,
 * from static stats and from the backend's user records, so these tests rely on the bot setup
 * WeaponTests provides.
 */
using UnityEngine;
using Xunit;

/// <summary>Damage taken and dealt in a map: armour, crashes, death, the kill credit on the backend and respawns.</summary>
public class DamageTests
{
    static Transform Me { get { return SpawningScript.playertrans; } }
    static Transform Bot { get { return WeaponTests.Bot; } }

    [Fact]
    public void A_bots_rocket_takes_30_to_40_health_from_a_car_without_armour()
    {
        using (Backend b = new Backend())
        {
            Play play = WeaponTests.Armed(b);
            WeaponTests.BotShoots(play);
            Assert.InRange(100 - WeaponTests.Health(Me), 30, 40);
            // Rounding healthstat must give the same value Health reads from the car.
            Assert.Equal(WeaponTests.Health(Me), Mathf.Round(CalculateHealth.healthstat));
        }
    }

    [Fact]
    public void Owned_heavy_armour_shows_on_the_car_and_cuts_a_rocket_to_a_third()
    {
        using (Backend b = new Backend())
        {
            // The extra arguments give the player an inventory including armor4; the 2 s wait lets
            // the armour parts be shown.
            Play play = WeaponTests.Armed(b, "3#false#17-false#false#0#false", "rocketlauncher", "armor4").Run("wait 2");
            Assert.True(ChatScript.hasarmor4);
            Assert.True(Me.Find("Armor04/Armor04Car").renderer.enabled);
            Assert.False(Me.Find("Armor01/Armor01Car").renderer.enabled);
            WeaponTests.BotShoots(play);
            Assert.InRange(100 - WeaponTests.Health(Me), 10, 14); // (30 to 40) × (1 - 0.65 - level/300)
            Assert.True(CalculateHealth.armorHealth < 1); // the armour itself wears
        }
    }

    [Fact]
    public void Killing_the_bot_credits_the_killer_with_score_from_both_ranks_and_the_bot_respawns()
    {
        using (Backend b = new Backend())
        {
            Play play = WeaponTests.Armed(b);
            string name = Bot.GetComponent<AIManager>().ainame;
            // Gives the bot a backend record of 2200 points so the rank gap is known: 2200 - 1200
            // = 1000.
            b.State.Users[name] = new GameServer.User { Name = name, Score = 2200 };
            int kills = CalculateHealth.roundkills, streak = CalculateHealth.killstreak;
            // At most eight shots 0.7 s apart, stopping as soon as the bot's health reaches 0.
            for (int i = 0; i < 8 && WeaponTests.Health(Bot) > 0; i++) play.Run("key mouse0", "wait 0.7");
            play.Run("wait 1");
            // The ranks read back: 2200 against pilot's 1200 gives round(5 + 1000 / sqrt(1000)) = 37 XP; the dead lose half.
            Assert.Equal(1237, b.State.Users["pilot"].Score);
            // Half of the 37 gained is 18.5, so the bot drops from 2200 to 2181.5.
            Assert.Equal(2181.5, b.State.Users[name].Score);
            // The doubled backslash matches a literal backslash-n in the logged text, before the
            // score gain.
            Assert.Contains("You blew up " + name + "!\\n+", play.Text);
            Assert.Contains("pilot blew up " + name + "!", play.Text);
            Assert.Equal(kills + 1, CalculateHealth.roundkills);
            Assert.Equal(streak + 1, CalculateHealth.killstreak);
            Assert.NotNull(GameObject.Find("DroppedWeapon(Clone)"));
            play.Run("wait 5");
            Assert.Equal(100, WeaponTests.Health(Bot));
        }
    }

    [Fact]
    public void The_player_killed_by_the_bot_loses_a_death_on_the_backend_and_respawns_whole()
    {
        using (Backend b = new Backend())
        {
            Play play = WeaponTests.Armed(b);
            // At most six bot volleys, stopping once the player's health is gone.
            for (int i = 0; i < 6 && WeaponTests.Health(Me) > 0; i++) WeaponTests.BotShoots(play);
            Assert.True(HealthBar.isdead);
            Assert.Contains("You were killed by " + Bot.GetComponent<AIManager>().ainame + " (lvl 1 Rocket Launcher)", play.Text);
            // From pilot's 1200, 1197 is a loss of 3 points for the death.
            Assert.Equal(1197, b.State.Users["pilot"].Score);
            play.Run("wait 8");
            Assert.False(HealthBar.isdead);
            Assert.Equal(100, WeaponTests.Health(Me));
        }
    }

    [Fact]
    public void Ramming_the_bot_hard_costs_both_cars_health()
    {
        using (Backend b = new Backend())
        {
            Play play = WeaponTests.Armed(b);
            // Six units back from the bot and moving at 90 toward it, the crash comes early in the
            // half-second wait.
            Me.position = Bot.position - Me.forward * 6;
            Me.rigidbody.velocity = Me.forward * 90;
            play.Run("wait 0.5");
            Assert.InRange(100 - WeaponTests.Health(Me), 1, 10);
            Assert.InRange(100 - WeaponTests.Health(Bot), 1, 10);
        }
    }
}
