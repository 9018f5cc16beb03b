/*
 * Draws the top-right weapon panel and two centre banners, and times the reload display for both
 * weapon slots. Update copies FireGun's static ammo, gun type and reload flags into fields each
 * frame, counts the reload timers down and reacts to the item key and the kill streak. OnGUI draws
 * from those fields. While a slot reloads, OnGUI turns that slot's timer into six ticks and then
 * raises its static done-reloading flag. Rocket-prefixed state follows ChatScript.primaryweapon
 * and laser-prefixed state follows secondaryweapon. The banner fades are coroutines that share the
 * fadingin flag, and the item banner will not start while any fade holds it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AmmoDisplay : MonoBehaviour
{
    public GUIStyle mainskin;

    public GUIStyle textskin;

    public GUIStyle textskinsmall;

    public Texture rocketicon;

    public Texture lasericon;

    public Texture flameicon;

    public Texture bulleticon;

    public Texture selecticon;

    /// <summary>
    /// Copied from FireGun.guntype each frame; "rocket" puts the selection frame over the primary
    /// slot, and any other value puts it over the secondary slot.
    /// </summary>
    private string guntype;

    private int rocket1;

    private int rocket2;

    private int rocket3;

    private int rocket4;

    private int laser1;

    private int laser2;

    private int laser3;

    private int laser4;

    public FireGun script;

    /// <summary>
    /// FireGun's ammo values, truncated to int each frame; OnGUI prints them over each slot.
    /// </summary>
    private int rocketammoleft;

    private int laserammoleft;

    /// <summary>
    /// Local copy of FireGun.rocketreload; when not in a car OnGUI may clear it for the rest of a
    /// pass, and Update restores it from FireGun on the next frame.
    /// </summary>
    private bool rocketreload;

    private bool laserreload;

    /// <summary>
    /// Seconds left until the next reload tick of the primary slot; only Update lowers it and only
    /// OnGUI sets it back to the weapon's interval.
    /// </summary>
    private float rocketcounter;

    private float lasercounter;

    /// <summary>
    /// Reload ticks counted so far for the primary slot; reaching 6 ends the reload and sets it
    /// back to 0.
    /// </summary>
    private int rocketammocount;

    private int laserammocount;

    private string displaytext;

    /// <summary>
    /// Raised by OnGUI once the primary reload's six ticks are counted, or at once when not in a
    /// car, and lowered once FireGun no longer reports a reload; being static, it is shared by
    /// every instance.
    /// </summary>
    [NonSerialized]
    public static bool rocketdonereloading;

    [NonSerialized]
    public static bool laserdonereloading;

    /// <summary>
    /// Static count checked by the item key handler: the out-of-item banner only shows once it is 0
    /// or less. Awake sets it back to 10.
    /// </summary>
    [NonSerialized]
    public static int minecount = 10;

    /// <summary>
    /// Set by any running banner fade-in and cleared when the item fade ends or botalphafadeout
    /// finishes; it blocks the item banner from restarting.
    /// </summary>
    private bool fadingin;

    public AuthGameObject authobj;

    public ChatScript cscript;

    public PlayerCar_Script playercar;

    public CalculateHealth chealth;

    public EndofRound endofround;

    public AudioController acon;

    public PauseObject pobj;

    public ConduitInputReciever cInput;

    public GUIStyle minestyle;

    /// <summary>
    /// Opacity of the out-of-item banner, 0 hidden to 1 fully shown.
    /// </summary>
    private float minealpha;

    public GUIStyle botstyle;

    /// <summary>
    /// Opacity of the kill-streak banner; pressing B only works once it has reached exactly 1.
    /// </summary>
    private float botalpha;

    /// <summary>
    /// True while the kill-streak banner can be triggered. It is cleared when the streak reaches 6
    /// and set again once the streak drops below 6, so the achievement and the fade-in happen once
    /// per streak.
    /// </summary>
    private bool botonce = true;

    public GUIStyle pickupWep;

    /// <summary>
    /// Current x of the selection frame inside the panel; eased toward 15 (primary) or 75
    /// (secondary) on every GUI pass.
    /// </summary>
    public float xval = 15f;

    public AmmoDisplay()
    {
        guntype = "rocket";
        rocket1 = 7;
        rocket2 = 40;
        rocket3 = 246;
        rocket4 = 30;
        laser1 = 7;
        laser2 = 65;
        laser3 = 246;
        laser4 = 30;
        rocketammoleft = 6;
        laserammoleft = 15;
        // The first tick interval is 0.3 s, or 0.15 s with rapid fire, using
        // ChatScript.hasrapidfire as it stands when the component is constructed.
        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.3f;
        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.1f;
        displaytext = string.Empty;
    }

    /// <summary>
    /// Static fields outlive this object, so each new instance clears both done flags and refills
    /// the item count when it wakes.
    /// </summary>
    public virtual void Awake()
    {
        rocketdonereloading = false;
        laserdonereloading = false;
        minecount = 10;
    }

    /// <summary>
    /// Fades the item banner in at 4 alpha per second, which takes about a quarter second. It holds
    /// the banner for half a second, then fades it out the same way. fadingin stays set the whole
    /// time, so the key handler can't restart the fade midway.
    /// </summary>
    public virtual System.Collections.IEnumerator minealphafadein()
    {
        fadingin = true;
        while (minealpha < 1f) {
            minealpha += 4f * Time.deltaTime;
            yield return (object)null;
        }
        minealpha = 1f;
        yield return new WaitForSeconds(0.5f);
        while (minealpha > 0f) {
            minealpha -= 4f * Time.deltaTime;
            yield return (object)null;
        }
        minealpha = 0;
        fadingin = false;
    }

    /// <summary>
    /// Raises the kill-streak banner to full and leaves it there; fadingin stays set until
    /// botalphafadeout finishes, so the item banner can't appear meanwhile.
    /// </summary>
    public virtual System.Collections.IEnumerator botalphafadein()
    {
        fadingin = true;
        while (botalpha < 1f) {
            botalpha += 4f * Time.deltaTime;
            yield return (object)null;
        }
        botalpha = 1f;
    }

    /// <summary>
    /// Lowers the banner at the same rate, then clears the shared fadingin flag, whichever
    /// coroutine set it.
    /// </summary>
    public virtual System.Collections.IEnumerator botalphafadeout()
    {
        while (botalpha > 0f) {
            botalpha -= 4f * Time.deltaTime;
            yield return (object)null;
        }
        botalpha = 0;
        fadingin = false;
    }

    /// <summary>
    /// Unity runs Update before OnGUI in a frame, so mirroring FireGun here first lets the timer
    /// checks below and the drawing later see current values.
    /// </summary>
    public virtual void Update()
    {
        bool temp = true;
        rocketammoleft = (int)FireGun.rocketammoleft;
        laserammoleft = (int)FireGun.laserammoleft;
        guntype = FireGun.guntype;
        rocketreload = FireGun.rocketreload;
        laserreload = FireGun.laserreload;
        // Reload timers only run while a reload is in progress, is not yet finished, and the timer
        // is above zero; OnGUI turns each drop to zero into a tick.
        if ((laserreload == temp) && (laserdonereloading != temp) && (lasercounter > 0f)) {
            lasercounter -= 1 * Time.deltaTime;
        }
        if ((rocketreload == temp) && (rocketdonereloading != temp) && (rocketcounter > 0f)) {
            rocketcounter -= 1 * Time.deltaTime;
        }
        // The item action fires on M, on the key named by PauseObject.alt_item, or on a true uIt
        // entry in the conduit input table; Enum.Parse throws if alt_item is not a KeyCode name.
        if (Input.GetKeyDown("m") || ((PauseObject.alt_item != string.Empty) && Input.GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), PauseObject.alt_item))) || (RuntimeServices.ToBool(ConduitInputReciever.ht["uIt"])))
        {
            // The banner shows only when control is enabled, the fifth #-separated field of
            // inventory entry 2 is not "false", minecount is 0 or less and no fade holds fadingin.
            if (PlayerCar_Script.controlenabled && AuthGameObject.inventory[2].Split('#')[4] != "false" && minecount <= 0 && !fadingin) {
                StartCoroutine(minealphafadein());
            }
        }
        // The drone attack needs the streak banner fully shown and botonce already cleared. The
        // fade-out then drops botalpha to 0, so B does nothing more until the streak falls below 6
        // and climbs back to 6.
        if (Input.GetKeyDown("b") && PlayerCar_Script.controlenabled && CalculateHealth.killstreak >= 6 && !botonce && botalpha >= 1f) {
            // Asks the spawn point for 3 networked bots, then announces it in chat under the local
            // username.
            GameObject.Find("/Spawn Point").SendMessage("SpawnNetworkedBots", 3);
            GameObject.Find("/GUI/Chat").SendMessage("OutsideSystem", AuthGameObject.username + " got a 6 kill streak and released a bot attack!");
            StartCoroutine(botalphafadeout());
        }
        // While the end-of-round screen has any opacity and a fade holds fadingin, the kill-streak
        // banner is faded out and the flag released.
        if (EndofRound.alphastat > 0 && fadingin) {
            StartCoroutine(botalphafadeout());
        }
        // On the first frame the streak reaches 6, this sends the achievement once and brings up
        // the banner.
        if (CalculateHealth.killstreak >= 6 && botonce) {
            botonce = false;
            GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Six in a Row");
            StartCoroutine(botalphafadein());
        }
        // Re-arms the one-shot above for the next streak.
        if (CalculateHealth.killstreak < 6) {
            botonce = true;
        }
    }

    /// <summary>
    /// Runs on every GUI event and draws from the fields Update refreshed. It also does the reload
    /// tick counting, so the done flags change here and not in Update.
    /// </summary>
    public virtual void OnGUI()
    {
        bool dum = true;
        if (!AudioController.hideGUI) {
            // Lower depth draws on top, so this draws above GUI scripts whose depth is greater.
            GUI.depth = -1;
            // Both banners share one 260×70 box centred horizontally, 80 px from the top. Each is
            // drawn with GUI alpha set to its own fade value, so at 0 it is drawn but invisible.
            float temp = minealpha;
            Color temp2 = GUI.color;
            temp2.a = temp;
            Color col = (GUI.color = temp2);
            GUI.Box(new Rect((float)(Screen.width / 2 - 130), (float)80, (float)260, (float)70), "Out of Item", minestyle);
            float temp3 = botalpha;
            Color temp4 = GUI.color;
            temp4.a = temp3;
            Color tmp = (GUI.color = temp4);
            GUI.Box(new Rect((float)(Screen.width / 2 - 130), (float)80, (float)260, (float)70), "6 kill streak!\nPress [b] for a drone attack", botstyle);
            // Sets alpha back to 1 so the panel is not faded along with the banners.
            float temp5 = 1f;
            Color temp6 = GUI.color;
            temp6.a = temp5;
            Color tmp2 = (GUI.color = temp6);
            // A 150×75 panel 10 px from the top and right edges; on a 1280-wide screen it starts
            // at x 1120. Positions inside the group are relative to its corner.
            GUI.BeginGroup(new Rect((float)(Screen.width - 10 - 150), (float)10, (float)150, (float)75));
            GUI.Box(new Rect((float)0, (float)0, (float)150, (float)75), string.Empty, mainskin);
            // Once FireGun stops reporting a reload, the done flag drops so the next reload counts
            // its ticks from zero.
            if ((rocketdonereloading == dum) && !rocketreload) {
                rocketdonereloading = false;
            }
            if ((laserdonereloading == dum) && !laserreload) {
                laserdonereloading = false;
            }
            // In a car each slot shows the icon for its weapon name, and a name matching none of
            // the lists draws no icon. On foot only the bullet icon is shown in the primary slot.
            if (ChatScript.isCar) {
                if ((ChatScript.primaryweapon == "rocket") || (ChatScript.primaryweapon == "launcher") || (ChatScript.primaryweapon == "missile") || (ChatScript.primaryweapon == "emplauncher") || (ChatScript.primaryweapon == "grappling")) {
                    GUI.DrawTexture(new Rect((float)22, (float)15, (float)32, (float)16), rocketicon);
                }
                if ((ChatScript.primaryweapon == "flamethrower")) {
                    GUI.DrawTexture(new Rect((float)27, (float)15, (float)24, (float)16), flameicon);
                }
                if ((ChatScript.primaryweapon == "minigun") || (ChatScript.primaryweapon == "railgun") || (ChatScript.primaryweapon == "shotgun")) {
                    GUI.DrawTexture(new Rect((float)19, (float)19, (float)32, (float)8), bulleticon);
                }
                if ((ChatScript.primaryweapon == "laser") || (ChatScript.primaryweapon == "lasercannon")) {
                    GUI.DrawTexture(new Rect((float)20, (float)11, (float)37, (float)24), lasericon);
                }
            } else {
                GUI.DrawTexture(new Rect((float)19, (float)19, (float)32, (float)8), bulleticon);
            }
            if (ChatScript.isCar) {
                if ((ChatScript.secondaryweapon == "rocket") || (ChatScript.secondaryweapon == "launcher") || (ChatScript.secondaryweapon == "missile") || (ChatScript.secondaryweapon == "emplauncher") || (ChatScript.secondaryweapon == "grappling")) {
                    GUI.DrawTexture(new Rect((float)80, (float)15, (float)32, (float)16), rocketicon);
                }
                if ((ChatScript.secondaryweapon == "flamethrower")) {
                    GUI.DrawTexture(new Rect((float)83, (float)15, (float)24, (float)16), flameicon);
                }
                if ((ChatScript.secondaryweapon == "minigun") || (ChatScript.secondaryweapon == "railgun") || (ChatScript.secondaryweapon == "shotgun")) {
                    GUI.DrawTexture(new Rect((float)78, (float)19, (float)32, (float)8), bulleticon);
                }
                if ((ChatScript.secondaryweapon == "laser") || (ChatScript.secondaryweapon == "lasercannon")) {
                    GUI.DrawTexture(new Rect((float)77, (float)11, (float)37, (float)24), lasericon);
                }
                // Lerp with t = 3 × deltaTime closes a share of the gap each pass, about 5% at a
                // 0.016 s step, so the frame glides between slots instead of jumping.
                if (guntype == "rocket") {
                    xval = Mathf.Lerp(xval, (float)15, Time.deltaTime * 3);
                } else {
                    xval = Mathf.Lerp(xval, (float)75, Time.deltaTime * 3);
                }
                GUI.DrawTexture(new Rect(xval, (float)11, (float)60, (float)24), selecticon);
                // While a weapon pickup is pending, the rounded wait time covers slot 1 (state 1)
                // or slot 2 (state 2). The white copy is drawn 1 px lower-right first and the
                // black one on top, which gives the number a light edge.
                if (ChatScript.dropWepState == 1) {
                    GUI.color = Color.white;
                    GUI.Label(new Rect((float)53, (float)14, (float)20, (float)20), Mathf.Round(ChatScript.waitTime).ToString(), pickupWep);
                    GUI.color = Color.black;
                    GUI.Label(new Rect((float)52, (float)13, (float)20, (float)20), Mathf.Round(ChatScript.waitTime).ToString(), pickupWep);
                }
                if (ChatScript.dropWepState == 2) {
                    GUI.color = Color.white;
                    GUI.Label(new Rect((float)110, (float)14, (float)20, (float)20), Mathf.Round(ChatScript.waitTime).ToString(), pickupWep);
                    GUI.color = Color.black;
                    GUI.Label(new Rect((float)109, (float)13, (float)20, (float)20), Mathf.Round(ChatScript.waitTime).ToString(), pickupWep);
                }
            }
            GUI.color = Color.white;
            if (!rocketreload && ChatScript.isCar) {
                // Three-digit counts switch to the smaller style so they fit the 20 px label.
                if (rocketammoleft > 99) {
                    GUI.Label(new Rect((float)52, (float)13, (float)20, (float)20), rocketammoleft + string.Empty, textskinsmall);
                } else {
                    GUI.Label(new Rect((float)52, (float)13, (float)20, (float)20), rocketammoleft + string.Empty, textskin);
                }
            }
            if (!laserreload && ChatScript.isCar) {
                if (laserammoleft > 99) {
                    GUI.Label(new Rect((float)112, (float)13, (float)20, (float)20), laserammoleft + string.Empty, textskinsmall);
                } else {
                    GUI.Label(new Rect((float)112, (float)13, (float)20, (float)20), laserammoleft + string.Empty, textskin);
                }
            }
            // On foot the ammo shows as unlimited. Any reload FireGun reports is marked done at
            // once for both slots, and the local flags are cleared so the tick blocks below skip
            // this pass.
            if (!ChatScript.isCar) {
                GUI.Label(new Rect((float)52, (float)13, (float)80, (float)20), "Infinite", textskin);
                if (rocketreload) {
                    rocketdonereloading = true;
                    rocketreload = false;
                    laserdonereloading = true;
                    laserreload = false;
                }
            }
            // Each time Update has run rocketcounter down to zero, one tick is counted and the
            // counter restarts at the weapon's interval; the sixth tick raises
            // rocketdonereloading. A reload lasts about six intervals, so a railgun takes 6 × 1.15
            // = 6.9 s, or 3.45 s with rapid fire. Intervals are rocket 0.3, laser 0.4, launcher
            // types and missile 0.5, shotgun 0.6, minigun and flamethrower 0.7, lasercannon 1.1
            // and railgun 1.15.
            if (rocketreload == dum && !rocketdonereloading) {
                if (ChatScript.primaryweapon == "rocket") {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.3f;
                    }
                    // Checked in the same pass as the increment, so the sixth tick finishes the
                    // reload at once.
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.3f;
                    }
                }
                if ((ChatScript.primaryweapon == "launcher") || (ChatScript.primaryweapon == "emplauncher") || (ChatScript.primaryweapon == "grappling")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                }
                if ((ChatScript.primaryweapon == "laser")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.4f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.4f;
                    }
                }
                if ((ChatScript.primaryweapon == "minigun")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                }
                if ((ChatScript.primaryweapon == "railgun")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.15f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.15f;
                    }
                }
                if ((ChatScript.primaryweapon == "lasercannon")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.1f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.1f;
                    }
                }
                if ((ChatScript.primaryweapon == "flamethrower")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                }
                if ((ChatScript.primaryweapon == "missile")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                }
                if ((ChatScript.primaryweapon == "shotgun")) {
                    if (rocketcounter <= 0) {
                        rocketammocount++;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.6f;
                    }
                    if (rocketammocount == 6) {
                        rocketdonereloading = true;
                        rocketammocount = 0;
                        rocketcounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.6f;
                    }
                }
                // " R" takes the place of the primary ammo number, which is not drawn while
                // reloading.
                GUI.Label(new Rect((float)50, (float)13, (float)20, (float)20), " R", textskin);
            }
            // Same six-tick counting for the secondary slot, driven by lasercounter,
            // laserammocount and secondaryweapon with the same intervals.
            if (laserreload == dum && !(laserdonereloading == dum)) {
                if (ChatScript.secondaryweapon == "rocket") {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.3f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.3f;
                    }
                }
                if ((ChatScript.secondaryweapon == "launcher") || (ChatScript.secondaryweapon == "emplauncher") || (ChatScript.secondaryweapon == "grappling")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                }
                if ((ChatScript.secondaryweapon == "laser")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.4f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.4f;
                    }
                }
                if ((ChatScript.secondaryweapon == "minigun")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                }
                if ((ChatScript.secondaryweapon == "railgun")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.15f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.15f;
                    }
                }
                if ((ChatScript.secondaryweapon == "lasercannon")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.1f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 1.1f;
                    }
                }
                if ((ChatScript.secondaryweapon == "flamethrower")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.7f;
                    }
                }
                if ((ChatScript.secondaryweapon == "missile")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.5f;
                    }
                }
                if ((ChatScript.secondaryweapon == "shotgun")) {
                    if (lasercounter <= 0) {
                        laserammocount++;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.6f;
                    }
                    if (laserammocount == 6) {
                        laserdonereloading = true;
                        laserammocount = 0;
                        lasercounter = (float)((!ChatScript.hasrapidfire) ? 1 : 0.5) * 0.6f;
                    }
                }
                // " R" takes the place of the secondary ammo number while that slot reloads.
                GUI.Label(new Rect((float)110, (float)13, (float)20, (float)20), " R", textskin);
            }
            GUI.EndGroup();
        }
    }

    public virtual void Main()
    {
    }
}
