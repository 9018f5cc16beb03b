/*
 * Drives the first-person weapon and camera motion for a networked player: sideways walk bob, look
 * sway, recoil, an idle camera rise and fall, the jump flame, and crouch and landing dips. Awake
 * builds the relCamObj anchor under the camera. Start strips input and motion components from
 * remote copies and tints their materials. Each LateUpdate on the owning client computes
 * gunOffset, advances bobState and idleState, and then places the gun parent at the anchor plus
 * the offsets. The crouch and bendAnimation coroutines resize the CharacterController and move
 * crouchObj, with triggeredKneeBend keeping them apart. The RPCs startCrouch, endCrouch and
 * setJumpFlame are sent to the other clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GunAndCameraBob : Photon.MonoBehaviour
{
    /// <summary>
    /// Weapon transform. The bob states drive its local x, the bob arc and gunOffset.y set its
    /// local y, and recoil sets its local z; its parent is moved each frame to follow relCamObj.
    /// </summary>
    public Transform gunObj;

    /// <summary>
    /// Camera transform. Its starting local y is the base for the idle rise, and relCamObj is
    /// parented to it.
    /// </summary>
    public Transform camObj;

    /// <summary>
    /// Lowered during crouch and landing dips by the full height change of the controller each
    /// frame, raised again on standing, and snapped to local y 0 when full height is reached.
    /// </summary>
    public Transform crouchObj;

    /// <summary>
    /// Side-to-side bob. 0 eases the gun to x 0.13 and holds it there, 1 moves it right to 0.15,
    /// and -1 moves it left to 0.11. Reaching either end flips the state, so a walking gun swings
    /// between 0.11 and 0.15.
    /// </summary>
    private int bobState;

    /// <summary>
    /// Set by crouch and bendAnimation when they start and cleared when they finish, so only one of
    /// them changes the controller height at a time.
    /// </summary>
    private bool triggeredKneeBend;

    /// <summary>
    /// Idle camera cycle: 0 means not started, 1 means rising toward 0.007, and -1 means falling
    /// back to 0.
    /// </summary>
    private int idleState;

    /// <summary>
    /// Current idle lift, kept between about 0 and 0.007. It is added to the camera's local y and
    /// subtracted from relCamObj's local y.
    /// </summary>
    private float idleAmount;

    /// <summary>
    /// Camera local y read in Awake. Idle offsets are applied relative to it rather than added up
    /// frame by frame.
    /// </summary>
    private float initCamY;

    /// <summary>
    /// relCamObj local y read right after it is parented in Awake; the base for its idle
    /// counter-offset.
    /// </summary>
    private float initRelY;

    /// <summary>
    /// Per-frame gun offset: x comes from horizontal look, y from jumping and vertical look, and z
    /// from recoil. The x and y values are kept within ±0.05.
    /// </summary>
    private Vector3 gunOffset;

    private Vector3 origGunPos;

    /// <summary>
    /// Anchor created in Awake under the camera at the gun parent's starting pose. LateUpdate
    /// copies its world position onto the gun parent each frame.
    /// </summary>
    private Transform relCamObj;

    /// <summary>
    /// Read and cleared by the next LateUpdate, which kicks the gun back to a z offset of -0.075.
    /// </summary>
    public bool bulletFire;

    /// <summary>
    /// Compared only with "red" in Start to choose the material tint for remote copies; starts
    /// empty.
    /// </summary>
    public string team;

    public GameObject soldierAnim;

    /// <summary>
    /// soldierAnimation component of soldierAnim, fetched in Awake. Its emitParticles flag is the
    /// jump flame that LateUpdate and setJumpFlame switch.
    /// </summary>
    private soldierAnimation sAnimScript;

    private SpawningScript spawnsrc;

    private AuthGameObject authobj;

    private PauseObject pobj;

    private ChatScript cscript;

    private EndofRound eor;

    private ConduitInputReciever cInput;

    /// <summary>
    /// Renderers whose "Reflective/Bumped Specular" materials are tinted on remote copies in Start.
    /// </summary>
    public Renderer[] rens;

    public Color redColor;

    public Color greyColor;

    /// <summary>
    /// Value between 0 and 1 moved by the crouch RPCs at 5 per second, so a full change takes 0.2
    /// s.
    /// </summary>
    public float globalCrouchBlend;

    /// <summary>
    /// Set to 0.45 by startCrouch and to 1 by endCrouch and by the constructor.
    /// </summary>
    public float crouchSpeedMultiplier;

    /// <summary>
    /// Set by startCrouch and cleared by endCrouch. Each ramp loop checks it, so a later RPC ends
    /// the earlier ramp instead of both changing globalCrouchBlend.
    /// </summary>
    private bool isCrouching;

    public LayerMask layerMask;

    public GunAndCameraBob()
    {
        team = string.Empty;
        crouchSpeedMultiplier = 1F;
    }

    /// <summary>
    /// Runs before Start and LateUpdate and sets up what they rely on: the animation component, the
    /// base heights for the idle motion, and the relCamObj anchor.
    /// </summary>
    public virtual void Awake()
    {
        sAnimScript = (soldierAnimation) soldierAnim.GetComponent(typeof(soldierAnimation));
        initCamY = camObj.localPosition.y;
        origGunPos = gunObj.parent.localPosition;
        // The pose is set in world space before parenting because assigning Transform.parent keeps
        // the world pose. The anchor therefore keeps the gun parent's starting offset from the
        // camera and follows the camera afterwards.
        GameObject gameObject = new GameObject("CamObj");
        relCamObj = gameObject.transform;
        relCamObj.position = gunObj.parent.position;
        relCamObj.rotation = gunObj.parent.rotation;
        relCamObj.parent = camObj.transform;
        // Read after parenting, so the value is relative to the camera.
        initRelY = relCamObj.localPosition.y;
    }

    /// <summary>
    /// Every copy, local or remote, adds its GameObject to SpawningScript.spawnedCars. The
    /// remaining steps depend on whether this client owns the PhotonView.
    /// </summary>
    public virtual void Start()
    {
        SpawningScript.spawnedCars.Add(gameObject);
        // Remote copies lose the look and movement components, so only the owner's input moves the
        // player, and they hide the first-person gun.
        if (!photonView.isMine)
        {
            UnityEngine.Object.Destroy((MouseLook) gameObject.GetComponent(typeof(MouseLook)));
            UnityEngine.Object.Destroy((FPSInputController) gameObject.GetComponent(typeof(FPSInputController)));
            UnityEngine.Object.Destroy((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor)));
            gunObj.renderer.enabled = false;
            // Red-team tint. In game types other than Freeplay, Deathmatch and Survival, matching
            // materials take redColor; in those three they take greyColor in the next block. Other
            // teams keep their materials.
            if (
                ((team == "red")
                 && ((AuthGameObject.gametype != "Freeplay") && (AuthGameObject.gametype != "Deathmatch")))
                && (AuthGameObject.gametype != "Survival"))
            {
                Renderer[] array = rens;
                for (int i = 0; i < array.Length; i++)
                {
                    Renderer renderer = array[i];
                    int num = 0;
                    // Renderer.materials returns this renderer's own material instances, so the
                    // tint changes only this player.
                    Material[] materials = renderer.materials;
                    for (int num2 = materials.Length; num < num2; num++)
                    {
                        if (materials[num].shader.name == "Reflective/Bumped Specular")
                        {
                            materials[num].color = redColor;
                        }
                    }
                }
            }
            // Red team in Freeplay, Deathmatch or Survival gets greyColor on the same materials.
            if (team == "red")
            {
                if ((AuthGameObject.gametype == "Freeplay") || (AuthGameObject.gametype == "Deathmatch")
                    || (AuthGameObject.gametype == "Survival"))
                {
                    Renderer[] array2 = rens;
                    for (int j = 0; j < array2.Length; j++)
                    {
                        Renderer renderer2 = array2[j];
                        int num3 = 0;
                        Material[] materials2 = renderer2.materials;
                        for (int num4 = materials2.Length; num3 < num4; num3++)
                        {
                            if (materials2[num3].shader.name == "Reflective/Bumped Specular")
                            {
                                materials2[num3].color = greyColor;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // The owner deactivates its own third-person body together with all of its children.
            transform.Find("soldier3rdPerson").gameObject.SetActiveRecursively(false);
        }
        if (photonView.isMine)
        {
            // Only the owner's client sets the main camera's near clip plane to 0.1.
            Camera.main.nearClipPlane = 0.1f;
        }
        // Runs on every copy after the steps above. It sends preSetAllObj to /GUI/QualitySettings,
        // and at quality level 0 it also sends setAllObjectsSimp.
        GameObject.Find("/GUI/QualitySettings").SendMessage("preSetAllObj");
        if (QualitySettings.GetQualityLevel() == 0)
        {
            GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
        }
    }

    /// <summary>
    /// RPC sent by the owner's LateUpdate only when the flame state changes. It sets the flame on
    /// the copy that receives it.
    /// </summary>
    [RPC]
    public virtual void setJumpFlame(bool b)
    {
        sAnimScript.emitParticles = b;
    }

    /// <summary>
    /// Only the owner's copy does anything here, and the motion runs only while not disconnecting
    /// and while both the pause and end-of-round overlays are at alpha 0. The offsets are computed
    /// first, then the gun's local x and y, and last the gun parent is snapped to relCamObj and
    /// shifted, so this frame's offsets apply to this frame's anchor.
    /// </summary>
    public virtual void LateUpdate()
    {
        // While the end-of-round screen or the pause overlay is showing, the cursor is released.
        if (
            (photonView.isMine
             && (((EndofRound.alphastat != 0) || (PauseObject.pubalpha != 0)))))
        {
            Screen.lockCursor = false;
        }
        if ((photonView.isMine && (!ChatScript.isDisconnecting && ((PauseObject.pubalpha == 0) && (EndofRound.alphastat == 0)))))
        {
            CharacterController characterController =
                (CharacterController) GetComponent(typeof(CharacterController));
            // The cursor is locked while it is hidden and unlocked while Screen.showCursor is
            // true.
            if (
                (!Screen.showCursor && (PauseObject.pubalpha == 0)))
            {
                Screen.lockCursor = true;
            }
            else
            {
                Screen.lockCursor = false;
            }
            // Horizontal sway. The target is -0.1 times the input clamped to -1..1, where the
            // input is Mouse X when positive and otherwise the touch pad x divided by 3.5. With
            // Mouse X = 0.3 the target is -0.03; SmoothStep with t = 8·deltaTime (about 0.13 at 60
            // fps) moves part of the way each frame, and the result is clamped to ±0.05.
            if (
                ((Input.GetAxis("Mouse X") != 0)
                 || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                     "op_GreaterThan",
                     RuntimeServices.Invoke(
                         typeof(Mathf),
                         "Abs",
                         new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["tPad"], "x") }),
                     0))))
            {
                gunOffset.x = Mathf.Clamp(
                    Mathf.SmoothStep(
                        gunOffset.x,
                        (0.1f
                         * (-Mathf.Clamp(
                             RuntimeServices.UnboxSingle(
                                 (Input.GetAxis("Mouse X") <= 0)
                                     ? RuntimeServices.InvokeBinaryOperator(
                                         "op_Division",
                                         UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["tPad"], "x"),
                                         3.5f)
                                     : Input.GetAxis("Mouse X")), -1, 1))),
                        8f * Time.deltaTime),
                    -0.05f,
                    0.05f);
            }
            else
            {
                // With no horizontal input, the sway eases back to 0 faster, with t =
                // 15·deltaTime.
                gunOffset.x = Mathf.Clamp(Mathf.SmoothStep(gunOffset.x, 0f, 15f * Time.deltaTime), -0.05f, 0.05f);
            }
            // In the air with jump held, y is pulled toward -0.1, but the clamp holds it at -0.05.
            // The flame is switched and the RPC sent only on a change, so other clients get one
            // message per switch rather than one per frame.
            if (
                ((Input.GetButton("Jump") || RuntimeServices.ToBool(ConduitInputReciever.ht["jump"])) && !characterController.isGrounded))
            {
                gunOffset.y = Mathf.Clamp(Mathf.SmoothStep(gunOffset.y, -0.1f, 8f * Time.deltaTime), -0.05f, 0.05f);
                if (!sAnimScript.emitParticles)
                {
                    sAnimScript.emitParticles = true;
                    ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC(
                        "setJumpFlame",
                        PhotonTargets.Others,
                        new object[] { true });
                }
            }
            // In the air without jump, y heads toward +0.1 (clamped to 0.05) and the flame goes
            // off. On the ground neither branch runs, so the flame keeps its last state.
            if (
                ((!Input.GetButton("Jump") && !RuntimeServices.ToBool(ConduitInputReciever.ht["jump"])) && !characterController.isGrounded))
            {
                gunOffset.y = Mathf.Clamp(Mathf.SmoothStep(gunOffset.y, 0.1f, 8f * Time.deltaTime), -0.05f, 0.05f);
                if (sAnimScript.emitParticles)
                {
                    sAnimScript.emitParticles = false;
                    ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC(
                        "setJumpFlame",
                        PhotonTargets.Others,
                        new object[] { false });
                }
            }
            // Vertical sway works like the horizontal sway, using Mouse Y and the touch pad y.
            // Both branches start from the value the jump step just wrote, so in the air the jump
            // push and this pull are applied one after the other each frame.
            if (
                ((Input.GetAxis("Mouse Y") != 0)
                 || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                     "op_GreaterThan",
                     RuntimeServices.Invoke(
                         typeof(Mathf),
                         "Abs",
                         new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["tPad"], "y") }),
                     0))))
            {
                gunOffset.y = Mathf.Clamp(
                    Mathf.SmoothStep(
                        gunOffset.y,
                        (0.1f
                         * (-Mathf.Clamp(
                             RuntimeServices.UnboxSingle(
                                 (Input.GetAxis("Mouse Y") <= 0)
                                     ? RuntimeServices.InvokeBinaryOperator(
                                         "op_Division",
                                         UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["tPad"], "y"),
                                         3.5f)
                                     : Input.GetAxis("Mouse Y")), -1, 1))),
                        8f * Time.deltaTime),
                    -0.05f,
                    0.05f);
            }
            else
            {
                gunOffset.y = Mathf.Clamp(Mathf.SmoothStep(gunOffset.y, 0f, 15f * Time.deltaTime), -0.05f, 0.05f);
            }
            // Recoil. A shot sets the z offset to -0.075 at once, and it then eases back to 0 with
            // t = 15·deltaTime; z is not clamped.
            if (bulletFire)
            {
                bulletFire = false;
                gunOffset.z = -0.075f;
            }
            else
            {
                gunOffset.z = Mathf.SmoothStep(gunOffset.z, 0f, 15f * Time.deltaTime);
            }
            // State 0 returns the gun to the centre x of 0.13. It moves at 0.08 per second from
            // the right and 0.15 per second from the left, and Max and Min stop it exactly at 0.13
            // rather than overshooting.
            if (bobState == 0)
            {
                if (gunObj.localPosition.x != 0.13f)
                {
                    if (gunObj.localPosition.x > 0.13f)
                    {
                        float x = Mathf.Max(gunObj.localPosition.x - (0.08f * Time.deltaTime), 0.13f);
                        Vector3 localPosition = gunObj.localPosition;
                        localPosition.x =x;
                        gunObj.localPosition = localPosition;
                    }
                    if (gunObj.localPosition.x < 0.13f)
                    {
                        float x2 = Mathf.Min(gunObj.localPosition.x + (0.15f * Time.deltaTime), 0.13f);
                        Vector3 localPosition2 = gunObj.localPosition;
                        localPosition2.x =x2;
                        gunObj.localPosition = localPosition2;
                    }
                }
            }
            // Moving left at 0.1 per second. Max lands exactly on 0.11, so the equality test below
            // catches it and reverses the direction. One sweep of 0.04 takes 0.4 s.
            if (bobState == -1)
            {
                if (gunObj.localPosition.x > 0.11f)
                {
                    float x3 = Mathf.Max(gunObj.localPosition.x - (0.1f * Time.deltaTime), 0.11f);
                    Vector3 localPosition3 = gunObj.localPosition;
                    localPosition3.x =x3;
                    gunObj.localPosition = localPosition3;
                }
                if (gunObj.localPosition.x == 0.11f)
                {
                    bobState = 1;
                }
            }
            // Moving right to 0.15 and then reversing, the mirror of the state above.
            if (bobState == 1)
            {
                if (gunObj.localPosition.x < 0.15f)
                {
                    float x4 = Mathf.Min(gunObj.localPosition.x + (0.1f * Time.deltaTime), 0.15f);
                    Vector3 localPosition4 = gunObj.localPosition;
                    localPosition4.x =x4;
                    gunObj.localPosition = localPosition4;
                }
                if (gunObj.localPosition.x == 0.15f)
                {
                    bobState = -1;
                }
            }
            // The gun height follows a shallow arc over the sweep: y = 0.63 + gunOffset.y -
            // 50·(x-0.13)². At x = 0.15, 50 × 0.02² gives a dip of 0.02, so the gun is highest in
            // the centre and lowest at both ends.
            float y = 0.63f + gunOffset.y
                      + (0f
                         - (50f * ((gunObj.localPosition.x - 0.13f) * (gunObj.localPosition.x - 0.13f))));
            Vector3 localPosition5 = gunObj.localPosition;
            localPosition5.y =y;
            gunObj.localPosition = localPosition5;
            // Moving means a keyboard axis at exactly ±1 or any non-zero d-pad value; an axis
            // still ramping between 0 and 1 does not count. Walking starts the bob only from state
            // 0, on the ground, without Fire1 held and without the tPadState flag. Being in the
            // air or holding Fire1 stops it.
            if ((
                ((Input.GetAxis("Vertical") == 1)
                  || (Input.GetAxis("Horizontal") == 1))
                 || ((Input.GetAxis("Vertical") == -1)
                     || (Input.GetAxis("Horizontal") == -1))
                 || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                     "op_GreaterThan",
                     RuntimeServices.Invoke(
                         typeof(Mathf),
                         "Abs",
                         new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "x") }),
                     0))
                 || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                     "op_GreaterThan",
                     RuntimeServices.Invoke(
                         typeof(Mathf),
                         "Abs",
                         new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "y") }),
                     0))))
            {
                if (((bobState == 0) && characterController.isGrounded) && !Input.GetButton("Fire1")
                    && !RuntimeServices.ToBool(ConduitInputReciever.ht["tPadState"]))
                {
                    bobState = 1;
                }
                else if (!characterController.isGrounded || Input.GetButton("Fire1"))
                {
                    bobState = 0;
                }
            }
            else
            {
                // Without movement, the bob also returns to state 0.
                if (((((Input.GetAxis("Vertical") != 1) && (Input.GetAxis("Horizontal") != 1))
                      && ((Input.GetAxis("Vertical") != -1) && (Input.GetAxis("Horizontal") != -1)))
                     && (RuntimeServices.EqualityOperator(
                         RuntimeServices.Invoke(
                             typeof(Mathf),
                             "Abs",
                             new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "x") }),
                         0)
                         && RuntimeServices.EqualityOperator(
                             RuntimeServices.Invoke(
                                 typeof(Mathf),
                                 "Abs",
                                 new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "y") }),
                             0))) || (!characterController.isGrounded || Input.GetButton("Fire1")))
                {
                    bobState = 0;
                }
            }
            // Idle requires every axis and the d-pad to be exactly 0. A cycle already running
            // continues, while any input resets idleState to 0 but leaves idleAmount and the
            // camera where they are.
            if (
                ((Input.GetAxis("Vertical") == 0) && (Input.GetAxis("Horizontal") == 0))
                && (RuntimeServices.EqualityOperator(
                    RuntimeServices.Invoke(
                        typeof(Mathf),
                        "Abs",
                        new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "x") }),
                    0)
                 && RuntimeServices.EqualityOperator(
                     RuntimeServices.Invoke(
                         typeof(Mathf),
                         "Abs",
                         new object[] { UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "y") }),
                     0)))
            {
                if (idleState == 0)
                {
                    idleState = 1;
                }
            }
            else
            {
                idleState = 0;
            }
            // Rising. SmoothStep aims at 0.008, past the 0.007 switch point, so the threshold is
            // actually reached instead of only approached. The camera moves up by idleAmount while
            // relCamObj, its child, moves down by the same amount, so the gun anchor stays still
            // in the world while the view rises.
            if (idleState == 1)
            {
                if (idleAmount < 0.007f)
                {
                    idleAmount =
                        Mathf.SmoothStep(idleAmount, 0.00800000057f, 3.5f * Time.deltaTime);
                    float y2 = initCamY + idleAmount;
                    Vector3 localPosition6 = camObj.localPosition;
                    localPosition6.y =y2;
                    camObj.localPosition = localPosition6;
                    float y3 = initRelY - idleAmount;
                    Vector3 localPosition7 = relCamObj.localPosition;
                    localPosition7.y =y3;
                    relCamObj.localPosition = localPosition7;
                }
                else
                {
                    // Switches to falling, starting from exactly 0.007.
                    idleState = -1;
                    idleAmount = 0.00700000022f;
                }
            }
            // Falling. The target of -0.001 lies below 0 so the value crosses 0, after which the
            // cycle restarts by rising from 0.
            if (idleState == -1)
            {
                if (idleAmount > 0f)
                {
                    idleAmount = Mathf.SmoothStep(idleAmount, -0.001f, 3.5f * Time.deltaTime);
                    float y4 = initCamY + idleAmount;
                    Vector3 localPosition8 = camObj.localPosition;
                    localPosition8.y =y4;
                    camObj.localPosition = localPosition8;
                    float y5 = initRelY - idleAmount;
                    Vector3 localPosition9 = relCamObj.localPosition;
                    localPosition9.y =y5;
                    relCamObj.localPosition = localPosition9;
                }
                else
                {
                    idleState = 1;
                    idleAmount = 0f;
                }
            }
            // Leaving the ground starts one bendAnimation, which waits for landing. The flag stops
            // it from being started again on every frame in the air.
            if (!triggeredKneeBend && !characterController.isGrounded)
            {
                triggeredKneeBend = true;
                StartCoroutine(bendAnimation());
            }
            // Starts crouch on the Shift press; crouch does nothing if a bend or crouch is already
            // running.
            if (Input.GetButtonDown("Shift"))
            {
                StartCoroutine(crouch());
            }
            // Final placement. The gun parent moves to relCamObj's world position and is then
            // shifted along its local x by the sway; the gun's local z is the base 0.1696574 plus
            // recoil.
            gunObj.parent.position = relCamObj.position;
            float x5 = gunObj.parent.localPosition.x + gunOffset.x;
            Vector3 localPosition10 = gunObj.parent.localPosition;
            localPosition10.x =x5;
            gunObj.parent.localPosition = localPosition10;
            float z = 0.1696574f + gunOffset.z;
            Vector3 localPosition11 = gunObj.localPosition;
            localPosition11.z =z;
            gunObj.localPosition = localPosition11;
            // Copies only the x component of the camera's local rotation quaternion onto the gun
            // parent's rotation, leaving its y, z and w as they were.
            float x6 = camObj.localRotation.x;
            Quaternion localRotation = gunObj.parent.localRotation;
            localRotation.x =x6;
            gunObj.parent.localRotation = localRotation;
        }
    }

    /// <summary>
    /// Run on other clients through the RPC sent by crouch. Ramps globalCrouchBlend from its
    /// current value up to 1 at 5 per second while isCrouching stays true.
    /// </summary>
    [RPC]
    public virtual IEnumerator startCrouch()
    {
        Debug.Log("Network crouch!");
        isCrouching = true;
        crouchSpeedMultiplier = 0.45f;
        while ((globalCrouchBlend < 1f) && isCrouching)
        {
            globalCrouchBlend = Mathf.Min(1f, globalCrouchBlend + (5f * Time.deltaTime));
            yield return null;
        }
    }

    /// <summary>
    /// Reverse ramp down to 0. Clearing isCrouching first ends any startCrouch loop that is still
    /// running.
    /// </summary>
    [RPC]
    public virtual IEnumerator endCrouch()
    {
        UnityEngine.Debug.Log("Network end crouch!");
        isCrouching = false;
        crouchSpeedMultiplier = 1f;
        while ((globalCrouchBlend > 0) && !isCrouching)
        {
            globalCrouchBlend = Mathf.Max(0, globalCrouchBlend - (5f * Time.deltaTime));
            yield return null;
        }
    }

    /// <summary>
    /// Runs only for the owner and only when no bend or crouch is running. It slows movement to 45%
    /// and tells other clients, shrinks the controller while Shift is held, waits for release,
    /// tells other clients, grows back when there is room, and restores speed by dividing by 0.45.
    /// </summary>
    public virtual IEnumerator crouch()
    {
        if (photonView.isMine && !triggeredKneeBend)
        {
            triggeredKneeBend = true;
            ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC(
                "startCrouch",
                PhotonTargets.Others,
                new object[] { });
            CharacterController controller = (CharacterController) GetComponent(typeof(CharacterController));
            ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxForwardSpeed =
                ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxForwardSpeed * 0.45f;
            ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxSidewaysSpeed =
                ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxSidewaysSpeed * 0.45f;
            ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxBackwardsSpeed =
                ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxBackwardsSpeed * 0.45f;
            // Shrinking. Height drops 2.5 per second down to 1.625, and the collider centre drops
            // by half that amount so the bottom of the capsule stays put, while crouchObj drops by
            // the full amount. From height 2, the 0.375 drop takes 0.15 s; at the minimum the
            // centre is set directly to y -0.1875.
            while ((controller.height > 1.625f) && Input.GetButton("Shift"))
            {
                controller.height =
                    Mathf.Max(1.625f, controller.height - (2.5f * Time.deltaTime));
                Vector3 localPosition = crouchObj.localPosition;
                float y = crouchObj.localPosition.y - (((5f * Time.deltaTime) / 2));
                Vector3 localPosition2 = crouchObj.localPosition;
                localPosition2.y =y;
                localPosition = localPosition2;
                crouchObj.localPosition = localPosition2;
                controller.center =
                    controller.center - new Vector3(0f, ((2.5f * Time.deltaTime) / 2), 0f);
                if (controller.height == 1.625f)
                {
                    controller.center = new Vector3(0f, -0.1875f, 0.15f);
                }
                yield return null;
            }
            // Stays crouched until Shift is released. Releasing early skips straight to standing
            // up from the partial height.
            while (Input.GetButton("Shift"))
            {
                yield return null;
            }
            ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC(
                "endCrouch",
                PhotonTargets.Others,
                new object[] { });
            // Growth happens only on frames where the "Trigger" child's CheckIfSpaceIsClear
            // reports isClear; otherwise the loop just waits a frame.
            CheckIfSpaceIsClear isClearObj =
                (CheckIfSpaceIsClear) transform.Find("Trigger").GetComponent(typeof(CheckIfSpaceIsClear));
            while (controller.height < 2f)
            {
                if (isClearObj.isClear)
                {
                    controller.height = Mathf.Min(2f, controller.height + (2.5f * Time.deltaTime));
                    Vector3 localPosition3 = crouchObj.localPosition;
                    float y2 = crouchObj.localPosition.y + (((5f * Time.deltaTime) / 2));
                    Vector3 localPosition4 = crouchObj.localPosition;
                    localPosition4.y =y2;
                    localPosition3 = localPosition4;
                    crouchObj.localPosition = localPosition4;
                    controller.center = controller.center
                                        + new Vector3(0f, ((2.5f * Time.deltaTime) / 2), 0f);
                    // At full height, the centre and crouchObj are set directly to their standing
                    // values.
                    if (controller.height == 2f)
                    {
                        controller.center = new Vector3(0f, 0f, 0.15f);
                        int y3 = 0;
                        Vector3 localPosition5 = crouchObj.localPosition;
                        localPosition5.y =y3;
                        localPosition3 = localPosition5;
                        crouchObj.localPosition = localPosition5;
                    }
                }
                yield return null;
            }
            ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxForwardSpeed =
                ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxForwardSpeed / 0.45f;
            ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxSidewaysSpeed =
                ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxSidewaysSpeed / 0.45f;
            ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxBackwardsSpeed =
                ((CharacterMotor) gameObject.GetComponent(typeof(CharacterMotor))).movement.maxBackwardsSpeed / 0.45f;
            // Cleared only after the speeds are restored, so a new crouch or bend cannot start
            // mid-way.
            triggeredKneeBend = false;
        }
    }

    /// <summary>
    /// Landing dip for the owner, started from LateUpdate when the player leaves the ground. It
    /// waits until grounded, lowers the controller the same way crouch does while Shift is not
    /// held, and raises it again when there is room. Unlike crouch, it changes no speeds and sends
    /// no RPC.
    /// </summary>
    public virtual IEnumerator bendAnimation()
    {
        if (photonView.isMine)
        {
            CharacterController controller = (CharacterController) GetComponent(typeof(CharacterController));
            while (!controller.isGrounded)
            {
                yield return null;
            }
            while ((controller.height > 1.625f) && !Input.GetButton("Shift"))
            {
                controller.height =
                    Mathf.Max(1.625f, controller.height - (2.5f * Time.deltaTime));
                Vector3 localPosition = crouchObj.localPosition;
                float y = crouchObj.localPosition.y - (((5f * Time.deltaTime) / 2));
                Vector3 localPosition2 = crouchObj.localPosition;
                localPosition2.y =y;
                localPosition = localPosition2;
                crouchObj.localPosition = localPosition2;
                controller.center =
                    controller.center - new Vector3(0f, ((2.5f * Time.deltaTime) / 2), 0f);
                if (controller.height == 1.625f)
                {
                    controller.center = new Vector3(0f, -0.1875f, 0.15f);
                }
                yield return null;
            }
            // If Shift is held when the dip stops, standing up is skipped and the height stays
            // where it is; triggeredKneeBend is still cleared.
            if (!Input.GetButton("Shift"))
            {
                CheckIfSpaceIsClear isClearObj =
                    (CheckIfSpaceIsClear) transform.Find("Trigger").GetComponent(typeof(CheckIfSpaceIsClear));
                while (controller.height < 2f)
                {
                    if (isClearObj.isClear)
                    {
                        controller.height = Mathf.Min(2f, controller.height + (2.5f * Time.deltaTime));
                        Vector3 localPosition3 = crouchObj.localPosition;
                        float y2 = crouchObj.localPosition.y + (((5f * Time.deltaTime) / 2));
                        Vector3 localPosition4 = crouchObj.localPosition;
                        localPosition4.y =y2;
                        localPosition3 = localPosition4;
                        crouchObj.localPosition = localPosition4;
                        controller.center = controller.center
                                            + new Vector3(0f, ((2.5f * Time.deltaTime) / 2), 0f);
                        if (controller.height == 2f)
                        {
                            controller.center = new Vector3(0f, 0f, 0.15f);
                            int y3 = 0;
                            Vector3 localPosition5 = crouchObj.localPosition;
                            localPosition5.y =y3;
                            localPosition3 = localPosition5;
                            crouchObj.localPosition = localPosition5;
                        }
                    }
                    yield return null;
                }
            }
            triggeredKneeBend = false;
        }
    }
}
