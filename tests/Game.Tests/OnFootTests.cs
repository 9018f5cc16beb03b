/*
 * The soldier leaves the car with g, and the tests then check the soldier object found by its
 * clone name, along with its health, motor and controller. Face steers the soldier by turning an
 * aim point into mouse-axis input. OnFoot enters the default team death-match, presses g and runs
 * the given wait. Human looks the soldier up on every read, so it becomes null once the object is
 * gone.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class OnFootTests
{
    static GameObject Human { get { return GameObject.Find("HumanPrefab(Clone)"); } }
    static FPSCalculateHealth Health { get { return Human.GetComponent<FPSCalculateHealth>(); } }

    // Out of the car in a team death-match, alone with the killer drones.
    static Play OnFoot(string then = "wait 1") { return InMap.Enter().Run("key g", then); }

    // Turns the soldier (yaw) and the camera (pitch) toward a point with the mouse, as a player would.
    static void Face(Play play, Vector3 point)
    {
        Vector3 d = point - Camera.main.transform.position;
        // Degrees turned per unit of mouse axis: at fpssens 5 this is 2, so a 30 degree turn
        // becomes an axis value of 15.
        float sens = 2f * PauseObject.fpssens / 5f;
        // Heading to the point from atan2(x, z), less the current rotationX, wrapped by DeltaAngle
        // so the turn takes the short way.
        float yaw = Mathf.DeltaAngle(Human.GetComponent<MouseLook>().rotationX, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
        // Elevation above the horizontal, less the camera's rotationY; for d = (3, 4, 4) the
        // horizontal distance is 5 and the elevation about 38.7 degrees.
        float pitch = Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg - Camera.main.GetComponent<MouseLook>().rotationY;
        play.Run(string.Format(CultureInfo.InvariantCulture, "axis Mouse X {0}", yaw / sens), string.Format(CultureInfo.InvariantCulture, "axis Mouse Y {0} 0.02", pitch / sens), "axis Mouse X 0");
    }

    [Fact]
    public void G_gets_the_driver_out_on_foot_with_the_camera_and_the_car_blows_up_behind()
    {
        Play play = OnFoot();
        Assert.Contains("Attempting to exit the car", play.Text);
        Assert.False(ChatScript.isCar);
        Assert.Same(Human.transform, SpawningScript.playertrans);
        Assert.True(Camera.main.transform.IsChildOf(Human.transform));
        GameObject car = Health.spawnedFromCar;
        play.Run("wait 5");
        // Five seconds later the abandoned car's Rigidbody is kinematic.
        Assert.True(car.rigidbody.isKinematic);
    }

    [Fact]
    public void No_room_beside_the_car_keeps_the_driver_in()
    {
        Play play = InMap.Enter();
        // A 2×3×2 box placed at HumanSpawn fills the exit point.
        Scenes.Box("Wall", null, GameObject.Find("HumanSpawn").transform.position, new Vector3(2, 3, 2));
        play.Run("wait 0.1", "key g", "wait 0.5");
        Assert.Contains("No empty space to exit the car!", play.Text);
        Assert.Null(Human);
        Assert.True(ChatScript.isCar);
    }

    [Fact]
    public void Vertical_walks_the_soldier_forward()
    {
        Play play = OnFoot();
        Vector3 start = Human.transform.position;
        play.Run("axis Vertical 1 1");
        Assert.True(Human.transform.position.z - start.z > 5);
    }

    [Fact]
    public void Shift_crouches_slower_and_releasing_it_stands_up_again()
    {
        Play play = OnFoot("wait 2");
        CharacterController body = Human.GetComponent<CharacterController>();
        // Shift is held on HostInput itself, not through a Run step, so it stays down across the
        // wait.
        HostInput.SetKey("left shift", true);
        play.Run("wait 0.5");
        Assert.Equal(1.625f, body.height);
        // Compared to three decimals: 4.5 crouched against 10 standing.
        Assert.Equal(4.5f, Human.GetComponent<CharacterMotor>().movement.maxForwardSpeed, 3);
        HostInput.SetKey("left shift", false);
        play.Run("wait 0.5");
        Assert.Equal(2f, body.height);
        Assert.Equal(10f, Human.GetComponent<CharacterMotor>().movement.maxForwardSpeed, 3);
    }

    [Fact]
    public void Holding_jump_jetpacks_up_and_burns_fuel_until_it_runs_out()
    {
        Play play = OnFoot("wait 2");
        float ground = Human.transform.position.y;
        play.Run("key space 2");
        Assert.True(Human.transform.position.y - ground > 3);
        Assert.InRange(CalculateHealth.jetFuel, 0.8f, 0.9f);
        play.Run("wait 3");
        // Fuel is set almost empty, so the second jump cannot lift; the height must match the
        // ground to one decimal.
        CalculateHealth.jetFuel = 0.01f;
        play.Run("key space 2");
        Assert.Equal(ground, Human.transform.position.y, 1);
    }

    [Fact]
    public void The_minigun_shoots_down_the_killer_drone()
    {
        Play play = OnFoot("wait 10");
        GameObject drone = GameObject.FindGameObjectWithTag("Bot");
        // At most 200 aim-and-fire rounds; the loop stops once the drone object is destroyed.
        for (int shots = 0; shots < 200 && drone; shots++)
        {
            Face(play, drone.transform.position);
            play.Run("key LeftControl");
        }
        Assert.Contains("You have destroyed all killer drones in wave 1!", play.Text);
    }

    [Fact]
    public void A_drones_laser_hurts_the_soldier_once_his_spawn_protection_is_over()
    {
        // What a drone's bolt (LaserSplat) sends the soldier it hits.
        Play play = OnFoot().Run("send /HumanPrefab(Clone) laserhit Killer_Drones|1");
        // The first hit lands during spawn protection; after 5 s the second hit costs 6 to 10.
        Assert.Equal(100f, Health.currenthealth);
        play.Run("wait 5", "send /HumanPrefab(Clone) laserhit Killer_Drones|1");
        Assert.InRange(Health.currenthealth, 90f, 94f);
    }

    [Fact]
    public void Walking_into_another_car_gets_the_soldier_run_over_but_not_into_his_own()
    {
        Play play = InMap.Enter(team: "Blue Team", aiRoom: true).Run("key g", "wait 6", "axis Vertical 1");
        Face(play, Health.spawnedFromCar.transform.position);
        play.Run("wait 1");
        Assert.Equal(100f, Health.currenthealth);
        // The AI car nearest the soldier is the one he is walked into.
        AIManager other = Object.FindObjectsOfType(typeof(AIManager)).Cast<AIManager>().Where(a => a.isAI).OrderBy(a => Vector3.Distance(a.transform.position, Human.transform.position)).First();
        // Re-aims every 0.1 s, up to 100 times, until the soldier object is gone.
        for (int i = 0; i < 100 && Human; i++) { Face(play, other.transform.position); play.Run("wait 0.1"); }
        play.Run("axis Vertical 0", "wait 1");
        Assert.Null(Human);
        Assert.Contains(other.ainame + " rammed " + AuthGameObject.username + "!", play.Text);
        Assert.Contains("You were killed by " + other.ainame + " (vehicle)", play.Text);
    }

    [Fact]
    public void After_dying_on_foot_the_player_respawns_in_his_car()
    {
        Play play = OnFoot("wait 6").Run("send /HumanPrefab(Clone) explosionHit Somebody|100", "wait 0.5");
        Assert.Null(Human);
        Assert.Contains("You were killed by Somebody (explosion damage)", play.Text);
        play.Run("wait 6");
        Assert.True(ChatScript.isCar);
        Assert.Equal("CarPrefab(Clone)", SpawningScript.playertrans.name);
        // The respawned car's Rigidbody is not kinematic, unlike the car left behind on foot.
        Assert.False(SpawningScript.playertrans.rigidbody.isKinematic);
    }

    [Fact]
    public void Respawn_typed_in_chat_takes_the_soldier_back_into_his_car()
    {
        OnFoot().Run("key Return", "type 0 /r", "key Return", "wait 6");
        Assert.Null(Human);
        Assert.True(ChatScript.isCar);
        Assert.False(SpawningScript.playertrans.rigidbody.isKinematic);
        Assert.Null(Camera.main.transform.parent);
    }
}
