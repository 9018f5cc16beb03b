/*
 * Each test enters a map, either with the defaults or in a chosen world, drives the local car
 * through axes and keys given to Play.Run, and checks the car's transform, Rigidbody velocity,
 * wheel colliders, particles and the main camera. Enter stores the play, the car and its Rigidbody
 * in fields for the test that calls it. The first test uses locals instead, because it enters a
 * different world.
 */
using UnityEngine;
using Xunit;

/// <summary>Driving the local car in a map: throttle, steering, brake, EMP, hover, glider, flip, ramp, chase camera and scope.</summary>
public class DriveTests
{
    /// <summary>
    /// Set only by Enter; xunit creates a new instance for each test, so these start null.
    /// </summary>
    Play play;
    GameObject car;
    Rigidbody body;

    void Enter()
    {
        play = InMap.Enter();
        car = SpawningScript.playertrans.gameObject;
        body = car.GetComponent<Rigidbody>();
    }

    [Fact]
    public void Launched_across_Unity_Island_the_car_lands_in_the_sea_past_the_blue_spawns_which_douses_its_smoke()
    {
        Play play = InMap.Enter(world: "Unity Island (Sunny)");
        GameObject car = SpawningScript.playertrans.gameObject;
        car.GetComponent<PlayerCar_Script>().enginesmoke.emit = true; // a damaged car, smoking
        // At most 25 runs of throttle, ending early once the car is below y 7.2, the height the
        // next assertion treats as the sea.
        for (int i = 0; i < 25 && car.transform.position.y > 7.2f; i++) play.Run("axis Vertical 1 1"); // onto the red side's launch ramp, and over the shore at x -215
        Assert.True(car.transform.position.x < -215 && car.transform.position.y < 7.2f, "the car at " + car.transform.position);
        Assert.True(car.GetComponent<PlayerCar_Script>().bubble1.emit);
        Assert.False(car.GetComponent<PlayerCar_Script>().enginesmoke.emit); // doused
        Assert.NotNull(GameObject.Find("Ripple(Clone)"));
    }

    [Fact]
    public void Holding_Vertical_speeds_the_car_forward()
    {
        Enter();
        Vector3 start = car.transform.position, ahead = car.transform.forward;
        play.Run("axis Vertical 1 2");
        // Progress is measured along the starting forward, so sideways drift does not count; it
        // must exceed half a unit.
        Assert.True(Vector3.Dot(car.transform.position - start, ahead) > 0.5f);
        Assert.True(PlayerCar_Script.mph > 0);
        Assert.False(car.GetComponent<PlayerCar_Script>().bubble1.emit); // on land, above the sea
    }

    [Fact]
    public void Horizontal_steers_the_front_wheels_and_turns_the_car()
    {
        Enter();
        float yaw = car.transform.eulerAngles.y;
        // Throttle is held while steering so the car moves as the wheels turn.
        play.Run("axis Vertical 1", "axis Horizontal 1 2", "axis Vertical 0");
        Assert.True(car.GetComponent<PlayerCar_Script>().FrontLeftWheel.steerAngle > 9);
        // DeltaAngle wraps the change into -180..180, so a turn across 0/360 still counts as 2 to
        // 90 degrees.
        Assert.InRange(Mathf.DeltaAngle(yaw, car.transform.eulerAngles.y), 2f, 90f);
    }

    [Fact]
    public void Space_lights_the_hover_flames_and_lifts_the_car_and_the_camera_follows()
    {
        Enter();
        float y = car.transform.position.y, camY = Camera.main.transform.position.y;
        play.Run("key space 1");
        Assert.True(car.GetComponentInChildren<HoverCar>().flame1.particleCount > 0);
        Assert.True(car.transform.position.y > y + 5);
        Assert.True(Camera.main.transform.position.y > camY + 5);
        // The camera must stay 5 to 40 units from the car: it follows, neither left behind nor
        // snapped onto the car.
        Assert.InRange(Vector3.Distance(Camera.main.transform.position, car.transform.position), 5f, 40f);
    }

    [Fact]
    public void F_in_the_air_opens_the_glider_which_flies_the_car_along_its_nose()
    {
        Enter();
        car.GetComponentInChildren<EnableDisableArmor01>().setGlider(); // what a car whose owner bought the glider gets
        play.Run("key space 1", "key f", "wait 2");
        Assert.True(car.GetComponentInChildren<GliderController>().gliderState);
        // A velocity within 10 degrees of the nose and above 5 shows flight along the nose rather
        // than a fall.
        Assert.True(Vector3.Angle(body.velocity, car.transform.forward) < 10);
        Assert.True(body.velocity.magnitude > 5);
    }

    [Fact]
    public void A_car_on_its_side_shows_the_flip_prompt_and_f_rolls_it_back_onto_its_wheels()
    {
        Enter();
        // Rolls the car 90 degrees about z, onto its side, keeping its heading, then lifts it 2
        // units clear of the ground.
        car.transform.rotation = Quaternion.Euler(0, car.transform.eulerAngles.y, 90);
        car.transform.position += Vector3.up * 2;
        play.Run("wait 2.5");
        Assert.Contains("Press [f] to Flip Car", Game.Screen());
        play.Run("key f");
        Assert.DoesNotContain("Press [f] to Flip Car", Game.Screen());
        Assert.True(body.velocity.y > 5);
        bool upright = false; // the short way round: a quarter turn, not three
        // Checks up to 15 frames for the up vector to be nearly vertical, which only the short
        // roll reaches that soon.
        for (int i = 0; i < 15 && !upright; i++, play.Game.Frame()) upright = car.transform.up.y > 0.95f;
        Assert.True(upright);
    }

    [Fact]
    public void An_EMP_hit_cuts_the_engine_until_it_wears_off()
    {
        Enter();
        // The first second of throttle falls inside the 1.5 s disable; the following 1.5 s
        // outlasts it.
        car.SendMessage("empDisable", 1.5f);
        play.Run("axis Vertical 1 1");
        Assert.Equal(0, car.GetComponent<PlayerCar_Script>().BackLeftWheel.motorTorque);
        Assert.True(body.velocity.magnitude < 0.1f);
        play.Run("axis Vertical 1 1.5");
        Assert.True(body.velocity.magnitude > 0.2f);
    }

    [Fact]
    public void Brake_stops_the_car_with_the_brake_lights_on()
    {
        Enter();
        play.Run("axis Vertical 1 2", "axis Brake 1 1.5");
        Assert.True(body.velocity.magnitude < 0.05f);
        play.Run("axis Brake 1");
        Assert.True(car.GetComponent<PlayerCar_Script>().light1.enabled);
        play.Run("axis Brake 0");
    }

    [Fact]
    public void Driving_onto_the_launch_ramp_pushes_the_car_up_and_on()
    {
        Enter();
        play.Run("axis Vertical 1 7");
        Assert.True(car.transform.position.x < 185);
        Assert.True(PlayerCar_Script.mph > 8);
    }

    [Fact]
    public void Shift_looks_through_the_scope_and_the_mouse_turns_the_turret_until_it_is_let_go()
    {
        Enter();
        // Records the log length so the exception check reads only text written during the scope
        // steps.
        int before = play.Text.Length;
        play.Run("axis Shift 1", "axis Mouse X 5 0.5");
        Assert.Equal("ScopeView", Camera.main.transform.parent.name);
        Assert.Equal(50, Camera.main.fieldOfView);
        Assert.NotEqual(0, car.transform.Find("Guns/Turret").localEulerAngles.y);
        play.Run("axis Shift 0", "wait 1");
        Assert.Null(Camera.main.transform.parent);
        Assert.Equal(75, Camera.main.fieldOfView);
        Assert.DoesNotContain("EXCEPTION", play.Text.Substring(before));
    }
}
