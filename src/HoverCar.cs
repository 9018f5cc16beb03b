/*
 * Controls one networked car body that lifts off under upward force while a jump input is held or
 * latched by a double tap, and settles back onto its wheel colliders when the input stops. Update
 * runs every frame on every copy: the owning copy rounds its steering, throttle and jump inputs
 * and sends them by RPC only when they change, and remote copies read them back from netHorz,
 * netVert and netSpace. The owner also watches its own emitters, active weapon, colliders and
 * lights, and pushes each change to the other copies through the updateflame, updategun,
 * updatecollider and updatelight RPCs. Flight state lives in flags that persist across frames:
 * setupsus delays thrust right after liftoff, hoverstart and newhoverstart track the wheels
 * folding out, and resetdone and resetonce track them folding back. empDisable suspends all of
 * this for a set time, during which the owner only keeps the emitters switched off.
 */
using System;
using UnityEngine;

[Serializable]
public class HoverCar : Photon.MonoBehaviour
{
    /// <summary>
    /// Flame emitters are switched on and off as a group of four together with the spark emitters
    /// below. flame1.emit also serves as the car's in-flight flag: Update reads it to choose
    /// between the landing path and the flight path, and includes it in the jump state that it
    /// sends over the network.
    /// </summary>
    public UnityEngine.ParticleEmitter flame1;
    public UnityEngine.ParticleEmitter flame2;
    public UnityEngine.ParticleEmitter flame3;
    public UnityEngine.ParticleEmitter flame4;
    /// <summary>
    /// Spark emitters always change state together with the flame emitters, both in Update and in
    /// the updateflame RPC, so all eight stay in step.
    /// </summary>
    public UnityEngine.ParticleEmitter spark1;
    public UnityEngine.ParticleEmitter spark2;
    public UnityEngine.ParticleEmitter spark3;
    public UnityEngine.ParticleEmitter spark4;
    public UnityEngine.GameObject wheelcolparent;
    public HealthBar hbar;
    /// <summary>
    /// Visual wheel transforms. Update turns them with Transform.Rotate, which takes degrees per
    /// call, and it also writes the x, y and z components of their localRotation quaternions
    /// directly, so the thresholds such as 0.35 and 0.71 used with them are quaternion components,
    /// not angles.
    /// </summary>
    public UnityEngine.Transform wheelBR;
    public UnityEngine.Transform wheelBL;
    public UnityEngine.Transform wheelFR;
    public UnityEngine.Transform wheelFL;
    /// <summary>
    /// Body that receives every lift force and torque. Its drag and angularDrag are also changed
    /// here: angularDrag becomes 4.6 on the first flight frame and 0.05 once the wheels fold back,
    /// and drag becomes 1 while braking in the air.
    /// </summary>
    public UnityEngine.Rigidbody maincar;
    /// <summary>
    /// Set on the first frame of the flight path, when the wheels are squared up and angular drag
    /// is raised, and cleared whenever flame1.emit is off. setcontrol and the brake branch both
    /// check it to tell whether the car is airborne.
    /// </summary>
    public bool hoverstart;
    /// <summary>
    /// Extra colliders that are switched on only once the wheels have fully unfolded in flight, and
    /// switched off once they have folded back flat after landing. Start turns them off, and the
    /// owner mirrors their state to the other copies.
    /// </summary>
    public UnityEngine.GameObject collider1;
    public UnityEngine.GameObject collider2;
    /// <summary>
    /// resetdone is set once all four wheels have turned back to zero steer after landing, which
    /// starts the fold-back step. resetonce is set when that fold-back finishes, so the landing
    /// sequence runs only once per landing until the flight path clears both flags again.
    /// </summary>
    public bool resetonce;
    public bool resetdone;
    /// <summary>
    /// Set when the wheels' z rotation reaches the fully unfolded clamp value. Wheel tilting driven
    /// by input only runs after that point, and leaving flight clears the flag.
    /// </summary>
    public bool newhoverstart;
    /// <summary>
    /// Physics wheels. On the frames just after liftoff their suspension distance is set to 0.11,
    /// and the front pair's steer angle is set to 0.
    /// </summary>
    public UnityEngine.WheelCollider FrontLeftWheel;
    public UnityEngine.WheelCollider FrontRightWheel;
    public UnityEngine.WheelCollider BackLeftWheel;
    public UnityEngine.WheelCollider BackRightWheel;
    /// <summary>
    /// The rocket weapon is shown by enabling its renderer. Every other weapon is a GameObject that
    /// is switched on or off together with its children.
    /// </summary>
    public UnityEngine.Renderer rocketgun;
    public UnityEngine.GameObject lasergun;
    /// <summary>
    /// Countdown in seconds that runs while setupsus is true. When it reaches zero it clears
    /// setupsus and reloads to 0.2, so thrust starts within about 0.2 s of the flight input turning
    /// on.
    /// </summary>
    private float counter = 0.2f;
    /// <summary>
    /// While true, the flight branch only prepares the wheel colliders and applies no lift, and the
    /// flight-control path is skipped. Every frame without flight input sets it back to true, which
    /// re-arms the delay.
    /// </summary>
    private bool setupsus = true;
    /// <summary>
    /// Master gate for the flight and brake handling. When it is false, an airborne car only gets
    /// the reduced braking lift. setcontrol and forcedisable write it, and a jump press clears it
    /// back to true while waitforspace is pending.
    /// </summary>
    private bool controlenabled = true;
    /// <summary>
    /// These hold the last state the owner broadcast for the flames, the weapon mode, the colliders
    /// and the lights, so each RPC is sent only on a change. The collider starts at true while
    /// Start turns the colliders off, so the first owner Update sends "0".
    /// </summary>
    private bool lastflameemit;
    private int lastrocketenabled = 1;
    private bool lastcolactive = true;
    private bool lastlightactive;
    public UnityEngine.Light blight1;
    public UnityEngine.Light blight2;
    /// <summary>
    /// Set by setcontrol when control is turned back on in mid-air. Control then waits until the
    /// next jump input, and that input clears this flag and sets controlenabled.
    /// </summary>
    private bool waitforspace;
    /// <summary>
    /// Second control gate, set through deactivate. Thrust, clearing the drag flag, and the owner's
    /// copy of statcontrol all depend on it.
    /// </summary>
    private bool controlen = true;
    /// <summary>
    /// hovtog latches flight on after a double tap, so no held key is needed. hovtogstate steps
    /// through 0 idle, 1 first press, 2 first release, 3 second press and 4 latched.
    /// </summary>
    private bool hovtog;
    private int hovtogstate;
    /// <summary>
    /// Window in seconds for finishing a double tap. It counts down while hovtogstate is 1, 2 or 3,
    /// and when it runs out the state returns to 0 and the timer reloads to 0.7. At 60 frames per
    /// second that is about 42 frames.
    /// </summary>
    private float hovtimer = 0.7f;
    /// <summary>
    /// Weapon models, of which updategun shows at most one at a time. The rocket renderer is
    /// handled separately.
    /// </summary>
    public UnityEngine.GameObject flamethrower;
    public UnityEngine.GameObject minigun;
    public UnityEngine.GameObject launcher;
    public UnityEngine.GameObject missile;
    public UnityEngine.GameObject railgun;
    public UnityEngine.GameObject lasercannon;
    public UnityEngine.GameObject shotgun;
    public ChatScript cscript;
    public ToggleGuns toggun;
    public EndofRound endofround;
    public FPMode fpmode;
    public ConduitInputReciever cInput;
    public GliderController gC;
    /// <summary>
    /// empcount holds the seconds left in the current EMP period, and the coroutine counts it down.
    /// While empdisable is true, Update skips all input handling and flight logic.
    /// </summary>
    private float empcount;
    private bool empdisable;
    /// <summary>
    /// Static flag, so it is shared by every car. It is true while the air-brake or no-control lift
    /// is being applied, and cleared by thrust, by landing input, by death and by rampdisable.
    /// </summary>
    [NonSerialized] public static bool maincardisdrag;
    /// <summary>
    /// Rounded inputs as last received through RPC. Remote copies use them in place of local input,
    /// and the owner compares its fresh rounded input against them to decide whether to send an
    /// update.
    /// </summary>
    private int netHorz;
    public int netVert;
    /// <summary>
    /// Jump state received over the network. Besides the jump input itself, it is also true
    /// whenever the owner's flames are on.
    /// </summary>
    private bool netSpace;
    public AIManager aimanager;
    public PauseObject pobj;
    public TutorialManager tMan;
    public AuthGameObject authobj;

    /// <summary>
    /// Static mirror of controlen, written only by the owning copy each frame, so it reflects
    /// whichever owned car updated last.
    /// </summary>
    [NonSerialized] public static bool statcontrol = true;

    /// <summary>
    /// Starts a timed shutdown. The double-tap latch is dropped so that flight cannot resume on its
    /// own, and Update stops running the flight logic until the coroutine clears empdisable.
    /// </summary>
    public virtual void empDisable(float t)
    {
        empdisable = true;
        hovtogstate = 0;
        hovtog = false;
        StartCoroutine(startCountdownEmp(t));
    }

    /// <summary>
    /// Coroutine that waits t seconds measured in frame time. It yields once per frame and
    /// subtracts deltaTime; for example, t = 2 at a steady 0.02 s per frame ends after 100 frames.
    /// A second call while one is running resets empcount, and both coroutines then drain the same
    /// counter.
    /// </summary>
    public virtual System.Collections.IEnumerator startCountdownEmp(float t)
    {
        empcount = t;

        // A zero or negative t skips the loop, so empdisable is cleared in the same frame the
        // coroutine starts.
        while (empcount > 0)
        {
            empcount -= UnityEngine.Time.deltaTime;
            yield return null;
        }

        empdisable = false;
    }

    /// <summary>
    /// Turns player control on or off. Turning it on while airborne is deferred until the next jump
    /// input instead of taking effect at once.
    /// </summary>
    public virtual void setcontrol(object t)
    {
        var isTrue = true;

        // A true value compared as an object while hoverstart is set only arms waitforspace and
        // leaves controlenabled unchanged. Every other case stores the unboxed bool directly.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(t, (object) true) && hoverstart == isTrue)
            waitforspace = true;
        else
            controlenabled = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(t);
    }

    /// <summary>
    /// Clears any deferred re-enable and the double-tap latch, and sets controlenabled back to
    /// true, so the car returns to normal held-input control.
    /// </summary>
    public virtual void forcedisable()
    {
        waitforspace = false;
        controlenabled = true;
        hovtimer = 0.7f;
        hovtogstate = 0;
        hovtog = false;
    }

    /// <summary>
    /// Runs once on each copy. It hides the extra colliders until the wheels unfold, and it looks
    /// up the AIManager on the body, which Update reads every frame to choose between AI and player
    /// input.
    /// </summary>
    public virtual void Start()
    {
        collider1.active = false;
        collider2.active = false;
        aimanager = (AIManager) maincar.GetComponent("AIManager");
        // controlen already starts as true, so for an AI car this only repeats that value.
        if (aimanager.isAI) controlen = true;
    }

    /// <summary>
    /// Receives the rounded steering input. A non-owner copy that is not flying also points its
    /// front wheel colliders: 0 straightens them, 1 sets 11 and -1 sets -11. Any other value leaves
    /// the steer angle unchanged.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void syncInputHorz(int horz)
    {
        netHorz = horz;

        // While the flames are on, the wheels are folded for flight, so the remote steer angle is
        // left alone.
        if (!photonView.isMine && !flame1.emit)
        {
            if (horz == 0)
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(wheelFR.collider, "steerAngle", 0);
                Boo.Lang.Runtime.RuntimeServices.SetProperty(wheelFL.collider, "steerAngle", 0);
            }

            if (horz == 1)
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(wheelFR.collider, "steerAngle", 11);
                Boo.Lang.Runtime.RuntimeServices.SetProperty(wheelFL.collider, "steerAngle", 11);
            }

            if (horz == -1)
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(wheelFR.collider, "steerAngle", -11);
                Boo.Lang.Runtime.RuntimeServices.SetProperty(wheelFL.collider, "steerAngle", -11);
            }
        }
    }

    /// <summary>
    /// Owner and remote copies alike take their netVert from this call, because the owner sends it
    /// to all targets, including itself.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void syncInputVert(int vert)
    {
        netVert = vert;
    }

    [UnityEngine.RPC]
    public virtual void syncInputSpace(bool space)
    {
        netSpace = space;
    }

    /// <summary>
    /// Sets all eight emitters on a remote copy. "1" turns them on and any other string turns them
    /// off.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void updateflame(string t)
    {
        if (t == "1")
        {
            flame1.emit = true;
            flame2.emit = true;
            flame3.emit = true;
            flame4.emit = true;
            spark1.emit = true;
            spark2.emit = true;
            spark3.emit = true;
            spark4.emit = true;
            return;
        }

        flame1.emit = false;
        flame2.emit = false;
        flame3.emit = false;
        flame4.emit = false;
        spark1.emit = false;
        spark2.emit = false;
        spark3.emit = false;
        spark4.emit = false;
    }

    /// <summary>
    /// Shows only the weapon named by i and hides all the others. An unrecognised name changes
    /// nothing, so the previous weapon stays visible.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void updategun(string t, string i)
    {
        if (i == "rocket")
        {
            rocketgun.enabled = true;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "laser")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(true);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "minigun")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(true);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "flamethrower")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(true);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        // Three names share the launcher model.
        if (i == "launcher" || i == "emplauncher" || i == "grappling")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(true);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "missile")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(true);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "railgun")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(true);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "lasercannon")
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(true);
            shotgun.SetActiveRecursively(false);
        }

        if (i == "shotgun")
        {
            rocketgun.enabled = false;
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

    /// <summary>
    /// Mirrors the owner's extra collider state. "1" turns both on and anything else turns both
    /// off.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void updatecollider(string t)
    {
        if (t == "1")
        {
            collider1.active = true;
            collider2.active = true;
            return;
        }

        collider1.active = false;
        collider2.active = false;
    }

    /// <summary>
    /// Mirrors the owner's light state with the same "1" or other rule.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void updatelight(string t)
    {
        if (t == "1")
        {
            blight1.enabled = true;
            blight2.enabled = true;
            return;
        }

        blight1.enabled = false;
        blight2.enabled = false;
    }

    /// <summary>
    /// Sets the second control gate that thrust and statcontrol depend on.
    /// </summary>
    public virtual void deactivate(bool t)
    {
        controlen = t;
    }

    /// <summary>
    /// Drops the double-tap latch state and marks the car as not started in flight, so the next
    /// flight frame repeats the wheel squaring and angular drag setup. It also clears the shared
    /// drag flag.
    /// </summary>
    public virtual void rampdisable()
    {
        hovtogstate = 0;
        hoverstart = false;
        maincardisdrag = false;
    }

    /// <summary>
    /// Runs every frame on every copy. First the owner sends changed inputs. Then, unless an EMP is
    /// active and once the tutorial step allows it, it updates the double-tap latch, applies or
    /// stops lift, broadcasts visual state changes, and either lands or flies the car. Both the
    /// landing and flight paths move the wheel transforms by a fixed number of degrees per second,
    /// scaled by deltaTime.
    /// </summary>
    public virtual void Update()
    {
        var isTrue = true;

        // Only the owner reads real input. Remote copies get theirs from the sync RPCs instead.
        if (photonView.isMine)
        {
            // Vertical input comes from the AI when the car is AI. Otherwise it comes from the
            // dPad when its y is nonzero, divided by 50, or else from the Vertical axis. It is
            // rounded to -1, 0 or 1 and sent only when it differs from netVert. For example, dPad
            // y 40 gives 0.8, which rounds to 1, and an axis value of 0.3 rounds to 0.
            if (Mathf.Round(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                    !aimanager.isAI
                        ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan",
                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                            ? (object) UnityEngine.Input.GetAxis("Vertical")
                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                        : (object) aimanager.verticalInput)) != netVert)
                photonView.RPC("syncInputVert", PhotonTargets.All,
                    UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Round(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                        aimanager.isAI ? (object) aimanager.verticalInput :
                        !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan",
                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                            ? (object) UnityEngine.Input.GetAxis("Vertical")
                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)))));
            // Same rule for steering, using dPad x or the Horizontal axis, and compared against
            // netHorz.
            if (Mathf.Round(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                    !aimanager.isAI
                        ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan",
                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                            ? (object) UnityEngine.Input.GetAxis("Horizontal")
                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                        : (object) aimanager.horizontalInput)) != netHorz)
                photonView.RPC("syncInputHorz", PhotonTargets.All,
                    UnityScript.Lang.UnityBuiltins.parseInt(Mathf.Round(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                        aimanager.isAI ? (object) aimanager.horizontalInput :
                        !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan",
                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                            ? (object) UnityEngine.Input.GetAxis("Horizontal")
                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)))));

            // The shared jump state is true for any jump source, meaning the axis, the alternate
            // fly key, the table's jump entry or the AI button, and also whenever the flames are
            // on. Remote copies therefore see it held for as long as the owner is flying,
            // including flight latched by a double tap.
            var spacePressed = false;
            if ((!aimanager.isAI
                    ? UnityEngine.Input.GetAxis("Jump")
                    : aimanager.spaceButton
                        ? 1
                        : 0) != 0 || (Boo.Lang.Runtime.RuntimeServices.ToBool(
                    PauseObject.alt_fly != string.Empty && !aimanager.isAI
                        ? (object) UnityEngine.Input.GetKey((KeyCode) Enum.Parse(typeof(KeyCode), PauseObject.alt_fly))
                        : (object) false) || Boo.Lang.Runtime.RuntimeServices.ToBool(ConduitInputReciever.ht[(object) "jump"]) ||
                  flame1.emit))
                spacePressed = true;
            else
                spacePressed = false;

            // Sent to all targets, so the owner's own netSpace follows the same path as everyone
            // else's.
            if (spacePressed != netSpace)
                photonView.RPC("syncInputSpace", PhotonTargets.All, spacePressed);
        }

        // An active EMP skips everything up to the return below, so the only effect left is the
        // flame shutdown at the end. The tutorial check lets the block run once the tutorial step
        // is reached or when no tutorial is shown.
        if (!empdisable)
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(TutorialManager.curCArr[1]) || !AuthGameObject.showTutorial)
            {
                // Only the owner publishes its control gate to the static field.
                if (photonView.isMine)
                    statcontrol = controlen;

                // Death, or a running end-of-round fade, drops flight state on every copy, and the
                // landing path then takes over once the flames are off.
                if (HealthBar.isdead || EndofRound.alphastat > 0)
                {
                    hovtogstate = 0;
                    hoverstart = false;
                    maincardisdrag = false;
                    empdisable = false;
                    empcount = 0;
                }

                // The double-tap latch applies only to player cars with both control gates on, and
                // not while the glider is active.
                if (controlenabled && controlen && !empdisable && !aimanager.isAI)
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(TutorialManager.curCArr[1]) ||
                        !AuthGameObject.showTutorial)
                        if (!gC.gliderState)
                        {
                            // Resolves whether jump is down this frame. For the owner in the car,
                            // a nonzero Jump axis wins, then the alternate key if one is set, then
                            // the table's jump entry. The owner outside the car reads false, and a
                            // remote copy reads netSpace.
                            object jumpPressed;
                            if (photonView.isMine)
                                if (ChatScript.isCar)
                                {
                                    float jumpAxis = UnityEngine.Input.GetAxis("Jump");
                                    if (!(jumpAxis == 0))
                                        jumpPressed = jumpAxis;
                                    else
                                        jumpPressed = PauseObject.alt_fly != string.Empty
                                            ? (object) UnityEngine.Input.GetKey(
                                                (KeyCode) Enum.Parse(typeof(KeyCode), PauseObject.alt_fly))
                                            : (object) false;

                                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(jumpPressed)) jumpPressed = ConduitInputReciever.ht[(object) "jump"];
                                }
                                else
                                    jumpPressed = (object) false;
                            else
                                jumpPressed = netSpace;

                            // A press advances idle to first press, and first release to second
                            // press. A press while latched cancels the latch and reloads the
                            // timer, so a third tap turns held-free flight off.
                            if (Boo.Lang.Runtime.RuntimeServices.ToBool(jumpPressed))
                            {
                                if (hovtogstate == 0) hovtogstate = 1;
                                if (hovtogstate == 2) hovtogstate = 3;
                                if (hovtogstate == 4)
                                {
                                    hovtog = false;
                                    hovtogstate = 0;
                                    hovtimer = 0.7f;
                                }
                            }

                            // Release is read fresh instead of being taken as the opposite of
                            // jumpPressed. For the owner it ignores ChatScript.isCar, so outside
                            // the car it still follows the keys.
                            bool jumpReleased;
                            if (photonView.isMine)
                            {
                                float jumpAxis = UnityEngine.Input.GetAxis("Jump");
                                object jumpHeld;
                                if (!(jumpAxis == 0))
                                    jumpHeld = jumpAxis;
                                else
                                    jumpHeld = PauseObject.alt_fly != string.Empty
                                        ? (object) UnityEngine.Input.GetKey((KeyCode) Enum.Parse(typeof(KeyCode),
                                            PauseObject.alt_fly))
                                        : (object) false;

                                if (!Boo.Lang.Runtime.RuntimeServices.ToBool(jumpHeld)) jumpHeld = ConduitInputReciever.ht[(object) "jump"];

                                jumpReleased = !Boo.Lang.Runtime.RuntimeServices.ToBool(jumpHeld);
                            }
                            else
                            {
                                jumpReleased = !netSpace;
                            }

                            // A release moves state 1 to 2, and state 3 to 4, which latches
                            // hovtog. A tap and release within one frame is therefore seen as a
                            // press followed by a release.
                            if (jumpReleased)
                            {
                                if (hovtogstate == 1) hovtogstate = 2;
                                if (hovtogstate == 3)
                                {
                                    hovtogstate = 4;
                                    hovtog = true;
                                }
                            }

                            // Holding the key past the window counts as well: state 1 times out
                            // back to 0, and the next frame's press starts a new window.
                            if (hovtogstate != 0 && hovtogstate != 4)
                            {
                                if (hovtimer > 0)
                                {
                                    hovtimer -= UnityEngine.Time.deltaTime;
                                }
                                else
                                {
                                    hovtimer = 0.7f;
                                    hovtogstate = 0;
                                }
                            }
                        }

            // Same jump resolution as above, except that AI cars use their space button here
            // instead of being excluded.
            object spaceInput;
            if (!aimanager.isAI)
                if (photonView.isMine)
                    if (ChatScript.isCar)
                    {
                        float jumpAxis = UnityEngine.Input.GetAxis("Jump");
                        if (!(jumpAxis == 0))
                            spaceInput = jumpAxis;
                        else
                            spaceInput = PauseObject.alt_fly != string.Empty
                                ? (object) UnityEngine.Input.GetKey((KeyCode) Enum.Parse(typeof(KeyCode),
                                    PauseObject.alt_fly))
                                : (object) false;

                        if (!Boo.Lang.Runtime.RuntimeServices.ToBool(spaceInput)) spaceInput = ConduitInputReciever.ht[(object) "jump"];
                    }
                    else
                        spaceInput = (object) false;
                else
                    spaceInput = netSpace;
            else
                spaceInput = aimanager.spaceButton;

            // Completes the deferred re-enable from setcontrol, so control returns on the first
            // jump input after it was requested in mid-air.
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(spaceInput) && waitforspace == isTrue)
            {
                waitforspace = false;
                controlenabled = true;
            }

            // Owner-only change detection. Each tracked value is compared with the last value
            // sent, and a change goes to the other copies only as a "1" or "0" string.
            string state;
            if (photonView.isMine)
            {
                state = null;
                if (lastflameemit != flame1.emit)
                {
                    lastflameemit = flame1.emit;

                    if (flame1.emit == isTrue)
                        state = "1";
                    else
                        state = "0";

                    photonView.RPC("updateflame", PhotonTargets.Others, state);
                }

                // Weapon changes are sent only when ToggleGuns flags one and the mode differs from
                // the last one sent. The flag is cleared here so that one switch produces one RPC.
                if (lastrocketenabled != ToggleGuns.curmode && ToggleGuns.networkswitch)
                {
                    ToggleGuns.networkswitch = false;
                    lastrocketenabled = ToggleGuns.curmode;

                    if (ToggleGuns.curmode == 1)
                        state = "1";
                    else
                        state = "0";

                    // Mode 1 sends the primary weapon's name and any other mode sends the
                    // secondary one. The receiver picks the model from that name alone.
                    if (ToggleGuns.curmode == 1)
                        photonView.RPC("updategun", PhotonTargets.Others, state, ChatScript.primaryweapon);
                    else
                        photonView.RPC("updategun", PhotonTargets.Others, state, ChatScript.secondaryweapon);
                }

                // Colliders and lights are compared against the first collider and the first light
                // only, because both members of each pair are always switched together.
                if (lastcolactive != collider1.active)
                {
                    lastcolactive = collider1.active;

                    if (collider1.active == isTrue)
                        state = "1";
                    else
                        state = "0";

                    photonView.RPC("updatecollider", PhotonTargets.Others, state);
                }

                if (lastlightactive != blight1.enabled)
                {
                    lastlightactive = blight1.enabled;

                    if (blight1.enabled == isTrue)
                        state = "1";
                    else
                        state = "0";

                    photonView.RPC("updatelight", PhotonTargets.Others, state);
                }
            }

            // With control on, normal flight or the air brake applies. With control off, an
            // airborne car still gets the reduced braking lift so it sinks slowly instead of
            // falling.
            if (controlenabled == isTrue)
            {
                // Holding Brake only counts while airborne and for a player car. Otherwise this
                // branch handles normal lift.
                if (UnityEngine.Input.GetAxis("Brake") == 0 || !hoverstart || aimanager.isAI)
                {
                    object flyInput;
                    if (!aimanager.isAI)
                        if (photonView.isMine)
                            if (ChatScript.isCar)
                            {
                                float jumpAxis = UnityEngine.Input.GetAxis("Jump");
                                if (!(jumpAxis == 0))
                                    flyInput = jumpAxis;
                                else
                                    flyInput = PauseObject.alt_fly != string.Empty
                                        ? (object) UnityEngine.Input.GetKey((KeyCode) Enum.Parse(typeof(KeyCode),
                                            PauseObject.alt_fly))
                                        : (object) false;

                                if (!Boo.Lang.Runtime.RuntimeServices.ToBool(flyInput)) flyInput = ConduitInputReciever.ht[(object) "jump"];
                            }
                            else
                                flyInput = (object) false;
                        else
                            flyInput = netSpace;
                    else
                        flyInput = aimanager.spaceButton;

                    // Lift runs while jump is held or the double tap is latched, and is suppressed
                    // while the glider is active.
                    if ((Boo.Lang.Runtime.RuntimeServices.ToBool(flyInput) || hovtog) && !gC.gliderState)
                    {
                        if (controlen == isTrue)
                        {
                            maincardisdrag = false;
                            // First frames after liftoff: the front wheels are straightened and
                            // all suspension is set to 0.11 before any force is applied.
                            if (setupsus == isTrue)
                            {
                                FrontLeftWheel.steerAngle = 0f;
                                FrontRightWheel.steerAngle = 0f;
                                FrontLeftWheel.suspensionDistance = 0.11f;
                                FrontRightWheel.suspensionDistance = 0.11f;
                                BackLeftWheel.suspensionDistance = 0.11f;
                                BackRightWheel.suspensionDistance = 0.11f;
                            }

                            // Once the setup delay has passed, the owner pushes the body up along
                            // its own up axis and turns on the emitters. The remote copies'
                            // emitters follow through updateflame.
                            if (!setupsus && photonView.isMine)
                            {
                                // Lift is 3,000,000 per second. At 0.02 s per frame that is 60,000
                                // per frame, or 42,000 when FPMode.focusgui scales it by 0.7.
                                maincar.AddRelativeForce(0,
                                    3000000 * UnityEngine.Time.deltaTime * (!FPMode.focusgui ? 1 : 0.7f), 0);
                                flame1.emit = true;
                                flame2.emit = true;
                                flame3.emit = true;
                                flame4.emit = true;
                                spark1.emit = true;
                                spark2.emit = true;
                                spark3.emit = true;
                                spark4.emit = true;
                            }
                        }
                    }
                    else
                    {
                        // Without flight input, setupsus is re-armed every frame, so the next
                        // liftoff again waits for the counter before thrust starts.
                        if (controlen == isTrue)
                            maincardisdrag = false;
                        setupsus = true;

                        if (photonView.isMine)
                        {
                            flame1.emit = false;
                            flame2.emit = false;
                            flame3.emit = false;
                            flame4.emit = false;
                            spark1.emit = false;
                            spark2.emit = false;
                            spark3.emit = false;
                            spark4.emit = false;
                        }
                    }
                }
                else if (UnityEngine.Input.GetAxis("Brake") != 0 && hoverstart && !aimanager.isAI)
                {
                    // Air brake: a smaller upward force, 1,450,000 per second, or 29,000 at 0.02 s
                    // per frame, plus body drag 1. The drag is set on every copy, while only the
                    // owner adds force.
                    maincardisdrag = true;

                    if (photonView.isMine)
                        maincar.AddRelativeForce(0, 1450000 * UnityEngine.Time.deltaTime, 0);

                    maincar.drag = 1f;
                }
            }
            else if (hoverstart == isTrue)
            {
                // Same reduced lift and drag as the air brake, for an airborne car whose control
                // is off.
                maincardisdrag = true;

                if (photonView.isMine)
                    maincar.AddRelativeForce(0, 1450000 * UnityEngine.Time.deltaTime, 0);

                maincar.drag = 1f;
            }


            bool brTurned, blTurned, frTurned, flTurned;
            int pitchZone, pitchRest, moving, rollZone, rollRest;
            bool yawDone;
            UnityEngine.Quaternion rotation;

            // The landing path runs whenever the flames are off. It steers the wheels back to
            // straight, folds them back flat, and then drops the extra colliders. The flight path
            // further down runs only while the flames are on and the setup delay has passed.
            if (!flame1.emit)
            {
                hoverstart = false;
                newhoverstart = false;

                // Steering straightening runs until resetdone. Each wheel's quaternion x is zeroed
                // first, and then its y is turned toward 0 at 120 degrees per second.
                if (!resetdone && !resetonce)
                {
                    rotation = wheelBR.localRotation;
                    rotation.x = 0;
                    wheelBR.localRotation = rotation;

                    rotation = wheelBL.localRotation;
                    rotation.x = 0;
                    wheelBL.localRotation = rotation;

                    rotation = wheelFR.localRotation;
                    rotation.x = 0;
                    wheelFR.localRotation = rotation;

                    rotation = wheelFL.localRotation;
                    rotation.x = 0;
                    wheelFL.localRotation = rotation;

                    brTurned = false;
                    blTurned = false;
                    frTurned = false;
                    flTurned = false;


                    // The positive side is turned down first, and the turned flags remember which
                    // wheels moved.
                    if (!(wheelBR.localRotation.y <= 0))
                    {
                        wheelBR.Rotate(0, UnityEngine.Time.deltaTime * -120, 0, UnityEngine.Space.Self);
                        brTurned = true;
                    }

                    if (!(wheelBL.localRotation.y <= 0))
                    {
                        wheelBL.Rotate(0, UnityEngine.Time.deltaTime * -120, 0, UnityEngine.Space.Self);
                        blTurned = true;
                    }

                    if (!(wheelFR.localRotation.y <= 0))
                    {
                        wheelFR.Rotate(0, UnityEngine.Time.deltaTime * -120, 0, UnityEngine.Space.Self);
                        frTurned = true;
                    }

                    if (!(wheelFL.localRotation.y <= 0))
                    {
                        wheelFL.Rotate(0, UnityEngine.Time.deltaTime * -120, 0, UnityEngine.Space.Self);
                        flTurned = true;
                    }


                    // If the negative side then needs turning up on a wheel that was just turned
                    // down, that wheel has crossed zero within this frame, and its y is snapped to
                    // exactly 0 to stop it oscillating.
                    if (!(wheelBR.localRotation.y >= 0))
                    {
                        wheelBR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                        if (brTurned == isTrue)
                        {
                            rotation = wheelBR.localRotation;
                            rotation.y = 0;
                            wheelBR.localRotation = rotation;
                        }
                    }

                    if (!(wheelBL.localRotation.y >= 0))
                    {
                        wheelBL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                        if (blTurned == isTrue)
                        {
                            rotation = wheelBL.localRotation;
                            rotation.y = 0;
                            wheelBL.localRotation = rotation;
                        }
                    }

                    if (!(wheelFR.localRotation.y >= 0))
                    {
                        wheelFR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                        if (frTurned == isTrue)
                        {
                            rotation = wheelFR.localRotation;
                            rotation.y = 0;
                            wheelFR.localRotation = rotation;
                        }
                    }

                    if (!(wheelFL.localRotation.y >= 0))
                    {
                        wheelFL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                        if (flTurned == isTrue)
                        {
                            rotation = wheelFL.localRotation;
                            rotation.y = 0;
                            wheelFL.localRotation = rotation;
                        }
                    }


                    // Straightening counts as done when all four wheels crossed zero this frame
                    // and the front left one landed on exactly 0, or when all four already read
                    // exactly 0.
                    if (brTurned == isTrue && blTurned == isTrue && frTurned == isTrue && flTurned == isTrue)
                        if (wheelFL.localRotation.y == 0)
                            resetdone = true;


                    if (wheelBL.localRotation.y == 0)
                        if (wheelBR.localRotation.y == 0)
                            if (wheelFL.localRotation.y == 0)
                                if (wheelFR.localRotation.y == 0)
                                    resetdone = true;

                    brTurned = false;
                    blTurned = false;
                    frTurned = false;
                    flTurned = false;
                }

                // Fold back: while the back left wheel's z is below zero, the wheels rotate at 160
                // degrees per second in the opposite directions to unfolding. Once its z passes
                // above zero, every wheel is snapped to a zero x, y and z.
                if (resetdone == isTrue)
                {
                    if (!resetonce)
                        if (!(wheelBL.localRotation.z >= 0))
                        {
                            wheelBR.Rotate(0, 0, UnityEngine.Time.deltaTime * -160, UnityEngine.Space.Self);
                            wheelBL.Rotate(0, 0, UnityEngine.Time.deltaTime * 160, UnityEngine.Space.Self);
                            wheelFL.Rotate(0, 0, UnityEngine.Time.deltaTime * 160, UnityEngine.Space.Self);
                            wheelFR.Rotate(0, 0, UnityEngine.Time.deltaTime * -160, UnityEngine.Space.Self);
                        }


                    // The first time the fold-back overshoots, body angular drag drops to 0.05 and
                    // resetonce is set, which stops the straightening and folding steps until the
                    // next flight.
                    if (!(wheelBL.localRotation.z <= 0))
                    {
                        if (!resetonce)
                        {
                            maincar.angularDrag = 0.05f;
                            resetonce = true;
                        }

                        rotation = wheelBR.localRotation;
                        rotation.z = 0;
                        wheelBR.localRotation = rotation;

                        rotation = wheelBL.localRotation;
                        rotation.z = 0;
                        wheelBL.localRotation = rotation;

                        rotation = wheelFR.localRotation;
                        rotation.z = 0;
                        wheelFR.localRotation = rotation;

                        rotation = wheelFL.localRotation;
                        rotation.z = 0;
                        wheelFL.localRotation = rotation;

                        rotation = wheelBR.localRotation;
                        rotation.x = 0;
                        wheelBR.localRotation = rotation;

                        rotation = wheelBL.localRotation;
                        rotation.x = 0;
                        wheelBL.localRotation = rotation;

                        rotation = wheelFR.localRotation;
                        rotation.x = 0;
                        wheelFR.localRotation = rotation;

                        rotation = wheelFL.localRotation;
                        rotation.x = 0;
                        wheelFL.localRotation = rotation;

                        rotation = wheelBR.localRotation;
                        rotation.y = 0;
                        wheelBR.localRotation = rotation;

                        rotation = wheelBL.localRotation;
                        rotation.y = 0;
                        wheelBL.localRotation = rotation;

                        rotation = wheelFR.localRotation;
                        rotation.y = 0;
                        wheelFR.localRotation = rotation;

                        rotation = wheelFL.localRotation;
                        rotation.y = 0;
                        wheelFL.localRotation = rotation;
                    }

                    // The extra colliders are dropped only after the wheels read as folded flat.
                    if (wheelBL.localRotation.z == 0 && collider1.active == isTrue)
                    {
                        collider1.active = false;
                        collider2.active = false;
                    }
                }
            }
            else if (!setupsus)
            {
                // Entering flight clears both landing flags, so the next landing runs its full
                // sequence again.
                resetonce = false;
                resetdone = false;

                // Pitch zone 2 means free pitch. Under FPMode.focusgui, flylock or AI control,
                // pitch beyond 20 degrees either way becomes zone 0 (x between 20 and 180) or zone
                // 1 (x between 180 and 340). Euler angles here run from 0 to 360, so 340 means 20
                // degrees the other way.
                pitchZone = 2;

                if (FPMode.focusgui || ChatScript.flylock || aimanager.isAI)
                {
                    if (!(maincar.rotation.eulerAngles.x <= 20) && !(maincar.rotation.eulerAngles.x >= 180))
                        pitchZone = 0;
                    else if (!(maincar.rotation.eulerAngles.x >= 340) && !(maincar.rotation.eulerAngles.x <= 180))
                        pitchZone = 1;
                }

                // In zone 0, only negative vertical input applies pitch torque, at 1,500,000 times
                // the input per second, so the input can only move the car back out of the limit.
                if (pitchZone == 0)
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_LessThan",
                        !aimanager.isAI
                            ? !photonView.isMine
                                ? (object) netVert
                                : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                    "op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                        new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                                    ? (object) UnityEngine.Input.GetAxis("Vertical")
                                    : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                            : (object) aimanager.verticalInput, 0)) && photonView.isMine)
                        maincar.AddRelativeTorque(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                                Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 1500000,
                                    !aimanager.isAI
                                        ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                            .InvokeBinaryOperator("op_GreaterThan",
                                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                    new object[] {
                                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                            ConduitInputReciever.ht[(object) "dPad"], "y")
                                                    }), 0))
                                            ? (object) UnityEngine.Input.GetAxis("Vertical")
                                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                "op_Division",
                                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                    ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                        : (object) aimanager.verticalInput),
                                UnityEngine.Time.deltaTime)), 0, 0);


                // In zone 1, only positive vertical input applies torque, which is the mirror of
                // zone 0.
                if (pitchZone == 1)
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan",
                        !aimanager.isAI
                            ? !photonView.isMine
                                ? (object) netVert
                                : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                    "op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                        new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                                    ? (object) UnityEngine.Input.GetAxis("Vertical")
                                    : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                            : (object) aimanager.verticalInput, 0)) && photonView.isMine)
                        maincar.AddRelativeTorque(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                                Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 1500000,
                                    !aimanager.isAI
                                        ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                            .InvokeBinaryOperator("op_GreaterThan",
                                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                    new object[] {
                                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                            ConduitInputReciever.ht[(object) "dPad"], "y")
                                                    }), 0))
                                            ? (object) UnityEngine.Input.GetAxis("Vertical")
                                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                "op_Division",
                                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                    ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                        : (object) aimanager.verticalInput),
                                UnityEngine.Time.deltaTime)), 0, 0);

                // Self-levelling pitch: with the vertical input at exactly 0, x between 1.5 and
                // 180 gets -1,000,000 per second, and x above 180 gets +1,000,000, which is 20,000
                // per frame at 0.02 s. Within 1.5 degrees of level it gets no correction.
                pitchRest = 2;

                if (!(maincar.rotation.eulerAngles.x <= 1.5f))
                    if (!(maincar.rotation.eulerAngles.x >= 180))
                        pitchRest = 0;

                if (!(maincar.rotation.eulerAngles.x <= -1.5f))
                    if (!(maincar.rotation.eulerAngles.x <= 180))
                        pitchRest = 1;

                // Levelling reads local input even on remote copies, but only the owner applies
                // it.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                        !aimanager.isAI
                            ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan",
                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                                {
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "y")
                                }), 0))
                                ? (object) UnityEngine.Input.GetAxis("Vertical")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                            : (object) aimanager.verticalInput, 0) && pitchRest == 0 && photonView.isMine)
                    maincar.AddRelativeTorque(1000000 * UnityEngine.Time.deltaTime * (-1), 0, 0);
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                        !aimanager.isAI
                            ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan",
                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                                {
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "y")
                                }), 0))
                                ? (object) UnityEngine.Input.GetAxis("Vertical")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                            : (object) aimanager.verticalInput, 0) && pitchRest == 1 && photonView.isMine)
                    maincar.AddRelativeTorque(1000000 * UnityEngine.Time.deltaTime, 0, 0);

                // Free pitch uses the stronger rate of 5,000,000 times the input per second. For
                // example, input 1 at 0.02 s per frame gives 100,000.
                if (pitchZone == 2 && photonView.isMine)
                    maincar.AddRelativeTorque(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                        Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 5000000,
                                !aimanager.isAI
                                    ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                        .InvokeBinaryOperator("op_GreaterThan",
                                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                    ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                                        ? (object) UnityEngine.Input.GetAxis("Vertical")
                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                    : (object) aimanager.verticalInput), UnityEngine.Time.deltaTime)), 0, 0);

                // moving becomes 1 if either vertical or horizontal input is nonzero. Remote
                // copies use the synced values here.
                moving = 0;

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(!aimanager.isAI
                    ? !photonView.isMine ? (object) netVert
                    : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan",
                        Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                        {
                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                ConduitInputReciever.ht[(object) "dPad"], "y")
                        }), 0))
                        ? (object) UnityEngine.Input.GetAxis("Vertical")
                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                    : (object) aimanager.verticalInput)) moving = 1;

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(!aimanager.isAI
                    ? !photonView.isMine ? (object) netHorz
                    : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan",
                        Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                        {
                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                ConduitInputReciever.ht[(object) "dPad"], "x")
                        }), 0))
                        ? (object) UnityEngine.Input.GetAxis("Horizontal")
                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                    : (object) aimanager.horizontalInput) && moving == 0)
                    moving = 1;

                // Each frame, steering or throttle adds a downward force of 415,000 per second
                // along the local up axis, and throttle adds forward force of 502,400 times the
                // vertical input per second. At 0.02 s with full throttle that is -8,300 up and
                // 10,048 forward. This call has no ownership check, so remote copies apply it too.
                maincar.AddRelativeForce(0, -415000 * moving * UnityEngine.Time.deltaTime,
                    Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_Multiply", 502400 * UnityEngine.Time.deltaTime, !aimanager.isAI
                            ? !photonView.isMine ? (object) netVert : !Boo.Lang.Runtime.RuntimeServices.ToBool(
                                Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                        new object[]
                                        {
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y")
                                        }), 0))
                                ? (object) UnityEngine.Input.GetAxis("Vertical")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                            : (object) aimanager.verticalInput)));

                // Roll is always limited to 30 degrees either way. Zone 1 covers z from 30 to 180,
                // zone 0 covers z from 180 to 330, and zone 2 covers everything else, where roll
                // follows the input freely.
                rollZone = 2;

                if (!(maincar.rotation.eulerAngles.z <= 30) && !(maincar.rotation.eulerAngles.z >= 180))
                    rollZone = 1;
                else if (!(maincar.rotation.eulerAngles.z >= 330) && !(maincar.rotation.eulerAngles.z <= 180))
                    rollZone = 0;

                // Beyond the limit, only the input sign that reduces roll applies, as a fixed
                // 1,500,000 per second torque about the local z axis, regardless of how strong the
                // input is.
                if (rollZone == 0)
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_LessThan",
                        !aimanager.isAI
                            ? !photonView.isMine
                                ? (object) netHorz
                                : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                    "op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                        new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                    ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                    : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                            : (object) aimanager.horizontalInput, 0)) && photonView.isMine)
                        maincar.AddRelativeTorque(0, 0, 1500000 * UnityEngine.Time.deltaTime);


                if (rollZone == 1)
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan",
                        !aimanager.isAI
                            ? !photonView.isMine
                                ? (object) netHorz
                                : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                    "op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                        new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                    ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                    : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                            : (object) aimanager.horizontalInput, 0)) && photonView.isMine)
                        maincar.AddRelativeTorque(0, 0, -1500000 * UnityEngine.Time.deltaTime);

                // Free roll torque is -1,500,000 times the horizontal input per second, so a
                // positive input gives a negative z torque.
                if (rollZone == 2 && photonView.isMine)
                    maincar.AddRelativeTorque(0, 0,
                        Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", -1500000 * UnityEngine.Time.deltaTime,
                                !aimanager.isAI
                                    ? !photonView.isMine
                                        ? (object) netHorz
                                        : !Boo.Lang.Runtime.RuntimeServices.ToBool(
                                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                    new object[] {
                                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                            ConduitInputReciever.ht[(object) "dPad"], "x")
                                                    }), 0))
                                            ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                            : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                "op_Division",
                                                UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                    ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                                    : (object) aimanager.horizontalInput)));

                // Self-levelling roll with no horizontal input: z between 1.5 and 135 gets
                // -900,000 per second, and z above 225 gets +900,000. Between 135 and 225 it is
                // left alone.
                rollRest = 2;

                if (!(maincar.rotation.eulerAngles.z <= 1.5f))
                    if (!(maincar.rotation.eulerAngles.z >= 135))
                        rollRest = 0;

                if (!(maincar.rotation.eulerAngles.z <= -1.5f))
                    if (!(maincar.rotation.eulerAngles.z <= 225))
                        rollRest = 1;

                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                        !aimanager.isAI
                            ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan",
                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                                {
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x")
                                }), 0))
                                ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                            : (object) aimanager.horizontalInput, 0) && rollRest == 0 && photonView.isMine)
                    maincar.AddRelativeTorque(0, 0, 900000 * UnityEngine.Time.deltaTime * (-1));
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                        !aimanager.isAI
                            ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan",
                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                                {
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x")
                                }), 0))
                                ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                            : (object) aimanager.horizontalInput, 0) && rollRest == 1 && photonView.isMine)
                    maincar.AddRelativeTorque(0, 0, 900000 * UnityEngine.Time.deltaTime);

                // Yaw: with pitch within 5 degrees of level and no vertical input, turning uses
                // world-space torque about the vertical axis. Otherwise it uses torque about the
                // body's own up axis. Both are 4,500,000 times the horizontal input per second,
                // which is 90,000 at input 1 and 0.02 s.
                yawDone = false;

                // Nose slightly up, meaning x above 0 and below 5.
                if (!(maincar.rotation.eulerAngles.x >= 5))
                    if (!(maincar.rotation.eulerAngles.x <= 0))
                        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                                !aimanager.isAI
                                    ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                        .InvokeBinaryOperator("op_GreaterThan",
                                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                new object[] {
                                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                        ConduitInputReciever.ht[(object) "dPad"], "y")
                                                }), 0))
                                        ? (object) UnityEngine.Input.GetAxis("Vertical")
                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                    : (object) aimanager.verticalInput, 0))
                        {
                            yawDone = true;

                            if (photonView.isMine)
                                maincar.AddTorque(0,
                                    Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                                        Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                                                4500000,
                                                !aimanager.isAI
                                                    ? !Boo.Lang.Runtime.RuntimeServices.ToBool(
                                                        Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                            "op_GreaterThan",
                                                            Boo.Lang.Runtime.RuntimeServices.Invoke(
                                                                typeof(UnityEngine.Mathf), "Abs", new object[]
                                                                {
                                                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                                        ConduitInputReciever.ht[(object) "dPad"], "x")
                                                                }), 0))
                                                        ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                            "op_Division",
                                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                                ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                                                    : (object) aimanager.horizontalInput),
                                            UnityEngine.Time.deltaTime)), 0);
                        }

                // Nose slightly down, meaning x above 355.
                if (!(maincar.rotation.eulerAngles.x <= 0))
                    if (!(maincar.rotation.eulerAngles.x <= 355))
                        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                                !aimanager.isAI
                                    ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                        .InvokeBinaryOperator("op_GreaterThan",
                                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                new object[] {
                                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                        ConduitInputReciever.ht[(object) "dPad"], "y")
                                                }), 0))
                                        ? (object) UnityEngine.Input.GetAxis("Vertical")
                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                    : (object) aimanager.verticalInput, 0))
                        {
                            yawDone = true;
                            if (photonView.isMine)
                                maincar.AddTorque(0,
                                    Boo.Lang.Runtime.RuntimeServices.UnboxSingle(
                                        Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                                            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply",
                                                4500000,
                                                !aimanager.isAI
                                                    ? !Boo.Lang.Runtime.RuntimeServices.ToBool(
                                                        Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                            "op_GreaterThan",
                                                            Boo.Lang.Runtime.RuntimeServices.Invoke(
                                                                typeof(UnityEngine.Mathf), "Abs", new object[]
                                                                {
                                                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                                        ConduitInputReciever.ht[(object) "dPad"], "x")
                                                                }), 0))
                                                        ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                                            "op_Division",
                                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                                ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                                                    : (object) aimanager.horizontalInput),
                                            UnityEngine.Time.deltaTime)), 0);
                        }

                // yawDone makes sure only one of the two kinds of yaw torque is applied in a
                // frame.
                if (!yawDone && photonView.isMine)
                    maincar.AddRelativeTorque(0,
                        Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 4500000,
                                !aimanager.isAI
                                    ? !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                        .InvokeBinaryOperator("op_GreaterThan",
                                            Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                                new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                    ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                        ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                                    : (object) aimanager.horizontalInput),
                            UnityEngine.Time.deltaTime)), 0);

                // The first flight frame squares every wheel's x and y, marks flight as started,
                // raises angular drag to 4.6 for steadier handling, and clears resetonce.
                if (!hoverstart)
                {
                    rotation = wheelBR.localRotation;
                    rotation.x = 0;
                    wheelBR.localRotation = rotation;

                    rotation = wheelBR.localRotation;
                    rotation.y = 0;
                    wheelBR.localRotation = rotation;

                    rotation = wheelBL.localRotation;
                    rotation.x = 0;
                    wheelBL.localRotation = rotation;

                    rotation = wheelBL.localRotation;
                    rotation.y = 0;
                    wheelBL.localRotation = rotation;

                    rotation = wheelFR.localRotation;
                    rotation.x = 0;
                    wheelFR.localRotation = rotation;

                    rotation = wheelFR.localRotation;
                    rotation.y = 0;
                    wheelFR.localRotation = rotation;

                    rotation = wheelFL.localRotation;
                    rotation.x = 0;
                    wheelFL.localRotation = rotation;

                    rotation = wheelFL.localRotation;
                    rotation.y = 0;
                    wheelFL.localRotation = rotation;

                    hoverstart = true;
                    maincar.angularDrag = 4.6f;
                    resetonce = false;
                }

                // Unfolding: until the back left wheel's quaternion z reaches -0.71, the right
                // wheels rotate +80 and the left wheels -80 degrees per second about z.
                if (!(wheelBL.localRotation.z <= -0.71f))
                {
                    rotation = wheelBR.localRotation;
                    rotation.x = 0;
                    wheelBR.localRotation = rotation;

                    rotation = wheelBL.localRotation;
                    rotation.x = 0;
                    wheelBL.localRotation = rotation;

                    rotation = wheelFR.localRotation;
                    rotation.x = 0;
                    wheelFR.localRotation = rotation;

                    rotation = wheelFL.localRotation;
                    rotation.x = 0;
                    wheelFL.localRotation = rotation;

                    wheelBR.Rotate(0, 0, UnityEngine.Time.deltaTime * 80, UnityEngine.Space.Self);
                    wheelBL.Rotate(0, 0, UnityEngine.Time.deltaTime * (-80), UnityEngine.Space.Self);
                    wheelFL.Rotate(0, 0, UnityEngine.Time.deltaTime * (-80), UnityEngine.Space.Self);
                    wheelFR.Rotate(0, 0, UnityEngine.Time.deltaTime * 80, UnityEngine.Space.Self);
                }

                // An overshoot past -0.71 is clamped in the same frame to exactly ±0.71, with
                // right wheels positive and left wheels negative, and marks the wheels as fully
                // unfolded.
                if (!(wheelBL.localRotation.z >= -0.71f))
                {
                    rotation = wheelBR.localRotation;
                    rotation.z = 0.71f;
                    wheelBR.localRotation = rotation;

                    rotation = wheelBL.localRotation;
                    rotation.z = -0.71f;
                    wheelBL.localRotation = rotation;

                    rotation = wheelFR.localRotation;
                    rotation.z = 0.71f;
                    wheelFR.localRotation = rotation;

                    rotation = wheelFL.localRotation;
                    rotation.z = -0.71f;
                    wheelFL.localRotation = rotation;

                    newhoverstart = true;
                }

                // Once unfolded, the wheels tilt with input at 120 degrees per second up to ±0.35
                // on y. Throttle alone tilts left and right wheels in opposite directions, and
                // steering tilts all four the same way.
                if (hoverstart == isTrue && newhoverstart == isTrue)
                {
                    // Throttle tilt applies only with no steering input, so steering takes
                    // precedence over throttle.
                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                            !aimanager.isAI
                                ? !photonView.isMine ? (object) netHorz
                                : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                    "op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                        new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                    ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                    : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                                : (object) aimanager.horizontalInput, 0))
                    {
                        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_LessThan",
                            !aimanager.isAI
                                ? !photonView.isMine
                                    ? (object) netVert
                                    : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                        "op_GreaterThan",
                                        Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                            new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                                        ? (object) UnityEngine.Input.GetAxis("Vertical")
                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                : (object) aimanager.verticalInput, 0)))
                        {
                            rotation = wheelBR.localRotation;
                            rotation.x = 0;
                            wheelBR.localRotation = rotation;

                            rotation = wheelBL.localRotation;
                            rotation.x = 0;
                            wheelBL.localRotation = rotation;

                            rotation = wheelFR.localRotation;
                            rotation.x = 0;
                            wheelFR.localRotation = rotation;

                            rotation = wheelFL.localRotation;
                            rotation.x = 0;
                            wheelFL.localRotation = rotation;

                            if (!(wheelBR.localRotation.y >= 0.35f))
                                wheelBR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);

                            if (!(wheelBL.localRotation.y <= -0.35f))
                                wheelBL.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);

                            if (!(wheelFR.localRotation.y >= 0.35f))
                                wheelFR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);

                            if (!(wheelFL.localRotation.y <= -0.35f))
                                wheelFL.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);
                        }

                        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                            "op_GreaterThan",
                            !aimanager.isAI
                                ? !photonView.isMine
                                    ? (object) netVert
                                    : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                        "op_GreaterThan",
                                        Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                            new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y")}), 0))
                                        ? (object) UnityEngine.Input.GetAxis("Vertical")
                                        : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                            UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                                : (object) aimanager.verticalInput, 0)))
                        {
                            rotation = wheelBR.localRotation;
                            rotation.x = 0;
                            wheelBR.localRotation = rotation;

                            rotation = wheelBL.localRotation;
                            rotation.x = 0;
                            wheelBL.localRotation = rotation;

                            rotation = wheelFR.localRotation;
                            rotation.x = 0;
                            wheelFR.localRotation = rotation;

                            rotation = wheelFL.localRotation;
                            rotation.x = 0;
                            wheelFL.localRotation = rotation;

                            if (!(wheelBR.localRotation.y <= -0.35f))
                                wheelBR.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);

                            if (!(wheelBL.localRotation.y >= 0.35f))
                                wheelBL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);

                            if (!(wheelFR.localRotation.y <= -0.35f))
                                wheelFR.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);

                            if (!(wheelFL.localRotation.y >= 0.35f))
                                wheelFL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                        }
                    }

                    // Negative steering turns all four wheels toward -0.35, and positive steering
                    // turns them toward +0.35. Each wheel's x is zeroed first so that only y
                    // changes.
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_LessThan",
                        !aimanager.isAI
                            ? !photonView.isMine ? (object) netHorz
                            : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan",
                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                    new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                            : (object) aimanager.horizontalInput, 0)))
                    {
                        rotation = wheelBR.localRotation;
                        rotation.x = 0;
                        wheelBR.localRotation = rotation;

                        rotation = wheelBL.localRotation;
                        rotation.x = 0;
                        wheelBL.localRotation = rotation;

                        rotation = wheelFR.localRotation;
                        rotation.x = 0;
                        wheelFR.localRotation = rotation;

                        rotation = wheelFL.localRotation;
                        rotation.x = 0;
                        wheelFL.localRotation = rotation;

                        if (!(wheelBR.localRotation.y <= -0.35f))
                            wheelBR.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);

                        if (!(wheelBL.localRotation.y <= -0.35f))
                            wheelBL.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);

                        if (!(wheelFR.localRotation.y <= -0.35f))
                            wheelFR.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);

                        if (!(wheelFL.localRotation.y <= -0.35f))
                            wheelFL.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);
                    }

                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                        "op_GreaterThan",
                        !aimanager.isAI
                            ? !photonView.isMine ? (object) netHorz
                            : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator(
                                "op_GreaterThan",
                                Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                    new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                            : (object) aimanager.horizontalInput, 0)))
                    {
                        rotation = wheelBR.localRotation;
                        rotation.x = 0;
                        wheelBR.localRotation = rotation;

                        rotation = wheelBL.localRotation;
                        rotation.x = 0;
                        wheelBL.localRotation = rotation;

                        rotation = wheelFR.localRotation;
                        rotation.x = 0;
                        wheelFR.localRotation = rotation;

                        rotation = wheelFL.localRotation;
                        rotation.x = 0;
                        wheelFL.localRotation = rotation;

                        if (!(wheelBR.localRotation.y >= 0.35f))
                            wheelBR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);

                        if (!(wheelBL.localRotation.y >= 0.35f))
                            wheelBL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);

                        if (!(wheelFR.localRotation.y >= 0.35f))
                            wheelFR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);

                        if (!(wheelFL.localRotation.y >= 0.35f))
                            wheelFL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                    }
                }


                // With no throttle and no steering, the wheels return to straight using the same
                // turn, overshoot and snap rule as the landing path.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                        !aimanager.isAI
                            ? !photonView.isMine ? (object) netVert : !Boo.Lang.Runtime.RuntimeServices.ToBool(
                                Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                                    Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs", new object[]
                                    {
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "y")
                                    }), 0))
                                ? (object) UnityEngine.Input.GetAxis("Vertical")
                                : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                    UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                        ConduitInputReciever.ht[(object) "dPad"], "y"), 50f)
                            : (object) aimanager.verticalInput, 0))
                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                            !aimanager.isAI
                                ? !photonView.isMine ? (object) netHorz
                                : !Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices
                                    .InvokeBinaryOperator("op_GreaterThan",
                                        Boo.Lang.Runtime.RuntimeServices.Invoke(typeof(UnityEngine.Mathf), "Abs",
                                            new object[] {UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                                ConduitInputReciever.ht[(object) "dPad"], "x")}), 0))
                                    ? (object) UnityEngine.Input.GetAxis("Horizontal")
                                    : (object) Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division",
                                        UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                            ConduitInputReciever.ht[(object) "dPad"], "x"), 50f)
                                : (object) aimanager.horizontalInput, 0))
                    {
                        brTurned = false;
                        blTurned = false;
                        frTurned = false;
                        flTurned = false;

                        if (!(wheelBR.localRotation.y <= 0))
                        {
                            wheelBR.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);
                            brTurned = true;
                        }

                        if (!(wheelBL.localRotation.y <= 0))
                        {
                            wheelBL.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);
                            blTurned = true;
                        }

                        if (!(wheelFR.localRotation.y <= 0))
                        {
                            wheelFR.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);
                            frTurned = true;
                        }

                        if (!(wheelFL.localRotation.y <= 0))
                        {
                            wheelFL.Rotate(0, UnityEngine.Time.deltaTime * (-120), 0, UnityEngine.Space.Self);
                            flTurned = true;
                        }


                        if (!(wheelBR.localRotation.y >= 0))
                        {
                            wheelBR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                            if (brTurned == isTrue)
                            {
                                rotation = wheelBR.localRotation;
                                rotation.y = 0;
                                wheelBR.localRotation = rotation;
                            }
                        }

                        if (!(wheelBL.localRotation.y >= 0))
                        {
                            wheelBL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                            if (blTurned == isTrue)
                            {
                                rotation = wheelBL.localRotation;
                                rotation.y = 0;
                                wheelBL.localRotation = rotation;
                            }
                        }

                        if (!(wheelFR.localRotation.y >= 0))
                        {
                            wheelFR.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                            if (frTurned == isTrue)
                            {
                                rotation = wheelFR.localRotation;
                                rotation.y = 0;
                                wheelFR.localRotation = rotation;
                            }
                        }

                        if (!(wheelFL.localRotation.y >= 0))
                        {
                            wheelFL.Rotate(0, UnityEngine.Time.deltaTime * 120, 0, UnityEngine.Space.Self);
                            if (flTurned == isTrue)
                            {
                                rotation = wheelFL.localRotation;
                                rotation.y = 0;
                                wheelFL.localRotation = rotation;
                            }
                        }

                        brTurned = false;
                        blTurned = false;
                        frTurned = false;
                        flTurned = false;
                    }

                // The extra colliders come on once the back left wheel reads the clamp value
                // written above, that is, once unfolding has completed.
                if (wheelBL.localRotation.z == -0.71f && !collider1.active)
                {
                    collider1.active = true;
                    collider2.active = true;
                }
            }

            // The setup delay counts down only while setupsus is set. At zero it clears the flag
            // and reloads 0.2 for the next liftoff.
            if (setupsus == isTrue)
            {
                if (!(counter <= 0)) counter -= UnityEngine.Time.deltaTime;
                if (!(counter > 0))
                {
                    setupsus = false;
                    counter = 0.2f;
                }
            }

            // Ends the frame so that the EMP shutdown below runs only when the main block was
            // skipped because empdisable was set.
            return;
        }

        // During an EMP the owner forces all emitters off every frame. The change broadcast sits
        // inside the skipped block, so remote copies learn of it on the first frame after the EMP
        // ends.
        if (photonView.isMine && empdisable)
        {
            flame1.emit = false;
            flame2.emit = false;
            flame3.emit = false;
            flame4.emit = false;
            spark1.emit = false;
            spark2.emit = false;
            spark3.emit = false;
            spark4.emit = false;
        }
    }
}
