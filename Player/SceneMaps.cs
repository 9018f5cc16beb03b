// The host's part of the map scenes (MainScene, NuclearSilo, NewIsland, Sanctum, ChokePoint, CCWhirldScene): one
// builder for all, with the objects and names the game scripts look up. The car prefabs are in Prefabs.cs.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static void Map(string name)
    {
        // The list is copied now, before anything is built, so that Lift can tell the objects this
        // method adds from those already present. It must come first: anything created before this
        // line would be left out of the list, and Lift would raise it along with the new objects.
        GameObject[] before = UnityEngine.Hosting.Host.SceneObjects().ToArray(); // what the map adds is lifted below (Lift)
        Camera cam = MainCamera(new Vector3(0, 20, -30));
        smoothfollow follow = Add<smoothfollow>(cam.gameObject);
        Add<PhotonView>(cam.gameObject); // FPMode asks its view whether it is this client's
        Add<FPMode>(cam.gameObject);
        SoldierCamera(cam);
        Add<ParticleEmitter>(Obj("Rain", cam.transform));
        Obj("Rain");

        // Ground, sun, water (AuthGameObject dresses them for the weather) and the map's bounds. NewIsland's land ends
        // 15 m behind the blue spawns (x -215), where a stretch of sea begins: its bed below the sea line 11.5 and the
        // water trigger up to that line stand with the water, which Lift leaves at sea level.
        bool sea = name == "NewIsland";
        // The ground is a box 1 m tall centred at y -0.5, so its top sits at y 0. On NewIsland it
        // is centred at x 892.5 and 2215 wide, which spans x -215 to 2000. On the other maps it is
        // 4000 wide around the origin, spanning -2000 to 2000.
        Box("Ground", null, new Vector3(sea ? 892.5f : 0, -0.5f, 0), new Vector3(sea ? 2215 : 4000, 1, 4000)).layer = 9;
        Add<Light>(Obj("Sun", Obj("LightSources").transform, new Vector3(0, 500, 0))).type = LightType.Directional;
        Transform water = Obj("Water").transform;
        // The three water surfaces sit at y 11.5 under the "Water" root. Lift skips that root by
        // name, so they stay at this height while the land rises.
        foreach (string w in new[] { "NightWater", "Daylight Water", "Daylight Water1" }) Add<MeshRenderer>(Obj(w, water, new Vector3(0, 11.5f, 0)));
        if (sea)
        {
            // The sea bed spans x -2000 to -215, meeting the ground's west edge, and its top is at
            // y 2. The trigger centred at 6.75 and 9.5 tall fills y 2 to 11.5, from the bed's top
            // up to the water line. Both are children of Water, so they are not lifted.
            Box("SeaBed", water, new Vector3(-1107.5f, 1.5f, 0), new Vector3(1785, 1, 4000)).layer = 9;
            GameObject waterTrigger = Box("WaterTrigger", water, new Vector3(-1107.5f, 6.75f, 0), new Vector3(1785, 9.5f, 4000), true);
            waterTrigger.layer = IgnoreRaycast;
            // WaterDeath on the trigger gets its own Ripple effect prefab.
            Add<WaterDeath>(waterTrigger).ripple = Effect("Ripple", 2);
        }
        BattleFieldBorderDel bounds = Add<BattleFieldBorderDel>(Obj("BattlefieldBounds"));

        GameObject minimap = Obj("MinimapCam", null, new Vector3(0, 300, 0));
        minimap.tag = "minimap";
        Add<Camera>(minimap);
        Add<MinimapFollow>(minimap);
        Add<MeshRenderer>(Obj("MinimapMask", minimap.transform));
        Add<MeshRenderer>(Obj("Outline", minimap.transform));
        GameObject gloss = Obj("MinimapGloss", minimap.transform);

        // Scene-wide scripts found by name.
        AudioController acon = Add<AudioController>(Obj("AudioController"));
        acon.soundlist = new Texture[] { Blank(), Blank(), Blank(), Blank() };
        Music(1);
        PauseObject pause = Add<PauseObject>(Obj("PauseObject"));
        pause.chairlist = new Texture[] { Blank(), Blank(), Blank() };
        GameObject healthEffect = Obj("HealthEffect");
        Add<GUITexture>(healthEffect).enabled = false;
        Add<HealthEffect>(healthEffect);
        Add<GUITexture>(Obj("VigEff")).enabled = false;
        Add<DamageDisplay>(Obj("DamageDisplay"));
        FadeSceneTransition fade = Add<FadeSceneTransition>(Obj("FadeSceneTrans"));
        fade.blacktexture = Blank();
        Add<KongregateAPI>(Obj("KongregateAPI"));
        GameObject projMan = Obj("ProjectileMan");
        Add<PhotonView>(projMan);
        Add<ProjectileReferenceManager>(projMan);

        // The spawn point: the spawning script, its spawn spots and the car prefabs.
        GameObject spawnObj = Obj("Spawn Point");
        Add<PhotonView>(spawnObj);
        SpawningScript spawn = Add<SpawningScript>(spawnObj);
        spawn.loadnl = Add<LoadNetworkLevel>(spawnObj);
        GameObject[] blue = new GameObject[6], red = new GameObject[6];
        // Six spots per team, 12 m apart along z (z -30, -18, …, 30). Blue sits at x -200 and red
        // at x 200, each facing the other: yaw 90 turns blue toward +x, and yaw 270 turns red
        // toward -x.
        for (int i = 0; i < 6; i++)
        {
            blue[i] = Obj("BlueSpawn" + (i + 1), null, new Vector3(-200, 2, -30 + 12 * i));
            blue[i].transform.rotation = Quaternion.Euler(0, 90, 0);
            red[i] = Obj("RedSpawn" + (i + 1), null, new Vector3(200, 2, -30 + 12 * i));
            red[i].transform.rotation = Quaternion.Euler(0, 270, 0);
        }
        spawn.spawn1 = blue[0]; spawn.spawn2 = blue[1]; spawn.spawn3 = blue[2]; spawn.spawn4 = blue[3]; spawn.spawn5 = blue[4]; spawn.spawn6 = blue[5];
        spawn.redspawn1 = red[0]; spawn.redspawn2 = red[1]; spawn.redspawn3 = red[2]; spawn.redspawn4 = red[3]; spawn.redspawn5 = red[4]; spawn.redspawn6 = red[5];
        GameObject explosion = Effect("Explosion", 2);
        // One explosion prefab serves both fields. It is also shared below by the cars, the
        // drones, the health bar and the pickups.
        spawn.expl = spawn.explosionprefab = explosion;
        // Each team gets its own human prefab, and it is paired with that team's car in pPrefabsB
        // and pPrefabsR.
        GameObject blueHuman = Human(), redHuman = Human();
        GameObject splash = Effect("Splash", 2);
        Rigidbody rocket = Rocket(explosion, splash);
        GameObject laser = Laser(explosion, splash);
        // Both cars share one rocket and one laser, built once with the shared explosion and
        // splash.
        GameObject blueCar = Car("porsche-textured-gloss blue", blueHuman, explosion, rocket, laser);
        GameObject redCar = Car("RedCarMaterial", redHuman, explosion, rocket, laser);
        spawn.playerPrefab = blueCar.transform;
        spawn.redplayerPrefab = redCar.transform;
        spawn.pPrefabsB = new[] { blueCar, blueHuman };
        spawn.pPrefabsR = new[] { redCar, redHuman };

        // Killer drones for a player alone in a room.
        GameObject dronesObj = Obj("BotSpawner");
        BotSpawner drones = Add<BotSpawner>(dronesObj);
        // One ShotAudio prefab is shared by both drones. Each instance removes itself after 2 s.
        GameObject shotAudio = Prefab("ShotAudio", go => { Add<AudioSource>(go); Add<AutoDestroy>(go).time = 2; Add<AudStick>(go); });
        drones.redbot = Drone("Red", explosion, rocket, laser, shotAudio);
        drones.bluebot = Drone("Blue", explosion, rocket, laser, shotAudio);
        // Each team's drone spot lies on its own side, 150 m out and 30 m up. Both are roots, so
        // Lift raises them with the map.
        drones.redspawn = Obj("RedDroneSpawn", null, new Vector3(150, 30, 0)).transform;
        drones.bluespawn = Obj("BlueDroneSpawn", null, new Vector3(-150, 30, 0)).transform;
        drones.src = spawn;

        // The in-game GUI.
        Transform gui = Obj("GUI").transform;
        GameObject chatObj = Obj("Chat", gui);
        Add<PhotonView>(chatObj);
        ChatScript chat = Add<ChatScript>(chatObj);
        Add<SubMessage>(Obj("SubMessage", gui)).acon = acon;
        HealthBar health = Add<HealthBar>(Obj("HealthDisplay", gui));
        GameObject scoresObj = Obj("GameScores", gui);
        Add<PhotonView>(scoresObj);
        InGameScores scores = Add<InGameScores>(scoresObj);
        GameObject endObj = Obj("EndofRound", gui);
        Add<PhotonView>(endObj);
        EndofRound end = Add<EndofRound>(endObj);
        FPSCounter quality = Add<FPSCounter>(Obj("QualitySettings", gui));
        AmmoDisplay ammo = Add<AmmoDisplay>(Obj("AmmoDisplay", gui));
        Add<SubChatGUI>(Obj("SubChatGUI", gui));
        Add<CrossHairDraw>(Obj("CrossHair", gui));

        GameObject refreshObj = Obj("RefreshMasterServer");
        Add<PhotonView>(refreshObj);
        RefreshMasterServer refresh = Add<RefreshMasterServer>(refreshObj);

        GameObject teamObj = Obj("TeamChooseGUI");
        Add<PhotonView>(teamObj);
        TeamGUI team = Add<TeamGUI>(teamObj);
        team.spawnpoint = spawnObj;
        team.refresh = refreshObj;
        team.spawnsrc = spawn;
        refresh.teamGUI = teamObj;
        refresh.spwnsrc = spawn;

        // Cross-references are set only after every component above exists, so each field gets a
        // live object. Moving one of these lines above the creation it names would leave that
        // field null.
        spawn.chatscript = chatObj.transform;
        spawn.healthbar = health.gameObject;
        spawn.igs = scoresObj;
        spawn.refresh = refreshObj;
        spawn.cscript = chat;
        spawn.refreshmserver = refresh;
        chat.spawnpoint = spawnObj.transform;
        chat.bspawner = dronesObj;
        // Drones and borders point at the same chat object.
        drones.chatobj = bounds.chatobj = chatObj;
        bounds.spawnobj = spawn;
        bounds.acon = acon;
        drones.refreshsrc = refresh;
        chat.spwnsrc = spawn;
        chat.refreshobj = refresh;
        chat.fadestrans = fade;
        chat.endofround = end;
        chat.hbar = health;
        chat.acon = acon;
        health.spawnpoint = spawnObj;
        health.gamescores = scoresObj;
        health.spawningscript = spawn;
        health.cscript = chat;
        health.acon = acon;
        health.explosion = explosion;
        scores.refresh = refresh;
        scores.endofround = endObj;
        scores.src = spawn;
        scores.acon = acon;
        end.src = spawn;
        end.igs = scores;
        end.hbar = health;
        end.ammocounter = ammo;
        end.refresh = refresh;
        end.fadestrans = fade;
        end.acon = acon;
        end.spawnobj = spawnObj;
        end.igsobj = scoresObj;
        quality.refresh = refreshObj;
        quality.minimapgloss = gloss;
        // The FPS counter's src and cscript both point at the chat script.
        quality.src = quality.cscript = chat;
        quality.fadestrans = fade;
        quality.acon = acon;
        ammo.cscript = chat;
        ammo.endofround = end;
        ammo.acon = acon;
        ammo.pobj = pause;
        Bots(blueCar, redCar, explosion, rocket, laser, shotAudio, chatObj);
        Ctf(name, spawn, chatObj, scoresObj, blueCar, redCar);
        pause.spawnpoint = spawnObj;
        pause.spwnsrc = spawn;
        follow.pobj = pause;

        // The loader is built only for a Whirld world with a URL, and team.iw and scores.iw are
        // assigned only here. When whirldurl is empty, neither field is set.
        if (name == "CCWhirldScene" && AuthGameObject.whirldurl != "") // the overlay the Whirld importer drives; a CWF world has none
        {
            GameObject loader = Obj("InitWorld");
            InitWorld init = Add<InitWorld>(loader);
            init.wip = Obj("WIP", loader.transform);
            init.wip.SetActive(false);
            init.fadescenetrans = fade;
            team.iw = init;
            scores.iw = init;
        }
        // CustomWorld runs for every CCWhirldScene, with or without the loader above.
        if (name == "CCWhirldScene") CustomWorld(spawn);
        DriveMap();
        Pickups(name, explosion);
        // MapOptions finds the sun by the path "LightSources/Sun", so it needs the object made
        // near the top of this method.
        MapOptions(pause, acon);
        // Round finds "/GUI/CrossHair" and each car's "Colliders/MainBoxCol", so it must run after
        // the GUI and both cars exist.
        Round(health, ammo, end, bounds, team); // the HUD art, the spectator camera and the border triggers (SceneRound.cs)
        // Tutorial moves LaunchRamp and collects HealthCrate, the pickups and every CanisterPrefab
        // by name, so it runs after the calls above that put up the map. Its own objects are roots
        // created before Lift, so they rise with everything else.
        if (name == "ChokePoint") Tutorial(); // the tutorial is played here (SceneTutorial.cs)
        // Lift raises every new root except Water: ChokePoint by 340, Sanctum by 110,
        // CCWhirldScene by 0, and the rest by 20. On NewIsland, for example, the ground's top
        // moves from 0 to 20, above the 11.5 water line, while the sea bed's top stays at 2 below
        // it.
        Lift(name, before);
        // This is called last, after every PhotonView above has been added and Lift has moved the
        // objects.
        PhotonLoopback.AssignSceneViewIDs();
    }
}
