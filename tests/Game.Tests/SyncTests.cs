/*
 * Checks how another player's car, a remote copy of the local car, tracks it over the loopback
 * network. The tests cover smoothed position, turret angle, name and health, and the switch to
 * rigidbody sync past ten players. Enter loads the map and makes the copy with the "remote"
 * command. It then keeps the local car and the copy in fields for each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Other players' cars: "remote Bob" makes Bob's car here a remote copy that reads what the local car sends.</summary>
public class SyncTests
{
    Play play;
    GameObject car, copy;

    void Enter()
    {
        play = InMap.Enter().Run("remote Bob", "wait 1");
        car = SpawningScript.playertrans.gameObject;
        // The copy is the PlayerRemote whose PhotonView isn't owned here.
        copy = Object.FindObjectsOfType<PlayerRemote>().First(r => !r.photonView.isMine).gameObject;
    }

    [Fact]
    public void The_copy_follows_the_cars_moves_a_smooth_step_each_frame()
    {
        Enter();
        Assert.InRange(copy.transform.position.y, 20f, 21f); // on the ground
        play.Run("key space 1"); // the car lifts off
        for (int i = 0; i < 25; i++)
        {
            float y = copy.transform.position.y;
            play.Game.Frame();
            // The first value the car's view last serialized is its sent position.
            Vector3 sent = (Vector3)PhotonLoopback.LastSerialized(car.GetComponent<PhotonView>())[0];
            // Each frame the copy must rise between 0.05 and 2 units and stay below the sent
            // height, so it moves toward the target in steps rather than jumping to it.
            Assert.InRange(copy.transform.position.y - y, 0.05f, 2f);
            Assert.True(copy.transform.position.y < sent.y);
        }
        Assert.InRange(car.transform.position.y - copy.transform.position.y, 0f, 12f);
    }

    [Fact]
    public void The_copys_turret_turns_as_the_cars_does()
    {
        Enter();
        play.Run("mouse 100 300", "wait 0.5");
        float turned = car.transform.Find("Guns/Turret").localEulerAngles.y;
        // The turret must have turned at least 5 degrees from 0, so the comparison on the next
        // line can't pass just because both still sit at rest.
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(turned, 0)), 5f, 180f);
        // DeltaAngle handles the wrap at 360; for example, 359 and 1 differ by 2, not 358.
        Assert.InRange(Mathf.DeltaAngle(turned, copy.transform.Find("Guns/Turret").localEulerAngles.y), -0.1f, 0.1f);
    }

    [Fact]
    public void The_copy_shows_the_owners_name_and_health()
    {
        Enter();
        Assert.Equal(AuthGameObject.username, copy.GetComponentInChildren<GetNetworkedName>().name);
        play.Run("send /CarPrefab(Clone)/Colliders/MainBoxCol hardimpact 4000", "wait 0.5");
        // After an impact of 4000 the health shown is 66, on the car and on its copy alike.
        Assert.Equal("66", car.GetComponentInChildren<SerializePlayersHealth>().name);
        Assert.Equal("66", copy.GetComponentInChildren<SerializePlayersHealth>().name);
    }

    [Fact]
    public void Above_ten_players_cars_sync_by_rigidbody_and_back_at_ten_or_fewer()
    {
        Enter();
        PhotonView view = copy.GetComponent<PhotonView>();
        PlayerRemote remote = copy.GetComponent<PlayerRemote>();
        // Range(3, 8) joins P3 to P10, eight players, which with the two already in the room makes
        // ten.
        play.Run(Enumerable.Range(3, 8).Select(i => "join P" + i).Concat(new[] { "wait 0.5" }).ToArray());
        Assert.Equal(10, PhotonNetwork.playerList.Length);
        Assert.IsNotType<Rigidbody>(view.observed); // ten: still the cars' own scripts

        // The eleventh player switches both views to observe their rigidbodies. It also disables
        // PlayerRemote, adds NetworkRigidbody to the copy and removes PlayerLocal from the car.
        play.Run("join P11", "wait 0.5");
        Assert.Same(copy.rigidbody, view.observed);
        Assert.False(remote.enabled);
        Assert.NotNull(copy.GetComponent<NetworkRigidbody>());
        Assert.Null(car.GetComponent<PlayerLocal>());
        Assert.Same(car.rigidbody, car.GetComponent<PhotonView>().observed);

        // Two leaves bring the room to nine. The lift-off then checks that the copy still follows
        // once the car scripts sync again.
        play.Run("leave P11", "wait 0.5", "leave P10", "wait 0.5", "key space 1");
        Assert.Same(remote, view.observed);
        Assert.True(remote.enabled);
        Assert.Null(copy.GetComponent<NetworkRigidbody>());
        Assert.IsType<PlayerLocal>(car.GetComponent<PhotonView>().observed);
        Assert.True(copy.transform.position.y > 5);
        Assert.DoesNotContain("EXCEPTION", play.Text);
    }
}
