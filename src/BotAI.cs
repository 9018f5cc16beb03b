/*
 * Runs a networked hover drone. Update steers its rigidbody toward a target using raycast-based
 * obstacle and altitude forces, and fires lasers or rockets when a line cast reaches that target.
 * A family of hit RPCs subtracts health and blows the drone up once health reaches zero. Movement
 * runs only on the PhotonView owner, or on every client when MasterServerScript.connectedToDed is
 * set. Most hit handlers apply damage under that same condition and otherwise forward the hit to
 * the owner. Cloaking switches the drone to chasing a last known position without firing, and
 * publishes that state through static fields that BotLookAt reads. Start must cache the
 * ProjectileReferenceManager before the firing RPCs can register projectile ids with it.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class BotAI : Photon.MonoBehaviour
{
	/// <summary>
	/// Update smoothly turns the drone's yaw toward this transform's yaw, in both the chasing and
	/// the cloaked branch.
	/// </summary>
	public  Transform lookatobj;

	/// <summary>
	/// Spawn position for every laser or rocket fired from Update.
	/// </summary>
	public  Transform firepoint;

	/// <summary>
	/// Its rotation becomes the rotation of every fired projectile.
	/// </summary>
	public  Transform aimer;

	/// <summary>
	/// Angular velocity that Mathf.SmoothDampAngle reads and writes each frame; it must persist
	/// between frames for the damping to stay smooth.
	/// </summary>
	private  float yVelocity;

	public  SpawningScript src;

	public  LayerMask layermask;

	/// <summary>
	/// Multiplies every steering force: 1 near the goal, 3 when chasing a far target, 3.2 when
	/// chasing a far last known location.
	/// </summary>
	private  float speedmult;

	public  GameObject laserprefab;

	public  GameObject rocketprefab;

	public  GameObject laseraud;

	public  GameObject rocketaud;

	public  AuthGameObject authobj;

	public  PauseObject pauseobj;

	public  EndofRound endofround;

	public  MasterServerScript mserver;

	public  BotSpawner bspawn;

	/// <summary>
	/// Seconds of target visibility left before the next shot; it counts down only on frames where
	/// the line cast reaches a target collider, then resets to 1.2.
	/// </summary>
	private  float timer;

	/// <summary>
	/// Starts at 100; each hit type subtracts a fixed amount, and the drone explodes at zero or
	/// below.
	/// </summary>
	private  int health;

	public  GameObject explosion;

	public  string botteam;

	/// <summary>
	/// Set by cloak handling; while true, Update chases lastknownloc and never fires.
	/// </summary>
	private  bool disablebot;

	/// <summary>
	/// Static, so it is shared by every drone instance and holds the value from whichever owning
	/// drone ran Update most recently; BotLookAt reads it.
	/// </summary>
	[NonSerialized]
	public static bool disbot;

	/// <summary>
	/// Target position captured whenever the cloak state is set, used as the goal while disablebot
	/// is true.
	/// </summary>
	private  Vector3 lastknownloc;

	/// <summary>
	/// Static copy of lastknownloc, published in Update alongside disbot.
	/// </summary>
	[NonSerialized]
	public static Vector3 lkl;

	/// <summary>
	/// Transform the drone chases and shoots at; a null value makes Update request a new target and
	/// skip everything else.
	/// </summary>
	private  Transform ptarget;

	/// <summary>
	/// Chooses the firerocket RPC over firelaser when the target is not the local player.
	/// </summary>
	private  bool isrocket;

	/// <summary>
	/// Set only by the stopDestroy reply; Start destroys non-owned "Attack" copies that never
	/// receive it.
	/// </summary>
	private  bool doesexist;

	private  InterpNetTrans pRemote;

	private  ProjectileReferenceManager projMan;

	/// <summary>
	/// Stops a second explosion and destroy when several hits arrive before the object is gone.
	/// </summary>
	private  bool alreadyExploded;

	public BotAI()
	{
		speedmult = 1;
		timer = 1.2f;
		health = 100;
		botteam = string.Empty;
	}

	public virtual void Awake()
	{
		// pRemote is read only by returnbadge, to append its network status.
		pRemote = (InterpNetTrans)((Component)this).gameObject.GetComponent(typeof(InterpNetTrans));
	}

	public virtual void setTarget(Transform t)
	{
		// For drones whose name lacks "Attack", Update overwrites this every frame with
		// BotSpawner.hiveMindTarget, so the value sticks only for "Attack" drones.
		ptarget = t;
	}

	public virtual void setToRocket()
	{
		isrocket = true;
	}

	[RPC]
	public virtual void customNetDestroy()
	{
		// Local destroy only; each client that receives the RPC removes its own copy.
		UnityEngine.Object.Destroy(((Component)this).gameObject);
	}

	public virtual IEnumerator Start()
	{
		// Polls once per frame until the ProjectileMan object exists, because firerocket and
		// firelaser need projMan.
		while (GameObject.Find("/ProjectileMan") == null)
			yield return null;
		projMan = (ProjectileReferenceManager)GameObject.Find("/ProjectileMan").GetComponent(typeof(ProjectileReferenceManager));
		// Drones not named "Attack" get a fresh view id, and only on the master client.
		if (!((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack") && PhotonNetwork.isMasterClient)
			photonView.viewID = PhotonNetwork.AllocateViewID();
		// Waits two frames before the existence check below.
		yield return null;
		yield return null;
		// A non-owned "Attack" copy asks the master client whether the drone exists; with no
		// stopDestroy reply within 2.5 seconds it removes itself locally.
		if(!photonView.isMine && ((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
		{
			((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("doesThisExist", PhotonTargets.MasterClient, new object[0]);
			yield return new WaitForSeconds(2.5f);
			if(!doesexist)
				Destroy(((Component)this).gameObject);
		}
	}

	/// <summary>
	/// Sent to the master client by Start; it replies to whoever asked, which lets that client keep
	/// its copy.
	/// </summary>
	[RPC]
	public virtual void doesThisExist(PhotonMessageInfo info)
	{
		((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("stopDestroy", info.sender, new object[0]);
	}

	[RPC]
	public virtual void stopDestroy()
	{
		doesexist = true;
	}

	[RPC]
	public virtual void rockethit(string username)
	{
		// Hits reported under a name containing "Killer_Drones", which the laser fired at the
		// local player in Update carries, never damage a drone.
		if (!username.Contains("Killer_Drones"))
		{
			// Damage is applied only where the drone is simulated; any other client relays the
			// same RPC to the owner instead.
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				// Accepted only when this drone is chasing the local player or the username
				// contains "*"; other hits are silently dropped.
				if (((UnityEngine.Object)this.ptarget == (UnityEngine.Object)SpawningScript.playertrans) || username.Contains("*"))
				{
					Debug.Log((object)this.health);
					// 100 equals full health, so one rocket hit always destroys the drone.
					this.health -= 100;
					if (this.health <= 0 && !this.alreadyExploded)
					{
						// The flag is set before the explosion RPC so a hit arriving before the
						// destroy cannot repeat it.
						this.alreadyExploded = true;
						((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
						{
							((Component)this).transform.position
						});
						// "Attack" drones are removed across the network; other drones only
						// locally.
						if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
						{
							PhotonNetwork.Destroy(((Component)this).gameObject);
							return;
						}
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
				// Returning here keeps the owner from relaying the hit to itself.
				return;
			}
			((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("rockethit", ((PhotonView)this.photonView).owner, new object[1]
			{
				username
			});
		}
	}

	public virtual void PlayerCloak(bool i)
	{
		// The owner chasing the local player records the cloak state directly; otherwise the owner
		// is sent playerCloakRPC with the local username, so it can check whether its target is
		// the one that cloaked.
		if (((PhotonView)this.photonView).isMine && (UnityEngine.Object)this.ptarget == (UnityEngine.Object)SpawningScript.playertrans)
		{
			disablebot = i;
			lastknownloc = ptarget.position;
		}
		else
		{
			((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("playerCloakRPC", ((PhotonView)this.photonView).owner, new object[2]
			{
				i,
				AuthGameObject.username
			});
		}
	}

	[RPC]
	public virtual void playerCloakRPC(bool i, string u)
	{
		// The change is applied only if the target's PlayerCar_Script name matches the sender's
		// username; any other player's cloak is ignored.
		PlayerCar_Script playerCar_Script = (PlayerCar_Script)((Component)this.ptarget).GetComponent("PlayerCar_Script");
		if (playerCar_Script.returnName() == u)
		{
			disablebot = i;
			lastknownloc = ptarget.position;
		}
	}

	/// <summary>
	/// Same filter, relay and target check as rockethit; 100 damage, so one grenade kills.
	/// </summary>
	[RPC]
	public virtual IEnumerator grenadeHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 100;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						// For "Attack" drones it waits one frame after queuing createExplosion
						// before the networked destroy.
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("grenadeHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	/// <summary>
	/// Same pattern as grenadeHit with 100 damage, so one missile kills.
	/// </summary>
	[RPC]
	public virtual IEnumerator missileHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 100;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("missileHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	/// <summary>
	/// Same pattern as grenadeHit; 100 damage kills in one hit.
	/// </summary>
	[RPC]
	public virtual IEnumerator laserCannonHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 100;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("laserCannonHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	/// <summary>
	/// 70 damage: two hits take health 100 → 30 → -40, exploding on the second.
	/// </summary>
	[RPC]
	public virtual IEnumerator explosionHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 70;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("explosionHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	/// <summary>
	/// 40 damage: three hits take health 100 → 60 → 20 → -20, exploding on the third.
	/// </summary>
	[RPC]
	public virtual IEnumerator shotgunBulletHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 40;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("shotgunBulletHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	/// <summary>
	/// 20 damage: five hits take health 100 → 80 → 60 → 40 → 20 → 0, and 0 counts as dead.
	/// </summary>
	[RPC]
	public virtual IEnumerator bulletHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 20;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("bulletHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	/// <summary>
	/// Same pattern as grenadeHit; 100 damage kills in one hit.
	/// </summary>
	[RPC]
	public virtual IEnumerator railBulletHit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 100;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("railBulletHit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	public virtual IEnumerator OnParticleCollision(GameObject theparticle)
	{
		// Only flame particles count, and only while the drone is alive; unlike the hit RPCs there
		// is no target check.
		if (((UnityEngine.Object)theparticle).name == "flameprefab(Clone)" && !((float)this.health <= 0f))
		{
			// The shooter's name comes from FlameScript.returnUser through late-bound invocation,
			// so it is an object, not a string.
			object username = UnityRuntimeServices.Invoke(theparticle.GetComponent("FlameScript"), "returnUser", new object[0], typeof(MonoBehaviour));
			if (!RuntimeServices.ToBool(RuntimeServices.Invoke(username, "Contains", new object[1]
			{
				"Killer_Drones"
			})))
			{
				// Non-simulating clients relay the flame hit to the owner as Phit, which applies
				// the same 30 damage.
				if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
				{
					// 30 per contact: four contacts take health 100 → 70 → 40 → 10 → -20.
					this.health -= 30;
					if (this.health <= 0 && !this.alreadyExploded)
					{
						this.alreadyExploded = true;
						((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
						{
							((Component)this).transform.position
						});
						if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
						{
							yield return null;
							PhotonNetwork.Destroy(((Component)this).gameObject);
						}
						else
						{
							UnityEngine.Object.Destroy(((Component)this).gameObject);
						}
					}
				}
				else
				{
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("Phit", ((PhotonView)this.photonView).owner, new object[1]
					{
						username
					});
				}
			}
		}
	}

	[RPC]
	public virtual void createExplosion(Vector3 pos)
	{
		// Runs on every client and spawns only the visual; removing the drone is left to the
		// caller.
		UnityEngine.Object.Instantiate(explosion, pos, ((Component)this).transform.rotation);
	}

	[RPC]
	public virtual void createExplosionandKill(Vector3 pos)
	{
		// Every client spawns the explosion, but only the owner issues the networked destroy.
		UnityEngine.Object.Instantiate(explosion, pos, ((Component)this).transform.rotation);
		if (((PhotonView)this.photonView).isMine)
		{
			PhotonNetwork.Destroy(((Component)this).gameObject);
		}
	}

	[RPC]
	public virtual IEnumerator Phit(string username)
	{
		// Unlike the other hit handlers it checks neither name, ownership nor target, only that
		// health is above zero.
		if (!((float)this.health <= 0f))
		{
			this.health -= 30;
			if (this.health <= 0 && !this.alreadyExploded)
			{
				this.alreadyExploded = true;
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
				{
					((Component)this).transform.position
				});
				if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
				{
					yield return null;
					PhotonNetwork.Destroy(((Component)this).gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(((Component)this).gameObject);
				}
			}
		}
	}

	[RPC]
	public virtual IEnumerator laserhit(string username)
	{
		if (!username.Contains("Killer_Drones"))
		{
			if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
			{
				if (((UnityEngine.Object)this.ptarget != (UnityEngine.Object)SpawningScript.playertrans) && !username.Contains("*"))
				{
					yield break;
				}
				this.health -= 50;
				if (this.health <= 0 && !this.alreadyExploded)
				{
					this.alreadyExploded = true;
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
					if (((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
					{
						yield return null;
						PhotonNetwork.Destroy(((Component)this).gameObject);
					}
					else
					{
						UnityEngine.Object.Destroy(((Component)this).gameObject);
					}
				}
			}
			else
			{
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("laserhit", ((PhotonView)this.photonView).owner, new object[1]
				{
					username
				});
			}
		}
	}

	public virtual void returnbadge(GameObject t)
	{
		// With health 60 and an empty networkStatus the text is "Killer Drone - 60%"; a non-empty
		// status is appended on a new line.
		t.SendMessage("returnedbadge", "Killer Drone" + " - " + this.health.ToString() + "%" + ((!(this.pRemote.networkStatus != string.Empty)) ? string.Empty : ("\n" + this.pRemote.networkStatus)));
	}

	public virtual void Update()
	{
		// Drones not named "Attack" all chase the spawner's shared target, which replaces any
		// value from setTarget.
		if (!((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
		{
			ptarget = BotSpawner.hiveMindTarget;
		}
		if (!((UnityEngine.Object)this.ptarget != (UnityEngine.Object)null))
		{
			// Only the owner asks the spawn point for a new target; every client skips steering
			// until a target appears.
			if (((PhotonView)this.photonView).isMine && (UnityEngine.Object)this.ptarget == (UnityEngine.Object)null)
			{
				GameObject.Find("/Spawn Point").SendMessage("returnNewTarget");
			}
			return;
		}
		if (((PhotonView)this.photonView).isMine || MasterServerScript.connectedToDed)
		{
			// The statics are written every frame so BotLookAt can aim at lkl while cloaked.
			disbot = this.disablebot;
			lkl = this.lastknownloc;
			if (!this.disablebot)
			{
				// Squared distance compared with 80000 means the speed boost starts beyond about
				// 282.8 units, without a square root.
				float num = (this.ptarget.position - ((Component)this).transform.position).sqrMagnitude;
				if (!(num <= 80000f))
				{
					this.speedmult = 3f;
				}
				else
				{
					this.speedmult = 1f;
				}
				// While alphastat is above zero, an "Attack" drone requests createExplosionandKill
				// on every frame until the owner's destroy takes effect.
				if (EndofRound.alphastat > 0 && ((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack"))
				{
					((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosionandKill", PhotonTargets.All, new object[1]
					{
						((Component)this).transform.position
					});
				}
				// Only the yaw follows lookatobj, damped over 0.15 s; pitch and roll keep their
				// current values.
				float num2 = Mathf.SmoothDampAngle(((Component)this).transform.eulerAngles.y, this.lookatobj.eulerAngles.y, ref this.yVelocity, 0.15f);
				Quaternion rotation = ((Component)this).transform.rotation;
				Vector3 eulerAngles = rotation.eulerAngles;
				eulerAngles.y = num2;
				rotation.eulerAngles = eulerAngles;
				((Component)this).transform.rotation = rotation;
				Vector3 forward = ((Component)this).transform.TransformDirection(Vector3.forward);
				RaycastHit hitInfo = default(RaycastHit);
				// When something is within 15 units ahead, the drone sidesteps instead of moving
				// forward: left if the right side is blocked within 50 units, otherwise right.
				if (Physics.Raycast(((Component)this).transform.position, forward, out hitInfo, 15f, layermask))
				{
					Vector3 direction = ((Component)this).transform.TransformDirection(Vector3.right);
					if (Physics.Raycast(((Component)this).transform.position, direction, 50f, layermask))
					{
						((Component)this).rigidbody.AddRelativeForce((0f - 210000f) * Time.deltaTime * this.speedmult, 0f, 0f);
					}
					else
					{
						((Component)this).rigidbody.AddRelativeForce(210000f * Time.deltaTime * this.speedmult, 0f, 0f);
					}
					// Also climbs while blocked ahead, but only if nothing lies within 100 units
					// above.
					if (!Physics.Raycast(((Component)this).transform.position, ((Component)this).transform.TransformDirection(Vector3.up), 100f, layermask))
					{
						((Component)this).rigidbody.AddRelativeForce(0f, 280000f * Time.deltaTime * this.speedmult, 0f);
					}
				}
				else
				{
					((Component)this).rigidbody.AddRelativeForce(0f, 0f, 210000f * Time.deltaTime * this.speedmult);
				}
				// Altitude: ground within 15 units below pushes up; otherwise the drone pushes up
				// while at or below target height plus 5 and down above it, so it hovers about 5
				// units above the target.
				Vector3 vector3 = ((Component)this).transform.TransformDirection(-Vector3.up);
				if (Physics.Raycast(((Component)this).transform.position, vector3, out hitInfo, 15f, layermask))
				{
					Debug.DrawLine(((Component)this).transform.position, hitInfo.point, Color.blue);
					((Component)this).rigidbody.AddRelativeForce(0f, 140000f * Time.deltaTime * this.speedmult, 0f);
				}
				else if (((Component)this).transform.position.y <= this.ptarget.position.y + 5f)
				{
					((Component)this).rigidbody.AddRelativeForce(0f, 140000f * Time.deltaTime * this.speedmult, 0f);
				}
				else
				{
					((Component)this).rigidbody.AddRelativeForce(0f, (0f - 140000f) * Time.deltaTime * this.speedmult, 0f);
				}
				// Fires only when pubalpha is not 1 (or for "Attack" drones), no end-of-round
				// state is set, and a line cast to the target hits something on the layer mask.
				if ((PauseObject.pubalpha != 1f || ((UnityEngine.Object)((Component)this).gameObject).name.Contains("Attack")) && !(EndofRound.alphastat > 0) && Physics.Linecast(((Component)this).transform.position, this.ptarget.position, out hitInfo, this.layermask))
				{
					Debug.DrawLine(((Component)this).transform.position, hitInfo.point, Color.green);
					// The first collider on the line must be one of these named objects; anything
					// else in between blocks the shot and freezes the timer.
					if (((UnityEngine.Object)((Component)hitInfo.transform).gameObject).name == "MainBoxCol" || ((UnityEngine.Object)((Component)hitInfo.transform).gameObject).name == "CarPrefab(Clone)" || ((UnityEngine.Object)((Component)hitInfo.transform).gameObject).name == "HumanPrefab(Clone)")
					{
						if (!(this.timer <= 0f))
						{
							this.timer -= Time.deltaTime;
						}
						else
						{
							// At 1.2 s per shot, the first shot needs 1.2 s of accumulated
							// visibility.
							this.timer = 1.2f;
							GameObject gameObject = null;
							// A shot at the local player is spawned locally and tagged
							// "Killer_Drones", so no RPC is sent and the hit handlers ignore it.
							if ((UnityEngine.Object)this.ptarget == (UnityEngine.Object)SpawningScript.playertrans)
							{
								// Level 1 here against 10 in the networked fire RPCs.
								gameObject = (GameObject)UnityEngine.Object.Instantiate(this.laserprefab, this.firepoint.position, this.aimer.rotation);
								gameObject.SendMessage("setowner", "Killer_Drones");
								gameObject.SendMessage("setlevel", 1);
								((LaserSplat)gameObject.GetComponent(typeof(LaserSplat))).firedFrom = ((Component)this).gameObject;
								// The sound is spawned at lookatobj and sticks to the drone.
								GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(this.laseraud, this.lookatobj.position, this.lookatobj.rotation);
								gameObject2.SendMessage("sticksound", ((Component)this).gameObject);
							}
							else if (!this.isrocket)
							{
								((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("firelaser", PhotonTargets.All, new object[4]
								{
									this.firepoint.position,
									this.aimer.rotation,
									AuthGameObject.username,
									UnityEngine.Random.Range(-999999999, 999999999)
								});
							}
							else
							{
								((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("firerocket", PhotonTargets.All, new object[4]
								{
									this.firepoint.position,
									this.aimer.rotation,
									AuthGameObject.username,
									UnityEngine.Random.Range(-999999999, 999999999)
								});
							}
						}
					}
				}
			}
			else
			{
				// The cloaked chase uses the same threshold of about 282.8 units but a 3.2 boost.
				float num3 = (this.lastknownloc - ((Component)this).transform.position).sqrMagnitude;
				if (!(num3 <= 80000f))
				{
					this.speedmult = 3.2f;
				}
				else
				{
					this.speedmult = 1f;
				}
				// Turns more slowly while cloaked, with a 0.3 s damping time.
				float num4 = Mathf.SmoothDampAngle(((Component)this).transform.eulerAngles.y, this.lookatobj.eulerAngles.y, ref this.yVelocity, 0.3f);
				Quaternion rotation2 = ((Component)this).transform.rotation;
				Vector3 eulerAngles2 = rotation2.eulerAngles;
				eulerAngles2.y = num4;
				rotation2.eulerAngles = eulerAngles2;
				((Component)this).transform.rotation = rotation2;
				Vector3 vector4 = ((Component)this).transform.TransformDirection(Vector3.forward);
				RaycastHit hitInfo2 = default(RaycastHit);
				// Same sidestep as when chasing, but without the climb when blocked ahead.
				if (Physics.Raycast(((Component)this).transform.position, vector4, 15f, this.layermask))
				{
					Vector3 direction3 = ((Component)this).transform.TransformDirection(Vector3.right);
					if (Physics.Raycast(((Component)this).transform.position, direction3, 50f, this.layermask))
					{
						((Component)this).rigidbody.AddRelativeForce((0f - 210000f) * Time.deltaTime * this.speedmult, 0f, 0f);
					}
					else
					{
						((Component)this).rigidbody.AddRelativeForce(210000f * Time.deltaTime * this.speedmult, 0f, 0f);
					}
				}
				else
				{
					((Component)this).rigidbody.AddRelativeForce(0f, 0f, 210000f * Time.deltaTime * this.speedmult);
				}
				Vector3 vector5 = ((Component)this).transform.TransformDirection(-Vector3.up);
				// Same hover rule as when chasing, with the last known location's height in place
				// of the target's.
				if (Physics.Raycast(((Component)this).transform.position, vector5, out hitInfo2, 15f, this.layermask))
				{
					Debug.DrawLine(((Component)this).transform.position, hitInfo2.point, Color.blue);
					((Component)this).rigidbody.AddRelativeForce(0f, 140000f * Time.deltaTime * this.speedmult, 0f);
				}
				else if (((Component)this).transform.position.y <= this.lastknownloc.y + 5f)
				{
					((Component)this).rigidbody.AddRelativeForce(0f, 140000f * Time.deltaTime * this.speedmult, 0f);
				}
				else
				{
					((Component)this).rigidbody.AddRelativeForce(0f, (0f - 140000f) * Time.deltaTime * this.speedmult, 0f);
				}
			}
		}
	}

	[RPC]
	public virtual void firerocket(Vector3 pos, Quaternion rot, string user, int id)
	{
		// Runs on every client, so each client builds its own rocket from the same position,
		// rotation and id.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(rocketprefab, pos, rot);
		gameObject.SendMessage("setowner", user);
		gameObject.SendMessage("setlevel", 10);
		gameObject.SendMessage("setBot");
		// Needs projMan, which Start caches only once ProjectileMan exists.
		projMan.AllocateNewId(gameObject.gameObject, id);
		RocketBlowup rocketBlowup = (RocketBlowup)gameObject.GetComponent(typeof(RocketBlowup));
		rocketBlowup.pid = id;
		// Stops the rocket from colliding with the drone that fired it.
		Physics.IgnoreCollision(gameObject.collider, ((Component)this).collider);
		GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(rocketaud, pos, rot);
		gameObject2.SendMessage("sticksound", ((Component)this).gameObject);
	}

	[RPC]
	public virtual void firelaser(Vector3 pos, Quaternion rot, string user, int id)
	{
		// Same as firerocket but with the laser prefab, and without ignoring collision with the
		// drone.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(laserprefab, pos, rot);
		gameObject.SendMessage("setowner", user);
		gameObject.SendMessage("setlevel", 10);
		gameObject.SendMessage("setBot");
		projMan.AllocateNewId(gameObject.gameObject, id);
		LaserSplat laserSplat = (LaserSplat)gameObject.GetComponent(typeof(LaserSplat));
		laserSplat.pid = id;
		GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(laseraud, pos, rot);
		gameObject2.SendMessage("sticksound", ((Component)this).gameObject);
	}
}
