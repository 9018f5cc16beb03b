// The host's part of each scene: the GameObjects, the project's components on them, the inspector
// references they need and the prefabs. All behaviour stays in src/. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;

public static partial class Scenes
{
    // Build order: WorldLoadingBar loads the maps by index (world 0..5 → 5, 6, 7, 3, 8, 4).
    public static readonly string[] Levels = { "Preloader", "SplashScreen", "Menu", "ChokePoint", "CCWhirldScene", "MainScene", "NuclearSilo", "NewIsland", "Sanctum", "Forge_Scene" };
    /// <summary>
    /// Invoked by Build with the scene's name before that scene's objects are built. It also fires
    /// for names that have no builder.
    /// </summary>
    public static Action<string> Loaded;
    // Tip texts are scene data; these are taken from the game's own controls table (ControlsForIdiots).
    public static readonly string[] Tips = { "Driving: WASD or Arrow Keys", "Flying/Hovering: Space (double-tap to lock)", "Switch Weapons: Numbers 1 and 2", "Scope (aim): Shift (double-tap to lock)" };
    /// <summary>
    /// Maps each scene name in Levels to the method that builds it. Install fills it, and Build
    /// looks names up in it.
    /// </summary>
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    /// <summary>
    /// Lets repeated Install calls skip refilling the builders table.
    /// </summary>
    static bool installed;

    public static void Install()
    {
        // These two assignments run on every call, ahead of the installed check, so Host gets
        // Levels and Build again even after the table exists.
        Host.Levels = Levels;
        Host.SceneBuilder = Build;
        if (installed) return;
        installed = true;
        builders["Preloader"] = Preloader;
        builders["SplashScreen"] = SplashScreen;
        builders["Menu"] = Menu;
        // The six maps share one builder, Map, which is given the scene name. Forge_Scene and the
        // first three scenes get their own builders.
        foreach (string map in new[] { "MainScene", "NuclearSilo", "NewIsland", "Sanctum", "ChokePoint", "CCWhirldScene" })
        {
            // Each lambda captures its own copy of the name, so each entry builds its own map.
            string name = map;
            builders[name] = () => Map(name);
        }
        builders["Forge_Scene"] = Forge;
    }

    static void Build(string name)
    {
        // Runs before the lookup, so listeners hear of the scene even when it has no builder and
        // only the error is logged.
        Loaded?.Invoke(name);
        Action build;
        if (builders.TryGetValue(name, out build)) build();
        else Debug.LogError("Scene '" + name + "' is not built by the Player");
    }

    // ---------- helpers ----------
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        // Set after parenting, so position is relative to the parent. With no parent, it is the
        // world position.
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>Builds a prefab: a GameObject tree outside the scene that Instantiate clones.</summary>
    public static GameObject Prefab(string name, Action<GameObject> fill)
    {
        // Saves the previous value so that nested Prefab calls put the flag back as it was, not
        // simply to false.
        bool was = Host.BuildingAsset;
        Host.BuildingAsset = true;
        GameObject go = new GameObject(name);
        try { fill(go); }
        finally { Host.BuildingAsset = was; }
        return go;
    }

    public static Camera MainCamera(Vector3 position)
    {
        GameObject go = Obj("Main Camera", null, position);
        // The tag is what GameObject.FindWithTag("MainCamera") looks up. LoginWindow uses that
        // lookup to send goToServerList.
        go.tag = "MainCamera";
        Add<AudioListener>(go);
        return Add<Camera>(go);
    }

    /// <summary>
    /// A 1x1 texture used wherever a scene needs an image. Each call makes a new one.
    /// </summary>
    public static Texture2D Blank() { return new Texture2D(1, 1); }

    // The scene's music: the preloader's clip in that slot (0 the menu's, 1 the maps'), if the player chose to load them.
    static void Music(int slot)
    {
        GameObject go = Obj("Music");
        AudioSource source = Add<AudioSource>(go);
        AttachLoadedMusic attach = Add<AttachLoadedMusic>(go);
        // The slot goes into AttachLoadedMusic.musicindex, which picks the clip; the AudioSource
        // it plays through sits on the same object.
        attach.musicindex = slot;
        attach.audioSource = source;
    }

    public static GameObject Effect(string name, float life)
    {
        // The prefab carries only an AutoDestroy, whose time is set to life. For example,
        // Effect("Explosion", 2) gives an object with time 2.
        return Prefab(name, go => Add<AutoDestroy>(go).time = life);
    }

    public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false)
    {
        GameObject go = Obj(name, parent, position);
        BoxCollider box = Add<BoxCollider>(go);
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    // ---------- Preloader: shoot the showcase cars while the game loads ----------
    static void Preloader()
    {
        Camera cam = MainCamera(new Vector3(0, 2, -10));
        PreloaderExplosion pex = Add<PreloaderExplosion>(cam.gameObject);
        Box("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        Add<PreloaderAutoblowup>(Box("Autoblowup", null, new Vector3(0, 0, 10), new Vector3(60, 20, 60), true)).explosion = Effect("Explosion", 2);
        GameObject spawn = Obj("SpawnPoint", null, new Vector3(0, 0.6f, 10));
        GameObject music = Obj("LoadMusic");
        GameObject input = Obj("ConduitInputReciever");
        GameObject screenRes = Obj("ScreenResSwitch");
        Add<ScreenRes>(screenRes);
        pex.explosion = Effect("Explosion", 2);
        pex.spawnpoint = spawn.transform;
        pex.redprefab = PreloaderCar("PreloaderRed", pex.explosion);
        pex.blueprefab = PreloaderCar("PreloaderBlue", pex.explosion);
        pex.loadmusic = Add<LoadMusicDynamically>(music);
        pex.cInput = Add<ConduitInputReciever>(input);
        // The chained assignment gives under, over and blacktex the same single Texture2D.
        pex.under = pex.over = pex.blacktex = Blank();
        pex.tips = Tips;
    }

    static GameObject PreloaderCar(string name, GameObject explosion)
    {
        return Prefab(name, car =>
        {
            Add<BoxCollider>(car).size = new Vector3(2, 1, 4);
            Add<Rigidbody>(car);
            PreloaderDamage damage = Add<PreloaderDamage>(car);
            damage.explosion = explosion;
            damage.maincar = car;
            GameObject gunMount = Obj("Guns", car.transform, new Vector3(0, 0.8f, 0));
            PreloaderGunType guns = Add<PreloaderGunType>(gunMount);
            // Both guns are empty children of the Guns mount. Only the rocket, guns[0], gets the
            // MeshRenderer that becomes gunrenderer.
            guns.guns = new[] { Obj("Rocket", gunMount.transform), Obj("Minigun", gunMount.transform) };
            guns.gunrenderer = Add<MeshRenderer>(guns.guns[0]);
        });
    }

    // ---------- SplashScreen: connects to Photon and shows the version ----------
    static void SplashScreen()
    {
        Camera cam = MainCamera(new Vector3(0, 1, -10));
        // The splash component sits on the camera object itself, and its standalone texture is the
        // blank placeholder.
        SplashScreenLoadMenu splash = Add<SplashScreenLoadMenu>(cam.gameObject);
        splash.standalone = Blank();
    }
}
