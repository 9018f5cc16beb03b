/*
 * Runs the real game against a fake Backend through a Play script to check weapons, items and
 * pickups from input to damage. Most tests start with Armed. It writes the pilot's stored loadout
 * and items, enters an AI room, joins a team, freezes every AI car and parks one bot 40 m ahead
 * under the crosshair, saving it in the static Bot field. Tests then press keys or send RPCs. They
 * read results from game statics such as ammo counts and flags, from Health, and from screen or
 * log text. Bot is only meaningful after Armed has run in the same test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>The car's weapons, items and pickups, played against an AI room's bot parked in front of the car.</summary>
public class WeaponTests
{
    /// <summary>
    /// Static so that BotShoots and the tests share the car Armed chose; Armed overwrites it on
    /// every call.
    /// </summary>
    public static Transform Bot;
    /// <summary>
    /// Read from SpawningScript on every access, so it always follows the player's current car
    /// instead of a cached one.
    /// </summary>
    static Transform Me { get { return SpawningScript.playertrans; } }

    /// <summary>Logged in as pilot with this loadout ("primary#secondary#armour-body#item#day#vehicle" and the store fields
    /// it owns), in an AI room on the team the game lets one join; an enemy bot parked and held 40 m in front of the car,
    /// the other bots held far to the side; the crosshair on the bot.</summary>
    public static Play Armed(Backend b, string equip = "3#false#false-false#false#0#false", params string[] items)
    {
        // The loadout is written into backend state before entering the map, so the login delivers
        // it to the game.
        GameServer.User pilot = b.State.Users["pilot"];
        pilot.Equip = equip.Split('#');
        // Each listed item is stored with the value "1"; a repeated name just overwrites the same
        // entry.
        foreach (string item in items) pilot.Items[item] = "1";
        // With team left null, the team is picked by the click on the next line.
        Play play = InMap.Enter(login: new[] { "pilot", "secret" }, aiRoom: true, team: null);
        // Clicks the first enabled control whose text contains " Team ("; the three-second wait
        // lets spawning fill aiplayerobjs before it is read.
        play.Run("click " + HostGUI.Controls.First(c => c.enabled && c.text.Contains(" Team (")).text, "wait 3");
        // The `t &&` test uses Unity's object-to-bool check to skip destroyed entries; First
        // throws if no live bot has an aiteam other than team2.
        Bot = SpawningScript.aiplayerobjs.First(t => t && t.GetComponent<AIManager>().aiteam != SpawningScript.team2);
        foreach (Transform car in SpawningScript.aiplayerobjs.Where(t => t))
        {
            AIManager ai = car.GetComponent<AIManager>();
            // Each AI car stops driving and firing and becomes kinematic, so physics cannot move
            // it out of place; the mine test undoes this for Bot alone.
            ai.stopMoving = ai.stopFiring = car.rigidbody.isKinematic = true;
            // Spreads the cars 300 m apart to the right by array index: index 0 stays on the car,
            // index 2 goes 600 m out. The index counts null slots too.
            car.position = Me.position + Me.right * 300 * System.Array.IndexOf(SpawningScript.aiplayerobjs, car);
        }
        // Runs after the loop, so it overrides the spread position given to Bot there.
        Bot.position = Me.position + Me.forward * 40;
        // Gives Bot the car's facing, so Bot's forward is the car's forward, which the mine test
        // relies on.
        Bot.rotation = Me.rotation;
        // Screen point 520,300 is where the crosshair meets the parked bot; the half second lets
        // the aim settle.
        return play.Run("mouse 520 300", "wait 0.5");
    }

    /// <summary>The health a car shows to everyone (its health object's name).</summary>
    public static int Health(Transform car) { return int.Parse(car.GetComponent<PlayerCar_Script>().playerhealth.name); }

    /// <summary>The bot's gun fires a rocket at the player's car, as its FireGun does.</summary>
    public static void BotShoots(Play play)
    {
        // A rocket fired over RPC with Bot's own name and team, so the game treats the bot as the
        // shooter.
        AIManager ai = Bot.GetComponent<AIManager>();
        // Starts 1.5 m up and 4 m toward the player, clear of the bot's own body; the rotation
        // then aims 1 m above the player's position.
        Vector3 from = Bot.position + Vector3.up * 1.5f + (Me.position - Bot.position).normalized * 4;
        // Random.Range with int arguments excludes the upper bound, so the projectile id falls
        // between 1 and 999999998.
        Bot.GetComponentInChildren<FireGun>().photonView.RPC("firerocket", PhotonTargets.All, ai.ainame, from, Quaternion.LookRotation(Me.position + Vector3.up - from), Vector3.zero, 1, Random.Range(1, 999999999), ai.aiteam, 1f);
        // Gives the rocket one second to arrive, so callers can read Health straight afterwards.
        play.Run("wait 1");
    }

    /// <summary>
    /// Holds primary fire for the given seconds (0.02 is a tap), then waits two seconds for shots
    /// to land; it returns play so calls can chain.
    /// </summary>
    static Play Fire(Play play, string hold = "0.02") { return play.Run("key mouse0 " + hold, "wait 2"); }

    [Fact]
    public void A_rocket_flies_from_the_gun_and_its_hit_takes_the_rocket_damage_from_the_bot()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b).Run("key mouse0", "wait 0.1");
            // Single also checks that exactly one rocket belongs to the pilot.
            RocketBlowup rocket = Object.FindObjectsOfType(typeof(RocketBlowup)).Cast<RocketBlowup>().Single(r => r.username == "pilot");
            // More than 5 m from the car shows the rocket has already left the gun.
            Assert.True(Vector3.Distance(rocket.transform.position, Me.position) > 5);
            play.Run("wait 1");
            Assert.InRange(100 - Health(Bot), 1, 40);
            // After one shot, five of the six-round clip remain; the reload test shows the full
            // clip of 6.
            Assert.Equal(5, FireGun.rocketammoleft);
        }
    }

    [Fact]
    public void A_rocket_does_not_blow_up_on_a_car_that_moves_onto_the_path_it_has_flown()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            Vector3 from = Me.position;
            // Moves the bot 100 m sideways, out of the line of fire.
            Bot.position += Bot.right * 100;
            play.Run("key mouse0", "wait 0.3");
            RocketBlowup rocket = Object.FindObjectsOfType(typeof(RocketBlowup)).Cast<RocketBlowup>().Single(r => r.username == "pilot");
            // Puts the bot halfway between the firing point and the rocket's current position, on
            // the stretch the rocket has already flown.
            Bot.position = Vector3.Lerp(from, rocket.transform.position, 0.5f);
            play.Run("wait 1");
            Assert.Equal(100, Health(Bot));
        }
    }

    [Fact]
    public void The_plasma_blaster_fires_while_held_and_its_bolts_hit_the_bot()
    {
        using (Backend b = new Backend())
        {
            // Key e swaps weapons, and 1.5 s covers lowering and raising the gun; the trigger is
            // then held for half a second.
            Play play = Fire(Armed(b).Run("key e", "wait 1.5"), "0.5");
            Assert.Equal(23, FireGun.laserammoleft);
            Assert.InRange(100 - Health(Bot), 1, 24);
        }
    }

    [Fact]
    public void A_grenade_launched_on_release_arcs_to_the_bot_and_blows_up_on_it()
    {
        using (Backend b = new Backend())
        {
            // Key 2 selects the secondary weapon; holding mouse0 for 0.3 s and letting go launches
            // the grenade.
            Play play = Armed(b, "3#4#false-false#false#0#false", "rocketlauncher", "grenadelauncher").Run("key 2", "wait 1.5", "key mouse0 0.3");
            Assert.Equal(2, FireGun.laserammoleft);
            // Above 1 m while in flight, so the grenade is arcing and has not rolled along the
            // ground.
            Assert.True(GameObject.Find("GrenadePrefab(Clone)").transform.position.y > 1);
            play.Run("wait 2");
            Assert.InRange(100 - Health(Bot), 1, 45);
        }
    }

    [Fact]
    public void The_flamethrower_stream_flies_to_the_bot_and_burns_it_while_held()
    {
        using (Backend b = new Backend())
        {
            // Holds fire for one second, then checks for particles more than 20 m out, which means
            // the stream is reaching toward the bot 40 m away.
            Play play = Armed(b, "5#false#false-false#false#0#false", "flamethrower").Run("key mouse0 1");
            Assert.True(Me.GetComponentInChildren<FlameScript>().particleEmitter.particles.Any(p => Vector3.Distance(p.position, Me.position) > 20));
            play.Run("key mouse0 1", "wait 1");
            // The rocketammoleft counter doubles as this weapon's ammo count.
            Assert.InRange(FireGun.rocketammoleft, 300, 400);
            Assert.InRange(100 - Health(Bot), 1, 30);
        }
    }

    [Fact]
    public void Minigun_and_railgun_bullets_hit_the_bot_one_after_the_other()
    {
        using (Backend b = new Backend())
        {
            Play play = Fire(Armed(b, "6#31#false-false#false#0#false", "minigun", "railgun"), "1");
            // Saves the health after the minigun so the railgun's damage can be measured on its
            // own.
            int gunned = Health(Bot);
            Assert.InRange(100 - gunned, 1, 15);
            // Key e swaps to the railgun, then Fire taps it once.
            Fire(play.Run("key e", "wait 1.5"));
            Assert.InRange(gunned - Health(Bot), 50, 80);
            Assert.DoesNotContain("EXCEPTION", play.Text); // the two weapons' damage adds up in one tally
        }
    }

    [Fact]
    public void A_shotgun_blast_scatters_pellets_that_hit_the_bot()
    {
        using (Backend b = new Backend())
        {
            Fire(Armed(b, "51#false#false-false#false#0#false", "shotgun"));
            Assert.Equal(11, FireGun.rocketammoleft);
            Assert.InRange(100 - Health(Bot), 1, 30);
        }
    }

    [Fact]
    public void A_homing_missile_locks_on_the_bot_and_hits_it()
    {
        using (Backend b = new Backend())
        {
            Fire(Armed(b, "18#false#false-false#false#0#false", "missile"));
            Assert.Equal(3, FireGun.rocketammoleft);
            Assert.InRange(100 - Health(Bot), 10, 80);
        }
    }

    [Fact]
    public void The_laser_cannon_fires_only_after_a_full_charge_and_its_beam_hits_the_bot()
    {
        using (Backend b = new Backend())
        {
            // One second of holding is too short: full health shows nothing fired before the
            // charge completed.
            Play play = Armed(b, "33#false#false-false#false#0#false", "lasercannon").Run("key mouse0 1", "wait 1");
            Assert.Equal(100, Health(Bot));
            // Three more seconds complete the charge and fire; the counter then drops to 0.
            play.Run("key mouse0 3", "wait 1");
            Assert.Equal(0, FireGun.rocketammoleft);
            Assert.InRange(100 - Health(Bot), 50, 100);
        }
    }

    [Fact]
    public void The_grappling_hook_catches_the_bot_and_a_second_click_lets_go()
    {
        using (Backend b = new Backend())
        {
            Play play = Fire(Armed(b, "35#false#false-false#false#0#false", "grappling"));
            Assert.True(FireGun.grappling);
            // The spring joint on GrappleLoc holding the bot's rigidbody shows the hook caught the
            // bot itself.
            Assert.Same(Bot.rigidbody, GameObject.Find("GrappleLoc").GetComponent<SpringJoint>().connectedBody);
            // A second tap releases: the hook object is gone and rocketreload is set.
            Fire(play);
            Assert.Null(GameObject.Find("GrapplePrefab(Clone)"));
            Assert.True(FireGun.rocketreload);
        }
    }

    [Fact]
    public void Keys_1_2_and_e_swap_the_weapons_with_the_gun_lowered_and_raised_and_q_cancels_a_swap()
    {
        using (Backend b = new Backend())
        {
            // Half a second into the swap, the gun is still lowered (local y below 1.4) and
            // startvar is false.
            Play play = Armed(b).Run("key 2", "wait 0.5");
            Transform guns = Me.Find("Guns");
            Assert.True(guns.localPosition.y < 1.4f);
            Assert.False(GunController.startvar);
            // One more second finishes the swap: the laser is equipped and startvar is true again.
            play.Run("wait 1");
            Assert.Equal("laser", FireGun.guntype);
            Assert.True(GunController.startvar);
            play.Run("key e", "wait 1.5");
            Assert.Equal(1, ToggleGuns.curmode);
            // Key q right after key 2 cancels that swap, so mode 1 and the rocket weapon stay.
            play.Run("key 2", "key q", "wait 1.5");
            Assert.Equal(1, ToggleGuns.curmode);
            Assert.Equal("rocket", FireGun.guntype);
        }
    }

    [Fact]
    public void Emptying_the_rocket_clip_reloads_it_with_the_count_replaced_by_the_reload_mark_meanwhile()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            // Six shots 0.7 s apart empty the six-round clip.
            for (int i = 0; i < 6; i++) play.Run("key mouse0", "wait 0.7");
            Assert.True(FireGun.rocketreload);
            Assert.Contains("Label \" R\"", Game.Screen()); // the reload mark where the count was
            // Two and a half seconds cover the reload, after which the count shows 6 again.
            play.Run("wait 2.5");
            Assert.False(FireGun.rocketreload);
            Assert.Equal(6, FireGun.rocketammoleft);
            Assert.Contains("Label \"6\"", Game.Screen());
        }
    }

    [Fact]
    public void A_hit_reported_through_ProjectileMan_blows_the_rocket_up_and_damages_the_player_it_names()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            AIManager ai = Bot.GetComponent<AIManager>();
            // The bot fires a rocket with the fixed id 4242 so the next message can name it.
            Bot.GetComponentInChildren<FireGun>().photonView.RPC("firerocket", PhotonTargets.All, ai.ainame, Bot.position + Vector3.up * 4, Bot.rotation, Vector3.zero, 1, 4242, ai.aiteam, 1f);
            // Reports a blow-up of rocket 4242 at the origin, far from the pilot's car, naming the
            // pilot; damage still reaches the pilot, so the named player decides the target, not
            // the position.
            GameObject.Find("/ProjectileMan").GetComponent<PhotonView>().RPC("rocketblowup", PhotonTargets.All, Vector3.zero, Quaternion.identity, "pilot", 4242);
            play.Run("wait 0.5");
            Assert.InRange(100 - Health(Me), 1, 40);
            Assert.True(((GameObject)ProjectileReferenceManager.itemHashtable[4242]).rigidbody.isKinematic); // it blew up where it was
        }
    }

    [Fact]
    public void A_mine_dropped_with_m_blows_up_under_the_bot_that_drives_into_it()
    {
        using (Backend b = new Backend())
        {
            // Key m drops the mine; the counter asserted next is read from AmmoDisplay.
            Play play = Armed(b, "3#false#false-false#9#0#false", "rocketlauncher", "ur12mine").Run("key m", "wait 1");
            Assert.Equal(9, AmmoDisplay.minecount);
            // The clone's first child gives the mine's position.
            Transform mine = GameObject.Find("UR12Mine(Clone)").transform.GetChild(0);
            // Moves the player 20 m forward, out of the blast, so its health can stay at 100.
            Me.position += Me.forward * 20;
            // Puts the bot 4 m behind the mine at its own height; facing the car's way, driving
            // forward runs it over the mine.
            Bot.position = new Vector3(mine.position.x, Bot.position.y, mine.position.z) - Me.forward * 4;
            AIManager ai = Bot.GetComponent<AIManager>();
            // Frees only this bot to move and feel physics.
            ai.stopMoving = Bot.rigidbody.isKinematic = false;
            // Steps up to 150 frames and stops as soon as the mine is gone; the inputs are set
            // again before every frame.
            for (int i = 0; i < 150 && GameObject.Find("UR12Mine(Clone)"); i++) { ai.verticalInput = 1; ai.horizontalInput = 0; play.Game.Frame(); } // its own wheels drive it on
            play.Run("wait 0.5");
            Assert.Null(GameObject.Find("UR12Mine(Clone)"));
            Assert.InRange(100 - Health(Bot), 20, 60);
            Assert.Equal(100, Health(Me));
        }
    }

    [Fact]
    public void A_plasma_bolt_reported_through_ProjectileMan_on_a_bot_does_plasma_damage()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            FireGun gun = Me.GetComponentInChildren<FireGun>();
            // The player's gun fires a plasma bolt with id 4343 over RPC, 4 m above the gun.
            gun.photonView.RPC("firelaser", PhotonTargets.All, "pilot", gun.transform.position + Vector3.up * 4, Me.rotation, 1, 4343, SpawningScript.team2, 1f);
            // Reports that bolt hitting the bot by its AI name, through the same ProjectileMan
            // route as the rocket test.
            GameObject.Find("/ProjectileMan").GetComponent<PhotonView>().RPC("laserhit", PhotonTargets.All, Vector3.zero, Quaternion.identity, Bot.GetComponent<AIManager>().ainame, 4343);
            play.Run("wait 0.5");
            Assert.InRange(100 - Health(Bot), 1, 6); // a plasma hit, not a rocket's 30 to 40
        }
    }

    [Fact]
    public void The_shield_item_raised_with_m_takes_most_of_a_hit_and_shows_the_damage()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b, "3#false#false-false#25#0#false", "rocketlauncher", "shield").Run("key m", "wait 0.5");
            GameObject shield = Me.GetComponent<PlayerCar_Script>().shieldobject;
            Assert.True(shield.activeSelf);
            // Saves the shield color before the hit so the change can be seen.
            Color fresh = shield.renderer.material.color;
            BotShoots(play);
            Assert.InRange(100 - Health(Me), 1, 6);
            Assert.NotEqual(fresh, shield.renderer.material.color);
        }
    }

    [Fact]
    public void The_boost_item_lightens_the_car_with_flames_at_the_wheels_for_five_seconds()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b, "3#false#false-false#36#0#false", "rocketlauncher", "boost").Run("key m", "wait 0.5");
            Assert.True(FireGun.isboosting);
            // Mass drops to 720 while boosting and is 800 again after the five seconds.
            Assert.Equal(720, Me.rigidbody.mass);
            Assert.True(Me.GetComponentInChildren<BoostFlame>().flame.emit);
            play.Run("wait 5");
            Assert.Equal(800, Me.rigidbody.mass);
            Assert.False(Me.GetComponentInChildren<BoostFlame>().flame.emit);
        }
    }

    [Fact]
    public void The_invincibility_item_swaps_in_the_invincible_body_and_hits_do_nothing()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b, "3#false#false-false#40#0#false", "rocketlauncher", "invincibility").Run("key m", "wait 0.5");
            Assert.True(FireGun.isInvincible);
            // The invincible body's mesh renderer being enabled shows the body swap happened.
            Assert.True(Me.GetComponentInChildren<FireGun>().invincCarMesh.enabled);
            BotShoots(play);
            Assert.Equal(100, Health(Me));
        }
    }

    [Fact]
    public void The_health_crate_heals_a_damaged_car_once_then_waits_to_come_back()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            // The bot's rocket first lowers the player's health so the crate has something to
            // heal.
            BotShoots(play);
            int hurt = Health(Me);
            Me.position = GameObject.Find("HealthCrate").transform.position;
            play.Run("wait 1");
            Assert.True(Health(Me) > hurt);
            // A hidden renderer marks the crate as used until it comes back.
            Assert.False(GameObject.Find("HealthCrate").renderer.enabled);
        }
    }

    [Fact]
    public void Driving_through_the_cloak_pickup_cloaks_the_car()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            Me.position = GameObject.Find("CloakPickupPrefab").transform.position;
            play.Run("wait 1");
            Assert.True(CloakPickup.iscloakedstat);
            // The body's alpha is compared to three decimal places.
            Assert.Equal(0.025f, Me.Find("Mesh").renderer.material.color.a, 3); // see-through
        }
    }

    [Fact]
    public void A_weapon_on_the_ground_is_picked_up_into_the_other_slot_and_equipped_after_the_wait()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            // Driving onto the pickup starts the equip message; the further four seconds cover the
            // wait before the weapon is fitted.
            Me.position = GameObject.Find("WeaponPickup").transform.position;
            play.Run("wait 1");
            Assert.Contains("Equipping railgun as secondary weapon...", play.Text);
            play.Run("wait 4");
            Assert.Equal("railgun", ChatScript.secondaryweapon);
            // The picked-up railgun starts with one round in laserammoleft.
            Assert.Equal(1, FireGun.laserammoleft);
        }
    }

    [Fact]
    public void Boom_is_granted_when_the_last_of_ChokePoints_canisters_blows()
    {
        using (new Backend())
        {
            // The same message goes to the object at /CanisterPrefab each time, as a rocket strike
            // would.
            string hit = "send /CanisterPrefab rockethit pilot|1"; // what a rocket sends the canister it strikes
            Play play = InMap.Enter(world: "Chokepoint (Sunny)", login: new[] { "pilot", "secret" }).Run(hit, "wait 0.5", hit, "wait 3");
            // After two hits the achievement is not yet granted.
            Assert.DoesNotContain("Boom!", play.Text);
            // The third hit grants it along with the credits shown.
            play.Run(hit, "wait 3");
            Assert.Contains("Label \"Boom! - Blow up every canister on Chokepoint. (+50 credits)\"", play.Text);
        }
    }

    [Fact]
    public void A_shot_oil_barrel_explodes_and_its_blast_hurts_the_bot_beside_it()
    {
        using (Backend b = new Backend())
        {
            Play play = Armed(b);
            Transform barrel = GameObject.Find("OilBarrel").transform;
            // The car is 40 m behind the barrel and 1 m lower, so the crosshair shot reaches the
            // barrel first.
            Me.position = barrel.position - Me.forward * 40 - Vector3.up;
            // The bot sits 5 m beyond the barrel, inside its blast but behind it in the line of
            // fire.
            Bot.position = barrel.position + Me.forward * 5 - Vector3.up;
            Fire(play.Run("wait 0.5"));
            Assert.Null(GameObject.Find("OilBarrel"));
            Assert.InRange(100 - Health(Bot), 20, 65);
        }
    }
}
