/*
 * Tests capture the flag by driving the local car with simulated axes until CTFFlagSender.gotflag
 * changes, then check chat lines, flag objects, buffered RPCs and team points. Ctf enters the map
 * and marks another player as joined. Steal builds on Ctf by driving into the blue base until the
 * flag is taken, and the scoring and dropping tests start from Steal.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class CtfTests
{
    static string[] Lines { get { return ((ChatScript)UnityEngine.Object.FindObjectOfType(typeof(ChatScript))).chatlist.Cast<string>().ToArray(); } }
    static GameObject Car { get { return SpawningScript.playertrans.gameObject; } }
    static CTFDelegate Carried { get { return Car.GetComponentInChildren<CTFDelegate>(); } }
    static CTFFlagSender Base(string team) { return UnityEngine.Object.FindObjectsOfType(typeof(CTFFlagSender)).Cast<CTFFlagSender>().First(b => b.team == team); }

    // A CTF game as red, with another player in the room (alone, nobody can steal).
    static Play Ctf()
    {
        Play play = InMap.Enter("Capture the Flag");
        RefreshMasterServer.personjoined = true;
        return play;
    }

    // Drives at the target, steering toward it, until done (at most 300 s).
    static void Drive(Play play, Vector3 target, Func<bool> done)
    {
        // At the 0.02 s per frame that the 300 s above implies, 15000 frames is the cap; the loop
        // ends early once done returns true.
        for (int i = 0; i < 15000 && !done(); i++)
        {
            // The target in the car's local space: x is its offset to the right, so x / 5 clamped
            // to -1..1 steers fully once it is 5 units aside; x = 2.5 gives 0.5.
            Vector3 at = Car.transform.InverseTransformPoint(target);
            HostInput.SetAxis("Horizontal", Mathf.Clamp(at.x / 5f, -1f, 1f));
            HostInput.SetAxis("Vertical", 1f);
            play.Game.Frame();
        }
        // Zeroing both axes means later steps start with no throttle or steering held.
        HostInput.SetAxis("Horizontal", 0f);
        HostInput.SetAxis("Vertical", 0f);
    }

    static Play Steal()
    {
        Play play = Ctf();
        Drive(play, Base("blue").transform.position, () => CTFFlagSender.gotflag);
        return play;
    }

    [Fact]
    public void A_rocket_down_the_middle_lane_passes_the_railgun_stand_and_the_enemy_base()
    {
        Play play = Ctf();
        Transform stand = GameObject.Find("WeaponPickup").transform;
        // Puts the car 30 units back from the railgun stand along its own forward and half a unit
        // down, so a rocket fired ahead flies over the stand.
        Car.transform.position = stand.position - Car.transform.forward * 30 - Vector3.up * 0.5f;
        play.Run("wait 1", "mouse 512 330", "key mouse0", "wait 1.5");
        Assert.DoesNotContain("at RocketBlowup", play.Text);
        RocketBlowup rocket = UnityEngine.Object.FindObjectsOfType(typeof(RocketBlowup)).Cast<RocketBlowup>().Single();
        // Single fails unless exactly one rocket still exists, and its x must be more than 10
        // below the blue base's.
        Assert.True(rocket.transform.position.x < Base("blue").transform.position.x - 10, "the rocket at " + rocket.transform.position);
    }

    [Fact]
    public void Driving_into_the_enemy_base_steals_its_flag_and_the_car_carries_it()
    {
        Steal();
        Assert.Contains(AuthGameObject.username + " stole the blue flag!", Lines);
        Assert.True(Carried.ctfgun.activeSelf);
        Assert.False(Base("blue").flagpole.activeSelf);
        Assert.Contains("hideflag", PhotonLoopback.BufferedRPCs(Base("blue").photonView).Select(r => r.Key)); // its FlagCapture asked the carrier
    }

    [Fact]
    public void Driving_home_with_it_scores_for_the_team_and_awards_gold()
    {
        Play play = Steal();
        // Driving home ends when gotflag falls back to false, which is when the capture is scored.
        Drive(play, Base("red").transform.position, () => !CTFFlagSender.gotflag);
        Assert.Contains(AuthGameObject.username + " scored a flag capture for the red team!", Lines);
        Assert.Equal(1, InGameScores.redpoints);
        Assert.Equal("35", ((EndofRound)UnityEngine.Object.FindObjectOfType(typeof(EndofRound))).returnGoldEarned()); // 25 + 10 × bonus 1
        Assert.False(Carried.ctfgun.activeSelf);
    }

    [Fact]
    public void Dying_with_it_drops_the_flag_which_is_picked_up_again()
    {
        // The 500-damage explosionHit kills the carrier; 6 s leaves time for the flag to be
        // dropped.
        Play play = Steal().Run("send /CarPrefab(Clone)/Colliders/MainBoxCol explosionHit KillerDrone|500", "wait 6");
        GameObject flag = GameObject.Find("FlagPrefabBlue(Clone)");
        Assert.NotNull(flag);
        Assert.False(CTFFlagSender.gotflag);
        Drive(play, flag.transform.position, () => CTFFlagSender.gotflag);
        Assert.Contains(AuthGameObject.username + " recaptured the blue flag!", Lines);
        // A short wait after the pickup lets the dropped flag object be removed before the null
        // check.
        play.Run("wait 0.2");
        Assert.Null(GameObject.Find("FlagPrefabBlue(Clone)"));
    }

    [Fact]
    public void The_own_flag_picked_up_goes_back_home_without_a_point()
    {
        Play play = Ctf();
        // Setting the flag team to red and then dropping it places the red player's own flag 80
        // units ahead, with no carrier needing to die.
        Carried.setflagteam("red");
        Carried.dropflagdel(Car.transform.position + Car.transform.forward * 80f); // as when a blue carrier dies there
        play.Run("wait 2");
        Drive(play, GameObject.Find("FlagPrefabRed(Clone)").transform.position, () => CTFFlagSender.gotflag);
        Assert.Contains(AuthGameObject.username + " reclaimed the red flag!", Lines);
        Drive(play, Base("red").transform.position, () => !CTFFlagSender.gotflag);
        Assert.Contains(AuthGameObject.username + " returned the stolen red flag!", Lines);
        // Returning the own flag adds nothing, so redpoints stays 0.
        Assert.Equal(0, InGameScores.redpoints);
    }
}
