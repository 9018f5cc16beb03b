// The driver on foot ("HumanPrefab", built by Human() in Prefabs.cs; SpawningScript.customHumanInstantiate clones
// it when the player leaves the car): the walking, looking, jetpack, minigun, health and ram scripts with the
// children and inspector references they look up, its minigun shot, and the camera's pitch look. Art is a blank
// placeholder; the triggers and shots are on "Ignore Raycast" (2), out of the aim and the shots' line.
using UnityEngine;

public static partial class Scenes
{
    const int IgnoreRaycast = 2;

    static void Soldier(GameObject human)
    {
        Transform t = human.transform;
        Add<CharacterController>(human).center = new Vector3(0, 0, 0.15f);
        Add<CharacterMotor>(human);
        Add<FPSInputController>(human);
        Add<MouseLook>(human).Axis = Axes.MouseX;
        Add<InterpNetTrans>(human);
        GunAndCameraBob bob = Add<GunAndCameraBob>(human);
        FPSCalculateHealth health = Add<FPSCalculateHealth>(human);
        ReturnName rname = Add<ReturnName>(human);
        rname.isHuman = true;
        Add<HumanSplash>(human).splashPrefab = Effect("Splash", 2); // the sea slows the walk

        GameObject nameObj = Obj("PlayerName", t, new Vector3(0, 1.3f, 0));
        Add<PhotonView>(nameObj);
        Add<GetNetworkedName>(nameObj);
        health.nameObj = rname.nameobject = nameObj;
        Transform fx = Obj("Effects", t).transform;
        health.burnflames = Emitter("BurnFlames", fx);
        health.blueGlow = Emitter("BlueGlow", fx);
        health.redGlow = Emitter("RedGlow", fx);
        health.deadGlow = Emitter("DeadGlow", fx);

        // The first-person view: the camera spot and the minigun in its holder, lowered together by a crouch.
        Transform crouch = Obj("CrouchObjects", t).transform;
        Transform camPoint = Obj("CamPoint", crouch, new Vector3(0, 0.7f, 0)).transform;
        Transform holder = Obj("GunHolder", crouch, new Vector3(0, 0.1f, 0.2f)).transform;
        GameObject gun = Part("Minigun", holder, new Vector3(0.13f, 0.63f, 0.17f));
        Add<PhotonView>(gun);
        Add<AudioSource>(gun).clip = new AudioClip();
        FPSGunFire fire = Add<FPSGunFire>(gun);
        fire.camBob = bob;
        fire.layermask = ~(1 << IgnoreRaycast);
        fire.casingspawn = Obj("CasingSpawn", gun.transform).transform;
        fire.bullet = MinigunBullet();
        fire.minigunflash = Effect("MinigunFlash", 0.1f);
        fire.bulletcasing = Prefab("BulletCasing", go =>
        {
            go.layer = IgnoreRaycast;
            Add<Rigidbody>(go);
            Add<BoxCollider>(go).size = new Vector3(0.05f, 0.05f, 0.1f);
            Add<AutoDestroy>(go).time = 2;
        });
        bob.gunObj = gun.transform;
        bob.camObj = camPoint;
        bob.crouchObj = crouch;

        // The body others see, with the jetpack flame, the gun's muzzle and casing spots.
        GameObject body = Part("soldier3rdPerson", t);
        Add<soldierAnimation>(body);
        bob.soldierAnim = body;
        bob.rens = new[] { R(body) };
        fire.alternateFlashLocation = Obj("Muzzle", body.transform, new Vector3(0.3f, 0.3f, 1)).transform;
        fire.alternateCasingLocation = Obj("Casing", body.transform, new Vector3(0.3f, 0.3f, 0.5f)).transform;

        // Room overhead to stand up from a crouch, and the trigger a car runs the player over with.
        RoomCheck("Trigger", t, new Vector3(0, 0.8f, 0.15f), new Vector3(0.8f, 0.4f, 0.8f));
        GameObject ram = Box("RamTrigger", t, new Vector3(0, 0, 0.15f), new Vector3(1.2f, 2, 1.2f), true);
        ram.layer = IgnoreRaycast;
        Add<HumanRamdeath>(ram);

        // Minimap: an arrow for one's own player, a dot for the others.
        FPSObjectManager minimap = Add<FPSObjectManager>(Obj("Minimap", t));
        minimap.minimapArrow = R(Part("MinimapArrow", minimap.transform));
        minimap.minimapDot = R(Part("MinimapDot", minimap.transform));
        minimap.minimapArrow.enabled = minimap.minimapDot.enabled = false;
        minimap.blueArrowMat = new Material(Shader.Find("Diffuse")) { name = "BlueArrow" };
        minimap.blueDotMat = new Material(Shader.Find("Diffuse")) { name = "BlueDot" };
    }

    // A trigger that tells whether there is room (CheckIfSpaceIsClear): a kinematic body of its own, so the static
    // ground and walls meet it and the other room checks don't count it.
    static void RoomCheck(string name, Transform parent, Vector3 position, Vector3 size)
    {
        GameObject room = Box(name, parent, position, size, true);
        room.layer = IgnoreRaycast;
        Add<Rigidbody>(room).isKinematic = true;
        Add<CheckIfSpaceIsClear>(room);
    }

    // The minigun's shot (FPSGunFire.firegun).
    static GameObject MinigunBullet()
    {
        return Prefab("MinigunBullet", go =>
        {
            go.layer = IgnoreRaycast;
            Add<Rigidbody>(go).useGravity = false;
            Add<BoxCollider>(go).size = new Vector3(0.1f, 0.1f, 0.5f);
            LowPolyBulletExplode shot = Add<LowPolyBulletExplode>(go);
            shot.layermask = ~(1 << IgnoreRaycast);
            shot.explosion = Effect("BulletHit", 1);
            shot.explosionground = Effect("BulletHitGround", 1);
            shot.splashprefab = Effect("BulletSplash", 1);
            shot.decalPrefab = Effect("BulletDecal", 10);
        });
    }

    // On foot the scene's camera pitches with the mouse (MouseLook runs only while out of the car).
    static void SoldierCamera(Camera cam) { Add<MouseLook>(cam.gameObject).Axis = Axes.MouseY; }
}
