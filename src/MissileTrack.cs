using System.Collections.Generic;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using Photon;

[System.Serializable]
public class MissileTrack : Photon.MonoBehaviour
{
	/// <summary>
	/// Transform to home on while useobj is true; if it is destroyed in flight, the owner detonates
	/// the missile with no named victim.
	/// </summary>
	private Transform target;
	private Vector3 targetpoint;
	/// <summary>
	/// Selects the steering mode: true steers at target, false at the fixed targetpoint. The last
	/// setter called wins.
	/// </summary>
	private bool useobj = false;
	public GameObject explosion;
	private string theowner;
	/// <summary>
	/// Scales blast radius, splash damage, turn rate and speed, and is sent to victims inside the
	/// "owner|level|dM" hit string.
	/// </summary>
	private int level;
	/// <summary>
	/// Stays empty unless setteam stores a value, so in the listed free-for-all modes, or with
	/// AuthGameObject.ff set, the team check in everyoneExplode compares against an empty string.
	/// </summary>
	private string team = String.Empty;
	public ParticleEmitter flame;
	public ParticleEmitter smoke;
	public AuthGameObject authobj;
	public WhirldIn win;
	public ReturnName returnname;
	public ChatScript cscript;
	/// <summary>
	/// Becomes true once the missile has been above the 11.5 water height, so a missile fired from
	/// below that height makes no splash until it has risen above it.
	/// </summary>
	private bool cansplash = false;
	private bool splashonce = false;
	public GameObject splashprefab;
	/// <summary>
	/// Start of the segment swept by the Linecast in LateUpdate; it only advances on frames with no
	/// hit.
	/// </summary>
	private Vector3 lastpos = new Vector3((float)0, (float)0, (float)0);
	/// <summary>
	/// Lifetime in seconds. Every client counts it down, but only the owner sends the detonation
	/// RPC.
	/// </summary>
	private float timeout = (float)15;
	public SpawningScript spawnsrc;
	public MasterServerScript mserver;
	public LayerMask layermask;
	private Vector3 wantedPos;
	private Quaternion wantedRot;
	/// <summary>
	/// Set by everyoneExplode and checked by Update and LateUpdate, so steering, timeout and hit
	/// tests stop after detonation.
	/// </summary>
	private bool exploded;
	/// <summary>
	/// Appended as the third field of every hit message.
	/// </summary>
	public float dM = (float)1;
	
	public virtual void setTarget(Transform t)
	{
		target = t;
		useobj = true;
		return;
	}
	
	public virtual void setTargetPoint(Vector3 v)
	{
		targetpoint = v;
		useobj = false;
		return;
	}
	
	public virtual void setowner(string s)
	{
		theowner = s;
		return;
	}
	
	public virtual void setlevel(int l)
	{
		level = l;
		return;
	}
	
	public virtual void setteam(string t)
	{
		// Stores the team only when friendly fire is off and the mode is not Deathmatch, Freeplay
		// or Survival.
		if (!AuthGameObject.ff && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival")
		{
			team = t;
		}
		return;
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Only the owning client acts on collisions, so one RPC reports the impact to everyone.
		if (this.photonView.isMine)
		{
			string targetname = String.Empty;
			// Stays in world space unless a car or human is hit. Then it is made local to that
			// target, so each client can rebuild it against its own copy of the target with
			// TransformPoint.
			Vector3 relativehit = transform.position;
			if (collision.gameObject.name.Contains("Bot"))
			{
				collision.gameObject.SendMessage("missileHit", theowner + "|" + level + "|" + dM, SendMessageOptions.DontRequireReceiver);
			}
			if (collision.gameObject.name == "CarPrefab(Clone)" || collision.gameObject.name == "MainBoxCol" || collision.gameObject.name == "HumanPrefab(Clone)")
			{
				returnname = (ReturnName)(collision.gameObject.GetComponent("ReturnName"));
				targetname = returnname.returnName();
				relativehit = collision.gameObject.transform.InverseTransformPoint(relativehit);
			}
			(this.gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("everyoneExplode", PhotonTargets.All, new object[]
			{
				relativehit,
				transform.rotation,
				targetname
			});
		}
		return;
	}
	
	[RPC]
	public virtual System.Collections.IEnumerator everyoneExplode(Vector3 pos, Quaternion rot, string user)
	{
		// Set first so Update and LateUpdate stop steering and testing during the 2.5 second wait.
		exploded = true;
		if (ChatScript.debugMissiles)
		{
			(GameObject.Find("/GUI/Chat").GetComponent(typeof(PhotonView)) as PhotonView).RPC("netDebug", PhotonTargets.All, new object[]
			{
				AuthGameObject.username + " on team " + SpawningScript.team2 + " got an everyoneExplode RPC with the arguments: pos=" + pos + " rot=" + rot + " user=" + user + " team=" + team
			});
		}
		// A non-empty user means pos is local to that player's object and must be turned back into
		// world space.
		if (user != String.Empty)
		{
			int scount = 0;
			// Iterates a copy, so null entries can be removed from the original list. scount is
			// not advanced on a removal because later entries shift down one index.
			System.Collections.IEnumerator enumerator3 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(new System.Collections.ArrayList(SpawningScript.spawnedCars));
			while (enumerator3.MoveNext())
			{
				object go_ = (object)enumerator3.Current;
				GameObject obj = (go_ as GameObject);
				if (!(bool)((UnityEngine.Object)obj))
				{
					((System.Collections.CollectionBase)SpawningScript.spawnedCars).RemoveAt(scount);
				}
				else
				{
					if (obj.name == "CarPrefab(Clone)" || obj.name == "HumanPrefab(Clone)")
					{
						// Objects on layer 16 are skipped as candidates for the named victim.
						if (obj.layer != 16)
						{
							returnname = (ReturnName)(obj.gameObject.GetComponent(typeof(ReturnName)));
							UnityScript.Lang.UnityRuntimeServices.Update(enumerator3, obj);
							// Stops at the first object whose ReturnName matches, converting pos
							// with that object's transform.
							if (user == returnname.returnName())
							{
								pos = obj.transform.TransformPoint(pos);
								UnityScript.Lang.UnityRuntimeServices.Update(enumerator3, obj);
								break;
							}
						}
					}
					scount++;
				}
			}
		}
		// Only the master client forwards hits to the three AI players, indexed 0 to 2 in
		// aiplayerobjs, so AI damage is applied once.
		if (user == MasterServerScript.ainame && PhotonNetwork.isMasterClient && MasterServerScript.ainame != String.Empty)
		{
			((Component)SpawningScript.aiplayerobjs[0]).SendMessage("missileHit", theowner + "|" + level + "|" + dM, SendMessageOptions.DontRequireReceiver);
		}
		if (user == MasterServerScript.ainame2 && PhotonNetwork.isMasterClient && MasterServerScript.ainame2 != String.Empty)
		{
			((Component)SpawningScript.aiplayerobjs[1]).SendMessage("missileHit", theowner + "|" + level + "|" + dM, SendMessageOptions.DontRequireReceiver);
		}
		if (user == MasterServerScript.ainame3 && PhotonNetwork.isMasterClient && MasterServerScript.ainame3 != String.Empty)
		{
			((Component)SpawningScript.aiplayerobjs[2]).SendMessage("missileHit", theowner + "|" + level + "|" + dM, SendMessageOptions.DontRequireReceiver);
		}
		// Each client applies the direct hit to its own player only, and only when the missile's
		// team differs from that player's team.
		if (AuthGameObject.username == user && team != SpawningScript.team2)
		{
			if (ChatScript.debugMissiles)
			{
				(GameObject.Find("/GUI/Chat").GetComponent(typeof(PhotonView)) as PhotonView).RPC("netDebug", PhotonTargets.All, new object[]
				{
					AuthGameObject.username + " is sending the hit message to their local car with the string: " + theowner + "|" + level + "|" + dM
				});
			}
			((Component)SpawningScript.playertrans).gameObject.SendMessage("missileHit", theowner + "|" + level + "|" + dM, SendMessageOptions.DontRequireReceiver);
		}
		// Integer division: level 5 gives radius 20 + 2 = 22, and level 1 gives 20.
		Collider[] colliders = Physics.OverlapSphere(pos, (float)(20 + level / 2));
		int i = 0;
		Collider[] hits = colliders;
		// Every collider in the sphere gets explosionHit. Damage is 5 + level/10 with integer
		// division, so level 25 gives 7.
		for (int count = hits.Length; i < count; i++)
		{
			((Component)hits[i]).gameObject.SendMessage("explosionHit", theowner + "|" + Mathf.Round((float)(5 + level / 10)) + "|" + dM, SendMessageOptions.DontRequireReceiver);
		}
		UnityEngine.Object.Instantiate(explosion, pos, rot);
		// Emitters are stopped, not destroyed, and DetachChildren below frees them so existing
		// particles can fade on their own.
		if ((bool)((UnityEngine.Object)flame))
		{
			flame.emit = false;
		}
		if ((bool)((UnityEngine.Object)smoke))
		{
			smoke.emit = false;
		}
		transform.DetachChildren();
		// Removing the collider, hiding the renderer and making the body kinematic leaves an inert
		// shell until it is destroyed after the delay.
		UnityEngine.Object.Destroy(((Component)this).gameObject.collider);
		((Component)this).renderer.enabled = false;
		((Component)this).rigidbody.isKinematic = true;
		yield return new WaitForSeconds((float)2.5);
		if ((UnityEngine.Object)this != null)
		{
			UnityEngine.Object.Destroy(((Component)this).gameObject);
		}
	}
	
	public virtual void Update()
	{
		if (!exploded)
		{
			if (this.photonView.isMine)
			{
				Quaternion angle = default(Quaternion);
				// The owner steers toward the live target or the fixed point. Other clients only
				// run the timeout countdown.
				if (useobj)
				{
					if ((bool)((UnityEngine.Object)target))
					{
						angle = Quaternion.LookRotation(target.position - transform.position);
					}
					else
					{
						(((Component)this).gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("everyoneExplode", PhotonTargets.All, new object[]
						{
							transform.position,
							transform.rotation,
							String.Empty
						});
					}
				}
				else
				{
					angle = Quaternion.LookRotation(targetpoint - transform.position);
				}
				// Turn factor per second is 8.3 + level/5 in float math, so level 10 gives 10.3
				// times deltaTime.
				transform.rotation = Quaternion.Slerp(transform.rotation, angle, Time.deltaTime * ((float)8.3 + (float)level / (float)5));
				// Forward speed is 200 + 5·level units per second, so level 10 moves 250 units per
				// second.
				transform.Translate((float)0, (float)0, ((float)200 + level * 5) * Time.deltaTime);
			}
			if (timeout <= (float)0)
			{
				if (this.photonView.isMine)
				{
					(((Component)this).gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("everyoneExplode", PhotonTargets.All, new object[]
					{
						transform.position,
						transform.rotation,
						String.Empty
					});
				}
			}
			else
			{
				timeout -= Time.deltaTime;
			}
		}
		return;
	}
	
	public virtual void Awake()
	{
		// lastpos is recorded before the initial push, so the first Linecast covers the spawn
		// point.
		lastpos = transform.position;
		transform.Translate((float)0, (float)0, (float)200 * Time.deltaTime);
		return;
	}
	
	public virtual void LateUpdate()
	{
		// Always true, so the splash condition effectively tests cansplash.
		bool splashready = true;
		if (!exploded)
		{
			// The water plane at y = 11.5 is assumed only when the world has sea or no world URL
			// is set.
			if (WhirldIn.hassea || AuthGameObject.whirldurl == String.Empty)
			{
				if (!(transform.position.y <= (float)11.5f))
				{
					cansplash = true;
				}
				// splashonce limits this to one splash, placed on the surface directly below the
				// missile.
				if (transform.position.y <= (float)11.5f && cansplash == splashready && !splashonce)
				{
					splashonce = true;
					UnityEngine.Object.Instantiate(splashprefab, new Vector3(transform.position.x, (float)11.5f, transform.position.z), Quaternion.Euler((float)0, (float)0, (float)0));
				}
			}
			if (this.photonView.isMine)
			{
				RaycastHit hit = default(RaycastHit);
				// Sweeping from the previous position catches targets a fast missile would pass
				// through between frames.
				if (Physics.Linecast(lastpos, transform.position, out hit, layermask))
				{
					string targetname = String.Empty;
					Vector3 hitpoint = hit.point;
					if (((Component)hit.transform).gameObject.name == "CarPrefab(Clone)" || ((Component)hit.transform).gameObject.name == "MainBoxCol" || ((Component)hit.transform).gameObject.name == "HumanPrefab(Clone)")
					{
						returnname = (ReturnName)(((Component)hit.transform).gameObject.GetComponent("ReturnName"));
						targetname = returnname.returnName();
						// Hits on the local player's own object skip AI damage and keep the
						// world-space hit point.
						if (targetname != AuthGameObject.username)
						{
							ReturnName hitname = (ReturnName)(((Component)hit.transform).gameObject.GetComponent("ReturnName"));
							// AI targets are damaged here by the owner directly, including the
							// splash sphere, because the RPC path only reaches AI through the
							// master client's name checks.
							if (hitname.returnAI())
							{
								((Component)hit.transform).SendMessage("missileHit", theowner + "|" + level + "|" + dM, SendMessageOptions.DontRequireReceiver);
								Collider[] colliders = Physics.OverlapSphere(hitpoint, (float)(20 + level / 2));
								int i = 0;
								Collider[] hits = colliders;
								for (int count = hits.Length; i < count; i++)
								{
									((Component)hits[i]).gameObject.SendMessage("explosionHit", theowner + "|" + Mathf.Round((float)(5 + level / 10)) + "|" + dM, SendMessageOptions.DontRequireReceiver);
								}
							}
							hitpoint = ((Component)hit.transform).gameObject.transform.InverseTransformPoint(hitpoint);
						}
					}
					// Objects named with "Bot" get an explosionHit carrying "*" in place of a
					// damage value, followed by a direct missilehit.
					if (((Component)hit.transform).gameObject.name.Contains("Bot"))
					{
						((Component)hit.transform).gameObject.SendMessage("explosionHit", theowner + "|*");
						((Component)hit.transform).gameObject.SendMessage("missilehit", theowner + "|" + level + "|" + dM);
					}
					(((Component)this).gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("everyoneExplode", PhotonTargets.All, new object[]
					{
						hitpoint,
						transform.rotation,
						targetname
					});
				}
				else
				{
					// lastpos only advances on frames without a hit, so each frame's sweep starts
					// where the previous one ended.
					lastpos = transform.position;
				}
			}
		}
		return;
	}
}
