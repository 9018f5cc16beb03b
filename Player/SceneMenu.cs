// The host's part of the Menu scene: its GameObjects, components and inspector references.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // The store's inventory slots, by index: the database field (ShopGUI.dbindex) and the shown name
    // (ShopGUI.autharraytoformat). Slots 0-2 and 45 are the account's own fields; names follow the
    // code's own item texts (ChatScript's loadout checks, ShopGUI's paint keywords).
    static readonly string[] InventorySlots =
    {
        "id|", "username|", "tokens|", "rocketlauncher|Rocket Launcher", "grenadelauncher|Grenade Launcher",
        "flamethrower|Flamethrower", "minigun|Minigun", "plasmablaster|Plasma Blaster", "item8|Item 8", "item9|Item 9",
        "item10|Item 10", "item11|Item 11", "item12|Item 12", "item13|Item 13", "armor1|Armor 1", "armor2|Armor 2",
        "armor3|Armor 3", "armor4|Armor 4", "missile|Missile Launcher", "gold|Gold Paint", "platinum|Platinum Paint",
        "carbon|Carbon Fiber Paint", "crystal|Crystal Paint", "camo|Camouflage Paint", "rust|Rust Paint", "shield|Shield",
        "melee|Melee Ramming Blade Body", "armor5|Armor 5", "armor6|Armor 6", "item29|Item 29",
        "emplauncher|EMP Grenade Launcher", "railgun|Railgun", "neon|Neon Paint", "lasercannon|Laser Cannon",
        "aqua|Aqua Paint", "grappling|Grappling Hook", "boost|Boost", "item37|Item 37", "ghost|Ghost Paint",
        "armor7|Armor 7", "invincibility|Invincibility", "armor8|Armor 8", "item42|Item 42", "item43|Item 43",
        "rainbow|Rainbow Paint", "premiumcredits|", "rapidfire|Rapid Fire", "offroad|Off-Road", "glider|Glider",
        "item49|Item 49", "item50|Item 50", "shotgun|Shotgun", "item52|Item 52",
    };

    // The five built-in worlds (WorldLoadingBar's curworld 0-4) with their weather, then the Whirld slot.
    static readonly string[] MenuWorlds = { "Battle Island (Sunny)", "Abandoned Silos (Sunny)", "Unity Island (Sunny)", "Chokepoint (Sunny)", "Sanctum (Sunny)", "More Maps" };

    static void Menu()
    {
        Camera cam = MainCamera(new Vector3(0, 1, -10));
        AdjustCamDistance adjust = Add<AdjustCamDistance>(cam.gameObject);
        GameObject auth = Obj("AuthGameObject");
        Add<AuthGameObject>(auth);
        Add<KongregateAPI>(Obj("KongregateAPI"));
        GameObject car = MenuCar(adjust);
        ShopGUI shop = MenuShop(car);
        adjust.shopScript = shop;
        MasterServerScript master = MenuLogin(shop, auth);
        MenuWorldWindows(master, auth);
        DisplayTopPlayers top = Add<DisplayTopPlayers>(Obj("DisplayTopPlayers"));
        top.authobj = auth.GetComponent<AuthGameObject>();
        top.mserver = master;
    }

    // The camera's three stops: the title, the server list behind it, the store to the right.
    static GameObject MenuCar(AdjustCamDistance adjust)
    {
        adjust.spot1 = Obj("Spot1", null, new Vector3(0, 1, -10)).transform;
        adjust.spot2 = Obj("Spot2", null, new Vector3(0, 1, -14)).transform;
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
        ShopGUI shop = Add<ShopGUI>(go);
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
}
