/*
 * Makes a networked vehicle turn translucent for a timed cloak and then restores its look, keeping
 * every copy of the car in step over Photon RPCs. Start waits three frames, records each
 * renderer's original shaders and settles defaulttag, which Update, flash, Cloak, uncloak and
 * cloakkill check before acting. Cloak swaps materials to a transparent shader at low alpha, and
 * uncloak or cloakkill put the recorded shaders back in the order they were saved. The owning
 * client runs the 35-second countdown inside Cloak, draws the remaining-time bar in OnGUI, tells
 * bots about the cloak, and broadcasts uncloak to all clients when time runs out. Remote copies
 * learn the tag and the current cloak state from the owner through getTag, setTag and
 * areYouCloaked.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CloakPickup : Photon.MonoBehaviour
{
	/// <summary>
	/// Transparent shader looked up once in Awake; every cloak pass assigns it, so it must be set
	/// before any Cloak, flash or onlysetMats call.
	/// </summary>
	private Shader cloakmat;
	public Renderer mainmesh;
	public Renderer tyremesh1;
	public Renderer tyremesh2;
	public Renderer tyremesh3;
	public Renderer tyremesh4;
	public GameObject blobshadow;
	public Texture bumpMap;
	public Texture noMap;
	public Renderer shock1;
	public Renderer shock2;
	public Renderer shock3;
	public Renderer shock4;
	public Renderer large1;
	public Renderer large2;
	public Renderer small1;
	public Renderer small2;
	public Renderer laser;
	public Renderer laserpeg;
	public Renderer barrel;
	public Renderer @base;
	/// <summary>
	/// Original shaders per renderer, filled by Start in material order; uncloak and cloakkill read
	/// them back by the same index, so entry n belongs to material n of the matching renderer.
	/// </summary>
	public UnityScript.Lang.Array mainmat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array barrelmat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array basemat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array large1mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array large2mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array small1mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array small2mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array tyremesh1mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array tyremesh2mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array tyremesh3mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array tyremesh4mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array lasermat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array laserpegmat = new UnityScript.Lang.Array();
	public GameObject playernameobj;
	public GameObject playerhealth;
	public GameObject teamobj;
	public GameObject maincar;
	/// <summary>
	/// Tag the object returns to on uncloak. It stays empty until Start or setTag fills it, and
	/// while empty the cloak, flash and restore methods do nothing, so RPCs that arrive before then
	/// are ignored.
	/// </summary>
	public string defaulttag;
	public UnityScript.Lang.Array flagclampmat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array flagpolemat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array flagmat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array flagclamp2mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array flagpole2mat = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array flag2mat = new UnityScript.Lang.Array();
	public Renderer flagclamp;
	public Renderer flagpole;
	public Renderer flag;
	public Renderer flagclamp2;
	public Renderer flagpole2;
	public Renderer flag2;
	public AudioController acon;
	/// <summary>
	/// Extra renderers cloaked alongside the fixed parts; their original shaders go into
	/// cloakobjectsarr rather than a per-renderer array.
	/// </summary>
	public Renderer[] cloakobjects;
	/// <summary>
	/// Flat list of the cloakobjects shaders, pushed renderer by renderer and material by material;
	/// the restore loops walk the same order and then clear it.
	/// </summary>
	public UnityScript.Lang.Array cloakobjectsarr = new UnityScript.Lang.Array();
	private int timerid;
	/// <summary>
	/// Smoothed width of the time bar in pixels; it starts at 35 and is reset to 35 on each cloak.
	/// </summary>
	private float curwidth = 35f;
	public SpawningScript spwnscript;
	public AuthGameObject authobj;
	public HealthBar hbar;
	/// <summary>
	/// Records which quality branch in Update last re-ran Start: false after reacting to level 0,
	/// true after reacting to leaving it, so each switch re-runs Start once.
	/// </summary>
	private bool onlyonce = true;
	/// <summary>
	/// Seconds of cloak left on the owning client; Cloak counts it down each frame and cloakkill
	/// zeroes it to end the countdown early.
	/// </summary>
	private float timeleft = 35f;
	/// <summary>
	/// True only on the owner while Cloak's countdown loop is running; it drives the GUI bar and
	/// the fade, and blocks a second save of the cloakobjects shaders.
	/// </summary>
	private bool iscloaked;
	public GUIStyle mainskin;
	public Texture[] disbars;
	/// <summary>
	/// Opacity of the owner's time bar, moved toward 1 while cloaked and toward 0 otherwise by
	/// Update.
	/// </summary>
	private float alpha;
	private float prevwidth = 75f;
	/// <summary>
	/// When true, Update blinks mydot; set on remote copies of an enemy car that cloaks.
	/// </summary>
	private bool blinkdot;
	/// <summary>
	/// Seconds left in the current blink phase: 0.5 visible, then 2.5 hidden.
	/// </summary>
	private float bdottimer = 0.5f;
	/// <summary>
	/// True while the dot is in its visible phase, so the next timeout hides it.
	/// </summary>
	private bool boff = true;
	/// <summary>
	/// Shared by every instance: set by the owner's Cloak and cleared by uncloak or cloakkill, so
	/// it reflects the local player's cloak only.
	/// </summary>
	[NonSerialized]
	public static bool iscloakedstat;
	public Renderer mydot;
	/// <summary>
	/// Cloak state of this copy on every client, owner or not; flash, LateUpdate and areYouCloaked
	/// read it.
	/// </summary>
	private bool thiscarcloaked;
	/// <summary>
	/// Also shared: true only when the local player's cloak came through id 1245, false for 1246 or
	/// after uncloaking.
	/// </summary>
	[NonSerialized]
	public static bool iscloakedfrompickup;
	/// <summary>
	/// Quality level seen in the previous LateUpdate; starting at 3 makes the first frame at any
	/// other level count as a change.
	/// </summary>
	private int lastqlevel = 3;
	/// <summary>
	/// Stops a second flash from overlapping one whose 0.2 s wait is still pending.
	/// </summary>
	private bool flashing;
	public GameObject backlights;

	/// <summary>
	/// Reports this copy's cloak flag, which is true on remote copies as well as on the owner.
	/// </summary>
	public virtual bool returnCloakState()
	{
		return thiscarcloaked;
	}
	/// <summary>
	/// Replies to t with a label made from two object names, such as "Bob - 80%" when playernameobj
	/// is named Bob and playerhealth is named 80. The label is sent only when SpawningScript.team2
	/// is red or blue, while the team number goes out on every call: 0 if teamobj is named red,
	/// otherwise 1.
	/// </summary>
	public virtual void returnpname(GameObject t)
	{
		int team;
		team = 0;
		if (teamobj.name == "red")
		{
			team = 0;
		}
		else
		{
			team = 1;
		}
		if (SpawningScript.team2 == "red")
		{
			t.SendMessage("returnedname", playernameobj.name + " - " + playerhealth.name + "%");
		}
		else if (SpawningScript.team2 == "blue")
		{
			t.SendMessage("returnedname", playernameobj.name + " - " + playerhealth.name + "%");
		}
		t.SendMessage("returnedteam", team);
	}
	/// <summary>
	/// Each frame: re-runs Start once when the quality level drops to 0 or leaves 0 again, fades
	/// the owner's bar alpha, and runs the enemy dot blink.
	/// </summary>
	public virtual void Update()
	{
		// Start appends to the saved-shader arrays, and the restore loops read from index 0, so on
		// a re-run the entries from the first capture are the ones that get restored.
		if (defaulttag != string.Empty)
		{
			if (QualitySettings.GetQualityLevel() == 0 && onlyonce)
			{
				onlyonce = false;
				StartCoroutine(Start());
			}
			else if (QualitySettings.GetQualityLevel() != 0 && !onlyonce)
			{
				onlyonce = true;
				StartCoroutine(Start());
			}
		}
		if (photonView.isMine)
		{
			if (iscloaked)
			{
				if (alpha < 1f)
				{
					// At 2.5 per second the bar goes from fully transparent to opaque in 0.4 s;
					// after it passes 1, the next frame clamps it.
					alpha += Time.deltaTime * 2.5f;
				}
				else
				{
					alpha = 1f;
				}
			}
			else if (alpha > 0)
			{
				// Fading out can leave alpha slightly below 0 for one frame, and the following
				// frame sets it to 0.
				alpha -= Time.deltaTime * 2.5f;
			}
			else
			{
				alpha = 0;
			}
		}
		// A dead owner tells every client to stop blinking its dot; this repeats every frame while
		// the local blinkdot stays set.
		if (blinkdot && photonView.isMine && HealthBar.isdead == true)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("noBlink", PhotonTargets.All);
		}
		if (blinkdot)
		{
			// The dot shows for 0.5 s and hides for 2.5 s, a 3 s cycle; for example, after 0.5 s
			// visible boff flips to false and the timer restarts at 2.5.
			if (bdottimer > 0)
			{
				bdottimer -= Time.deltaTime;
			}
			else if (boff == true)
			{
				boff = false;
				bdottimer = 2.5f;
				mydot.enabled = false;
			}
			else
			{
				boff = true;
				bdottimer = 0.5f;
				mydot.enabled = true;
			}
		}
		else if (mydot.enabled == false)
		{
			// When blinking stops partway through a hidden phase, this re-shows the dot.
			mydot.enabled = true;
		}
	}
	/// <summary>
	/// Called on all clients to stop the dot blink and leave the dot visible.
	/// </summary>
	[RPC]
	public virtual void noBlink()
	{
		blinkdot = false;
		mydot.enabled = true;
	}
	/// <summary>
	/// Briefly raises a cloaked car's alpha from 0.025 to 0.17 for 0.2 s and then drops it back.
	/// The owner runs it and forwards the same call to the other clients, so every copy shows the
	/// flash.
	/// </summary>
	[RPC]
	public virtual IEnumerator flash()
	{
		if (defaulttag != string.Empty)
		{
			// The forward goes to Others only, so the owner's copy runs its own flash just once.
			if (photonView.isMine) ((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("flash", PhotonTargets.Others);
			if (thiscarcloaked == true && flashing == false)
			{
				flashing = true;
				foreach (Renderer cloakobject in cloakobjects)
				{
					foreach (Material mat in cloakobject.materials)
					{
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
				}
				// A disabled shock1 means Cloak has already applied its materials; without that
				// the cloakobjects renderers still get the 0.17 alpha above, but no shader swap or
				// 0.2 s wait follows.
				if (!shock1.enabled)
				{
					foreach (Material mat in mainmesh.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in barrel.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in @base.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in large1.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in large2.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in small1.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in small2.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in laser.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in laserpeg.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in flagclamp.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in flagpole.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in flag.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in flagclamp2.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in flagpole2.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					foreach (Material mat in flag2.materials)
					{
						mat.shader = cloakmat;
						Color color = mat.color;
						color.a = 0.17f;
						mat.color = color;
					}
					yield return new WaitForSeconds(0.2f);
					// The car may have uncloaked during the wait, and then the restored materials
					// must not be made transparent again.
					if (thiscarcloaked)
					{
						foreach (Renderer cloakobject in cloakobjects)
						{
							foreach (Material mat in cloakobject.materials)
							{
								Color color = mat.color;
								color.a = 0.025f;
								mat.color = color;
							}
						}
						foreach (Material mat in mainmesh.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in barrel.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in @base.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in large1.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in large2.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in small1.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in small2.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in laser.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in laserpeg.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in flagclamp.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in flagpole.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in flag.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in flagclamp2.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in flagpole2.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
						foreach (Material mat in flag2.materials)
						{
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
					}
				}
				flashing = false;
			}
		}
	}
	/// <summary>
	/// Cloaks this copy when i is 1245 or 1246, swapping every part to the transparent shader. On
	/// the owner it also tells bots, sets the shared flags, and runs the 35 s countdown that ends
	/// by sending uncloak to all clients. Any other id does nothing beyond the owner's debug log.
	/// </summary>
	[RPC]
	public virtual IEnumerator Cloak(int i)
	{
		if (photonView.isMine)
		{
			Debug.Log("WE ARE CLOAKING. THE ID OF THE CLOAK TRIGGER IS: " + i);
		}
		if (i == 1245 || i == 1246)
		{
			if (defaulttag != string.Empty)
			{
				// Remote copies of a car on the other team get an invisible tag and a blinking
				// dot; friendly copies and the owner keep their tag.
				if (!photonView.isMine && teamobj.name != SpawningScript.team2)
				{
					if (teamobj.name == "red")
					{
						gameObject.tag = "RedInvis";
					}
					else
					{
						gameObject.tag = "BlueInvis";
					}
					blinkdot = true;
				}
				if (photonView.isMine)
				{
					iscloakedstat = true;
					// Bots under both the Bot and AttackBot tags get PlayerCloak, so both kinds
					// see the change.
					GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
					foreach (GameObject bot in bots)
					{
						bot.SendMessage("PlayerCloak", true);
					}
					bots = GameObject.FindGameObjectsWithTag("AttackBot");
					foreach (GameObject bot in bots)
					{
						bot.SendMessage("PlayerCloak", true);
					}
				}
				thiscarcloaked = true;
				// Only id 1245 sends setcloak to maincar; 1246 cloaks the visuals but leaves that
				// call out.
				if (i == 1245)
				{
					maincar.SendMessage("setcloak", true);
					if (photonView.isMine)
					{
						iscloakedfrompickup = true;
					}
				}
				else if (photonView.isMine)
				{
					iscloakedfrompickup = false;
				}
				// Hiding these renderers also serves as the marker flash checks before swapping
				// materials.
				shock1.enabled = false;
				shock2.enabled = false;
				shock3.enabled = false;
				shock4.enabled = false;
				if (backlights != null)
				{
					backlights.SetActiveRecursively(false);
				}
				blobshadow.active = false;
				// The cloakobjects shaders are saved only when no owner countdown is running, so
				// on the owner a repeat Cloak leaves the shaders recorded by the first cloak in
				// place.
				if (!iscloaked)
				{
					foreach (Renderer cloakobject in cloakobjects)
					{
						foreach (Material mat in cloakobject.materials)
						{
							cloakobjectsarr.Add(mat.shader);
							mat.shader = cloakmat;
							Color color = mat.color;
							color.a = 0.025f;
							mat.color = color;
						}
					}
				}
				foreach (Material mat in mainmesh.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in barrel.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in @base.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in large1.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in large2.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in small1.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in small2.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in laser.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				foreach (Material mat in laserpeg.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.025f;
					mat.color = color;
				}
				// The flag parts get 0.17 instead of the 0.025 used for the body, so they stay
				// fainter but still visible.
				foreach (Material mat in flagclamp.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.17f;
					mat.color = color;
				}
				foreach (Material mat in flagpole.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.17f;
					mat.color = color;
				}
				foreach (Material mat in flag.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.17f;
					mat.color = color;
				}
				foreach (Material mat in flagclamp2.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.17f;
					mat.color = color;
				}
				foreach (Material mat in flagpole2.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.17f;
					mat.color = color;
				}
				foreach (Material mat in flag2.materials)
				{
					mat.shader = cloakmat;
					Color color = mat.color;
					color.a = 0.17f;
					mat.color = color;
				}
				// A repeat Cloak while the owner's loop is running resets timeleft here, and the
				// loop below reads the same field, so the cloak is extended rather than doubled.
				timeleft = 35f;
				curwidth = 35f;
				if (photonView.isMine && !iscloaked)
				{
					iscloaked = true;
					// The loop subtracts each frame's deltaTime and yields once per frame; with 35
					// s at 60 fps that is roughly 2100 frames, and cloakkill setting timeleft to 0
					// ends it on the next frame.
					while (timeleft > 0)
					{
						timeleft = timeleft - Time.deltaTime;
						yield return null;
					}
					// iscloaked is set back to false only after this point, so the uncloak
					// broadcast happens every time the loop ends, including after cloakkill.
					if (iscloaked)
					{
						((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("uncloak", PhotonTargets.All);
					}
					timeleft = 35f;
					curwidth = 35f;
					iscloaked = false;
				}
			}
		}
	}
	/// <summary>
	/// When quality drops from level 2 to level 1 while this copy is cloaked, the cloak materials
	/// are applied again through onlysetMats.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (QualitySettings.GetQualityLevel() != lastqlevel)
		{
			if (QualitySettings.GetQualityLevel() == 1 && lastqlevel == 2 && thiscarcloaked == true && defaulttag != string.Empty)
			{
				onlysetMats();
			}
			// The stored level is updated on any change, so the reapply happens only on a direct 2
			// to 1 step seen between two frames.
			lastqlevel = QualitySettings.GetQualityLevel();
		}
	}
	/// <summary>
	/// Repeats Cloak's material pass without changing tags, flags, bots or timers. It always pushes
	/// the current cloakobjects shaders onto cloakobjectsarr, even when they are already the cloak
	/// shader.
	/// </summary>
	public virtual void onlysetMats()
	{
		foreach (Renderer cloakobject in cloakobjects)
		{
			foreach (Material mat in cloakobject.materials)
			{
				cloakobjectsarr.Add(mat.shader);
				mat.shader = cloakmat;
				Color color = mat.color;
				color.a = 0.025f;
				mat.color = color;
			}
		}
		foreach (Material mat in mainmesh.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in barrel.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in @base.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in large1.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in large2.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in small1.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in small2.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in laser.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in laserpeg.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.025f;
			mat.color = color;
		}
		foreach (Material mat in flagclamp.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.17f;
			mat.color = color;
		}
		foreach (Material mat in flagpole.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.17f;
			mat.color = color;
		}
		foreach (Material mat in flag.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.17f;
			mat.color = color;
		}
		foreach (Material mat in flagclamp2.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.17f;
			mat.color = color;
		}
		foreach (Material mat in flagpole2.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.17f;
			mat.color = color;
		}
		foreach (Material mat in flag2.materials)
		{
			mat.shader = cloakmat;
			Color color = mat.color;
			color.a = 0.17f;
			mat.color = color;
		}
	}
	/// <summary>
	/// Draws the owner's remaining-cloak bar in a 150 by 49 box 10 px from the right edge at y 80,
	/// faded by alpha, unless AudioController.hideGUI is set.
	/// </summary>
	public virtual void OnGUI()
	{
		if (photonView.isMine && !AudioController.hideGUI)
		{
			GUI.depth = -1;
			Color guicolor = GUI.color;
			guicolor.a = alpha;
			GUI.color = guicolor;
			if (iscloaked)
			{
				GUI.BeginGroup(new Rect(Screen.width - 10 - 150, 80, 150, 49));
				GUI.Box(new Rect(0, 0, 150, 49), string.Empty, mainskin);
				// Full width is 74 px for 35 s; at 17.5 s left the target is 17.5 / 35 * 74 = 37
				// px, and curwidth closes a 4 * deltaTime share of the gap each frame.
				float targetwidth = timeleft / 35f * 74;
				curwidth = Mathf.Lerp(curwidth, targetwidth, 4f * Time.deltaTime);
				GUI.DrawTexture(new Rect(16, 16, 75, 17), disbars[0]);
				GUI.DrawTexture(new Rect(17, 17, curwidth, 15), disbars[1]);
				GUI.DrawTexture(new Rect(96, 17, 42, 17), disbars[2]);
				GUI.EndGroup();
			}
		}
	}
	/// <summary>
	/// Ends the cloak on this copy: clears the flags, restores the tag, shocks, backlights and
	/// shadow, then puts back the shaders saved in cloakobjectsarr and by Start at full alpha. The
	/// owner's countdown in Cloak sends this call to all clients.
	/// </summary>
	[RPC]
	public virtual void uncloak()
	{
		if (defaulttag != string.Empty)
		{
			if (photonView.isMine)
			{
				iscloakedstat = false;
				GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
				foreach (GameObject bot in bots)
				{
					bot.SendMessage("PlayerCloak", false);
				}
				bots = GameObject.FindGameObjectsWithTag("AttackBot");
				foreach (GameObject bot in bots)
				{
					bot.SendMessage("PlayerCloak", false);
				}
			}
			blinkdot = false;
			thiscarcloaked = false;
			gameObject.tag = defaulttag;
			if (photonView.isMine)
			{
				iscloakedfrompickup = false;
			}
			// Unlike Cloak, this sends setcloak false to maincar for either id.
			maincar.SendMessage("setcloak", false);
			shock1.enabled = true;
			shock2.enabled = true;
			shock3.enabled = true;
			shock4.enabled = true;
			if (backlights != null)
			{
				backlights.SetActiveRecursively(true);
			}
			blobshadow.active = true;
			int shaderindex = 0;
			foreach (Renderer cloakobject in cloakobjects)
			{
				foreach (Material mat in cloakobject.materials)
				{
					// The restore stops using saved entries once the list runs out, so materials
					// beyond that count keep the cloak shader.
					if (shaderindex < cloakobjectsarr.length)
					{
						mat.shader = (Shader)cloakobjectsarr[shaderindex];
						Color color = mat.color;
						color.a = 1f;
						mat.color = color;
						shaderindex++;
					}
				}
			}
			// Clearing here lets the next Cloak save a fresh list starting at index 0.
			cloakobjectsarr.Clear();
			int index = 0;
			foreach (Material mat in mainmesh.materials)
			{
				// The as cast yields null for any entry that is not a Shader, and such a material
				// is skipped, keeping the cloak shader and its low alpha.
				Shader shader = mainmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in barrel.materials)
			{
				Shader shader = barrelmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in @base.materials)
			{
				Shader shader = basemat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in large1.materials)
			{
				Shader shader = large1mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in large2.materials)
			{
				Shader shader = large2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in small1.materials)
			{
				Shader shader = small1mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in small2.materials)
			{
				Shader shader = small2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in laser.materials)
			{
				Shader shader = lasermat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in laserpeg.materials)
			{
				Shader shader = laserpegmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagclamp.materials)
			{
				Shader shader = flagclampmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagpole.materials)
			{
				Shader shader = flagpolemat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flag.materials)
			{
				Shader shader = flagmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagclamp2.materials)
			{
				Shader shader = flagclamp2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagpole2.materials)
			{
				Shader shader = flagpole2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flag2.materials)
			{
				Shader shader = flag2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			// At quality level 0 the restored materials are handed to the object at
			// /GUI/QualitySettings to be made simple again.
			if (QualitySettings.GetQualityLevel() == 0)
			{
				GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
			}
		}
	}
	/// <summary>
	/// Runs before Start and before any RPC handler, so cloakmat is ready for the first cloak pass.
	/// </summary>
	public virtual void Awake()
	{
		cloakmat = Shader.Find("Transparent/Diffuse");
	}
	/// <summary>
	/// Waits three frames, then records the shaders of the fixed renderers and settles defaulttag.
	/// Remote copies in team modes ask the owner for the tag, and every remote copy asks whether
	/// the car is already cloaked, so a client that joins mid-cloak still sees it.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return null;
		yield return null;
		yield return null;
		foreach (Material mat in mainmesh.materials) mainmat.Add(mat.shader);
		foreach (Material mat in barrel.materials) barrelmat.Add(mat.shader);
		foreach (Material mat in @base.materials) basemat.Add(mat.shader);
		foreach (Material mat in large1.materials) large1mat.Add(mat.shader);
		foreach (Material mat in large2.materials) large2mat.Add(mat.shader);
		foreach (Material mat in small1.materials) small1mat.Add(mat.shader);
		foreach (Material mat in small2.materials) small2mat.Add(mat.shader);
		foreach (Material mat in laser.materials) lasermat.Add(mat.shader);
		foreach (Material mat in laserpeg.materials) laserpegmat.Add(mat.shader);
		foreach (Material mat in flagclamp.materials) flagclampmat.Add(mat.shader);
		foreach (Material mat in flagpole.materials) flagpolemat.Add(mat.shader);
		foreach (Material mat in flag.materials) flagmat.Add(mat.shader);
		foreach (Material mat in flagclamp2.materials) flagclamp2mat.Add(mat.shader);
		foreach (Material mat in flagpole2.materials) flagpole2mat.Add(mat.shader);
		foreach (Material mat in flag2.materials) flag2mat.Add(mat.shader);
		if (photonView.isMine)
		{
			// The owner and remote copies in Freeplay, Deathmatch or Survival simply use their
			// current tag.
			defaulttag = gameObject.tag;
		}
		else if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival")
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("getTag", photonView.owner);
		}
		else
		{
			defaulttag = gameObject.tag;
		}
		if (!photonView.isMine)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("areYouCloaked", photonView.owner);
		}
	}
	/// <summary>
	/// Runs on the owner; it waits one frame and then sends its defaulttag back to the client that
	/// asked.
	/// </summary>
	[RPC]
	public virtual IEnumerator getTag(PhotonMessageInfo i)
	{
		yield return null;
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("setTag", i.sender, defaulttag);
	}
	/// <summary>
	/// Takes the owner's tag only if it is RedObjects or BlueObjects. Any other value, such as the
	/// empty tag an owner holds before its Start finishes, triggers a new request after one second,
	/// repeating until a team tag arrives.
	/// </summary>
	[RPC]
	public virtual IEnumerator setTag(string t, PhotonMessageInfo i)
	{
		if (t == "RedObjects" || t == "BlueObjects")
		{
			gameObject.tag = t;
			defaulttag = t;
		}
		else
		{
			yield return new WaitForSeconds(1);
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("getTag", photonView.owner);
		}
	}
	/// <summary>
	/// Runs on the owner; if it is cloaked it sends Cloak with id 1245 to the asking client only,
	/// even when the cloak itself came from id 1246.
	/// </summary>
	[RPC]
	public virtual void areYouCloaked(PhotonMessageInfo info)
	{
		if (thiscarcloaked == true)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("Cloak", info.sender, 1245);
		}
	}
	/// <summary>
	/// Ends the cloak at once, doing the same restore as uncloak. On the owner, zeroing timeleft
	/// also ends Cloak's countdown on the next frame, after which that loop sends uncloak to all
	/// clients, which run the restore again.
	/// </summary>
	public virtual void cloakkill()
	{
		if (defaulttag != string.Empty)
		{
			if (photonView.isMine)
			{
				timeleft = 0;
				iscloakedstat = false;
				GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
				foreach (GameObject bot in bots)
				{
					bot.SendMessage("PlayerCloak", false);
				}
				bots = GameObject.FindGameObjectsWithTag("AttackBot");
				foreach (GameObject bot in bots)
				{
					bot.SendMessage("PlayerCloak", false);
				}
			}
			blinkdot = false;
			gameObject.tag = defaulttag;
			thiscarcloaked = false;
			if (photonView.isMine)
			{
				iscloakedfrompickup = false;
			}
			maincar.SendMessage("setcloak", false);
			shock1.enabled = true;
			shock2.enabled = true;
			shock3.enabled = true;
			shock4.enabled = true;
			if (backlights != null)
			{
				backlights.SetActiveRecursively(true);
			}
			blobshadow.active = true;
			int shaderindex = 0;
			foreach (Renderer cloakobject in cloakobjects)
			{
				foreach (Material mat in cloakobject.materials)
				{
					if (shaderindex < cloakobjectsarr.length)
					{
						mat.shader = (Shader)cloakobjectsarr[shaderindex];
						Color color = mat.color;
						color.a = 1f;
						mat.color = color;
						shaderindex++;
					}
				}
			}
			cloakobjectsarr.Clear();
			int index = 0;
			foreach (Material mat in mainmesh.materials)
			{
				Shader shader = mainmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in barrel.materials)
			{
				Shader shader = barrelmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in @base.materials)
			{
				Shader shader = basemat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in large1.materials)
			{
				Shader shader = large1mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in large2.materials)
			{
				Shader shader = large2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in small1.materials)
			{
				Shader shader = small1mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in small2.materials)
			{
				Shader shader = small2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in laser.materials)
			{
				Shader shader = lasermat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in laserpeg.materials)
			{
				Shader shader = laserpegmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagclamp.materials)
			{
				Shader shader = flagclampmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagpole.materials)
			{
				Shader shader = flagpolemat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flag.materials)
			{
				Shader shader = flagmat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagclamp2.materials)
			{
				Shader shader = flagclamp2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flagpole2.materials)
			{
				Shader shader = flagpole2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			index = 0;
			foreach (Material mat in flag2.materials)
			{
				Shader shader = flag2mat[index] as Shader;
				if (shader != null)
				{
					mat.shader = shader;
					Color color = mat.color;
					color.a = 1f;
					mat.color = color;
				}
				index++;
			}
			if (QualitySettings.GetQualityLevel() == 0)
			{
				GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
			}
		}
	}
}
