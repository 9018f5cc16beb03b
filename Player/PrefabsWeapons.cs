// The car weapons' shots, items and drops that FireGun, CalculateHealth and the shield look up (grenades, bullets,
// missiles, flame, grappling hook, mines, the laser cannon's beam, the dropped weapon), and the pickups a map holds
// (health crates, a cloak, a weapon on the ground, an oil barrel). Art is a blank placeholder; the names are those
// the scripts test for.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // The shots fly on the Ignore Raycast layer and test every other layer, so they never hit themselves.
    const int ShotMask = ~(1 << IgnoreRaycast);

    // Called once for each car prefab: its FireGun's shot prefabs and the parts the weapons drive.
    static void Weapons(GameObject car, FireGun fire, CalculateHealth health)
    {
        Transform fx = car.transform.Find("Effects");
        GameObject explosion = health.explosion;
        GameObject splash = fire.rocket.GetComponent<RocketBlowup>().splashprefab;
        Shots(fire.rocket.gameObject, fire.laser, explosion);
        if (car.GetComponent<BoxCollider>() != null) fire.maincarcol = car.GetComponent<BoxCollider>(); // the body's own box: shots and mines pass it
        car.GetComponentInChildren<GunController>().layermask = ShotMask & ~(1 << 18); // the crosshair looks past one's own car (18)

        fire.grenadeprefab = Grenade("GrenadePrefab", false, explosion, splash);
        fire.empgrenadeprefab = Grenade("EMPGrenadePrefab", true, explosion, splash);
        fire.bullet = Bullet("BulletPrefab", "regular", splash);
        fire.shotgunbullet = Bullet("ShotgunBulletPrefab", "shotgun", splash);
        fire.railbullet = Bullet("RailBulletPrefab", "railgun", splash);
        fire.bulletcasing = Prefab("LowPolyCasingPrefab", go => { Add<Rigidbody>(go); Add<DestroyCasing>(go); });
        fire.minigunflash = fire.shotgunflash = Effect("MuzzleFlash", 0.05f);
        Add<AudioSource>(fire.minigunfirepoint.gameObject);
        foreach (GameObject spot in fire.missilespots) spot.transform.localPosition = new Vector3(0, 0, 2.5f); // the launcher's tubes, ahead of the car
        fire.missileprefab = fire.missileprefabsimp = new[] { Missile("MissileRed", explosion, splash), Missile("MissileBlue", explosion, splash) };
        fire.missilelayermask = fire.somelayermask = ShotMask;
        fire.FlamePrefab = Flame();
        fire.grappler = Grappler();
        fire.mines = new[] { "Liberator", "UR12Mine", "Incapacitator", "EMP1", "MiniBarMine", "AntiTankBarMine" }
            .Select((name, i) => Mine(name, 40 + 10 * i, 12 + 2 * i, name == "Incapacitator" || name == "EMP1", explosion)).ToArray();

        // The laser cannon's beam (from its muzzle, ahead of the car's own colliders) and light, its charge and blast
        // sounds and the mark it leaves.
        fire.lasercannonobj.transform.localPosition = new Vector3(0, 0, 2.5f);
        Add<LineRenderer>(fire.lasercannonobj).enabled = false;
        Add<Light>(fire.lasercannonobj).enabled = false;
        fire.laserlargeaud = new[] { fire.laserlargeaud[0], Sound("LaserBlastAudio", fx) };
        fire.megalaserhit = Effect("MegaLaserHit", 2);
        fire.lc = new[] { new Color(0, 1, 1, 1), Color.blue };
        fire.lcorig = new[] { Color.white, Color.white };
        fire.redcolor = new[] { Color.red, Color.red };
        fire.greencolor = new[] { Color.green, Color.green };
        foreach (GameObject sound in new[] { fire.rocketaud, fire.laseraud, fire.launcheraud, fire.shotgunAudio, fire.laserlargeaud[0], fire.laserlargeaud[1] })
            Add<AudStick>(sound);

        car.GetComponentInChildren<CloakPickup>().disbars = new Texture[] { Blank(), Blank(), Blank() }; // the cloak's time bar
        foreach (GameObject wheel in fire.wheels) Add<BoostFlame>(wheel).flame = Emitter("BoostFlame", wheel.transform);

        // The shield the item raises, and what a wreck leaves behind.
        Add<PhotonView>(fire.shieldobject);
        Add<ShieldItemScript>(fire.shieldobject).aimanager = fire.aimanager;
        health.weaponDropPrefab = Prefab("DroppedWeapon", go => WeaponOnGround(go, false, ""));
        health.goldPrefab = Prefab("GoldPrefab", go => Add<GrabDroppedGold>(Box("Gold", go.transform, Vector3.zero, Vector3.one, true)).gameObject.layer = IgnoreRaycast);
        Armour(car, fire.aimanager, health);
    }

    // The eight armour pieces, each with a model for each of the four bodies (hidden until the owner's choice
    // arrives), and what the first one also dresses: platings, ribbons, the ramming blade, the ghost body, the glider.
    static void Armour(GameObject car, AIManager ai, CalculateHealth health)
    {
        PlayerCar_Script pcar = car.GetComponent<PlayerCar_Script>();
        string[] bodies = { "Car", "GTR", "Racer", "Devastator" };
        Behaviour[] scripts = new Behaviour[8];
        for (int k = 1; k <= 8; k++)
        {
            GameObject piece = Obj("Armor0" + k, car.transform);
            Add<PhotonView>(piece);
            Renderer[] models = bodies.Select(body => R(Part("Armor0" + k + body, piece.transform))).ToArray();
            foreach (Renderer model in models) model.gameObject.SetActive(model.enabled = false); // setRenderer brings the owner's one out
            System.Type type = System.Type.GetType("EnableDisableArmor0" + k + ", Assembly-CSharp");
            Behaviour script = scripts[k - 1] = (Behaviour)piece.AddComponent(type);
            type.GetField("armorArr").SetValue(script, models);
            type.GetField("aimanager").SetValue(script, ai);
        }
        EnableDisableArmor01 first = (EnableDisableArmor01)scripts[0];
        first.maincar = car;
        first.meshes = pcar.mainmeshes;
        first.goldmat = first.platinummat = first.carbonfibermat = first.crystalmat = first.camomat = first.rustmat = first.neonmat = first.aquamat = new Material(Shader.Find("Diffuse"));
        first.meleeblade = Part("MeleeBlade", car.transform);
        first.ghost = Part("GhostBody", car.transform);
        first.ghostWheels = new GameObject[0];
        first.greenribbon = Part("GreenRibbon", car.transform);
        first.redribbon = Part("RedRibbon", car.transform);
        first.greenribbon.renderer.enabled = first.redribbon.renderer.enabled = false;
        first.glider = car.transform.Find("Mesh/Glider").gameObject;
        EnableDisableArmor05 cloaking = (EnableDisableArmor05)scripts[4];
        EnableDisableArmor06 regen = (EnableDisableArmor06)scripts[5];
        cloaking.pcar = regen.pcar = pcar;
        cloaking.cpickup = regen.cpickup = health.GetComponent<CloakPickup>();
        cloaking.mainboxcol = regen.mainboxcol = health.gameObject;
        regen.chealth = health;
        // The blade (07) is its own first model and hits what its trigger touches while it shows.
        Renderer blade = Add<MeshRenderer>(scripts[6].gameObject);
        blade.enabled = false;
        ((EnableDisableArmor07)scripts[6]).armorArr[0] = blade;
        Add<BoxCollider>(scripts[6].gameObject).isTrigger = true;
        pcar.armorScripts = scripts;
    }

    // The rocket and laser shots are shared by every car and the drones: the rocket is pushed by a constant force,
    // and both test their path against every layer.
    static void Shots(GameObject rocket, GameObject laser, GameObject explosion)
    {
        if (rocket.GetComponent<ConstantForce>() != null) return;
        rocket.layer = laser.layer = IgnoreRaycast;
        Rigidbody body = rocket.rigidbody;
        body.drag = 2;
        Add<ConstantForce>(rocket).relativeForce = new Vector3(0, 0, 400);
        rocket.GetComponent<RocketBlowup>().layermask = ShotMask;
        laser.GetComponent<LaserSplat>().layermask = ShotMask;
        Add<ExplosionDebrisManager>(explosion);
    }

    static GameObject Grenade(string name, bool emp, GameObject explosion, GameObject splash)
    {
        return Prefab(name, go =>
        {
            go.layer = IgnoreRaycast;
            Add<Rigidbody>(go).mass = 40;
            Add<SphereCollider>(go).radius = 0.3f;
            Add<MeshRenderer>(go);
            GrenadeExploder g = Add<GrenadeExploder>(go);
            g.isemp = emp;
            g.explosion = g.empexplosion = explosion;
            g.splashprefab = splash;
            g.layermask = ShotMask;
        });
    }

    static GameObject Bullet(string name, string type, GameObject splash)
    {
        GameObject hit = Effect("BulletHit", 1);
        GameObject decal = Prefab("BulletHole", go => { Add<MeshRenderer>(go); Add<BulletFadeAway>(go); });
        return Prefab(name, go =>
        {
            LowPolyBulletExplode b = Add<LowPolyBulletExplode>(go);
            b.bType = type;
            b.explosion = b.explosionground = hit;
            b.decalPrefab = decal;
            b.splashprefab = splash;
            b.layermask = ShotMask;
        });
    }

    static GameObject Missile(string name, GameObject explosion, GameObject splash)
    {
        return Prefab(name, go =>
        {
            go.layer = IgnoreRaycast;
            Add<PhotonView>(go);
            Add<Rigidbody>(go).useGravity = false;
            Add<BoxCollider>(go).size = new Vector3(0.3f, 0.3f, 1);
            Add<MeshRenderer>(go);
            MissileTrack m = Add<MissileTrack>(go);
            m.explosion = explosion;
            m.splashprefab = splash;
            m.layermask = ShotMask;
            m.flame = Emitter("Flame", go.transform);
            m.smoke = Emitter("Smoke", go.transform);
        });
    }

    // The flame stream: particles that fly from the nozzle and tell what they touch.
    static GameObject Flame()
    {
        return Prefab("flameprefab", go =>
        {
            Add<PhotonView>(go);
            ParticleEmitter e = Add<ParticleEmitter>(go);
            e.emit = false;
            e.minEnergy = e.maxEnergy = 2;
            Add<WorldParticleCollider>(go).sendCollisionMessage = true;
            Add<FlameScript>(go);
            Add<Light>(go).intensity = 0;
            Add<FlameLightScript>(go);
        });
    }

    static GameObject Grappler()
    {
        return Prefab("GrapplePrefab", go =>
        {
            Add<PhotonView>(go);
            Add<Rigidbody>(go).mass = 10;
            Add<LineRenderer>(go);
            Add<Grappler>(go).layermask = ShotMask;
        });
    }

    // A mine: its pieces (each with its own view) under one parent that the blast removes; they lie on the ground.
    static GameObject Mine(string name, int damage, int radius, bool emp, GameObject explosion)
    {
        return Prefab(name, go =>
        {
            GameObject piece = Box("Mine", go.transform, Vector3.zero, new Vector3(2, 2, 2));
            Add<MeshRenderer>(piece);
            Add<PhotonView>(piece);
            Add<PlaceMinesOnGround>(piece).layermask = 1 << 9;
            MineExploder m = Add<MineExploder>(piece);
            m.damage = damage;
            m.radius = radius;
            m.isemp = emp;
            m.emptime = 5;
            m.explosion = explosion;
        });
    }

    // A weapon lying on the ground: every weapon model for each team (the last of each list is the stand),
    // touched by the car's body.
    static void WeaponOnGround(GameObject go, bool pickup, string gun)
    {
        string[] names = { "rocket", "laser", "launcher", "emplauncher", "flamethrower", "minigun", "missile", "railgun", "grappling", "lasercannon", "shotgun", "Stand" };
        go.layer = IgnoreRaycast; // a pickup trigger: shots pass through it
        Add<PhotonView>(go);
        BoxCollider box = Add<BoxCollider>(go);
        box.isTrigger = true;
        box.size = new Vector3(3, 3, 3);
        DroppedWeaponScript d = Add<DroppedWeaponScript>(go);
        d.guns = names.Select(n => Part(n, go.transform)).ToArray();
        d.guns2 = names.Select(n => Part(n, go.transform)).ToArray();
        d.isPickup = pickup;
        d.gunType = gun;
    }

    // The pickups a map holds: a health crate, a cloak and a railgun on its stand in a row down the middle lane (past
    // the red side's launch ramp); an oil barrel off to the side, or on ChokePoint three canisters far apart, the last
    // of which to blow gives the "Boom!" achievement.
    static void Pickups(string map, GameObject explosion)
    {
        GameObject crate = Box("HealthCrate", null, new Vector3(-80, 1, -6), new Vector3(2, 2, 2), true);
        Add<MeshRenderer>(crate);
        Add<PhotonView>(crate);
        HealthItem health = Add<HealthItem>(crate);
        health.glow = Emitter("Glow", crate.transform);
        health.crate = R(Part("Crate", crate.transform));

        GameObject cloak = Box("CloakPickupPrefab", null, new Vector3(-110, 1, -6), new Vector3(2, 2, 2), true);
        Add<MeshRenderer>(cloak);
        Add<PhotonView>(cloak);
        Add<CloakItem>(cloak).glow = Emitter("Glow", cloak.transform);
        crate.layer = cloak.layer = IgnoreRaycast; // pickup triggers sit on Ignore Raycast: shots pass through them

        WeaponOnGround(Obj("WeaponPickup", null, new Vector3(-140, 1, -6)), true, "railgun");

        bool canisters = map == "ChokePoint";
        foreach (float x in canisters ? new[] { 140f, 0f, -140f } : new[] { 140f })
        {
            GameObject barrel = Box(canisters ? "CanisterPrefab" : "OilBarrel", null, new Vector3(x, 1.5f, -30), new Vector3(1.5f, 3, 1.5f));
            Add<MeshRenderer>(barrel);
            BarrelExplode boom = Add<BarrelExplode>(canisters ? barrel : Obj("BarrelTrigger", barrel.transform)); // shots send their hit to a canister itself
            boom.mainbarrel = barrel.transform;
            boom.explosionpoint = boom.transform;
            boom.explosion = explosion.transform;
        }
    }
}
