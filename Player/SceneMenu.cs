// The host's part of the Menu scene: its GameObjects, components and inspector references.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // The store's inventory slots, by index: the database field (ShopGUI.dbindex) and the shown name
    // (ShopGUI.autharraytoformat). Slots 0-2 and 45 are the account's own fields (the code's "tokens" and
    // "premiumcredits"); the rest as the code reads them: ChatScript's loadout checks (weapons, armour
    // 14-17/27/28/39/41, bodies, items 25/36/40, vehicles 37/50/52), FireGun's mines (8 on), ShopGUI's
    // slot tests (names with "Armor", "Plating", "Body", "Item", the deployable and vehicle names) and
    // the default vehicle 49. Nothing reads slot 29.
    static readonly string[] InventorySlots =
    {
        "id|", "username|", "tokens|", "rocketlauncher|Rocket Launcher", "grenadelauncher|Grenade Launcher",
        "flamethrower|Flamethrower", "minigun|Minigun", "plasmablaster|Plasma Blaster", "liberator|Liberator",
        "ur12mine|UR-12 Concussion Mine", "incapacitator|Incapacitator", "emp1|EMP1", "minibarmine|Mini Bar Mine",
        "antitankmine|Anti-Tank Bar Mine", "armor1|Armor 1", "armor2|Armor 2", "armor3|Armor 3", "armor4|Armor 4",
        "missile|Missile Launcher", "gold|Gold Plating", "platinum|Platinum Plating", "fiber|Carbon Fiber Plating",
        "crystal|Crystal Plating", "camo|Camouflage Plating", "rust|Rust Plating", "shield|Shield Item",
        "melee|Melee Ramming Blade Body", "armor5|Armor 5", "armor6|Armor 6", "item29|",
        "emplauncher|EMP Grenade Launcher", "railgun|Railgun", "neon|Neon Plating", "lasercannon|Laser Cannon",
        "aqua|Aqua Plating", "grappling|Grappling Hook", "boost|Boost Item", "racer|Racer", "ghost|Ghost Body",
        "armor7|Armor 7", "invincibility|Invincibility Item", "armor8|Armor 8", "greenribbon|Green Ribbon Body",
        "redribbon|Red Ribbon Body", "rainbow|Rainbow Body", "premiumcredits|", "rapidfire|Rapid Fire Body",
        "offroad|Offroad Body", "glider|Glider Body", "combatcar|Combat Car", "sprinter|Sprinter", "shotgun|Shotgun",
        "devastator|Devastator",
    };

    // The five built-in worlds (WorldLoadingBar's curworld 0-4) with their weather, then the Whirld slot.
    static readonly string[] MenuWorlds = { "Battle Island (Sunny)", "Abandoned Silos (Sunny)", "Unity Island (Sunny)", "Chokepoint (Sunny)", "Sanctum (Sunny)", "More Maps" };

    static void Menu()
    {
        Camera cam = MainCamera(new Vector3(0, 1, -10));
        AdjustCamDistance adjust = Add<AdjustCamDistance>(cam.gameObject);
        GameObject auth = Obj("AuthGameObject");
        Add<AuthGameObject>(auth).tutorialList = Tips; // the tips a new player's first game shows
        Add<KongregateAPI>(Obj("KongregateAPI"));
        Add<AudioController>(Obj("AudioController")).soundlist = new Texture[] { Blank(), Blank(), Blank(), Blank() }; // volume and fullscreen
        Music(0);
        GameObject car = MenuCar(adjust);
        ShopGUI shop = MenuShop(car);
        adjust.shopScript = shop;
        MasterServerScript master = MenuLogin(shop, auth);
        MenuStore(shop, car);
        MenuWorldWindows(master, auth);
        MenuLoadMap(master, auth.GetComponent<AuthGameObject>());
        DisplayTopPlayers top = Add<DisplayTopPlayers>(Obj("DisplayTopPlayers"));
        top.authobj = auth.GetComponent<AuthGameObject>();
        top.mserver = master;
        MenuSocial(adjust, auth, top, master);
        Add<ReconnecttoServer>(Obj("ReconnecttoServer")); // the legacy host-list poll (its starter comes from outside)
    }

    // The camera's three stops: the title, the server list behind it, the store to the right. AdjustCamDistance
    // sets the local z of the camera, Spot1 and Spot2 from the screen height, so Spot2 hangs from Spot1 to stay behind it.
    static GameObject MenuCar(AdjustCamDistance adjust)
    {
        adjust.spot1 = Obj("Spot1", null, new Vector3(0, 1, -10)).transform;
        adjust.spot2 = Obj("Spot2", adjust.spot1).transform;
        adjust.spot3 = Obj("Spot3", null, new Vector3(6, 1, -6)).transform;
        GameObject sun = Obj("Sun", null, new Vector3(0, 10, 0));
        Light light = Add<Light>(sun);
        light.type = LightType.Directional;
        GameObject car = Obj("MenuCar");
        Add<RotateMenu>(car).mainsun = light;
        adjust.maincar = car;
        adjust.mainmeshes = new Renderer[] { Add<MeshRenderer>(car) };
        Obj("Gun", car.transform, new Vector3(0, 0.8f, 0));
        return car;
    }

    static ShopGUI MenuShop(GameObject car)
    {
        GameObject go = Obj("Shop");
        ShopGUI shop = Add<ShopGUI>(Camera.main.gameObject); // beside AdjustCamDistance, whose status toast it sends to
        shop.dbindex = InventorySlots.Select(s => s.Split('|')[0]).ToArray();
        shop.autharraytoformat = InventorySlots.Select(s => s.Split('|')[1]).ToArray();
        shop.maincar = shop.previewCarMesh = car;
        shop.maingun = car.transform.Find("Gun").gameObject;
        shop.meshes = car.GetComponents<Renderer>();
        StoreVehicleManager vehicles = Add<StoreVehicleManager>(go);
        vehicles.mainObj = car.transform;
        vehicles.regObj = car;
        vehicles.invisObj = Obj("InvisibleCar", car.transform);
        vehicles.invisObj.active = false;
        Add<StoreItemLinker>(go);
        return shop;
    }

    // "/LoginWindow" and its child "MasterServer", the server list.
    static MasterServerScript MenuLogin(ShopGUI shop, GameObject auth)
    {
        GameObject login = Obj("LoginWindow");
        LoginWindow window = Add<LoginWindow>(login);
        window.shopgui = shop;
        MasterServerScript master = Add<MasterServerScript>(Obj("MasterServer", login.transform));
        master.loginwindow = window;
        master.authobj = auth;
        master.worlds = (string[])MenuWorlds.Clone();
        master.whirldpre = Prefab("WhirldIn", go => Add<WhirldIn>(go));
        master.worldloading = Add<WorldLoadingBar>(Obj("WorldLoading"));
        return master;
    }

    // Create Game's world window, its options, the Whirld list, achievements and the connect dialog;
    // all but the world window start hidden.
    static void MenuWorldWindows(MasterServerScript master, GameObject auth)
    {
        WorldWindow worlds = Add<WorldWindow>(Obj("WorldWindow"));
        worlds.authgameobj = auth;
        worlds.masterserverscript = worlds.masterserver = master.gameObject;
        worlds.mserver = worlds.mscript = master;
        worlds.tog = new bool[6];
        master.worldwindow = worlds.gameObject;
        GameObject options = Obj("GameOptions");
        options.active = false;
        GameOptions gameOptions = Add<GameOptions>(options);
        gameOptions.authobj = auth;
        gameOptions.masterserver = master.gameObject;
        gameOptions.mserver = master;
        gameOptions.worldoptions = worlds.gameObject;
        master.gameoptions = options;
        master.whirlds = Obj("Whirlds");
        master.whirlds.active = false;
        master.accountsettings = Obj("AccountSettings");
        master.accountsettings.active = false;
        Add<AccountSettings>(master.accountsettings).authobj = auth.GetComponent<AuthGameObject>();
        ConnectionObject connection = Add<ConnectionObject>(Obj("ConnectionObject"));
        connection.msc = master.gameObject;
        connection.mscsrc = master;
    }

    // Create Game's window opens the options dialog; the loading bar loads the level itself ("LoadLevel"), and
    // the auth object (kept into the map) dresses each map for the six weathers.
    static void MenuLoadMap(MasterServerScript master, AuthGameObject auth)
    {
        WorldLoadingBar loading = (WorldLoadingBar)master.worldloading;
        loading.levelloader = loading.gameObject;
        loading.mserver = master;
        loading.fadeouttex = Blank();
        master.worldwindow.GetComponent<WorldWindow>().gameoptions = master.gameoptions;
        auth.skyboxes = auth.skyboxes2 = auth.skyboxes3 = auth.skyboxes4 = auth.skyboxes5 = new Material[6];
        auth.fogcolors = auth.fogcolors2 = auth.fogcolors3 = auth.fogcolors4 = auth.fogcolors5 = new Color[6];
        auth.flares = auth.flares2 = auth.flares3 = auth.flares4 = auth.flares5 = new Flare[6];
    }
}
