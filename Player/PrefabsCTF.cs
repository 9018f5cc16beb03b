// The host's part of capture the flag: the two flag bases a map holds (CTFFlagSender with FlagCapture; outside CTF
// they switch themselves off), the same bases as SpawningScript's prefabs for returnViewID, and the dropped flags the
// car's CTFDelegate makes by name (PhotonNetwork.Instantiate). Art is a blank placeholder.
using UnityEngine;
using UnityEngine.Hosting;

public static partial class Scenes
{
    static void Ctf(string map, SpawningScript spawn, GameObject chat, GameObject scores, params GameObject[] cars)
    {
        GameObject blueFlag = DroppedFlag("Blue"), redFlag = DroppedFlag("Red");
        foreach (GameObject car in cars)
        {
            CTFDelegate ctf = car.GetComponentInChildren<CTFDelegate>();
            ctf.flagprefab = blueFlag;
            ctf.flagprefabred = redFlag;
            ctf.layermask = 1 << 9; // the ground, where a dropped flag lands
        }
        // The score box's team colours (inspector data), so the team points a capture adds show.
        InGameScores points = scores.GetComponent<InGameScores>();
        points.redcolor = Color.red;
        points.bluecolor = Color.blue;
        spawn.ctfprefabblue = Prefab("FlagBaseBlue", go => FlagBase(go, "blue"));
        spawn.ctfprefabred = Prefab("FlagBaseRed", go => FlagBase(go, "red"));
        if (map == "CCWhirldScene") return; // a Whirld world brings its own bases
        // Each base stands across its team's spawn lanes, a little ahead of the spawn points.
        CTFFlagSender blue = FlagBase(Obj("FlagBase", null, new Vector3(-170, 0, 0)), "blue");
        CTFFlagSender red = FlagBase(Obj("FlagBase", null, new Vector3(170, 0, 0)), "red");
        blue.otherflagunit = red.gameObject;
        red.otherflagunit = blue.gameObject;
        blue.srcobj = red.srcobj = chat;
        blue.igs = red.igs = scores;
        spawn.flagbase = blue.gameObject;
    }

    // A base: the flag on its pole, the burst shown when it is taken, and the area a car drives into.
    static CTFFlagSender FlagBase(GameObject go, string team)
    {
        go.layer = IgnoreRaycast; // a trigger: shots pass through it
        BoxCollider area = Add<BoxCollider>(go);
        area.size = new Vector3(20, 10, 80);
        area.isTrigger = true;
        Add<PhotonView>(go);
        CTFFlagSender sender = Add<CTFFlagSender>(go);
        FlagCapture capture = Add<FlagCapture>(go);
        sender.team = capture.team = team;
        sender.flagpole = capture.flagobj = Part("FlagPole", go.transform, new Vector3(0, 3, 0));
        sender.flagtake = capture.emitterobj = Emitter("FlagTake", go.transform);
        return sender;
    }

    static GameObject DroppedFlag(string team)
    {
        GameObject flag = Prefab("FlagPrefab" + team, go =>
        {
            go.tag = team + "Flag";
            go.layer = IgnoreRaycast;
            Add<MeshRenderer>(go);
            CapsuleCollider pick = Add<CapsuleCollider>(go);
            pick.isTrigger = true;
            pick.radius = 2;
            pick.height = 8;
            Add<PhotonView>(go);
            CTFDroppedFlag dropped = Add<CTFDroppedFlag>(go);
            dropped.team = team.ToLower();
            dropped.flagtake = Emitter("FlagTake", go.transform);
            dropped.objects2disable = new[] { Part("FlagPole", go.transform) };
        });
        HostResources.Register(flag.name, flag);
        return flag;
    }
}
