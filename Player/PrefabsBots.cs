// The host's part for the bots: the AI cars' team marks and steering rays, the kill-streak attack drones (made by
// PhotonNetwork.Instantiate under their prefab names) and the host's "Press [b]" bots switch.
using UnityEngine;
using UnityEngine.Hosting;

public static partial class Scenes
{
    static void Bots(GameObject blueCar, GameObject redCar, GameObject explosion, Rigidbody rocket, GameObject laser, GameObject audio, GameObject chatObj)
    {
        Host.BuildingAsset = true; // the parts below belong to the prefabs
        GameObject redAttack = Drone("Red", explosion, rocket, laser, audio, "Attack");
        GameObject blueAttack = Drone("Blue", explosion, rocket, laser, audio, "Attack");
        foreach (GameObject drone in new[] { redAttack, blueAttack })
        {
            drone.tag = "AttackBot";
            HostResources.Register(drone.name, drone);
        }
        foreach (GameObject car in new[] { blueCar, redCar })
        {
            // The team a car belongs to, as the prefab names it (ReturnName.team, PlayerCar_Script.returnTeam).
            string team = car == redCar ? "red" : "blue";
            car.GetComponent<ReturnName>().team = team;
            car.GetComponent<PlayerCar_Script>().teamobj.name = team;
            PlayerCar_Script pcar = car.GetComponent<PlayerCar_Script>();
            pcar.redbot = redAttack;
            pcar.bluebot = blueAttack;
            // Three feeler rays for the AI driver: left, ahead, right of the car's nose.
            AIManager ai = car.GetComponent<AIManager>();
            Transform rays = Obj("AIRays", car.transform, new Vector3(0, 1, 2.5f)).transform;
            ai.rayPoints = new[] { Obj("Left", rays, new Vector3(-3, 0, 5)).transform, Obj("Ahead", rays, new Vector3(0, 0, 6)).transform, Obj("Right", rays, new Vector3(3, 0, 5)).transform };
            ai.layermask = ~(1 << IgnoreRaycast);
            // The hover flames are out until the car flies (in the tutorial the hover script waits for its step).
            HoverCar hover = car.GetComponentInChildren<HoverCar>();
            foreach (ParticleEmitter flame in new[] { hover.flame1, hover.flame2, hover.flame3, hover.flame4 }) flame.emit = false;
        }
        Host.BuildingAsset = false;
        Add<DisableBots>(Obj("DisableBots", GameObject.Find("GUI").transform)).chatobj = chatObj;
    }
}
