/*
 * Drives the weapons and items of one vehicle in a networked match. On the owning client, Update
 * reads keys, the mouse button and touch flags from ConduitInputReciever.ht each frame, then
 * spends ammo and cooldown locally and sends a Photon RPC to all clients, so each client spawns
 * the same projectile, sound or effect. Bots owned by this client take a separate branch that
 * fires rockets or lasers at their target on a timer. Ammo, reload, grapple, boost, charge and
 * invincibility state is held in static fields, and most writes to them are guarded by
 * photonView.isMine. The coroutine RPCs (laser cannon charge, minigun, boost) run on every client
 * and end when the flags they poll are cleared.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FireGun : Photon.MonoBehaviour
{
    /// <summary>
    /// Full rocket prefab, used above quality level 0; at quality level 0 firerocket spawns
    /// rocketsimp instead.
    /// </summary>
    public Rigidbody rocket;
    public Rigidbody rocketsimp;
    public GameObject laser;
    public Rigidbody maincar;
    public GameObject lasergun;
    /// <summary>
    /// Raised when the primary slot's ammo is zero or below. Cleared when
    /// AmmoDisplay.rocketdonereloading is seen and on respawn. It is static, so it describes the
    /// local player's car and not a single instance.
    /// </summary>
    [System.NonSerialized]
    public static bool rocketreload = false;
    [System.NonSerialized]
    public static bool laserreload = false;
    public AmmoDisplay script;
    /// <summary>
    /// Primary-slot cooldown in seconds. It counts down each frame, and a shot is allowed only at
    /// zero or below. Rapid fire halves it, so 0.685 becomes 0.3425. The initializer reads
    /// ChatScript.hasrapidfire once, when the component is created; after that, each shot resets
    /// the cooldown from the current flag and from that weapon's own base delay.
    /// </summary>
    private float rocketcounter = ((!ChatScript.hasrapidfire) ? 1 : 0.5f) * 0.685f;
    /// <summary>
    /// Secondary-slot cooldown, 0.34 or 0.17 with rapid fire at start. Each secondary weapon then
    /// resets it with its own base delay, for example 0.685 for rockets or 2 for the shotgun.
    /// </summary>
    private float lasercounter = ((!ChatScript.hasrapidfire) ? 1 : 0.5f) * 0.34f;
    public Collider col1;
    public Collider col2;
    public Collider col3;
    /// <summary>
    /// Wheel colliders that each new projectile ignores. A wheel is skipped while its object is
    /// inactive.
    /// </summary>
    public Collider[] wheelcols;
    public Collider maincarcol;
    public Collider guncol;
    public GameObject rocketaud;
    public GameObject laseraud;
    private bool mousestate = false;
    public string username = string.Empty;
    public AuthGameObject authobj;
    public HealthBar hbar;
    public ChatScript cscript;
    public ToggleGuns togguns;
    public PlayerCar_Script pscript;
    public SpawningScript spawnscript;
    public AmmoDisplay ammocount;
    public EndofRound endofround;
    public CTFFlagSender ctfflagsender;
    public MasterServerScript mserver;
    public CloakPickup cloakscript;
    public InGameScores igs;
    public PauseObject pobj;
    /// <summary>
    /// Set through setcontrol. While false, the firing and item blocks in Update are skipped, and
    /// held weapons and the boost are stopped.
    /// </summary>
    private bool controlen = true;
    public GunController gcsrc;
    public ConduitInputReciever cInput;
    public TutorialManager tMan;
    /// <summary>
    /// Set through setctf. While true, slot firing is blocked, held weapons are stopped and the
    /// missile aim line is hidden; the boost is not affected.
    /// </summary>
    private bool ctf = false;
    [System.NonSerialized]
    public static bool isInvincible = false;
    /// <summary>
    /// Mine prefabs, indexed by the value dropMine receives. An index outside the array drops
    /// nothing.
    /// </summary>
    public GameObject[] mines;
    [System.NonSerialized]
    public static bool respawngrapplestop = false;
    [System.NonSerialized]
    public static bool forceInvinc = false;
    public GameObject flamethrower;
    /// <summary>
    /// Missile spawn points, one per loaded missile. Firing reads spot 4 minus ammo left, and after
    /// the shot that spot is hidden until reload.
    /// </summary>
    public GameObject[] missilespots;
    public GameObject[] missileprefab;
    public GameObject[] missileprefabsimp;
    public GameObject FlamePrefab;
    public Transform flameparent;
    public GameObject minigun;
    public GameObject bullet;
    public Transform minigunfirepoint;
    public GameObject bulletcasing;
    public Transform casingspawn;
    /// <summary>
    /// Id of the latest fireminigun call. An older firing loop and its spin coroutine stop as soon
    /// as this no longer matches their id.
    /// </summary>
    private int theid = 0;
    /// <summary>
    /// Minigun barrel spin in degrees per second, between 0 and 750. A faster spin shortens the gap
    /// between bullets in fireminigun.
    /// </summary>
    private float rotspeed = 0;
    public Transform minigunrotator;
    public GameObject minigunflash;
    private bool firingminigun = false;
    [System.NonSerialized]
    public static bool isfiringflame = false;
    [System.NonSerialized]
    public static bool respawnreload = false;
    public GameObject launcher;
    public GameObject grenadeprefab;
    public GameObject empgrenadeprefab;
    public GameObject launcheraud;
    public GameObject shotgunAudio;
    public GameObject shotgunbullet;
    public GameObject shotgunflash;
    public Transform shotgunfirepoint;
    public Transform launcherfirepoint;
    /// <summary>
    /// ToggleGuns.curmode as seen on the previous frame. A change cancels a laser cannon charge.
    /// </summary>
    private int lastmode = 1;
    public PlayerCar_Script playercar;
    /// <summary>
    /// After a mine drop this stays false until minecounter has counted down from 2 seconds; the
    /// counter then resets to 2.
    /// </summary>
    private bool candropmine = true;
    private float minecounter = 2;
    public LineRenderer laserpointer;
    public Color[] redcolor;
    public Color[] greencolor;
    public LayerMask missilelayermask;
    public GameObject shieldobject;
    public GameObject railbullet;
    public GameObject railgun;
    public GameObject railgunfirepoint;
    public GameObject lasercannonobj;
    /// <summary>
    /// True while startChargingLaser is ramping up on this client. Clearing it through
    /// stopfirelasercannon aborts the charge on the coroutine's next frame.
    /// </summary>
    public bool charginglaser = false;
    /// <summary>
    /// Beam colours at full charge. lcorig holds the colours restored after the blast fades.
    /// </summary>
    public Color[] lc;
    public Color[] lcorig;
    public GameObject megalaserhit;
    public GameObject[] laserlargeaud;
    public GameObject grappler;
    public Transform grapplefirepoint;
    /// <summary>
    /// Hook state shared through statics. grappling is true while a hook is out, and raising
    /// stopgrapple ends it. stopgrappleyield asks Update to empty the grappling slot and to lower
    /// stopgrapple again 0.15 seconds later.
    /// </summary>
    [System.NonSerialized]
    public static bool grappling = false;
    [System.NonSerialized]
    public static bool stopgrapple = false;
    [System.NonSerialized]
    public static bool stopgrappleyield = false;
    /// <summary>
    /// One-shot request: Update stops held weapons and the boost for one frame, then clears the
    /// flag.
    /// </summary>
    [System.NonSerialized]
    public static bool stopfiring = false;
    public GameObject grappleitem;
    [System.NonSerialized]
    public static bool isboosting = false;
    public GameObject[] wheels;
    /// <summary>
    /// Bot shot timer. It starts at 5, so a bot's first shot comes 5 seconds after it spawns.
    /// </summary>
    private float firecounter = 5;
    /// <summary>
    /// Shots left in the bot's current burst. It starts at 6 for both fire types; refills are 6 for
    /// rockets and 20 for lasers.
    /// </summary>
    private int aiAmmoCounter = 6;
    public AIManager aimanager;
    public LayerMask somelayermask;
    public Renderer regCarMesh;
    public Renderer invincCarMesh;
    public Renderer regCarMeshGTR;
    public Renderer invincCarMeshGTR;
    private ProjectileReferenceManager projMan;
    /// <summary>
    /// Shared by the shield and invincibility items. Once either one is used, neither can be used
    /// again while this stays true; Start clears it for the local human car.
    /// </summary>
    [System.NonSerialized]
    public static bool oncePerRound = false;

    /// <summary>
    /// Body renderers indexed by vehicle type. goInvincible swaps regMeshes[vtype] for
    /// invincMeshes[vtype] while it runs.
    /// </summary>
    public Renderer[] regMeshes, invincMeshes;

    /// <summary>
    /// Ammo for the primary slot (rocketammoleft) and the secondary slot (laserammoleft), whatever
    /// weapon each slot holds. They are floats because the flamethrower drains them by fractions
    /// each frame.
    /// </summary>
    [System.NonSerialized]
    public static float rocketammoleft = 6, laserammoleft = 25;
    /// <summary>
    /// Names the active slot, not the weapon: "rocket" when ToggleGuns.curmode is 1 (primary),
    /// "laser" otherwise (secondary).
    /// </summary>
    [System.NonSerialized]
    public static string guntype = "rocket";
    /// <summary>
    /// For the launchers, seconds Fire1 has been held, rounded when fired. During a laser cannon
    /// charge it runs from 0 to 5.
    /// </summary>
    [System.NonSerialized]
    public static float chargeState = 0;
    [System.NonSerialized]
    public static bool isCharging = false;

    public virtual void setctf(bool t) { ctf = t; }
    public virtual void setcontrol(bool t) { controlen = t; }

    /// <summary>
    /// Finds the root object named ProjectileMan. The rocket, laser, launcher, minigun, shotgun and
    /// railgun RPCs register their clones with it, so that object must exist when this component
    /// wakes.
    /// </summary>
    public virtual void Awake()
    {
        projMan = (ProjectileReferenceManager)GameObject.Find("/ProjectileMan").GetComponent(typeof(ProjectileReferenceManager));
    }

    // Use this for initialization
    public virtual void Start()
    {
        // Resets the local human player's ammo and reload flags. Skipped for bots and when
        // AuthGameObject.isAIserver is set.
        if (photonView.isMine && !aimanager.isAI && !AuthGameObject.isAIserver)
        {
            username = AuthGameObject.username;
            rocketammoleft = 6;
            laserammoleft = 25;
            rocketreload = false;
            laserreload = false;
        }
        // Statics keep their values across instances, so a new local car would otherwise inherit
        // grapple, boost, invincibility, item and charge state from the car before it.
        if (photonView.isMine && !aimanager.isAI)
        {
            grappling = false;
            stopgrapple = false;
            stopgrappleyield = false;
            isboosting = false;
            respawngrapplestop = false;
            isInvincible = false;
            forceInvinc = false;
            oncePerRound = false;
            chargeState = 0;
            isCharging = false;
        }
        // Stops Update on remote copies of human cars. Bots stay enabled. Otherwise the username
        // is the local user's name, or the bot's ainame for a bot.
        if (!photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        { enabled = false; }
        else username = !aimanager.isAI ? AuthGameObject.username : aimanager.ainame;

        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {

            // Clears both slots, then sets each slot's magazine from the weapon chosen for it; for
            // example, primary "minigun" and secondary "rocket" give 150 and 6. The respawn and
            // reload branches of Update repeat this table, so a new magazine size has to be
            // entered in each of them.
            rocketammoleft = 6f; laserammoleft = 25f; rocketreload = false; laserreload = false; guntype = "rocket"; isfiringflame = false;
            if (ChatScript.primaryweapon == "rocket") rocketammoleft = 6;
            if (ChatScript.primaryweapon == "launcher") rocketammoleft = 3;
            if (ChatScript.primaryweapon == "emplauncher") rocketammoleft = 3;
            if (ChatScript.primaryweapon == "flamethrower") rocketammoleft = 500;
            if (ChatScript.primaryweapon == "minigun") rocketammoleft = 150;
            if (ChatScript.primaryweapon == "laser") rocketammoleft = 25;
            if (ChatScript.primaryweapon == "missile") rocketammoleft = 4;
            if (ChatScript.primaryweapon == "railgun") rocketammoleft = 1;
            if (ChatScript.primaryweapon == "grappling") rocketammoleft = 1;
            if (ChatScript.primaryweapon == "lasercannon") rocketammoleft = 1;
            if (ChatScript.primaryweapon == "shotgun") rocketammoleft = 12;

            if (ChatScript.secondaryweapon == "rocket") laserammoleft = 6;
            if (ChatScript.secondaryweapon == "launcher") laserammoleft = 3;
            if (ChatScript.secondaryweapon == "emplauncher") laserammoleft = 3;
            if (ChatScript.secondaryweapon == "flamethrower") laserammoleft = 500;
            if (ChatScript.secondaryweapon == "minigun") laserammoleft = 150;
            if (ChatScript.secondaryweapon == "laser") laserammoleft = 25;
            if (ChatScript.secondaryweapon == "missile") laserammoleft = 4;
            if (ChatScript.secondaryweapon == "railgun") laserammoleft = 1;
            if (ChatScript.secondaryweapon == "grappling") laserammoleft = 1;
            if (ChatScript.secondaryweapon == "lasercannon") laserammoleft = 1;
            if (ChatScript.secondaryweapon == "shotgun") laserammoleft = 12;
        }
    }

    /// <summary>
    /// stopgrapple stays raised for 0.15 seconds before this coroutine lowers it.
    /// </summary>
    public virtual IEnumerator yieldStop()
    {
        yield return new WaitForSeconds(0.15f);
        stopgrapple = false;
    }

    /// <summary>
    /// Runs on every client, and every client shows the wheel flames. Only the owning human car
    /// changes its mass, counts the boost down and finally sends stopBoost to all.
    /// </summary>
    [RPC]
    public virtual IEnumerator startBoost(int i)
    {
        // Each wheel object receives startFlame; stopBoost later sends stopFlame to the same
        // objects.
        foreach (GameObject wheel in wheels)
            wheel.SendMessage("startFlame");

        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {
            isboosting = true;
            maincar.mass -= 80;
            // Uses integer division, so the duration steps every 20 levels: level 19 gives 5 + 5 *
            // 0 = 5 seconds, and level 45 gives 5 + 5 * 2 = 15 seconds.
            float boostcounter = 5 + (5 * (i / 20));
            // Ends early when isboosting is cleared, which Update does on death, EMP, end-of-round
            // fade, stopfiring or loss of control.
            while (boostcounter > 0 && isboosting)
            {
                boostcounter -= Time.deltaTime;
                yield return null;
            }
            // Adds back the 80 taken off at the start, whether the boost ran out or was cut short.
            maincar.mass += 80;
            isboosting = false;
            GetComponent<PhotonView>().RPC("stopBoost", PhotonTargets.All);
        }
    }

    [RPC]
    public virtual void stopBoost()
    {
        foreach (GameObject wheel in wheels)
            wheel.SendMessage("stopFlame");
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Update runs in this order: hook and invincibility requests, respawn refill, stopping
        // held weapons when firing is blocked, items, bot firing, slot firing, then release and
        // death cleanup. t_bool is simply true and is used in comparisons.
        bool t_bool = true;

        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {
            // Handles a request to end the hook. The grappling slot's ammo drops to 0 so it
            // reloads, and yieldStop lowers stopgrapple afterwards.
            if (stopgrappleyield)
            {
                stopgrappleyield = false;
                grappling = false;
                if (ChatScript.primaryweapon == "grappling")
                    rocketammoleft = 0;
                if (ChatScript.secondaryweapon == "grappling")
                    laserammoleft = 0;
                StartCoroutine(yieldStop());
            }

            // One-shot request for the 5-second tempInvinc window; the flag is cleared before the
            // coroutine starts so it runs only once.
            if (forceInvinc)
            {
                forceInvinc = false;
                StartCoroutine(tempInvinc());
            }
        }

        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {
            // Respawn refill. Both reload flags clear and each slot gets its full magazine; a
            // grappling slot also drops any hook state.
            if (respawnreload)
            {
                respawnreload = false;
                rocketreload = false;
                laserreload = false;
                if (ChatScript.primaryweapon == "rocket") rocketammoleft = 6;
                if (ChatScript.primaryweapon == "launcher") rocketammoleft = 3;
                if (ChatScript.primaryweapon == "emplauncher") rocketammoleft = 3;
                if (ChatScript.primaryweapon == "flamethrower") rocketammoleft = 500;
                if (ChatScript.primaryweapon == "minigun") rocketammoleft = 150;
                if (ChatScript.primaryweapon == "laser") rocketammoleft = 25;
                if (ChatScript.primaryweapon == "missile") rocketammoleft = 4;
                if (ChatScript.primaryweapon == "railgun") rocketammoleft = 1f;
                if (ChatScript.primaryweapon == "grappling")
                { rocketammoleft = 1; grappling = false; }
                if (ChatScript.primaryweapon == "lasercannon") rocketammoleft = 1;
                if (ChatScript.primaryweapon == "shotgun") rocketammoleft = 12;

                if (ChatScript.secondaryweapon == "rocket") laserammoleft = 6;
                if (ChatScript.secondaryweapon == "launcher") laserammoleft = 3;
                if (ChatScript.secondaryweapon == "emplauncher") laserammoleft = 3;
                if (ChatScript.secondaryweapon == "flamethrower") laserammoleft = 500;
                if (ChatScript.secondaryweapon == "minigun") laserammoleft = 150;
                if (ChatScript.secondaryweapon == "laser") laserammoleft = 25;
                if (ChatScript.secondaryweapon == "missile") laserammoleft = 4;
                if (ChatScript.secondaryweapon == "railgun") laserammoleft = 1f;
                if (ChatScript.secondaryweapon == "grappling")
                { laserammoleft = 1; grappling = false; }
                if (ChatScript.secondaryweapon == "lasercannon") laserammoleft = 1;
                if (ChatScript.secondaryweapon == "shotgun") laserammoleft = 12;
            }
        }
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {
            if (ctf == t_bool)
            { laserpointer.enabled = false; }
        }
        // Conditions under which firing is not allowed this frame. In that case held weapons are
        // stopped on all clients. The CTF flag is part of this set, but the boost check below
        // leaves ctf out, so a boost carries on in CTF mode.
        if (!controlen || ctf || HealthBar.isdead || PlayerCar_Script.empdisable || EndofRound.alphastat > 0 || stopfiring || !ChatScript.isCar)
        {
            if (photonView.isMine && !aimanager.isAI)
            {
                // stopfiring has taken effect in this frame's checks, so it is cleared here.
                if (stopfiring)
                    stopfiring = false;
                // The minigun and laser cannon run as coroutine RPCs on every client, so stopping
                // them needs an RPC to all clients and not just a local flag.
                if (ChatScript.primaryweapon == "minigun" && firingminigun)
                    GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);
                if (ChatScript.secondaryweapon == "minigun" && firingminigun)
                    GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);

                if (ChatScript.primaryweapon == "lasercannon" && charginglaser)
                    GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                if (ChatScript.secondaryweapon == "lasercannon" && charginglaser)
                    GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);

                // Lowering grappling and raising stopgrapple ends the hook.
                if (grappling)
                {
                    grappling = false;
                    stopgrapple = true;
                }
            }
        }

        if (!controlen || HealthBar.isdead || PlayerCar_Script.empdisable || EndofRound.alphastat > 0 || stopfiring || !ChatScript.isCar)
        {
            if (photonView.isMine && !aimanager.isAI && isboosting)
            {
                isboosting = false;
            }
        }

        // Item use for the local human car once GunController.startvar is set. One press of m, of
        // the key named by PauseObject.alt_item, or the touch flag "uIt" feeds four blocks, and
        // the ChatScript item flags decide which block acts. alt_item must hold a KeyCode name,
        // because Enum.Parse throws on any other text.
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI && controlen && GunController.startvar && !HealthBar.isdead && !PlayerCar_Script.empdisable)
        {
            if (Input.GetKeyDown("m") || (PauseObject.alt_item != string.Empty && Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PauseObject.alt_item))) || System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"]))
            {
                // Mine: blocked during the 2-second cooldown and while a shield, boost or
                // invincibility item is held. Inventory entry 2 is split on '#', and its field 4
                // must not be "false" and must parse as an integer. That value minus 8 indexes
                // mines, so "9" selects mines[1].
                if (PlayerCar_Script.controlenabled && candropmine && !ChatScript.hasshield && !ChatScript.hasboost && !ChatScript.hasinvinc && AuthGameObject.inventory[2].Split("#"[0])[4] != "false" && AmmoDisplay.minecount > 0)
                {
                    // The touch flag is consumed so the next frame does not use the item again.
                    if (System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"])) ConduitInputReciever.ht["uIt"] = false;

                    candropmine = false;
                    AmmoDisplay.minecount -= 1;
                    // A new Photon view id is allocated here and sent with the RPC, so the mine
                    // children on every client share it.
                    GetComponent<PhotonView>().RPC("dropMine", PhotonTargets.All, username, int.Parse(ChatScript.levels[3]), maincar.transform.position, maincar.transform.rotation, int.Parse(AuthGameObject.inventory[2].Split("#"[0])[4]) - 8, SpawningScript.team2, PhotonNetwork.AllocateViewID());
                }
            }

            if (Input.GetKeyDown("m") || (PauseObject.alt_item != string.Empty && Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PauseObject.alt_item))) || System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"]))
            {
                // Shield: needs the shield object to be hidden and oncePerRound to be clear. It
                // takes 3 from AmmoDisplay.minecount and sets oncePerRound.
                if (PlayerCar_Script.controlenabled && !shieldobject.active && ChatScript.hasshield && AmmoDisplay.minecount > 0 && !oncePerRound)
                {
                    oncePerRound = true;
                    if (System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"])) ConduitInputReciever.ht["uIt"] = false;

                    AmmoDisplay.minecount -= 3;
                    GetComponent<PhotonView>().RPC("enableShield", PhotonTargets.All, username, int.Parse(ChatScript.levels[3]));
                }
            }
            if (Input.GetKeyDown("m") || (PauseObject.alt_item != string.Empty && Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PauseObject.alt_item))) || System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"]))
            {
                // Boost: ignored while one is running; it takes 2 from minecount. isboosting is
                // set here and again by startBoost on the owner.
                if (PlayerCar_Script.controlenabled && !isboosting && ChatScript.hasboost && AmmoDisplay.minecount > 0)
                {
                    if (System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"])) ConduitInputReciever.ht["uIt"] = false;
                    isboosting = true;
                    AmmoDisplay.minecount -= 2;
                    GetComponent<PhotonView>().RPC("startBoost", PhotonTargets.All, int.Parse(ChatScript.levels[3]));
                }
            }
            if (Input.GetKeyDown("m") || (PauseObject.alt_item != string.Empty && Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PauseObject.alt_item))) || System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"]))
            {
                // Invincibility: shares oncePerRound with the shield and takes 4 from minecount.
                // The vehicle type is sent so each client swaps the matching meshes.
                if (PlayerCar_Script.controlenabled && ChatScript.hasinvinc && AmmoDisplay.minecount > 0 && !oncePerRound)
                {
                    oncePerRound = true;
                    if (System.Convert.ToBoolean(ConduitInputReciever.ht["uIt"])) ConduitInputReciever.ht["uIt"] = false;
                    AmmoDisplay.minecount -= 4;
                    GetComponent<PhotonView>().RPC("goInvincible", PhotonTargets.All, int.Parse(ChatScript.levels[3]), ChatScript.vehicleType);
                }
            }

            // The mine cooldown counts down only inside this block, so it pauses while controls
            // are off, the match has not started, or the car is dead or EMP-disabled.
            if (!candropmine)
            {
                if (minecounter > 0)
                {
                    minecounter -= Time.deltaTime;
                }
                else
                {
                    minecounter = 2;
                    candropmine = true;
                }
            }
        }

        // Bot firing, done by the client that owns the bot; no keys are read. It waits while the
        // bot is dead or told to stop, while the static HealthBar.isdead is set, or while the
        // end-of-round fade runs. A target that is the bot's own root is ignored.
        if (aimanager.isAI && !aimanager.isDead && photonView.isMine && !aimanager.stopFiring)
        {
            if (!HealthBar.isdead && EndofRound.alphastat == 0)
            {
                if (aimanager.target)
                {
                    if (aimanager.target != transform.root.transform)
                    {
                        if (firecounter > 0)
                        {
                            firecounter -= Time.deltaTime;
                        }
                        else
                        {
                            float sqrdist = (aimanager.target.position - transform.position).sqrMagnitude;
                            // The delay scales with squared distance: sqrdist / 90000, clamped to
                            // 1..2, times the base (0.685 rockets, 0.34 lasers), then times 3.5 *
                            // (1 - aiDiff / 10). For example, sqrdist 135000 gives 1.5 * 0.685 =
                            // 1.0275, and aiDiff 5 turns that into about 1.80 seconds. aiDiff 10
                            // gives 0, which the next line raises to the base.
                            firecounter = Mathf.Max(1.0f, Mathf.Min(2f, (sqrdist / 90000f))) * (aimanager.firetype == 0 ? 0.685f : 0.34f);
                            firecounter *= 3.5f * (1f - ((float)aimanager.aiDiff / 10f));
                            if (firecounter < (aimanager.firetype == 0 ? 0.685f : 0.34f)) firecounter = (aimanager.firetype == 0 ? 0.685f : 0.34f);
                            // Each timer expiry counts one shot, and the shot that empties the
                            // burst still fires. The counter then refills with a longer pause: 6
                            // rockets then 1.8 seconds, or 20 lasers then 2.4 seconds.
                            aiAmmoCounter--;
                            if (aiAmmoCounter <= 0)
                            {
                                if (aimanager.firetype == 0)
                                {
                                    aiAmmoCounter = 6;
                                    firecounter = 1.8f;
                                }
                                if (aimanager.firetype == 1)
                                {
                                    aiAmmoCounter = 20;
                                    firecounter = 2.4f;
                                }
                            }
                            else
                            {
                                // Against a target that is not a human prefab, the delay is
                                // multiplied by 3.5 while CloakPickup.iscloakedstat is set.
                                if (aimanager.target.gameObject.name != "HumanPrefab(Clone)")
                                {
                                    if (CloakPickup.iscloakedstat)
                                        firecounter *= 3.5f;
                                }
                            }

                            if (aimanager.target)
                            {
                                // Range check on squared distance: under 640000, that is 800
                                // units, or half that while cloaked, about 566 units. Out of range
                                // the shot is skipped, but the timer and burst count have already
                                // been spent.
                                if (sqrdist < 640000 * (CloakPickup.iscloakedstat ? 0.5f : 1.0f))
                                {
                                    // Bots send aiDiff * 2 as the level and their own team. The
                                    // random int becomes the projectile's id on every client.
                                    if (aimanager.firetype == 0)
                                        GetComponent<PhotonView>().RPC("firerocket", PhotonTargets.All, username, transform.position, transform.rotation, maincar.velocity, aimanager.aiDiff * 2, Random.Range(-999999999, 999999999), aimanager.aiteam, 1f);
                                    else GetComponent<PhotonView>().RPC("firelaser", PhotonTargets.All, username, transform.position, transform.rotation, aimanager.aiDiff * 2, Random.Range(-999999999, 999999999), aimanager.aiteam, 1f);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Slot firing for the local human car. It is blocked in CTF mode, while dead or
        // EMP-disabled, and while the tutorial is shown, until TutorialManager.curCArr[2] is true.
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI && controlen == t_bool && GunController.startvar == t_bool)
        {
            if (!ctf)
            {
                if (!HealthBar.isdead && !PlayerCar_Script.empdisable)
                {
                    if (!AuthGameObject.showTutorial || (bool)TutorialManager.curCArr[2])
                    {
                        // Hides the spot of the missile just fired. With 3 left, 4 - (3 + 1)
                        // selects spot 0; with 0 left, spot 3. A full magazine of 4 hides none.
                        if (ToggleGuns.curmode == 1 && ChatScript.primaryweapon == "missile" && rocketammoleft != 4)
                            missilespots[(int)(4 - (rocketammoleft + 1))].active = false;

                        if (ToggleGuns.curmode == 2 && ChatScript.secondaryweapon == "missile" && laserammoleft != 4)
                            missilespots[(int)(4 - (laserammoleft + 1))].active = false;

                        // Both slots move the gun to local z -3; only guntype differs between
                        // them.
                        if (ToggleGuns.curmode == 1)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3);
                            guntype = "rocket";
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3);
                            guntype = "laser";
                        }

                        // Switching slots cancels a laser cannon charge on all clients.
                        if (ToggleGuns.curmode != lastmode)
                        {
                            lastmode = ToggleGuns.curmode;
                            if (charginglaser)
                                GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                        }

                        // While AmmoDisplay reports the primary reload as done, the slot is
                        // refilled each frame, missile spots are shown again and rocketreload is
                        // cleared.
                        if (AmmoDisplay.rocketdonereloading == t_bool)
                        {
                            if (ChatScript.primaryweapon == "rocket") rocketammoleft = 6;
                            if (ChatScript.primaryweapon == "launcher") rocketammoleft = 3;
                            if (ChatScript.primaryweapon == "emplauncher") rocketammoleft = 3;
                            if (ChatScript.primaryweapon == "flamethrower") rocketammoleft = 500;
                            if (ChatScript.primaryweapon == "minigun") rocketammoleft = 150;
                            if (ChatScript.primaryweapon == "laser") rocketammoleft = 25;
                            if (ChatScript.primaryweapon == "railgun") rocketammoleft = 1f;
                            if (ChatScript.primaryweapon == "grappling")
                            { rocketammoleft = 1; grappling = false; }
                            if (ChatScript.primaryweapon == "lasercannon") rocketammoleft = 1;
                            if (ChatScript.primaryweapon == "shotgun") rocketammoleft = 12;
                            if (ChatScript.primaryweapon == "missile")
                            {
                                rocketammoleft = 4;
                                missilespots[0].active = true;
                                missilespots[1].active = true;
                                missilespots[2].active = true;
                                missilespots[3].active = true;
                            }
                            rocketreload = false;
                        }
                        // An empty slot raises the reload flag; ammo below zero also counts as
                        // empty.
                        if (rocketammoleft <= 0) rocketreload = true;

                        if (rocketcounter > 0) rocketcounter -= Time.deltaTime;

                        // Manual reload uses r or the KeyCode named by PauseObject.alt_reload. It
                        // empties the active slot so its reload flag rises, and does nothing while
                        // a hook is out.
                        if (Input.GetKeyDown("r") || (PauseObject.alt_reload != string.Empty && Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PauseObject.alt_reload))))
                        {
                            if (!grappling)
                            {
                                if (guntype == "rocket") rocketammoleft = 0;
                                else laserammoleft = 0;
                            }
                        }

                        if (AmmoDisplay.laserdonereloading == t_bool)
                        {
                            if (ChatScript.secondaryweapon == "rocket") laserammoleft = 6;
                            if (ChatScript.secondaryweapon == "launcher") laserammoleft = 3;
                            if (ChatScript.secondaryweapon == "emplauncher") laserammoleft = 3;
                            if (ChatScript.secondaryweapon == "flamethrower") laserammoleft = 500;
                            if (ChatScript.secondaryweapon == "minigun") laserammoleft = 150;
                            if (ChatScript.secondaryweapon == "laser") laserammoleft = 25;
                            if (ChatScript.secondaryweapon == "railgun") laserammoleft = 1f;
                            if (ChatScript.secondaryweapon == "grappling")
                            { laserammoleft = 1; grappling = false; }
                            if (ChatScript.secondaryweapon == "lasercannon") laserammoleft = 1;
                            if (ChatScript.secondaryweapon == "shotgun") laserammoleft = 12;
                            if (ChatScript.secondaryweapon == "missile")
                            {
                                laserammoleft = 4;
                                missilespots[0].active = true;
                                missilespots[1].active = true;
                                missilespots[2].active = true;
                                missilespots[3].active = true;
                            }
                            laserreload = false;
                        }
                        if (laserammoleft <= 0) laserreload = true;

                        if (lasercounter > 0) lasercounter -= Time.deltaTime;

                        // Each primary weapon has its own block. All of them need Fire1 or the
                        // touch flag, the cooldown at zero or below, a hidden cursor and at least
                        // one round. Only the block whose weapon matches ChatScript.primaryweapon
                        // can act, and that block clears the touch flag.
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "rocket" && rocketcounter <= 0 && !Screen.showCursor && ChatScript.primaryweapon == "rocket" && rocketammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                // Rocket: the cooldown resets to 0.685 seconds, or 0.3425 with
                                // rapid fire. The random int is the rocket's id on every client,
                                // and the last argument, 1 or 0.5, is the dM value handed to the
                                // projectile.
                                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.685f;
                                rocketammoleft -= 1;
                                GetComponent<PhotonView>().RPC("firerocket", PhotonTargets.All, username, transform.position, transform.rotation, maincar.velocity, int.Parse(ChatScript.levels[0]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "rocket" && rocketcounter <= 0 && !Screen.showCursor && ChatScript.primaryweapon == "shotgun" && rocketammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                // Shotgun: the cooldown is 2 seconds, or 1 with rapid fire. One
                                // round fires ten pellets with ids t to t + 9.
                                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 2;
                                rocketammoleft -= 1;
                                int t = Random.Range(-999999999, 999999999);
                                GetComponent<PhotonView>().RPC("fireShotgun", PhotonTargets.All, username, transform.position, transform.rotation, int.Parse(ChatScript.levels[0]), SpawningScript.team2, t, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "rocket" && rocketcounter <= 0 && !Screen.showCursor && ChatScript.primaryweapon == "railgun" && rocketammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.685f;
                                rocketammoleft -= 1f;
                                int t = Random.Range(-999999999, 999999999);
                                GetComponent<PhotonView>().RPC("fireRailgun", PhotonTargets.All, username, transform.position, transform.rotation, int.Parse(ChatScript.levels[0]), SpawningScript.team2, t, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            // Laser cannon: no ammo or cooldown is spent here. startChargingLaser
                            // spends them when the blast fires, and releasing the mouse button
                            // before then cancels the charge.
                            if (guntype == "rocket" && rocketcounter <= 0 && !Screen.showCursor && ChatScript.primaryweapon == "lasercannon" && rocketammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                GetComponent<PhotonView>().RPC("startChargingLaser", PhotonTargets.All, username, int.Parse(ChatScript.levels[0]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "rocket" && rocketcounter <= 0 && !Screen.showCursor && ChatScript.primaryweapon == "missile" && rocketammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                // Missile: the spawn spot is read before the decrement, so a full
                                // magazine of 4 launches from spot 0 and the last round from spot
                                // 3.
                                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                PhotonViewID id = PhotonNetwork.AllocateViewID();
                                GetComponent<PhotonView>().RPC("firemissile", PhotonTargets.All, username, missilespots[(int)(4 - rocketammoleft)].transform.position, transform.rotation, int.Parse(ChatScript.levels[0]), id, SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                rocketammoleft -= 1;
                            }
                        }
                        // Missile aim line, updated every frame while the missile slot is active.
                        // It is red on a lockable target and green otherwise.
                        if (guntype == "rocket" && ChatScript.primaryweapon == "missile")
                        {
                            laserpointer.enabled = true;
                            Vector3 fwd = laserpointer.transform.TransformDirection(Vector3.forward);
                            RaycastHit hit = new RaycastHit();
                            if (Physics.Raycast(laserpointer.transform.position, fwd, out hit, Mathf.Infinity))
                            {
                                laserpointer.SetPosition(1, laserpointer.transform.InverseTransformPoint(hit.point));
                                // Hit on an object this client owns. If it is a car, box or human
                                // part whose ReturnName reports returnAI, the line goes red.
                                // Otherwise it goes green, and a second ray on somelayermask moves
                                // the line's end to whatever it hits.
                                if (hit.transform.gameObject.GetComponent<PhotonView>() && hit.transform.gameObject.GetComponent<PhotonView>().isMine && ChatScript.isCar)
                                {
                                    if (hit.transform.gameObject.name == "CarPrefab(Clone)" || hit.transform.gameObject.name == "MainBoxCol" || hit.transform.gameObject.name == "HumanPrefab(Clone)")
                                    {
                                        ReturnName rname = (ReturnName)hit.transform.gameObject.GetComponent("ReturnName");
                                        if (rname.returnAI())
                                            laserpointer.SetColors(redcolor[0], redcolor[1]);
                                        else
                                        {
                                            laserpointer.SetColors(greencolor[0], greencolor[1]);
                                            if (Physics.Raycast(laserpointer.transform.position, fwd, out hit, Mathf.Infinity, somelayermask))
                                                laserpointer.SetPosition(1, laserpointer.transform.InverseTransformPoint(hit.point));
                                        }
                                    }
                                    else
                                    {
                                        laserpointer.SetColors(greencolor[0], greencolor[1]);
                                        if (Physics.Raycast(laserpointer.transform.position, fwd, out hit, Mathf.Infinity, somelayermask))
                                            laserpointer.SetPosition(1, laserpointer.transform.InverseTransformPoint(hit.point));
                                    }
                                }
                                else
                                {
                                    // Hit on a remote object. Player cars, boxes, bots and humans
                                    // within 650 units turn the line red, except cars and
                                    // MainBoxCol objects that report a cloak through
                                    // PlayerCar_Script or CloakPickup.
                                    if (hit.transform.gameObject.name == "MainBoxCol" ||
                                        hit.transform.gameObject.name == "CarPrefab(Clone)" ||
                                        hit.transform.gameObject.name == "BotBlue(Clone)" ||
                                        hit.transform.gameObject.name == "BotRed(Clone)" ||
                                        hit.transform.gameObject.name == "BotBlueAttack(Clone)" ||
                                        hit.transform.gameObject.name == "BotRedAttack(Clone)" ||
                                        hit.transform.gameObject.name == "HumanPrefab(Clone)")
                                    {
                                        if (hit.transform.gameObject.name == "MainBoxCol")
                                        {
                                            CloakPickup cScript = (CloakPickup)hit.transform.gameObject.GetComponent("CloakPickup");
                                            if (!cScript.returnCloakState() && hit.distance < 650)
                                                laserpointer.SetColors(redcolor[0], redcolor[1]);
                                            else laserpointer.SetColors(greencolor[0], greencolor[1]);
                                        }
                                        else if (hit.transform.gameObject.name == "CarPrefab(Clone)")
                                        {
                                            // Locked on to a player car. Take account for cloak.

                                            PlayerCar_Script cScript = (PlayerCar_Script)hit.transform.gameObject.GetComponent("PlayerCar_Script");
                                            if (!cScript.returnCloakState() && hit.distance < 650)
                                                laserpointer.SetColors(redcolor[0], redcolor[1]);
                                            else laserpointer.SetColors(greencolor[0], greencolor[1]);
                                        }

                                        else if (hit.distance < 650) laserpointer.SetColors(redcolor[0], redcolor[1]);
                                    }
                                    else laserpointer.SetColors(greencolor[0], greencolor[1]);
                                }
                            }
                        }
                        else if (guntype != "rocket" && ChatScript.primaryweapon == "missile" && laserpointer.enabled)
                        { laserpointer.enabled = false; }

                        // Launchers fire on button release. chargeState, the seconds Fire1 was
                        // held, is rounded and sent (for example 2.6 seconds becomes 3), then
                        // reset.
                        if (Input.GetButtonUp("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "rocket" && ChatScript.primaryweapon == "launcher" && rocketcounter <= 0 && rocketammoleft >= 1 && !Screen.showCursor)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                rocketammoleft -= 1;
                                GetComponent<PhotonView>().RPC("firelauncher", PhotonTargets.All, username, launcherfirepoint.position, launcherfirepoint.rotation, maincar.velocity, maincar.angularVelocity, int.Parse(ChatScript.levels[0]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f), Mathf.RoundToInt(chargeState));
                                chargeState = 0;
                                isCharging = false;
                            }
                        }
                        if (Input.GetButtonUp("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "rocket" && ChatScript.primaryweapon == "emplauncher" && rocketcounter <= 0 && rocketammoleft >= 1 && !Screen.showCursor)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                rocketammoleft -= 1;
                                GetComponent<PhotonView>().RPC("fireemplauncher", PhotonTargets.All, username, launcherfirepoint.position, launcherfirepoint.rotation, maincar.velocity, maincar.angularVelocity, int.Parse(ChatScript.levels[0]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f), Mathf.RoundToInt(chargeState));
                                chargeState = 0;
                                isCharging = false;
                            }
                        }
                        // Charge builds only while Fire1 is held with a launcher in the active
                        // slot, ammo left and the cursor hidden.
                        if (Input.GetButton("Fire1") && guntype == "rocket") if (ChatScript.primaryweapon == "emplauncher" || ChatScript.primaryweapon == "launcher") if (rocketammoleft >= 1 && !Screen.showCursor)
                                {
                                    if (!isCharging) isCharging = true;
                                    chargeState += Time.deltaTime;
                                }

                        // grappleitem is shown only when the grappling slot is active, holds
                        // exactly 1 round and no hook is out. The checks after this one only hide
                        // it, so they override it in every other case.
                        if (guntype == "rocket" && ChatScript.primaryweapon == "grappling" && rocketammoleft == 1 && !grappling)
                        { grappleitem.active = true; }
                        if (guntype == "laser" && ChatScript.primaryweapon == "grappling")
                        { grappleitem.active = false; }
                        if (ChatScript.primaryweapon != "grappling" && ChatScript.secondaryweapon != "grappling")
                        { grappleitem.active = false; }
                        if (rocketammoleft != 1 && ChatScript.primaryweapon == "grappling")
                        { grappleitem.active = false; }
                        if (guntype == "rocket" && ChatScript.primaryweapon == "grappling" && grappling)
                        { grappleitem.active = false; }

                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            // The grapple button toggles. The first press fires the hook with a
                            // new view id. The second press ends it, starts the cooldown and
                            // spends the single round, which then triggers a reload.
                            if (guntype == "rocket" && ChatScript.primaryweapon == "grappling" && rocketammoleft >= 1 && rocketcounter <= 0 && !Screen.showCursor)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                if (!grappling)
                                {
                                    grappling = true;
                                    PhotonViewID id = PhotonNetwork.AllocateViewID();
                                    GetComponent<PhotonView>().RPC("fireGrappler", PhotonTargets.All, username, launcherfirepoint.position, launcherfirepoint.rotation, maincar.velocity, maincar.angularVelocity, id, int.Parse(ChatScript.levels[0]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                }
                                else
                                {
                                    grappling = false;
                                    stopgrapple = true;
                                    rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                    rocketammoleft -= 1;
                                }
                            }
                        }

                        // The laser fires while Fire1 is held (GetButton, not GetButtonDown),
                        // limited by its 0.34-second cooldown, or 0.17 with rapid fire.
                        if (ChatScript.primaryweapon == "laser" && guntype == "rocket")
                            if (Input.GetButton("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (!Screen.showCursor && rocketcounter <= 0 && rocketammoleft >= 1)
                                {
                                    rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.34f;
                                    rocketammoleft -= 1;
                                    GetComponent<PhotonView>().RPC("firelaser", PhotonTargets.All, username, transform.position, transform.rotation, int.Parse(ChatScript.levels[0]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                }

                        // The flamethrower starts on a press. fireflamethrower then sets
                        // isfiringflame on the owner, which allows the ammo drain below.
                        if (ChatScript.primaryweapon == "flamethrower" && guntype == "rocket" && !Screen.showCursor)
                            if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (rocketcounter <= 0 && rocketammoleft >= 1)
                                {
                                    if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                    PhotonViewID id = PhotonNetwork.AllocateViewID();
                                    GetComponent<PhotonView>().RPC("fireflamethrower", PhotonTargets.All, username, id, int.Parse(ChatScript.levels[0]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                }

                        // Drains 80 ammo per second while held and flaming, so a 500 magazine
                        // lasts 6.25 seconds.
                        if (ChatScript.primaryweapon == "flamethrower" && guntype == "rocket")
                            if (Input.GetButton("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (rocketammoleft > 0 && !Screen.showCursor && isfiringflame)
                                    rocketammoleft -= 1f * Time.deltaTime * 80f;

                        // The minigun is started once per press. fireminigun then keeps firing and
                        // spending ammo until one of the stop checks below, or the button release,
                        // sends stopfireminigun.
                        if (ChatScript.primaryweapon == "minigun" && guntype == "rocket" && !Screen.showCursor)
                            if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (!firingminigun)
                                    if (rocketcounter <= 0 && rocketammoleft >= 1)
                                    {
                                        if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                        GetComponent<PhotonView>().RPC("fireminigun", PhotonTargets.All, username, Random.Range(-999999999, 999999999), int.Parse(ChatScript.levels[0]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                    }

                        // The secondary-slot blocks repeat the primary ones, using guntype
                        // "laser", lasercounter, laserammoleft and ChatScript.levels[1] in place
                        // of rocketcounter, rocketammoleft and levels[0].
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && lasercounter <= 0 && !Screen.showCursor && ChatScript.secondaryweapon == "rocket" && laserammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.685f;
                                laserammoleft -= 1;
                                GetComponent<PhotonView>().RPC("firerocket", PhotonTargets.All, username, transform.position, transform.rotation, maincar.velocity, int.Parse(ChatScript.levels[1]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && lasercounter <= 0 && !Screen.showCursor && ChatScript.secondaryweapon == "shotgun" && laserammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 2;
                                laserammoleft -= 1;
                                int t = Random.Range(-999999999, 999999999);
                                GetComponent<PhotonView>().RPC("fireShotgun", PhotonTargets.All, username, transform.position, transform.rotation, int.Parse(ChatScript.levels[1]), SpawningScript.team2, t, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && lasercounter <= 0 && !Screen.showCursor && ChatScript.secondaryweapon == "railgun" && laserammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.685f;
                                laserammoleft -= 1;
                                int t = Random.Range(-999999999, 999999999);
                                GetComponent<PhotonView>().RPC("fireRailgun", PhotonTargets.All, username, transform.position, transform.rotation, int.Parse(ChatScript.levels[1]), SpawningScript.team2, t, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && lasercounter <= 0 && !Screen.showCursor && ChatScript.secondaryweapon == "lasercannon" && laserammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                GetComponent<PhotonView>().RPC("startChargingLaser", PhotonTargets.All, username, int.Parse(ChatScript.levels[1]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                            }
                        }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && lasercounter <= 0 && !Screen.showCursor && ChatScript.secondaryweapon == "missile" && laserammoleft >= 1)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                PhotonViewID id = PhotonNetwork.AllocateViewID();
                                // As for the primary slot, the spot index is taken before
                                // laserammoleft is decremented.
                                GetComponent<PhotonView>().RPC("firemissile", PhotonTargets.All, username, missilespots[(int)(4 - laserammoleft)].transform.position, transform.rotation, int.Parse(ChatScript.levels[1]), id, SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                laserammoleft -= 1;
                            }
                        }
                        // Same red and green aim-line rules as the primary missile, driven by the
                        // secondary slot.
                        if (guntype == "laser" && ChatScript.secondaryweapon == "missile")
                        {
                            laserpointer.enabled = true;
                            Vector3 fwd = laserpointer.transform.TransformDirection(Vector3.forward);
                            RaycastHit hit = new RaycastHit();
                            if (Physics.Raycast(laserpointer.transform.position, fwd, out hit, Mathf.Infinity))
                            {
                                laserpointer.SetPosition(1, laserpointer.transform.InverseTransformPoint(hit.point));
                                if (hit.transform.gameObject.GetComponent<PhotonView>() && hit.transform.gameObject.GetComponent<PhotonView>().isMine && ChatScript.isCar)
                                {
                                    if (hit.transform.gameObject.name == "CarPrefab(Clone)" || hit.transform.gameObject.name == "MainBoxCol" || hit.transform.gameObject.name == "HumanPrefab(Clone)")
                                    {
                                        ReturnName rname = (ReturnName)hit.transform.gameObject.GetComponent("ReturnName");
                                        if (rname.returnAI())
                                            laserpointer.SetColors(redcolor[0], redcolor[1]);
                                        else
                                        {
                                            laserpointer.SetColors(greencolor[0], greencolor[1]);
                                            if (Physics.Raycast(laserpointer.transform.position, fwd, out hit, Mathf.Infinity, somelayermask))
                                                laserpointer.SetPosition(1, laserpointer.transform.InverseTransformPoint(hit.point));
                                        }
                                    }
                                    else
                                    {
                                        laserpointer.SetColors(greencolor[0], greencolor[1]);
                                        if (Physics.Raycast(laserpointer.transform.position, fwd, out hit, Mathf.Infinity, somelayermask))
                                            laserpointer.SetPosition(1, laserpointer.transform.InverseTransformPoint(hit.point));
                                    }
                                }
                                else
                                {
                                    if (hit.transform.gameObject.name == "MainBoxCol" ||
                                        hit.transform.gameObject.name == "CarPrefab(Clone)" ||
                                        hit.transform.gameObject.name == "BotBlue(Clone)" ||
                                        hit.transform.gameObject.name == "BotRed(Clone)" ||
                                        hit.transform.gameObject.name == "BotBlueAttack(Clone)" ||
                                        hit.transform.gameObject.name == "BotRedAttack(Clone)" ||
                                        hit.transform.gameObject.name == "HumanPrefab(Clone)")
                                    {
                                        if (hit.transform.gameObject.name == "MainBoxCol")
                                        {
                                            CloakPickup cScript = (CloakPickup)hit.transform.gameObject.GetComponent("CloakPickup");
                                            Debug.Log(cScript.returnCloakState());
                                            if (!cScript.returnCloakState() && hit.distance < 650)
                                                laserpointer.SetColors(redcolor[0], redcolor[1]);
                                            else laserpointer.SetColors(greencolor[0], greencolor[1]);
                                        }
                                        else if (hit.transform.gameObject.name == "CarPrefab(Clone)")
                                        {
                                            // Locked on to a player car. Take account for cloak.

                                            PlayerCar_Script cScript = (PlayerCar_Script)hit.transform.gameObject.GetComponent("PlayerCar_Script");
                                            if (!cScript.returnCloakState() && hit.distance < 650)
                                                laserpointer.SetColors(redcolor[0], redcolor[1]);
                                            else laserpointer.SetColors(greencolor[0], greencolor[1]);
                                        }

                                        else if (hit.distance < 650) laserpointer.SetColors(redcolor[0], redcolor[1]);
                                    }
                                    else laserpointer.SetColors(greencolor[0], greencolor[1]);
                                }
                            }
                        }
                        else if (guntype != "laser" && ChatScript.secondaryweapon == "missile" && laserpointer.enabled) laserpointer.enabled = false;

                        // With no missile in either slot, the aim line is hidden.
                        if (ChatScript.secondaryweapon != "missile" && ChatScript.primaryweapon != "missile" && laserpointer.enabled) laserpointer.enabled = false;

                        // Secondary launchers also fire on release and send the rounded hold time
                        // as their charge.
                        if (Input.GetButtonUp("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && ChatScript.secondaryweapon == "launcher" && lasercounter <= 0 && laserammoleft >= 1 && !Screen.showCursor)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                laserammoleft -= 1;
                                GetComponent<PhotonView>().RPC("firelauncher", PhotonTargets.All, username, launcherfirepoint.position, launcherfirepoint.rotation, maincar.velocity, maincar.angularVelocity, int.Parse(ChatScript.levels[1]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f), Mathf.RoundToInt(chargeState));
                                chargeState = 0;
                                isCharging = false;
                            }
                        }
                        if (Input.GetButtonUp("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && ChatScript.secondaryweapon == "emplauncher" && lasercounter <= 0 && laserammoleft >= 1 && !Screen.showCursor)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                laserammoleft -= 1;
                                GetComponent<PhotonView>().RPC("fireemplauncher", PhotonTargets.All, username, launcherfirepoint.position, launcherfirepoint.rotation, maincar.velocity, maincar.angularVelocity, int.Parse(ChatScript.levels[1]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f), Mathf.RoundToInt(chargeState));
                                chargeState = 0;
                                isCharging = false;
                            }
                        }
                        if (Input.GetButton("Fire1") && guntype == "laser") if (ChatScript.secondaryweapon == "emplauncher" || ChatScript.secondaryweapon == "launcher") if (laserammoleft >= 1 && !Screen.showCursor)
                                {
                                    if (!isCharging) isCharging = true;
                                    chargeState += Time.deltaTime;
                                }

                        if (guntype == "laser" && ChatScript.secondaryweapon == "grappling" && laserammoleft == 1 && !grappling)
                        { grappleitem.active = true; }
                        if (guntype == "rocket" && ChatScript.secondaryweapon == "grappling")
                        { grappleitem.active = false; }
                        if (laserammoleft != 1 && ChatScript.secondaryweapon == "grappling")
                        { grappleitem.active = false; }
                        if (guntype == "laser" && ChatScript.secondaryweapon == "grappling" && grappling)
                        { grappleitem.active = false; }
                        if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                        {
                            if (guntype == "laser" && ChatScript.secondaryweapon == "grappling" && lasercounter <= 0 && laserammoleft >= 1 && !Screen.showCursor)
                            {
                                if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                if (!grappling)
                                {
                                    grappling = true;
                                    PhotonViewID id = PhotonNetwork.AllocateViewID();
                                    GetComponent<PhotonView>().RPC("fireGrappler", PhotonTargets.All, username, launcherfirepoint.position, launcherfirepoint.rotation, maincar.velocity, maincar.angularVelocity, id, int.Parse(ChatScript.levels[1]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                }
                                else
                                {
                                    grappling = false;
                                    stopgrapple = true;
                                    lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.8f;
                                    laserammoleft -= 1;
                                }
                            }
                        }
                        if (ChatScript.secondaryweapon == "laser" && guntype == "laser")
                            if (Input.GetButton("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (!Screen.showCursor && lasercounter <= 0 && laserammoleft >= 1)
                                {
                                    lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.34f;
                                    laserammoleft -= 1;
                                    GetComponent<PhotonView>().RPC("firelaser", PhotonTargets.All, username, transform.position, transform.rotation, int.Parse(ChatScript.levels[1]), Random.Range(-999999999, 999999999), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                }

                        if (ChatScript.secondaryweapon == "flamethrower" && guntype == "laser" && !Screen.showCursor)
                            if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (!HealthBar.isdead && lasercounter <= 0 && laserammoleft >= 1)
                                {
                                    if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                    PhotonViewID id = PhotonNetwork.AllocateViewID();
                                    GetComponent<PhotonView>().RPC("fireflamethrower", PhotonTargets.All, username, id, int.Parse(ChatScript.levels[1]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                }

                        if (ChatScript.secondaryweapon == "flamethrower" && guntype == "laser")
                            if (Input.GetButton("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (laserammoleft > 0 && !Screen.showCursor && isfiringflame)
                                    laserammoleft -= 1f * Time.deltaTime * 80f;

                        if (ChatScript.secondaryweapon == "minigun" && guntype == "laser" && !Screen.showCursor)
                            if (Input.GetButtonDown("Fire1") || System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"]))
                                if (!firingminigun && !HealthBar.isdead)
                                    if (lasercounter <= 0 && laserammoleft >= 1)
                                    {
                                        if (System.Convert.ToBoolean(ConduitInputReciever.ht["tPadState"])) ConduitInputReciever.ht["tPadState"] = false;
                                        GetComponent<PhotonView>().RPC("fireminigun", PhotonTargets.All, username, Random.Range(-999999999, 999999999), int.Parse(ChatScript.levels[1]), SpawningScript.team2, (!ChatScript.hasrapidfire ? 1 : 0.5f));
                                    }

                        // A running minigun is stopped when its slot is empty, when the other slot
                        // is selected, or when CTFFlagSender.gotflag is set. Each stop is an RPC
                        // so every client ends its firing coroutine.
                        if (ChatScript.secondaryweapon == "minigun" && guntype == "laser" && firingminigun && laserammoleft <= 0)
                            GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);
                        if (ChatScript.secondaryweapon == "minigun" && ToggleGuns.curmode == 1 && firingminigun)
                            GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);
                        if (ChatScript.secondaryweapon == "minigun" && CTFFlagSender.gotflag && firingminigun)
                            GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);
                        if (ChatScript.primaryweapon == "minigun" && guntype == "rocket" && firingminigun && rocketammoleft <= 0)
                            GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);
                        if (ChatScript.primaryweapon == "minigun" && ToggleGuns.curmode == 2 && firingminigun)
                            GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);
                        if (ChatScript.primaryweapon == "minigun" && CTFFlagSender.gotflag && firingminigun)
                            GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);

                        // Same rules for the hook, which is ended locally through stopgrapple.
                        if (ChatScript.primaryweapon == "grappling" && ToggleGuns.curmode == 2 && grappling)
                        {
                            grappling = false;
                            stopgrapple = true;
                        }
                        if (ChatScript.primaryweapon == "grappling" && CTFFlagSender.gotflag && grappling)
                        {
                            grappling = false;
                            stopgrapple = true;
                        }
                        if (ChatScript.secondaryweapon == "grappling" && ToggleGuns.curmode == 1 && grappling)
                        {
                            grappling = false;
                            stopgrapple = true;
                        }
                        if (ChatScript.secondaryweapon == "grappling" && CTFFlagSender.gotflag && grappling)
                        {
                            grappling = false;
                            stopgrapple = true;
                        }

                        // Same rules for a laser cannon charge, cancelled on all clients.
                        if (ChatScript.primaryweapon == "lasercannon" && guntype == "rocket" && charginglaser && rocketammoleft <= 0)
                            GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                        if (ChatScript.primaryweapon == "lasercannon" && ToggleGuns.curmode == 2 && charginglaser)
                            GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                        if (ChatScript.primaryweapon == "lasercannon" && CTFFlagSender.gotflag && charginglaser)
                            GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);

                        if (ChatScript.secondaryweapon == "lasercannon" && guntype == "laser" && charginglaser && laserammoleft <= 0)
                            GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                        if (ChatScript.secondaryweapon == "lasercannon" && ToggleGuns.curmode == 1 && charginglaser)
                            GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                        if (ChatScript.secondaryweapon == "lasercannon" && CTFFlagSender.gotflag && charginglaser)
                            GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
                    }
                }
            }
        }
        // Releasing the left mouse button, or dying, stops the minigun and cancels a laser cannon
        // charge even when the firing block above was skipped.
        if (Input.GetMouseButtonUp(0) == t_bool || HealthBar.isdead)
        {
            if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
            {
                if (firingminigun)
                    GetComponent<PhotonView>().RPC("stopfireminigun", PhotonTargets.All);

                if (charginglaser)
                    GetComponent<PhotonView>().RPC("stopfirelasercannon", PhotonTargets.All);
            }
        }
        // Death ends a hook that is still out.
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
            if (HealthBar.isdead && grappling)
            {
                grappling = false;
                stopgrapple = true;
            }
    }

    /// <summary>
    /// Keeps isInvincible set for 5 seconds of frame time; started through forceInvinc.
    /// </summary>
    public virtual IEnumerator tempInvinc()
    {
        isInvincible = true;
        float counter = 5;
        while (counter > 0)
        {
            counter -= Time.deltaTime;
            yield return null;
        }
        isInvincible = false;
    }

    /// <summary>
    /// Runs on every client. It swaps the body mesh of vehicle type vtype for 9 + level / 2.5
    /// seconds (level 10 gives 13 seconds) and, on the owning car, sets isInvincible for the same
    /// time. A vtype outside either mesh array does nothing.
    /// </summary>
    [RPC]
    public virtual IEnumerator goInvincible(int level, int vtype)
    {
        if (vtype < 0 || vtype >= regMeshes.Length || vtype >= invincMeshes.Length)
            yield break;
        if (photonView.isMine && ChatScript.isCar)
            isInvincible = true;
        regMeshes[vtype].enabled = false;
        invincMeshes[vtype].enabled = true;
        yield return new WaitForSeconds(9f + ((float)level / 2.5f));
        regMeshes[vtype].enabled = true;
        invincMeshes[vtype].enabled = false;
            if (photonView.isMine && ChatScript.isCar)
            isInvincible = false;
    }

    /// <summary>
    /// Runs on every client. The hook spawns at launcherfirepoint; pos and rot only place the
    /// sound.
    /// </summary>
    [RPC]
    public virtual void fireGrappler(string user, Vector3 pos, Quaternion rot, Vector3 vel, Vector3 angvel, PhotonViewID id, int level, string team, float dM)
    {
        GameObject clone = (GameObject)Instantiate(grappler, launcherfirepoint.position, launcherfirepoint.rotation);

        // Integer arithmetic: level 30 gives 50000 + 300000 / 20 = 65000. After the force, the
        // hook's velocity and spin are set to the car's values.
        clone.rigidbody.AddRelativeForce(0, 0, 50000 + (10000 * level / 20));
        clone.rigidbody.velocity = vel;
        clone.rigidbody.angularVelocity = angvel;
        clone.GetComponent<PhotonView>().viewID = id;
        // Messages give the hook its owner, the car body, its team and grapplefirepoint; the view
        // id comes from the sender.
        clone.SendMessage("setowner", user);
        clone.SendMessage("sethome", maincar);
        clone.SendMessage("setteam", team);
        clone.SendMessage("setfirepoint", grapplefirepoint);

        GameObject clone2 = (GameObject)Instantiate(launcheraud, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
    }

    /// <summary>
    /// Hides the beam and its light and clears charginglaser. A running startChargingLaser then
    /// destroys its charge sound and stops on its next frame. Only the owner clears the shared
    /// isCharging.
    /// </summary>
    [RPC]
    public virtual void stopfirelasercannon()
    {
        LineRenderer lcannonobj = (LineRenderer)lasercannonobj.GetComponent(typeof(LineRenderer));
        Light lightobj = (Light)lasercannonobj.GetComponent(typeof(Light));
        lcannonobj.enabled = false;
        lightobj.enabled = false;
        charginglaser = false;
        if (photonView.isMine)
            isCharging = false;
    }

    /// <summary>
    /// Runs on every client: it charges, fires and then fades the beam. Damage, ammo and cooldown
    /// are handled only by the owning human car.
    /// </summary>
    [RPC]
    public virtual IEnumerator startChargingLaser(string user, int level, string team, float dM)
    {
        charginglaser = true;
        if (photonView.isMine)
            isCharging = true;

        LineRenderer lcannonobj = (LineRenderer)lasercannonobj.GetComponent(typeof(LineRenderer));
        Light lightobj = (Light)lasercannonobj.GetComponent(typeof(Light));
        lcannonobj.enabled = true;
        lightobj.enabled = true;

        GameObject initaud = (GameObject)Instantiate(laserlargeaud[0], lasercannonobj.transform.position, lasercannonobj.transform.rotation);
        initaud.SendMessage("sticksound", lasercannonobj);

        // i grows by 0.2 * deltaTime / dM per frame up to 0.4, so the charge lasts 2 * dM seconds:
        // 2 seconds normally, 1 with rapid fire.
        for (float i = 0; i < 0.4f; i += 0.2f * Time.deltaTime * (1.0f / dM))
        {
            if (charginglaser)
            {
                lcannonobj.SetWidth(i, i);
                lightobj.intensity = i * 4;

                // Maps i onto 0..5; for example, i = 0.2 gives 2.5.
                chargeState = ((i / 0.4f) * 5);

                Vector3 fwd = lcannonobj.transform.TransformDirection(Vector3.forward);
                RaycastHit hit = new RaycastHit();
                // The beam's end follows the first raycast hit on every frame of the charge.
                if (Physics.Raycast(lcannonobj.transform.position, fwd, out hit, Mathf.Infinity))
                    lcannonobj.SetPosition(1, lcannonobj.transform.InverseTransformPoint(hit.point));

                yield return null;
            }
            else
            {
                Destroy(initaud);
                yield break;
            }
        }
        // Charge complete: the beam jumps to width 2 and the full-charge colours from lc.
        lightobj.intensity = 3;
        lcannonobj.SetWidth(2, 2);
        lcannonobj.SetColors(lc[0], lc[1]);
        lightobj.color = lc[0];
        if (photonView.isMine)
            isCharging = false;

        Destroy(initaud);

        GameObject blastaud = (GameObject)Instantiate(laserlargeaud[1], lasercannonobj.transform.position, lasercannonobj.transform.rotation);
        blastaud.SendMessage("sticksound", lasercannonobj);

        Vector3 boi = lcannonobj.transform.TransformDirection(Vector3.forward);
        RaycastHit ray = new RaycastHit();
        if (Physics.Raycast(lcannonobj.transform.position, boi, out ray, Mathf.Infinity))
        {
            Instantiate(megalaserhit, ray.point, transform.rotation);
            // Only the owning human car routes damage. Other clients message only non-vehicle
            // objects, so vehicle damage comes solely from the owner's path.
            if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
            {
                // Car or MainBoxCol hits on a remote player, or on an object whose AIManager is
                // enabled, go through ReturnName. A bot is messaged directly. A player gets the
                // laserCannonHit RPC with its name, a "user|level|team|dM" string such as
                // "p|12|red|1", and the hit point relative to the target. Any other object gets
                // the same string broadcast to itself and its children.
                if ((ray.transform.gameObject.name == "CarPrefab(Clone)" || ray.transform.gameObject.name == "MainBoxCol") &&
                    (!ray.transform.root.gameObject.GetComponent<PhotonView>().isMine && ChatScript.isCar || ray.transform.gameObject.GetComponent<AIManager>().enabled))
                {
                    ReturnName rname = (ReturnName)ray.transform.gameObject.GetComponent("ReturnName");
                    if (rname.returnAI())
                        ray.transform.gameObject.SendMessage("laserCannonHit", user + "|" + level + "|" + team + "|" + dM, SendMessageOptions.DontRequireReceiver);
                    else
                        GetComponent<PhotonView>().RPC("laserCannonHit", PhotonTargets.All, rname.returnName(), user + "|" + level + "|" + team + "|" + dM, ray.transform.InverseTransformPoint(ray.point));
                }
                else
                    ray.transform.gameObject.BroadcastMessage("laserCannonHit", user + "|" + level + "|" + team + "|" + dM, SendMessageOptions.DontRequireReceiver);
            }
            else if (ray.transform.gameObject.name != "CarPrefab(Clone)" && ray.transform.gameObject.name != "MainBoxCol")
                ray.transform.gameObject.SendMessage("laserCannonHit", user + "|" + level + "|" + team + "|" + dM, SendMessageOptions.DontRequireReceiver);
        }
        // Ammo and cooldown are spent only after the blast, by the owner: 0.685 seconds, or 0.3425
        // with rapid fire, on whichever slot holds the cannon.
        charginglaser = false;
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {
            if (ChatScript.primaryweapon == "lasercannon")
            {
                rocketcounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.685f;
                rocketammoleft -= 1;
            }
            if (ChatScript.secondaryweapon == "lasercannon")
            {
                lasercounter = (!ChatScript.hasrapidfire ? 1 : 0.5f) * 0.685f;
                laserammoleft -= 1;
            }
        }
        StartCoroutine(decreaseBlastAud(blastaud));
        // The fade runs width from 2 down to 0 at 5 per second, about 0.4 seconds, before lcorig
        // colours are restored and the beam is hidden.
        for (float i = 2; i > 0; i -= 5 * Time.deltaTime)
        {
            lcannonobj.SetWidth(i, i);
            lightobj.intensity = i * 4;
            yield return null;
        }
        lcannonobj.SetColors(lcorig[0], lcorig[1]);
        lightobj.color = lcorig[0];
        lcannonobj.enabled = false;
        lightobj.enabled = false;
    }

    /// <summary>
    /// Destroys the blast sound 1.8 seconds after the shot unless it is already gone.
    /// </summary>
    public virtual IEnumerator decreaseBlastAud(GameObject g)
    {
        yield return new WaitForSeconds(1.8f);

        if (g) Destroy(g);
    }

    /// <summary>
    /// Runs on every client. Each client checks whether hitname is its own player or, on the master
    /// client, one of three bot names. It forwards the packed string to that object and shows the
    /// hit effect at relpos mapped back to world space. A name that matches none does nothing.
    /// </summary>
    [RPC]
    public virtual void laserCannonHit(string hitname, string username, Vector3 relpos)
    {
        if (hitname == AuthGameObject.username)
        {
            SpawningScript.playertrans.SendMessage("laserCannonHit", username);
            Instantiate(megalaserhit, SpawningScript.playertrans.TransformPoint(relpos), transform.rotation);
        }
        if (hitname == MasterServerScript.ainame && PhotonNetwork.isMasterClient)
        {
            SpawningScript.aiplayerobjs[0].SendMessage("laserCannonHit", username);
            Instantiate(megalaserhit, SpawningScript.aiplayerobjs[0].TransformPoint(relpos), transform.rotation);
        }
        if (hitname == MasterServerScript.ainame2 && PhotonNetwork.isMasterClient)
        {
            SpawningScript.aiplayerobjs[1].SendMessage("laserCannonHit", username);
            Instantiate(megalaserhit, SpawningScript.aiplayerobjs[1].TransformPoint(relpos), transform.rotation);
        }
        if (hitname == MasterServerScript.ainame3 && PhotonNetwork.isMasterClient)
        {
            SpawningScript.aiplayerobjs[2].SendMessage("laserCannonHit", username);
            Instantiate(megalaserhit, SpawningScript.aiplayerobjs[2].TransformPoint(relpos), transform.rotation);
        }
    }

    /// <summary>
    /// Shows the shield on every client. Only the owning human sends setLevel through the shield's
    /// own view, so the level reaches all clients once.
    /// </summary>
    [RPC]
    public virtual void enableShield(string user, int l)
    {
        shieldobject.active = true;
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
            shieldobject.GetComponent<PhotonView>().RPC("setLevel", PhotonTargets.All, l);
    }

    /// <summary>
    /// Runs on every client with the sender's pose and view id.
    /// </summary>
    [RPC]
    public virtual void firemissile(string user, Vector3 pos, Quaternion rot, int level, PhotonViewID id, string team, float dM)
    {
        bool t_bool = true;
        GameObject clone = null;

        // At quality level 0 the simplified prefabs are used. Index 0 is chosen when this client's
        // SpawningScript.team2 is "red", otherwise 1.
        if (QualitySettings.GetQualityLevel() == 0)
            if (SpawningScript.team2 == "red") clone = (GameObject)Instantiate(missileprefabsimp[0], pos, rot);
            else clone = (GameObject)Instantiate(missileprefabsimp[1], pos, rot);
        else
            if (SpawningScript.team2 == "red") clone = (GameObject)Instantiate(missileprefab[0], pos, rot);
        else clone = (GameObject)Instantiate(missileprefab[1], pos, rot);

        // Only the owning human car picks a target, with a forward ray on missilelayermask. An
        // uncloaked car, box or bot is tracked as a transform; a cloaked one, or any other
        // surface, becomes a fixed target point.
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
        {
            Vector3 fwd = transform.TransformDirection(Vector3.forward);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(transform.position, fwd, out hit, Mathf.Infinity, missilelayermask))
            {
                if (hit.transform.gameObject.name == "MainBoxCol" ||
                    hit.transform.gameObject.name == "CarPrefab(Clone)" ||
                    hit.transform.gameObject.name == "BotBlue(Clone)" ||
                    hit.transform.gameObject.name == "BotRed(Clone)" ||
                    hit.transform.gameObject.name == "BotBlueAttack(Clone)" ||
                    hit.transform.gameObject.name == "BotRedAttack(Clone)")
                {
                    if (hit.transform.gameObject.name == "MainBoxCol")
                    {
                        CloakPickup cScript = (CloakPickup)hit.transform.gameObject.GetComponent("CloakPickup");
                        if (!cScript.returnCloakState())
                            clone.SendMessage("setTarget", hit.transform);
                        else
                            clone.SendMessage("setTargetPoint", hit.point);
                    }
                    else if (hit.transform.gameObject.name == "CarPrefab(Clone)")
                    {

                        // Check for cloaked car.

                        PlayerCar_Script cScript = (PlayerCar_Script)hit.transform.gameObject.GetComponent("PlayerCar_Script");
                        if (!cScript.returnCloakState())
                            clone.SendMessage("setTarget", hit.transform);
                        else
                            clone.SendMessage("setTargetPoint", hit.point);
                    }
                    else clone.SendMessage("setTarget", hit.transform);
                }
                else clone.SendMessage("setTargetPoint", hit.point);
            }
        }
        clone.SendMessage("setowner", user);
        clone.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);
        GameObject clone2 = (GameObject)Instantiate(rocketaud, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
        // The projectile ignores the firing car's own colliders: col1 and col2 only while col1's
        // object is active, wheels only while active, and col3, the main body and the gun collider
        // in all cases.
        if ((col1.gameObject.active == t_bool) ? true : false)
        {
            Physics.IgnoreCollision(clone.collider, col1.collider);
            Physics.IgnoreCollision(clone.collider, col2.collider);
        }
        foreach (Collider uaa in wheelcols)
            if (uaa.gameObject.active) Physics.IgnoreCollision(clone.collider, uaa.collider);
        Physics.IgnoreCollision(clone.collider, col3.collider);
        Physics.IgnoreCollision(clone.collider, maincarcol);
        Physics.IgnoreCollision(clone.collider, guncol);
        // The missile takes the sender's view id, so it is the same networked object on every
        // client.
        clone.GetComponent<PhotonView>().viewID = id;
        clone.GetComponent<MissileTrack>().dM = dM;
    }

    /// <summary>
    /// Spawns a grenade with the sender's owner, level and team. GrenadeExploder gets the
    /// projectile id, dM and the rounded charge, the grenade is registered with projMan under that
    /// id, and it inherits the car's velocity and spin.
    /// </summary>
    [RPC]
    public virtual void firelauncher(string user, Vector3 pos, Quaternion rot, Vector3 v, Vector3 av, int level, int id, string team, float dM, int chargeAmount)
    {
        bool t_bool = true;
        GameObject clone = null;
        clone = (GameObject)Instantiate(grenadeprefab, pos, rot);
        clone.SendMessage("setowner", user);
        clone.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);
        GameObject clone2 = (GameObject)Instantiate(launcheraud, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
        if ((col1.gameObject.active == t_bool) ? true : false)
        {
            Physics.IgnoreCollision(clone.collider, col1.collider);
            Physics.IgnoreCollision(clone.collider, col2.collider);
        }
        foreach (Collider uaa in wheelcols)
            if (uaa.gameObject.active) Physics.IgnoreCollision(clone.collider, uaa.collider);
        Physics.IgnoreCollision(clone.collider, col3.collider);
        Physics.IgnoreCollision(clone.collider, maincarcol);
        Physics.IgnoreCollision(clone.collider, guncol);

        clone.GetComponent<GrenadeExploder>().pid = id;
        clone.GetComponent<GrenadeExploder>().dM = dM;
        clone.GetComponent<GrenadeExploder>().chargeAmount = chargeAmount;

        projMan.AllocateNewId(clone, id);
        clone.rigidbody.velocity = v;
        clone.rigidbody.angularVelocity = av;
    }

    /// <summary>
    /// Same steps as firelauncher but with empgrenadeprefab. Both prefabs carry GrenadeExploder and
    /// receive the same fields.
    /// </summary>
    [RPC]
    public virtual void fireemplauncher(string user, Vector3 pos, Quaternion rot, Vector3 v, Vector3 av, int level, int id, string team, float dM, int chargeAmount)
    {
        bool t_bool = true;
        Debug.Log("Charge amount: " + chargeAmount);
        GameObject clone = null;
        clone = (GameObject)Instantiate(empgrenadeprefab, pos, rot);
        clone.SendMessage("setowner", user);
        clone.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);
        GameObject clone2 = (GameObject)Instantiate(launcheraud, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
        if ((col1.gameObject.active == t_bool) ? true : false)
        {
            Physics.IgnoreCollision(clone.collider, col1.collider);
            Physics.IgnoreCollision(clone.collider, col2.collider);
        }
        foreach (Collider uaa in wheelcols)
            if (uaa.gameObject.active) Physics.IgnoreCollision(clone.collider, uaa.collider);
        Physics.IgnoreCollision(clone.collider, col3.collider);
        Physics.IgnoreCollision(clone.collider, maincarcol);
        Physics.IgnoreCollision(clone.collider, guncol);

        clone.GetComponent<GrenadeExploder>().pid = id;
        clone.GetComponent<GrenadeExploder>().dM = dM;
        clone.GetComponent<GrenadeExploder>().chargeAmount = chargeAmount;

        projMan.AllocateNewId(clone, id);

        clone.rigidbody.velocity = v;
        clone.rigidbody.angularVelocity = av;
    }

    /// <summary>
    /// Rejects an index outside mines, which also covers a negative value from the inventory field.
    /// </summary>
    [RPC]
    public virtual void dropMine(string u, int l, Vector3 p, Quaternion r, int i, string team, PhotonViewID id)
    {
        bool t_bool = true;
        if (i < 0 || i >= mines.Length)
            return;
        GameObject clone = (GameObject)Instantiate(mines[i], p, r);
        // Iterates the direct children of the spawned mine only. Each child gets the same view id,
        // owner, level, team and collision exclusions.
        foreach (Transform t in clone.transform)
        {
            t.GetComponent<PhotonView>().viewID = id;
            t.gameObject.SendMessage("setowner", u);
            t.gameObject.SendMessage("setlevel", l);
            t.gameObject.SendMessage("setteam", team);
            if ((col1.gameObject.active == t_bool) ? true : false)
            {
                Physics.IgnoreCollision(t.collider, col1.collider);
                Physics.IgnoreCollision(t.collider, col2.collider);
            }
            foreach (Collider uaa in wheelcols)
                if (uaa.gameObject.active) Physics.IgnoreCollision(t.collider, uaa.collider);
            Physics.IgnoreCollision(t.collider, col3.collider);
            Physics.IgnoreCollision(t.collider, maincarcol);
            Physics.IgnoreCollision(t.collider, guncol);
        }
    }

    /// <summary>
    /// Spawns a flame under flameparent so it moves with the gun, and marks it as a live instance
    /// with setIsPrefab(false). Only the owning human sets isfiringflame, which allows the ammo
    /// drain in Update.
    /// </summary>
    [RPC]
    public virtual void fireflamethrower(string user, PhotonViewID id, int level, string team, float dM)
    {
        if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
            isfiringflame = true;
        GameObject clone = (GameObject)Instantiate(FlamePrefab, flameparent.position, flameparent.rotation);
        clone.transform.parent = flameparent;
        clone.GetComponent<FlameScript>().setIsPrefab(false);
        clone.GetComponent<FlameScript>().setUsername(user);
        clone.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);
        clone.GetComponent<PhotonView>().viewID = id;
        ((FlameScript)clone.gameObject.GetComponent(typeof(FlameScript))).dM = dM;
    }

    /// <summary>
    /// Spins the barrel down at 570 degrees per second squared, so from the full 750 it takes about
    /// 1.3 seconds. A new fireminigun call sets firingminigun and ends the loop early; either way
    /// rotspeed ends at zero.
    /// </summary>
    [RPC]
    public virtual IEnumerator stopfireminigun()
    {
        firingminigun = false;
        while (rotspeed > 0 && !firingminigun)
        {
            minigunrotator.Rotate(-Vector3.forward * rotspeed * Time.deltaTime);
            rotspeed -= 570 * Time.deltaTime;
            yield return null;
        }
        rotspeed = 0;
    }

    /// <summary>
    /// Runs on every client until firingminigun is cleared, or until another call replaces theid.
    /// Each round spawns a bullet, a casing and a flash, and plays the shot sound.
    /// </summary>
    [RPC]
    public virtual IEnumerator fireminigun(string user, int id, int level, string team, float dM)
    {
        theid = id;
        firingminigun = true;
        StartCoroutine(startrotating(id));
        int idcount = id;
        while (firingminigun && theid == id)
        {
            // The else belongs to the inner if: when the primary weapon is not the minigun, the
            // minigun is the secondary, so laserammoleft pays.
            if (photonView.isMine && ChatScript.isCar && !aimanager.isAI)
                if (ChatScript.primaryweapon == "minigun") rocketammoleft -= 1;
                else
                    laserammoleft -= 1;

            GameObject clone = (GameObject)Instantiate(bullet, minigunfirepoint.position, minigunfirepoint.rotation);
            GameObject casing = (GameObject)Instantiate(bulletcasing, casingspawn.position, casingspawn.rotation);
            GameObject flash = (GameObject)Instantiate(minigunflash, minigunfirepoint.position, minigunfirepoint.rotation);
            flash.transform.parent = minigunfirepoint;

            casing.rigidbody.AddRelativeForce(Vector3.right * Random.Range(200f, 300f));
            minigunfirepoint.audio.PlayOneShot(minigunfirepoint.audio.clip);

            clone.gameObject.SendMessage("setOwner", user);
            clone.gameObject.SendMessage("setlevel", level);
            clone.gameObject.SendMessage("setteam", team);

            // Bullet ids run id, id + 1 and so on, so each client registers the same id for the
            // same round.
            projMan.AllocateNewId(clone, idcount);
            clone.gameObject.SendMessage("setID", idcount);
            LowPolyBulletExplode comp = (LowPolyBulletExplode)clone.gameObject.GetComponent(typeof(LowPolyBulletExplode));
            comp.projMan = projMan;
            comp.dM = dM;
            comp.realFiredFromObject = this.gameObject;
            idcount++;
            // The gap between rounds is (1 - rotspeed / 750) / 10 + 0.065 * dM. That is 0.165
            // seconds from rest with dM 1, 0.065 at full spin, and 0.0325 at full spin with rapid
            // fire.
            float frate = ((1 - (rotspeed / 750.0f)) / 10) + (0.065f * dM);
            while (frate > 0)
            {
                frate -= Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Spins up at 500 degrees per second squared to a cap of 750, about 1.5 seconds, for as long
    /// as this id's firing lasts.
    /// </summary>
    public virtual IEnumerator startrotating(int id)
    {
        rotspeed = 0;
        while (firingminigun && theid == id)
        {
            if (rotspeed < 750.0f) rotspeed += 500 * Time.deltaTime;
            else rotspeed = 750.0f;

            minigunrotator.Rotate(-Vector3.forward * rotspeed * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Runs on every client with the sender's pose. It picks the simplified rocket at quality level
    /// 0, gives RocketBlowup the id and dM, and registers the id with projMan.
    /// </summary>
    [RPC]
    public virtual void firerocket(string user, Vector3 pos, Quaternion rot, Vector3 v, int level, int id, string team, float dM)
    {
        bool t_bool = true;
        Rigidbody clone = null;
        if (QualitySettings.GetQualityLevel() == 0)
            clone = (Rigidbody)Instantiate(rocketsimp, pos, rot);
        else
            clone = (Rigidbody)Instantiate(rocket, pos, rot);

        clone.gameObject.SendMessage("setowner", user);
        clone.gameObject.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);
        clone.GetComponent<RocketBlowup>().pid = id;
        clone.GetComponent<RocketBlowup>().dM = dM;
        projMan.AllocateNewId(clone.gameObject, id);
        GameObject clone2 = (GameObject)Instantiate(rocketaud, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
        if ((col1.gameObject.active == t_bool) ? true : false)
        {
            Physics.IgnoreCollision(clone.collider, col1.collider);
            Physics.IgnoreCollision(clone.collider, col2.collider);
        }
        Physics.IgnoreCollision(clone.collider, col3.collider);
        Physics.IgnoreCollision(clone.collider, maincarcol);
        Physics.IgnoreCollision(clone.collider, guncol);
        foreach (Collider uaa in wheelcols)
            if (uaa.gameObject.active) Physics.IgnoreCollision(clone.collider, uaa.collider);
    }

    /// <summary>
    /// Fires ten pellets from pos. Each one perturbs the x and y of rot's Euler angles, taken
    /// through this transform, by up to 5 degrees, drawn from Random on each client.
    /// </summary>
    [RPC]
    public virtual void fireShotgun(string user, Vector3 pos, Quaternion rot, int level, string team, int id, float dM)
    {
        for (int i = 0; i < 10; i++)
        {
            var perturbAngles = transform.InverseTransformDirection(rot.eulerAngles);
            var newAngles = transform.TransformDirection(new Vector3(perturbAngles.x + Random.Range(-5f, 5f), perturbAngles.y + Random.Range(-5f, 5f), perturbAngles.z));

            GameObject clone = (GameObject)Instantiate(shotgunbullet, pos, Quaternion.Euler(newAngles));

            clone.gameObject.SendMessage("setOwner", user);
            clone.gameObject.SendMessage("setlevel", level);
            clone.gameObject.SendMessage("setteam", team);

            // Pellet ids are id to id + 9, matching the range the sender reserves with one random
            // int.
            projMan.AllocateNewId(clone, id + i);
            clone.gameObject.SendMessage("setID", id + i);
            LowPolyBulletExplode comp = (LowPolyBulletExplode)clone.gameObject.GetComponent(typeof(LowPolyBulletExplode));
            comp.projMan = projMan;
            comp.dM = dM;
            comp.realFiredFromObject = this.gameObject;
        }

        // A single casing, flash and sound are created per shot, not per pellet.
        GameObject casing = (GameObject)Instantiate(bulletcasing, casingspawn.position, casingspawn.rotation);
        GameObject flash = (GameObject)Instantiate(shotgunflash, minigunfirepoint.position, minigunfirepoint.rotation);
        flash.transform.parent = shotgunfirepoint;

        casing.rigidbody.AddRelativeForce(Vector3.right * Random.Range(200f, 300f));
        GameObject clone2 = (GameObject)Instantiate(shotgunAudio, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
    }

    /// <summary>
    /// Spawns one rail bullet with the sender's id and plays the railgun sound.
    /// LowPolyBulletExplode gets projMan, dM and this object as the shooter.
    /// </summary>
    [RPC]
    public virtual void fireRailgun(string user, Vector3 pos, Quaternion rot, int level, string team, int id, float dM)
    {
        GameObject clone = (GameObject)Instantiate(railbullet, pos, rot);

        clone.gameObject.SendMessage("setOwner", user);
        clone.gameObject.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);

        projMan.AllocateNewId(clone, id);
        clone.gameObject.SendMessage("setID", id);
        LowPolyBulletExplode comp = (LowPolyBulletExplode)clone.gameObject.GetComponent(typeof(LowPolyBulletExplode));
        comp.projMan = projMan;
        comp.dM = dM;
        comp.realFiredFromObject = this.gameObject;
        railgunfirepoint.audio.PlayOneShot(railgunfirepoint.audio.clip);
    }

    /// <summary>
    /// Spawns a laser bolt, gives LaserSplat the id and dM, and registers it with projMan. Both
    /// human lasers and bot lasers use this.
    /// </summary>
    [RPC]
    public virtual void firelaser(string user, Vector3 pos, Quaternion rot, int level, int id, string team, float dM)
    {
        GameObject clone = (GameObject)Instantiate(laser, pos, rot);
        clone.gameObject.SendMessage("setowner", user);
        clone.gameObject.SendMessage("setlevel", level);
        clone.gameObject.SendMessage("setteam", team);
        ((LaserSplat)clone.GetComponent(typeof(LaserSplat))).pid = id;
        ((LaserSplat)clone.GetComponent(typeof(LaserSplat))).dM = dM;
        projMan.AllocateNewId(clone.gameObject, id);
        GameObject clone2 = (GameObject)Instantiate(laseraud, pos, rot);
        clone2.SendMessage("sticksound", gameObject);
    }
}
