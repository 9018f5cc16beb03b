/*
 * Swaps the local player's visible weapon between a primary and a secondary slot, using an
 * animation that Update drives in three phases. A switch request sets currentmode and
 * correctrotation. The request comes from key 1, key 2, key e, a configurable alternate key, or
 * the sWep flag. The correctrotation phase turns this transform and main2 to rest poses. The
 * animatestart phase lowers maintransform and then activates the weapon object named by
 * ChatScript's primary or secondary string. The animateback phase raises it again and sends
 * Starter(true). Other scripts share state through the static fields curmode, networkswitch and
 * forceRefresh, and only the owning, non-AI instance runs any of this.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ToggleGuns : MonoBehaviour
{
    /// <summary>
    /// Local y that maintransform is lowered to before the weapon objects are swapped; the raise in
    /// the animateback phase stops at 1.439178 instead.
    /// </summary>
    private float wantedheight = 0.5f;
    /// <summary>
    /// Moved down and back up along local y during a switch, and sent a Starter message carrying
    /// the current start value.
    /// </summary>
    public Transform maintransform;
    /// <summary>
    /// Enabled only when the chosen weapon string is rocket; every other recognised string disables
    /// it.
    /// </summary>
    public Renderer maingun;
    /// <summary>
    /// The eight objects below are mutually exclusive: a swap activates at most one of them
    /// recursively and deactivates the rest, and launcher serves the launcher, emplauncher and
    /// grappling strings.
    /// </summary>
    public GameObject lasergun;
    public GameObject flamethrower;
    public GameObject launcher;
    public GameObject minigun;
    public GameObject missile;
    public GameObject railgun;
    public GameObject lasercannon;
    public GameObject shotgun;
    /// <summary>
    /// Rotated by editing its quaternion y component directly, driving it toward 0 during the
    /// correctrotation phase.
    /// </summary>
    public Transform main2;
    /// <summary>
    /// Phase flags advance in the order correctrotation, animatestart, animateback, and Update runs
    /// each phase's block on every frame its flag is set.
    /// </summary>
    private bool correctrotation = false;
    private bool animatestart = false;
    private bool animateback = false;
    /// <summary>
    /// Selected slot: 2 shows the secondary weapon string and any other value shows the primary.
    /// </summary>
    private int currentmode = 1;
    [NonSerialized]
    public static int curmode = 1;
    /// <summary>
    /// Value sent with each Starter message: false while a switch is in progress, and true once it
    /// finishes or is cancelled.
    /// </summary>
    private bool start = false;
    /// <summary>
    /// t1 and t2 mark that this transform's x rotation has reached 17.05864 and that main2's y has
    /// reached 0. Both must be true to leave the correctrotation phase, and both are cleared at
    /// that point.
    /// </summary>
    public bool t1 = false;
    public bool t2 = false;
    /// <summary>
    /// When true, a switch still runs its full animation but leaves the weapon objects and
    /// networkswitch untouched.
    /// </summary>
    private bool ctf = false;
    public PlayerCar_Script pcscript;
    public ChatScript cscript;
    public FireGun fgun;
    public PauseObject pobj;
    public ConduitInputReciever cInput;
    [NonSerialized]
    public static bool networkswitch;
    public Transform fpspoint;
    public Transform minigunpoint;
    public Transform railgunpoint;
    /// <summary>
    /// Its isAI flag excludes AI-driven objects from Start's weapon setup and from all of Update.
    /// </summary>
    public AIManager aimanager;

    [NonSerialized]
    public static bool forceRefresh;
    /// <summary>
    /// Blocks all switch and cancel input from the moment a forced refresh starts until its
    /// animateback phase finishes.
    /// </summary>
    private bool noCancel = false;

    /// <summary>
    /// Resets the static flags and curmode when this component loads; because they are static, each
    /// later instance's Awake overwrites what earlier ones left.
    /// </summary>
    public virtual void Awake()
    {
        ToggleGuns.networkswitch = false;
        ToggleGuns.forceRefresh = false;
        ToggleGuns.curmode = this.currentmode;
    }

    /// <summary>
    /// Only sets start back to true; unlike the end of animateback, it sends no Starter message.
    /// </summary>
    public virtual void roundreset()
    {
        this.start = true;
    }

    public virtual void Start()
    {
        // Components whose root PhotonView is not owned locally are disabled, so Update never runs
        // for them. Owned AI objects stay enabled, but Update's owner-and-AI check skips them.
        if (!((PhotonView)this.transform.root.GetComponent<PhotonView>()).isMine) { this.enabled = false; }
        // Shows the primary weapon at spawn. The string checks are independent ifs, so a value
        // matching none of them leaves maingun and every object as they were.
        if ((((PhotonView)this.transform.root.GetComponent<PhotonView>()).isMine && !this.aimanager.isAI))
        {
            if (ChatScript.primaryweapon == "laser")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(true);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (ChatScript.primaryweapon == "flamethrower")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(true);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (ChatScript.primaryweapon == "minigun")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(true);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            // Three weapon strings share the single launcher object.
            if ((ChatScript.primaryweapon == "launcher" || ChatScript.primaryweapon == "emplauncher") || ChatScript.primaryweapon == "grappling")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(true);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            // rocket is the only choice that enables the maingun renderer, and it deactivates all
            // eight objects.
            if (ChatScript.primaryweapon == "rocket")
            {
                this.maingun.enabled = true;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (ChatScript.primaryweapon == "missile")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(true);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (ChatScript.primaryweapon == "railgun")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(true);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (ChatScript.primaryweapon == "lasercannon")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(true);
                shotgun.SetActiveRecursively(false);
            }
            if (ChatScript.primaryweapon == "shotgun")
            {
                this.maingun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Stored value is read only when the lowering phase ends.
    /// </summary>
    public virtual void setctf(bool t)
    {
        this.ctf = t;
    }

    /// <summary>
    /// Runs in a fixed order: forced refresh, curmode sync, lowering, rotation correction, raising,
    /// then input. The rotation block sets animatestart after the lowering block has already run,
    /// so lowering begins one frame after both rest poses are reached.
    /// </summary>
    public virtual void Update()
    {
		if ((((PhotonView)this.transform.root.GetComponent<PhotonView>()).isMine && !this.aimanager.isAI))
        {
			// Starts the switch sequence exactly as a key press does but keeps currentmode, so the
			// swap at the end of lowering re-reads the current slot's weapon string.
			if (forceRefresh)
			{
				forceRefresh = false;
                noCancel = true;

				this.correctrotation = true;
				this.start = false;
				maintransform.SendMessage("Starter", start);
				Camera.main.SendMessage("exitFPSmode");
				Camera.main.SendMessage("waitForUp");
			}
			
			// Synced before the input checks below, so curmode reflects a key press one frame
			// later.
			ToggleGuns.curmode = this.currentmode;
            // Lowering phase at 2 units per second. At 60 fps each frame drops about 0.033, so the
            // trip from 1.439178 to 0.5 takes about 29 frames.
            if (this.animatestart == true)
            {
                // The rotation block leaves correctrotation set when it hands over, so it is
                // cleared here; otherwise rotation correction would keep running during the
                // lowering.
                this.correctrotation = false;
                if (this.maintransform.localPosition.y > this.wantedheight)
                {
                    Vector3 position = this.maintransform.localPosition;
                    position.y = this.maintransform.localPosition.y - 2f * Time.deltaTime;
                    this.maintransform.localPosition = position;
                }
                // This check runs after the move, so the frame that crosses wantedheight also
                // snaps to it and performs the swap.
                if (this.maintransform.localPosition.y <= this.wantedheight)
                {
                    Vector3 position = this.maintransform.localPosition;
                    position.y = this.wantedheight;
                    this.maintransform.localPosition = position;
                    if (this.ctf != true)
                    {
                        // Set before the strings are checked, so it becomes true even when the
                        // slot's string matches no weapon.
                        ToggleGuns.networkswitch = true;
                        // Slot 2 shows ChatScript.secondaryweapon and any other mode shows
                        // primaryweapon, using the same string-to-object mapping as Start.
                        if (this.currentmode == 2)
                        {
                            if (ChatScript.secondaryweapon == "laser")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(true);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "flamethrower")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(true);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "minigun")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(true);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if ((ChatScript.secondaryweapon == "launcher" || ChatScript.secondaryweapon == "emplauncher") || ChatScript.secondaryweapon == "grappling")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(true);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "rocket")
                            {
                                this.maingun.enabled = true;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "missile")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(true);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "railgun")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(true);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "lasercannon")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(true);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.secondaryweapon == "shotgun")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(true);
                            }
                        }
                        else
                        {
                            if (ChatScript.primaryweapon == "laser")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(true);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "flamethrower")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(true);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "minigun")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(true);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if ((ChatScript.primaryweapon == "launcher" || ChatScript.primaryweapon == "emplauncher") || ChatScript.primaryweapon == "grappling")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(true);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "rocket")
                            {
                                this.maingun.enabled = true;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "missile")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(true);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "railgun")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(true);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "lasercannon")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(true);
                                shotgun.SetActiveRecursively(false);
                            }
                            if (ChatScript.primaryweapon == "shotgun")
                            {
                                this.maingun.enabled = false;
                                lasergun.SetActiveRecursively(false);
                                flamethrower.SetActiveRecursively(false);
                                minigun.SetActiveRecursively(false);
                                launcher.SetActiveRecursively(false);
                                missile.SetActiveRecursively(false);
                                railgun.SetActiveRecursively(false);
                                lasercannon.SetActiveRecursively(false);
                                shotgun.SetActiveRecursively(true);
                            }
                        }
                    }
                    // Hands over to the raising phase whether or not any object was changed.
                    this.animatestart = false;
                    this.animateback = true;
                }
            }
			// Rotation correction drives this transform's local x Euler angle and main2's
			// quaternion y to rest values independently, and each sets its t flag on arrival.
			if (this.correctrotation == true)
			{
				if (this.t1 != true)
				{
					bool raised = false;
					// eulerAngles reports 0 to 360, so a value above 180 is a negative tilt and is
					// increased until it wraps past 0.
					if (base.transform.localRotation.eulerAngles.x > 180)
					{
						Quaternion rotation = base.transform.localRotation;
						Vector3 angles = rotation.eulerAngles;
						angles.x = base.transform.localRotation.eulerAngles.x + 66.6f * Time.deltaTime;
						rotation.eulerAngles = angles;
						base.transform.localRotation = rotation;
					}
					// The angle is read again after the step above, so a wrap past 0 is handled in
					// the same frame.
					if (base.transform.localRotation.eulerAngles.x < 180)
					{
						// Below the target the angle is raised and raised is noted, so the next
						// check can tell an overshoot from an approach from above.
						if (base.transform.localRotation.eulerAngles.x < 17.05864)
						{
							Quaternion rotation = base.transform.localRotation;
							Vector3 angles = rotation.eulerAngles;
							angles.x = base.transform.localRotation.eulerAngles.x + 66.6f * Time.deltaTime;
							rotation.eulerAngles = angles;
							base.transform.localRotation = rotation;
							raised = true;
						}
						if (base.transform.localRotation.eulerAngles.x > 17.05864)
						{
							Quaternion rotation = base.transform.localRotation;
							Vector3 angles = rotation.eulerAngles;
							angles.x = base.transform.localRotation.eulerAngles.x - 66.6f * Time.deltaTime;
							rotation.eulerAngles = angles;
							base.transform.localRotation = rotation;
							// Example at 50 fps, where the step is 1.332: from 16.5 the raise
							// reaches 17.832, and this block lowers it back to 16.5. Because
							// raised is set, the angle then snaps to 17.05864 and t1 is set.
							// Approaching from above only lowers the angle, so the snap comes on
							// the first raise that crosses the target.
							if (raised == true)
							{
								Quaternion snapped = base.transform.localRotation;
								Vector3 snappedAngles = snapped.eulerAngles;
								snappedAngles.x = 17.05864f;
								snapped.eulerAngles = snappedAngles;
								base.transform.localRotation = snapped;
								this.t1 = true;
							}
						}
					}
				}
				if (this.t2 != true)
				{
					bool lowered = false;
					// main2's quaternion y moves at 3 units per second. For example, y 0.05 with a
					// 0.02 s frame drops to -0.01, the second check adds 0.06 back, and since
					// lowered is set, y snaps to 0 and t2 is set.
					if (this.main2.localRotation.y > 0)
					{
						Quaternion rotation = this.main2.localRotation;
						rotation.y = this.main2.localRotation.y - 3f * Time.deltaTime;
						this.main2.localRotation = rotation;
						lowered = true;
					}
					if (this.main2.localRotation.y < 0)
					{
						Quaternion rotation = this.main2.localRotation;
						rotation.y = this.main2.localRotation.y + 3f * Time.deltaTime;
						this.main2.localRotation = rotation;
						if (lowered == true)
						{
							Quaternion snapped = this.main2.localRotation;
							snapped.y = 0;
							this.main2.localRotation = snapped;
							this.t2 = true;
						}
					}
					// Covers main2 already at exactly 0, which neither branch above changes.
					if (this.main2.localRotation.y == 0)
					{
						this.t2 = true;
					}
				}
				// Both rest poses are reached, so lowering starts next frame and the t flags are
				// cleared for the next switch.
				if (this.t1 == true)
				{
					if (this.t2 == true)
					{
						this.animatestart = true;
						this.t1 = false;
						this.t2 = false;
					}
				}
			}
			// Raising phase at 2 units per second up to the fixed resting height 1.439178, about
			// 29 frames from 0.5 at 60 fps.
			if (this.animateback == true)
			{
				if (this.maintransform.localPosition.y < 1.439178)
				{
					Vector3 position = this.maintransform.localPosition;
					position.y = this.maintransform.localPosition.y + 2f * Time.deltaTime;
					this.maintransform.localPosition = position;
				}
				if (this.maintransform.localPosition.y >= 1.439178)
				{
					Vector3 position = this.maintransform.localPosition;
					position.y = 1.439178f;
					this.maintransform.localPosition = position;
					this.animatestart = false;
					this.animateback = false;
					// Completes the switch: clears the phase flags, lifts the forced-refresh input
					// block and sends Starter(true).
					this.start = true;
                    noCancel = false;
					this.maintransform.SendMessage("Starter", start);
				}
			}
			// Switch and cancel input is read only when no forced refresh is running and
			// ChatScript.isPickingUpTemp is false.
			if (!noCancel)
			{
				if (!ChatScript.isPickingUpTemp)
				{
					// Keys 1 and 2 each require several things: controls enabled, no rocket or
					// laser reload or grappling in FireGun, a slot different from the current one,
					// and neither lowering nor raising underway. A press during rotation
					// correction is therefore accepted and retargets the switch.
					if (Input.GetKeyDown("2"))
					{
						if (PlayerCar_Script.controlenabled == true)
						{
							if (FireGun.rocketreload != true && FireGun.laserreload != true && FireGun.grappling != true)
							{
								if (this.currentmode != 2)
								{
									if (!this.animatestart)
									{
										if (!this.animateback)
										{
											// Starting a switch records the new slot immediately,
											// sends Starter(false) to maintransform, and sends
											// exitFPSmode and waitForUp to the main camera.
											this.currentmode = 2;
											this.correctrotation = true;
											this.start = false;
											maintransform.SendMessage("Starter", start);
											Camera.main.SendMessage("exitFPSmode");
											Camera.main.SendMessage("waitForUp");
										}
									}
								}
							}
						}
					}
					if (Input.GetKeyDown("1"))
					{
						if (PlayerCar_Script.controlenabled == true)
						{
							if (FireGun.rocketreload != true && FireGun.laserreload != true && FireGun.grappling != true)
							{
								if (this.currentmode != 1)
								{
									if (!this.animatestart)
									{
										if (!this.animateback)
										{
											this.currentmode = 1;
											this.correctrotation = true;
											this.start = false;
											maintransform.SendMessage("Starter", start);
											Camera.main.SendMessage("exitFPSmode");
											Camera.main.SendMessage("waitForUp");
										}
									}
								}
							}
						}
					}
					// Toggles on e, on the key named by PauseObject.alt_switch when that string is
					// non-empty, or on the sWep entry of ConduitInputReciever.ht. The alternate
					// name goes through Enum.Parse, which throws for a name that is not a KeyCode
					// member, and GetKeyDown is then invoked through the Boo runtime.
					if (Input.GetKeyDown("e") || (((!System.String.Equals(PauseObject.alt_switch, String.Empty)) && RuntimeServices.ToBool(RuntimeServices.Invoke(typeof(Input), "GetKeyDown", new object[] { System.Enum.Parse(typeof(KeyCode), PauseObject.alt_switch) })))) || RuntimeServices.ToBool(ConduitInputReciever.ht["sWep"]))
                    {
						if (PlayerCar_Script.controlenabled == true)
						{
							if (FireGun.rocketreload != true && FireGun.laserreload != true && FireGun.grappling != true)
							{
                                // sWep is cleared only after the control and reload checks pass,
                                // so a request made while they fail stays pending and fires on a
                                // later frame.
                                if (RuntimeServices.ToBool(ConduitInputReciever.ht["sWep"])) ConduitInputReciever.ht["sWep"] = false;
								// Slot 1 goes to 2 and any other slot goes to 1, under the same
								// animation checks as keys 1 and 2.
								if (this.currentmode == 1)
								{
									if (PlayerCar_Script.controlenabled == true)
									{
										if (!this.animatestart)
										{
											if (!this.animateback)
											{
												this.currentmode = 2;
												this.correctrotation = true;
												this.start = false;
												maintransform.SendMessage("Starter", start);
												Camera.main.SendMessage("exitFPSmode");
												Camera.main.SendMessage("waitForUp");
											}
										}
									}
								}
								else
								{
									if (PlayerCar_Script.controlenabled == true)
									{
										if (!this.animatestart)
										{
											if (!this.animateback)
											{
												this.currentmode = 1;
												this.correctrotation = true;
												this.start = false;
												maintransform.SendMessage("Starter", start);
												Camera.main.SendMessage("exitFPSmode");
												Camera.main.SendMessage("waitForUp");
											}
										}
									}
								}
							}
						}
					}
					// Cancel works only during rotation correction or lowering, before the swap.
					// It reverts currentmode and jumps straight to raising, and unlike the switch
					// keys it ignores reload state. Once the swap has run, animatestart is already
					// false, so q does nothing.
					if (Input.GetKeyDown("q"))
					{
						if (PlayerCar_Script.controlenabled == true)
						{
							if (this.correctrotation || this.animatestart)
							{
								this.animatestart = false;
								this.animateback = true;
								if (this.currentmode == 1)
								{
									this.currentmode = 2;
								}
								else
								{
									this.currentmode = 1;
								}
								this.correctrotation = false;
								this.start = true;
								maintransform.SendMessage("Starter", start);
							}
						}
					}
				}
			}
        }
    }
}
