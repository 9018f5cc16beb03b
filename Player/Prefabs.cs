// The prefabs the maps need: the car ("CarPrefab", one for each team), the player on foot ("HumanPrefab"), the
// car guns' rocket and laser shots and the killer drones. Art is a blank placeholder; the names, children and
// inspector references are those the scripts look up.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // A visible piece: a renderer with a material of its own name.
    static GameObject Part(string name, Transform parent, Vector3 position = default(Vector3))
    {
        GameObject go = Obj(name, parent, position);
        Add<MeshRenderer>(go).material = new Material(Shader.Find("Diffuse")) { name = name };
        return go;
    }

    static GameObject[] Parts(string name, Transform parent, int n)
    {
        return Enumerable.Range(1, n).Select(i => Part(name + i, parent)).ToArray();
    }

    static Renderer R(GameObject go) { return go.GetComponent<MeshRenderer>(); }

    static ParticleEmitter Emitter(string name, Transform parent) { return Add<ParticleEmitter>(Obj(name, parent)); }

    static GameObject Sound(string name, Transform parent) { return Add<AudioSource>(Obj(name, parent)).gameObject; }

    // Every PhotonView of a prefab, in tree order, for ReturnOriginalReferences (SpawningScript gives each a view id).
    static void ListViews(GameObject root)
    {
        Add<ReturnOriginalReferences>(root).origRefs = root.GetComponentsInChildren(typeof(PhotonView), true);
    }

    static GameObject Car(string bodyMaterial, GameObject human, GameObject explosion, Rigidbody rocket, GameObject laser)
    {
        return Prefab("CarPrefab", car =>
        {
            Transform t = car.transform;
            Rigidbody body = Add<Rigidbody>(car);
            body.mass = 800;
            Add<AudioSource>(car);
            Add<PhotonView>(car);
            PlayerCar_Script pcar = Add<PlayerCar_Script>(car);
            // The hover script sits on its own object: PlayerCar_Script relays setcontrol to it by SendMessage.
            GameObject hoverObj = Obj("Hover", t);
            Add<PhotonView>(hoverObj);
            HoverCar hover = Add<HoverCar>(hoverObj);
            AIManager ai = Add<AIManager>(car);
            HardImpactSend impact = Add<HardImpactSend>(car);
            Add<PlayerLocal>(car);
            PlayerRemote remote = Add<PlayerRemote>(car);
            Add<NetworkMode>(car);
            ReturnName rname = Add<ReturnName>(car);

            // Colliders: the health box the hit scripts name ("MainBoxCol", which also carries the flag), the
            // gun's, the hover pads and the trigger that checks for room to get out.
            Transform cols = Obj("Colliders", t).transform;
            GameObject mainCol = Box("MainBoxCol", cols, new Vector3(0, 0.6f, 0), new Vector3(2.2f, 1.2f, 4.4f));
            Add<PhotonView>(mainCol);
            CalculateHealth health = Add<CalculateHealth>(mainCol);
            CTFDelegate ctf = Add<CTFDelegate>(mainCol);
            CloakPickup cloak = Add<CloakPickup>(mainCol); // the cloak RPCs and messages all go to MainBoxCol
            ReturnName colName = Add<ReturnName>(mainCol); // the pickups ask MainBoxCol whose car it is
            GameObject gunCol = Box("GunCollider", cols, new Vector3(0, 1.4f, 0), new Vector3(1, 0.6f, 1.6f));
            GameObject trigger = Box("IgnoreTrigger", cols, new Vector3(0, 0.6f, 0), new Vector3(3, 2, 5), true);
            trigger.layer = IgnoreRaycast; // shots and the drones' sight pass through it to MainBoxCol
            Add<CheckIfSpaceIsClear>(trigger);

            // Wheels: colliders under "Wheel Colliders" (FL, FR, BL, BR), their meshes and shocks, and the other
            // vehicle bodies' shock and wheel spots.
            Transform wheelCols = Obj("Wheel Colliders", t).transform;
            Transform wheelMeshes = Obj("Wheels", t).transform;
            string[] corners = { "FL", "FR", "BL", "BR" };
            Vector3[] at = { new Vector3(-1, 0, 1.4f), new Vector3(1, 0, 1.4f), new Vector3(-1, 0, -1.4f), new Vector3(1, 0, -1.4f) };
            WheelCollider[] wheels = new WheelCollider[4];
            GameObject[] tyres = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                wheels[i] = Add<WheelCollider>(Obj(corners[i], wheelCols, at[i]));
                wheels[i].radius = 0.4f;
                tyres[i] = Part(corners[i], wheelMeshes, at[i]);
                Add<WheelAlignment_Script>(tyres[i]);
            }
            GameObject[] shocks = Parts("Shock", wheelMeshes, 4);

            // The body, the glider folded in it, the other vehicle bodies, armour and the shield.
            GameObject mesh = Part("Mesh", t);
            mesh.GetComponent<MeshRenderer>().sharedMaterial.name = bodyMaterial;
            GameObject glider = Part("Glider", mesh.transform);
            Add<GliderController>(glider);
            GameObject shield = Part("Shield", t);
            GameObject blobShadow = Obj("BlobShadow", t);

            // The gun turret (aiming), the weapon switcher under it with the weapon models, and the fire point.
            GameObject guns = Obj("Guns", t, new Vector3(0, 1.4f, 0));
            Add<PhotonView>(guns);
            GunController gcon = Add<GunController>(guns);
            Transform turret = Obj("Turret", guns.transform).transform; // turns (yaw); the mount under it tilts (pitch)
            GameObject mount = Obj("GunMount", turret);
            Add<PhotonView>(mount);
            ToggleGuns toggle = Add<ToggleGuns>(mount);
            Transform gt = mount.transform;
            GameObject gunBase = Part("Base", gt), barrel = Part("Barrel", gt), rocketGun = Part("RocketGun", gt);
            GameObject laserGun = Part("LaserGun", gt), laserPeg = Part("LaserPeg", laserGun.transform);
            GameObject flamethrower = Part("Flamethrower", gt), minigun = Part("Minigun", gt), launcher = Part("Launcher", gt),
                missile = Part("MissileLauncher", gt), railgun = Part("Railgun", gt), lasercannon = Part("LaserCannon", gt),
                shotgun = Part("Shotgun", gt), grappleItem = Part("GrappleItem", gt);
            GameObject ctfgun = Part("CTFGun", gt), ctfgunred = Part("CTFGunRed", gt);
            GameObject[] flagParts = { Part("FlagClamp", ctfgun.transform), Part("FlagPole", ctfgun.transform), Part("Flag", ctfgun.transform),
                Part("FlagClamp", ctfgunred.transform), Part("FlagPole", ctfgunred.transform), Part("Flag", ctfgunred.transform) };
            GameObject[] rockets = Parts("Rocket", rocketGun.transform, 2), lasers = Parts("LaserTube", laserGun.transform, 2);
            GameObject[] missileSpots = Parts("MissileSpot", missile.transform, 4);
            // FireGun holds the fire point at local z -3 of a pivot that faces back (the gun model's axes), so it sits
            // ahead of the car; the point itself faces forward again.
            Transform pivot = Obj("FirePivot", gt).transform;
            pivot.localRotation = Quaternion.Euler(0, 180, 0);
            GameObject firePoint = Obj("FirePoint", pivot, new Vector3(0, 0, -3));
            firePoint.transform.localRotation = Quaternion.Euler(0, 180, 0);
            Add<PhotonView>(firePoint);
            FireGun fire = Add<FireGun>(firePoint);
            Transform muzzle = Obj("Muzzle", firePoint.transform).transform;

            // Name tag (its name is the player's), health (its name is the health other clients see), minimap
            // dots, team marker, rain, lights, flames, flares, the camera spot and where the driver gets out.
            GameObject nameObj = Obj("PlayerName", t, new Vector3(0, 3, 0));
            Add<PhotonView>(nameObj);
            Add<GetNetworkedName>(nameObj);
            GameObject healthObj = Obj("100", t, new Vector3(0, 2.6f, 0));
            Add<SerializePlayersHealth>(healthObj);
            GameObject otherDot = Part("OtherDot", t), myDot = Part("MyDot", t), teamObj = Part("TeamObj", t);
            GameObject rain = Obj("Rain", t), rainNo = Obj("RainNo", t);
            Add<ParticleEmitter>(rain);
            GameObject backLights = Obj("BackLights", t);
            Transform flares = Obj("LensFlaresBack", t).transform;
            Add<LensFlareController>(Add<LensFlare>(Obj("Flare", flares)).gameObject);
            GameObject camLoc = Obj("CamLoc", t, new Vector3(0, 3, -8));
            Obj("CamObj", camLoc.transform);
            Transform humanSpawns = Obj("HumanSpawnPoints", t).transform;
            RoomCheck("HumanSpawn", humanSpawns, new Vector3(-2.5f, 1.2f, 0), new Vector3(1, 1.8f, 1));
            Transform fx = Obj("Effects", t).transform;
            Add<SwitchWheelLOD>(car).invisglow = Emitter("InvisGlow", fx); // the cloak glow (CloakPickup sends it setcloak)

            pcar.FrontLeftWheel = pcar.wheelhit1 = hover.FrontLeftWheel = wheels[0];
            pcar.FrontRightWheel = pcar.wheelhit2 = hover.FrontRightWheel = wheels[1];
            pcar.BackLeftWheel = pcar.wheelhit3 = hover.BackLeftWheel = wheels[2];
            pcar.BackRightWheel = pcar.wheelhit4 = hover.BackRightWheel = wheels[3];
            // The gear ratios the code gives the heaviest body (setVehicleType).
            pcar.GearRatio = new[] { 4f, 3.5f, 2.5f, 2f, 1.5f, 1f };
            pcar.light1 = hover.blight1 = Add<Light>(Obj("Light1", backLights.transform, new Vector3(-0.6f, 0.6f, -2.2f)));
            pcar.light2 = hover.blight2 = Add<Light>(Obj("Light2", backLights.transform, new Vector3(0.6f, 0.6f, -2.2f)));
            pcar.flame = hover.flame1 = Emitter("Flame1", fx); // the hover flame: while it burns, the wheels give no drive
            pcar.bubble1 = Emitter("Bubbles1", fx);
            pcar.bubble2 = Emitter("Bubbles2", fx);
            pcar.enginesmoke = health.enginesmoke = Emitter("EngineSmoke", fx);
            pcar.playernameobj = cloak.playernameobj = health.carnameobj = rname.nameobject = colName.nameobject = nameObj;
            pcar.playerhealth = cloak.playerhealth = ai.localHealthObj = healthObj;
            pcar.otherdot = otherDot;
            pcar.mydot = myDot;
            pcar.hoverscript = hoverObj;
            pcar.teamobj = cloak.teamobj = teamObj;
            pcar.rainobj = rain;
            pcar.rainno = rainNo;
            pcar.hcar = hover;
            pcar.firegun = fire;
            pcar.guncollider = gunCol;
            pcar.boxcollider = pcar.maincol = mainCol;
            pcar.chealth = health;
            pcar.firepoint = firePoint;
            pcar.gcontroller = guns;
            pcar.togglegun = mount;
            pcar.explosionprefab = health.explosion = explosion;
            pcar.shieldobject = fire.shieldobject = health.shieldobject = shield;
            pcar.lensflares = flares.gameObject;
            pcar.mainmeshes = new[] { R(mesh) };
            pcar.maincarstuff = new[] { R(mesh) };
            pcar.gtrcarstuff = Parts("GTRBody", t, 1).Select(R).ToArray();
            pcar.racerstuff = Parts("RacerBody", t, 1).Select(R).ToArray();
            pcar.devstuff = Parts("DevastatorBody", t, 1).Select(R).ToArray();
            pcar.specialDevastator = Part("DevastatorSpecial", t);
            pcar.regshocks = pcar.origshocks = shocks.Select(s => s.transform).ToArray();
            pcar.gtrshocks = Parts("GTRShock", t, 4).Select(s => s.transform).ToArray();
            pcar.racershocks = Parts("RacerShock", t, 4).Select(s => s.transform).ToArray();
            pcar.devshocks = Parts("DevastatorShock", t, 4).Select(s => s.transform).ToArray();
            pcar.racerwheelPos = Parts("RacerWheel", t, 4).Select(s => s.transform).ToArray();
            pcar.devwheelPos = Parts("DevastatorWheel", t, 4).Select(s => s.transform).ToArray();
            pcar.wheelColTrans = wheels.Select(w => w.transform).ToArray();
            pcar.wheelMeshTrans = tyres.Select(w => w.transform).ToArray();
            pcar.armors = new Renderer[0];
            pcar.armorScripts = new Behaviour[0];
            pcar.aimanager = hover.aimanager = health.aimanager = impact.aimanager = rname.aimanager = colName.aimanager = gcon.aimanager = toggle.aimanager = fire.aimanager = ctf.aimanager = ai;
            pcar.humanPrefab = human;
            pcar.humanSpawnPointParent = humanSpawns;
            pcar.ignoreTrigger = trigger.GetComponent<BoxCollider>();

            hover.flame2 = Emitter("Flame2", fx);
            hover.flame3 = Emitter("Flame3", fx);
            hover.flame4 = Emitter("Flame4", fx);
            hover.spark1 = Emitter("Spark1", fx);
            hover.spark2 = Emitter("Spark2", fx);
            hover.spark3 = Emitter("Spark3", fx);
            hover.spark4 = Emitter("Spark4", fx);
            hover.wheelcolparent = wheelCols.gameObject;
            hover.wheelFL = tyres[0].transform; hover.wheelFR = tyres[1].transform; hover.wheelBL = tyres[2].transform; hover.wheelBR = tyres[3].transform;
            hover.maincar = health.maincar = fire.maincar = body;
            hover.collider1 = Box("HoverCollider1", cols, Vector3.zero, new Vector3(2, 0.5f, 4));
            hover.collider2 = Box("HoverCollider2", cols, Vector3.zero, new Vector3(2, 0.5f, 4));
            hover.rocketgun = toggle.maingun = ctf.rocketgun = R(rocketGun);
            hover.lasergun = toggle.lasergun = ctf.lasergun = fire.lasergun = laserGun;
            hover.flamethrower = toggle.flamethrower = ctf.flamethrower = fire.flamethrower = flamethrower;
            hover.minigun = toggle.minigun = ctf.minigun = fire.minigun = minigun;
            hover.launcher = toggle.launcher = ctf.launcher = fire.launcher = launcher;
            hover.missile = toggle.missile = ctf.missile = missile;
            hover.railgun = toggle.railgun = ctf.railgun = fire.railgun = railgun;
            hover.lasercannon = toggle.lasercannon = ctf.lasercannon = fire.lasercannonobj = lasercannon;
            hover.shotgun = toggle.shotgun = ctf.shotgun = shotgun;
            hover.gC = glider.GetComponent<GliderController>();

            health.serialize = remote.healthObj = healthObj;
            health.firegun = fire;
            health.healthglow = Emitter("HealthGlow", fx);
            health.burnflames = Emitter("BurnFlames", fx);
            health.glowObjs = new[] { health.healthglow.gameObject };
            // The underside, which the sea's trigger (WaterDeath) sends killsmoke to.
            GameObject bottom = Box("BottomMesh", cols, new Vector3(0, 0.1f, 0), new Vector3(2, 0.2f, 4.2f), true);
            bottom.layer = IgnoreRaycast;
            WaterDouse douse = Add<WaterDouse>(bottom);
            douse.part1 = health.enginesmoke;
            douse.part2 = health.burnflames;

            impact.maincollider = mainCol;
            impact.crashaudio = Sound("CrashAudio", fx);

            gcon.guntrans = gt;
            gcon.maingun = turret;
            gcon.playerT = t;
            gcon.firePointObj = firePoint.transform;

            toggle.maintransform = guns.transform; // lowered while the weapons swap; it holds GunController (Starter)
            toggle.main2 = turret;
            toggle.pcscript = pcar;
            toggle.fgun = fire;
            toggle.fpspoint = toggle.minigunpoint = toggle.railgunpoint = muzzle;

            fire.rocket = fire.rocketsimp = rocket;
            fire.laser = laser;
            fire.pscript = fire.playercar = pcar;
            fire.gcsrc = gcon;
            fire.togguns = toggle;
            fire.grappleitem = grappleItem;
            fire.missilespots = missileSpots;
            fire.col1 = mainCol.GetComponent<BoxCollider>();
            fire.col2 = hover.collider1.GetComponent<BoxCollider>();
            fire.col3 = hover.collider2.GetComponent<BoxCollider>();
            fire.maincarcol = mainCol.GetComponent<BoxCollider>();
            fire.guncol = gunCol.GetComponent<BoxCollider>();
            fire.wheelcols = wheels;
            fire.wheels = tyres;
            fire.flameparent = fire.minigunfirepoint = fire.casingspawn = fire.minigunrotator = fire.shotgunfirepoint = fire.launcherfirepoint = fire.grapplefirepoint = muzzle;
            fire.railgunfirepoint = muzzle.gameObject;
            fire.laserpointer = Add<LineRenderer>(muzzle.gameObject);
            fire.rocketaud = Sound("RocketAudio", fx);
            fire.laseraud = Sound("LaserAudio", fx);
            fire.launcheraud = Sound("LauncherAudio", fx);
            fire.shotgunAudio = Sound("ShotgunAudio", fx);
            fire.laserlargeaud = new[] { Sound("LaserCannonAudio", fx) };
            fire.regCarMesh = fire.regCarMeshGTR = R(mesh);
            fire.invincCarMesh = fire.invincCarMeshGTR = R(Part("InvincibleMesh", t));
            fire.regMeshes = new[] { R(mesh) };
            fire.invincMeshes = new[] { fire.invincCarMesh };

            ctf.ctfgun = ctfgun;
            ctf.ctfgunred = ctfgunred;
            ctf.toggleguns = mount;
            ctf.firepoint = firePoint;
            ctf.toggun = toggle;

            cloak.mainmesh = R(mesh);
            cloak.tyremesh1 = R(tyres[0]); cloak.tyremesh2 = R(tyres[1]); cloak.tyremesh3 = R(tyres[2]); cloak.tyremesh4 = R(tyres[3]);
            cloak.shock1 = R(shocks[0]); cloak.shock2 = R(shocks[1]); cloak.shock3 = R(shocks[2]); cloak.shock4 = R(shocks[3]);
            cloak.blobshadow = blobShadow;
            cloak.large1 = R(rockets[0]); cloak.large2 = R(rockets[1]);
            cloak.small1 = R(lasers[0]); cloak.small2 = R(lasers[1]);
            cloak.laser = R(laserGun); cloak.laserpeg = R(laserPeg);
            cloak.barrel = R(barrel); cloak.@base = R(gunBase);
            cloak.flagclamp = R(flagParts[0]); cloak.flagpole = R(flagParts[1]); cloak.flag = R(flagParts[2]);
            cloak.flagclamp2 = R(flagParts[3]); cloak.flagpole2 = R(flagParts[4]); cloak.flag2 = R(flagParts[5]);
            cloak.cloakobjects = new[] { R(mesh), R(rocketGun) };
            cloak.maincar = car;
            cloak.mydot = R(myDot);
            cloak.backlights = backLights;

            remote.wheelCols = wheels;
            remote.wheelMeshes = tyres;
            remote.posY = guns.transform; // lowered while the weapons swap
            remote.rotY = turret; // GunController turns it (yaw) and tilts the mount (pitch)
            remote.rotX = gt;

            ai.wheels = wheels;
            ai.rayPoints = new[] { muzzle };

            DriveParts(car, wheels, ai);
            Weapons(car, fire, health);
            ListViews(car);
        });
    }

    // The car guns' rocket and laser shots, with their own blast and splash.
    static Rigidbody Rocket(GameObject explosion, GameObject splash)
    {
        return Prefab("RocketPrefab", go =>
        {
            Add<Rigidbody>(go).useGravity = false;
            Add<BoxCollider>(go).size = new Vector3(0.3f, 0.3f, 1);
            RocketBlowup rocket = Add<RocketBlowup>(go);
            rocket.explosion = explosion.transform;
            rocket.splashprefab = splash;
            rocket.smoke = Obj("Smoke", go.transform);
            rocket.smokepart = Add<ParticleEmitter>(rocket.smoke);
            rocket.killp = Obj("Light", go.transform);
        }).GetComponent<Rigidbody>();
    }

    static GameObject Laser(GameObject explosion, GameObject splash)
    {
        return Prefab("LaserPrefab", go =>
        {
            Add<Rigidbody>(go).useGravity = false;
            Add<BoxCollider>(go).size = new Vector3(0.2f, 0.2f, 1);
            LaserSplat laser = Add<LaserSplat>(go);
            laser.explosion = explosion.transform;
            laser.splashprefab = splash;
        });
    }

    // A single-player killer drone (BotSpawner), firing the car guns' shots.
    static GameObject Drone(string team, GameObject explosion, Rigidbody rocket, GameObject laser, GameObject audio, string kind = "")
    {
        return Prefab("Bot" + team + kind, go => // the names FireGun's aim and GunController's badges test for
        {
            go.tag = "Bot";
            Rigidbody body = Add<Rigidbody>(go);
            body.useGravity = false;
            body.mass = 100; // BotAI's thrusts are sized for a heavy, damped body
            body.drag = 2;
            Add<SphereCollider>(go);
            Add<PhotonView>(go);
            Add<InterpNetTrans>(go);
            BotAI bot = Add<BotAI>(go);
            bot.layermask = ~(1 << IgnoreRaycast);
            Part("Mesh", go.transform);
            GameObject look = Obj("LookAt", go.transform);
            BotLookAt lookAt = Add<BotLookAt>(look);
            lookAt.mainsrc = bot;
            bot.lookatobj = look.transform;
            bot.aimer = Obj("Aimer", go.transform).transform;
            Add<BotOffAim>(bot.aimer.gameObject); // aims the shots at the target, scattered
            bot.firepoint = Obj("FirePoint", bot.aimer, new Vector3(0, 0, 1.5f)).transform;
            bot.laserprefab = laser;
            bot.rocketprefab = rocket.gameObject;
            bot.laseraud = bot.rocketaud = audio;
            bot.explosion = explosion;
            bot.botteam = team.ToLower();
        });
    }

    // The driver on foot; PlayerCar_Script counts its views when the car wakes.
    static GameObject Human()
    {
        return Prefab("HumanPrefab", human =>
        {
            Add<PhotonView>(human);
            Soldier(human);
            ListViews(human);
        });
    }
}
