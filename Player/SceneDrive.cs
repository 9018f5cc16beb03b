// The driving parts of the maps and the car: the car's own collider (trigger scripts know the car by its root's
// name), the roll-over sensor on its roof, the scope's tagged parts, the flip prompt's object and a launch ramp
// ahead of the red spawns.
using UnityEngine;

public static partial class Scenes
{
    static void DriveParts(GameObject car, WheelCollider[] wheels, AIManager ai)
    {
        Add<BoxCollider>(car).size = new Vector3(2, 0.5f, 4.2f);
        // Over the front half (clear of the driver's exit spot), wider than the wheels and higher than the gun, so
        // it meets the ground when the car lies on its side or roof.
        GameObject roof = Box("RollOverCol", car.transform, new Vector3(0, 1.5f, 1.2f), new Vector3(3, 0.6f, 1.2f), true);
        Add<PhotonView>(roof);
        RollOver roll = Add<RollOver>(roof);
        roll.maincar = car.GetComponent<Rigidbody>();
        roll.wheel1 = wheels[0]; roll.wheel2 = wheels[1]; roll.wheel3 = wheels[2]; roll.wheel4 = wheels[3];
        roll.aimanager = ai;

        // The scope's parts, tagged on the local car only (FPMode finds them by tag): the view on the gun, the
        // turret it yaws, the mount it pitches and the gun controller it tells.
        Transform guns = car.transform.Find("Guns"), turret = guns.Find("Turret"), mount = turret.Find("GunMount");
        Tag(Obj("ScopeView", mount, new Vector3(0, 0.5f, 0)), "MyCameraView", ai);
        Tag(turret.gameObject, "GunBase", ai);
        Tag(mount.gameObject, "GunBarrel", ai);
        Tag(guns.gameObject, "GunMain", ai);
    }

    static void Tag(GameObject go, string tag, AIManager ai)
    {
        SetCameraFPSTag t = Add<SetCameraFPSTag>(go);
        t.whattag = tag;
        t.aimanager = ai;
    }

    static void DriveMap()
    {
        Add<OwnBadgeFlipDisplay>(Obj("FlipGUI"));
        // Low, across all six red lanes, tilted up toward the blue side it launches cars to.
        GameObject ramp = Box("LaunchRamp", null, new Vector3(190, 0.3f, 0), new Vector3(80, 0.6f, 4), true);
        ramp.transform.rotation = Quaternion.Euler(-20, 270, 0);
        Add<AudioSource>(ramp).clip = new AudioClip();
        Add<RampLauncher>(ramp).power = 2000000;
    }
}
