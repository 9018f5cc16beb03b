/*
 * Drives a networked projectile that advances 1000 units per second along its local z axis. Each
 * frame it linecasts the path moved since the last frame, and the first accepted hit spawns an
 * explosion and sends damage messages. On the shooter's client, hits on players are broadcast
 * through an RPC on ProjectileMan with the point in the target's local space. laserhit turns such
 * a point back into world space and routes damage to an AI or the local player. The flags explode,
 * disableray, splashonce and gavedamage keep each effect from repeating, and a splash spawns where
 * the bolt crosses sea level 11.5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class LaserSplat : Photon.MonoBehaviour
{
	public Transform explosion;

	/// <summary>
	/// Set once an explosion has spawned; it stops the movement in Update and blocks a second
	/// explosion from localLaserHit.
	/// </summary>
	private bool explode;

	/// <summary>
	/// Set after the first accepted hit, so later frames skip the linecast.
	/// </summary>
	private bool disableray;

	public string username;

	public LayerMask layermask;

	public GameObject splashprefab;

	private bool splashonce;

	/// <summary>
	/// Turns on once the bolt has been above 11.5, so only a downward crossing can splash;
	/// splashonce then allows just one splash.
	/// </summary>
	private bool cansplash;

	private Vector3 lastpos;

	public AuthGameObject authobj;

	public SpawningScript spwnsrc;

	public ReturnName returnname;

	public PlayerRemote playerremote;

	public WhirldIn win;

	public MasterServerScript mserver;

	private int level;

	private string team;

	private bool gavedamage;

	/// <summary>
	/// Set for bolts fired by bots; their hits on bots are not forwarded.
	/// </summary>
	private bool botfire;

	public int pid;

	/// <summary>
	/// Last field of the damage message, 1 by default.
	/// </summary>
	public float dM;

	/// <summary>
	/// Linecast hits on this object are ignored.
	/// </summary>
	public GameObject firedFrom;

	public LaserSplat()
	{
		username = string.Empty;
		lastpos = new Vector3(0, 0, 0);
		team = string.Empty;
		dM = 1f;
	}

	public virtual void setBot()
	{
		botfire = true;
	}

	public virtual void setowner(string u)
	{
		username = u;
		gavedamage = false;
		explode = false;
	}

	public virtual void setlevel(int l)
	{
		level = l;
	}

	public virtual void setteam(string t)
	{
		// With friendly fire on or in these free-for-all modes, team keeps its current value, so
		// the shooter's team is not recorded for the team2 comparisons.
		if (!AuthGameObject.ff && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival")
		{
			team = t;
		}
	}

	public virtual void Update()
	{
		bool result = true;
		// Splashes happen only on maps with sea, or when no whirld URL is set.
		if (WhirldIn.hassea || AuthGameObject.whirldurl == string.Empty)
		{
			if (!(transform.position.y <= 11.5f))
			{
				cansplash = true;
			}
			// Example: a bolt at y 12 sets cansplash; at y 11 in a later frame it spawns one
			// splash at (x, 11.5, z).
			if (!(transform.position.y > 11.5f) && cansplash == result && !splashonce)
			{
				splashonce = true;
				UnityEngine.Object.Instantiate(splashprefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
			}
		}
		RaycastHit hitInfo = default(RaycastHit);
		if (!explode)
		{
			// lastpos holds where this frame's move starts, so the linecast below covers the whole
			// distance travelled, 1000 times deltaTime units.
			lastpos = transform.position;
			transform.Translate(new Vector3(0, 0, 1000 * Time.deltaTime));
		}
		// A hit is accepted once lastpos is set and the ray is live, when the target has no
		// PhotonView, is not locally owned, is a bot or enabled AI, the shooter is Killer_Drones,
		// or it is locally owned but someone else fired; world colliders, RollOverCol and the
		// firing object are skipped.
		if (!(lastpos == new Vector3(0, 0, 0)) && !disableray && Physics.Linecast(lastpos, transform.position, out hitInfo, layermask) && (!hitInfo.transform.gameObject.GetComponent(typeof(PhotonView)) || !((PhotonView)hitInfo.transform.gameObject.GetComponent(typeof(PhotonView))).isMine || username == "Killer_Drones" || hitInfo.transform.gameObject.name.Contains("Bot") || ((bool)hitInfo.transform.gameObject.GetComponent(typeof(AIManager)) && hitInfo.transform.gameObject.GetComponent<AIManager>().enabled) || (((PhotonView)hitInfo.transform.gameObject.GetComponent(typeof(PhotonView))).isMine && username != AuthGameObject.username)) && !(hitInfo.transform.gameObject.tag == "WorldColliders") && hitInfo.transform.gameObject.name != "RollOverCol" && hitInfo.transform.gameObject != firedFrom)
		{
			Quaternion quaternion = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
			Vector3 vector = hitInfo.point;
			// Moves the impact point 0.2 units back toward lastpos, so the explosion sits just off
			// the surface.
			vector -= (vector - lastpos).normalized * 0.2f;
			if (hitInfo.transform.gameObject.name == "OilBarrel")
			{
				// Barrels get the hit through their BarrelTrigger child, with the shooter name
				// followed by |1.
				Transform transform2 = hitInfo.transform.Find("BarrelTrigger");
				transform2.SendMessage("laserhit", username + "|1");
			}
			if (hitInfo.transform.gameObject.name == "CanisterPrefab")
			{
				hitInfo.transform.gameObject.SendMessage("laserhit", username + "|1");
			}
			// The receiver is optional, so bots without a laserhit method are not an error.
			if (hitInfo.transform.gameObject.name.Contains("Bot") && !botfire)
			{
				hitInfo.transform.gameObject.SendMessage("laserhit", username + "*", SendMessageOptions.DontRequireReceiver);
			}
			string text = string.Empty;
			if (hitInfo.transform.gameObject.name == "CarPrefab(Clone)" || hitInfo.transform.gameObject.name == "MainBoxCol" || hitInfo.transform.gameObject.name == "HumanPrefab(Clone)")
			{
				ReturnName returnName = (ReturnName)hitInfo.transform.gameObject.GetComponent("ReturnName");
				// For player-controlled targets the outcome depends on whose client this is; AI
				// targets take damage directly in the else branch.
				if (!returnName.returnAI())
				{
					// The local player's own bolt hitting an object they own has no effect.
					if (AuthGameObject.username == username && ((PhotonView)hitInfo.transform.gameObject.GetComponent(typeof(PhotonView))).isMine)
					{
					}
					else
					{
						returnname = (ReturnName)hitInfo.transform.gameObject.GetComponent("ReturnName");
						text = returnname.returnName();
						// The shooter's client broadcasts the hit with the point stored relative
						// to the target, so each client can place it on its own copy of that
						// target.
						if (AuthGameObject.username == username)
						{
							vector = hitInfo.transform.gameObject.transform.InverseTransformPoint(vector);
							((PhotonView)GameObject.Find("/ProjectileMan").GetComponent(typeof(PhotonView))).RPC("laserhit", PhotonTargets.All, new object[4] { vector, quaternion, text, pid });
						}
						else if (text == AuthGameObject.username && !gavedamage && team != SpawningScript.team2)
						{
							// Runs on the victim's client when another player's bolt hits them:
							// damage is sent once, unless the shooter's team equals team2.
							gavedamage = true;
							// Damage message is shooter|level|dM; for example level 3 and dM 1
							// give name|3|1.
							SpawningScript.playertrans.gameObject.SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
							localLaserHit(vector, quaternion);
						}
					}
				}
				else
				{
					// AI targets take damage on any client whose bolt touches them, without a
					// gavedamage check first.
					gavedamage = true;
					hitInfo.transform.SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
					localLaserHit(vector, quaternion);
				}
			}
			else
			{
				localLaserHit(vector, quaternion);
			}
			disableray = true;
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Uses the first contact's point and normal for the explosion.
		ContactPoint contactPoint = collision.contacts[0];
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
		Vector3 position = contactPoint.point;
		if (!(collision.gameObject.tag == "WorldColliders"))
		{
			if (collision.gameObject.name.Contains("Bot") && !botfire)
			{
				collision.gameObject.SendMessage("laserhit", username + "*", SendMessageOptions.DontRequireReceiver);
			}
			string text = string.Empty;
			// Unlike the linecast path, there is no AI check here, so AI cars also go through the
			// name-based RPC path.
			if (collision.gameObject.name == "CarPrefab(Clone)" || collision.gameObject.name == "MainBoxCol" || collision.gameObject.name == "HumanPrefab(Clone)")
			{
				returnname = (ReturnName)collision.gameObject.GetComponent("ReturnName");
				text = returnname.returnName();
				if (AuthGameObject.username == username)
				{
					position = collision.gameObject.transform.InverseTransformPoint(position);
					((PhotonView)GameObject.Find("/ProjectileMan").GetComponent(typeof(PhotonView))).RPC("laserhit", PhotonTargets.All, new object[4] { position, rot, text, pid });
				}
				else if (text == AuthGameObject.username && !gavedamage && team != SpawningScript.team2)
				{
					gavedamage = true;
					SpawningScript.playertrans.gameObject.SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
					localLaserHit(position, rot);
				}
			}
			else
			{
				localLaserHit(position, rot);
			}
			disableray = true;
		}
	}

	/// <summary>
	/// Spawns the explosion only on the first call and starts the 2.5 second removal, then repeats
	/// Update's splash rule for bolts ending at or below sea level.
	/// </summary>
	public virtual void localLaserHit(Vector3 pos, Quaternion rot)
	{
		bool result = true;
		if (!explode)
		{
			explode = true;
			UnityEngine.Object.Instantiate(explosion, pos, rot);
			StartCoroutine(waitDestroy());
		}
		if (!(transform.position.y > 11.5f) && cansplash == result && !splashonce)
		{
			splashonce = true;
			UnityEngine.Object.Instantiate(splashprefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
		}
	}

	public virtual IEnumerator waitDestroy()
	{
		yield return new WaitForSeconds(2.5f);
		// Checks the component still exists, since laserhit may already have destroyed the object
		// during the wait.
		if ((bool)this)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Handles a broadcast hit: finds the named car or human, restores the world position, spawns
	/// the explosion, routes damage, then freezes the bolt and removes it after 2.5 seconds.
	/// </summary>
	public virtual IEnumerator laserhit(Vector3 pos, Quaternion rot, string user)
	{
		bool result = true;
		// An empty user leaves pos as given, in world space.
		if (user != string.Empty)
		{
			int num = 0;
			// Iterates a copy, so removing destroyed entries from spawnedCars does not disturb the
			// loop; num counts only surviving entries and stays aligned with the live list after
			// each removal.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(new ArrayList(SpawningScript.spawnedCars));
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is GameObject))
				{
					current = RuntimeServices.Coerce(current, typeof(GameObject));
				}
				GameObject obj = (GameObject)current;
				if ((bool)obj)
				{
					if (obj.name == "CarPrefab(Clone)" || obj.name == "HumanPrefab(Clone)")
					{
						// Objects on layer 16 are skipped.
						if (obj.layer != 16)
						{
							returnname = (ReturnName)obj.gameObject.GetComponent("ReturnName");
							UnityRuntimeServices.Update(enumerator, obj);
							if (user == returnname.returnName())
							{
								// Example: local point (0, 1, 2) on the matched car becomes that
								// point's world position on this client's copy of the car.
								pos = obj.transform.TransformPoint(pos);
								UnityRuntimeServices.Update(enumerator, obj);
								break;
							}
						}
					}
					num++;
				}
				else
				{
					SpawningScript.spawnedCars.RemoveAt(num);
				}
			}
		}
		Transform explosionInstance = null;
		// The first call always spawns an explosion; a later one spawns another only for the local
		// player's or an AI's name, and only before damage has been given.
		if (!explode)
		{
			explode = true;
			explosionInstance = (Transform)UnityEngine.Object.Instantiate(explosion, pos, rot);
		}
		else if (AuthGameObject.username == user || user == MasterServerScript.ainame || user == MasterServerScript.ainame2 || user == MasterServerScript.ainame3)
		{
			if (!gavedamage)
			{
				explode = true;
				explosionInstance = (Transform)UnityEngine.Object.Instantiate(explosion, pos, rot);
			}
		}
		// Only the master client damages the three AI players, each matched by name to a fixed
		// slot in aiplayerobjs; an empty AI name never matches.
		if (user == MasterServerScript.ainame && !gavedamage && PhotonNetwork.isMasterClient && MasterServerScript.ainame != string.Empty)
		{
			gavedamage = true;
			SpawningScript.aiplayerobjs[0].SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
		}
		if (user == MasterServerScript.ainame2 && !gavedamage && PhotonNetwork.isMasterClient && MasterServerScript.ainame2 != string.Empty)
		{
			gavedamage = true;
			SpawningScript.aiplayerobjs[1].SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
		}
		if (user == MasterServerScript.ainame3 && !gavedamage && PhotonNetwork.isMasterClient && MasterServerScript.ainame3 != string.Empty)
		{
			gavedamage = true;
			SpawningScript.aiplayerobjs[2].SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
		}
		if (AuthGameObject.username == user && !gavedamage && team != SpawningScript.team2)
		{
			gavedamage = true;
			SpawningScript.playertrans.gameObject.SendMessage("laserhit", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(username, "|"), level.ToString()), "|"), dM));
		}
		if (!(transform.position.y > 11.5f) && cansplash == result && !splashonce)
		{
			splashonce = true;
			UnityEngine.Object.Instantiate(splashprefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
		}
		transform.DetachChildren();
		explode = true;
		// Making the body kinematic and the collider a trigger stops further collisions while the
		// explosion plays.
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		yield return new WaitForSeconds(2.5f);
		if ((bool)this)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
