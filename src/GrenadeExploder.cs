/*
 * A thrown grenade that is launched on Start, detonates on contact or after a fuse, and spreads
 * distance-scaled damage messages to everything in a sphere. Update runs the fuse, while
 * OnCollisionEnter and a LateUpdate linecast from the last position both detect hits and route
 * them the same way. For human players, the thrower's client broadcasts networkExplode through the
 * ProjectileMan PhotonView with a hit point local to the target, while AI targets are messaged
 * directly and detonated locally. The flags exploded, gavedamage, bounceonce and splashonce are
 * shared by every path so the blast, the direct hit and the splash each happen once. The owner,
 * level, team and bot setters should be called before Start, since level shapes the launch force
 * there.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GrenadeExploder : Photon.MonoBehaviour
{
	/// <summary>
	/// Fuse in seconds, counted down by Update.
	/// </summary>
	private float timeout = 4.5f;
	private string theowner = string.Empty;
	public GameObject explosion;

	public GameObject empexplosion;
	/// <summary>
	/// Set by whichever path first spawns the blast, so later calls do not repeat it.
	/// </summary>
	private bool exploded;
	/// <summary>
	/// Set once a direct grenadeHit or empgrenadeHit has been sent, so a target is hit directly at
	/// most once.
	/// </summary>
	private bool gavedamage;
	public AuthGameObject authobj;
	public WhirldIn win;
	public ReturnName returnname;
	public PlayerRemote playerremote;
	public SpawningScript spwnsrc;
	public MasterServerScript mserver;
	private bool cansplash;
	private bool splashonce;
	public GameObject splashprefab;
	private Vector3 lastpos = new Vector3(0, 0, 0);
	public LayerMask layermask;
	private int level;
	private string team = string.Empty;
	/// <summary>
	/// Set by the first non-player contact, after which the next qualifying contact detonates.
	/// </summary>
	private bool bounceonce;
	private bool botfire;
	public bool isemp;
	public int pid;

	/// <summary>
	/// Passed unchanged as the last field of every damage message.
	/// </summary>
	public float dM = 1.0f;
	public int chargeAmount = 0;
	public virtual void setBot()
	{
		botfire = true;
	}
	/// <summary>
	/// The team is only stored when friendly fire is off and the game type is team-based; otherwise
	/// it stays empty.
	/// </summary>
	public virtual void setteam(string t)
	{
		if (AuthGameObject.ff == false && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival")
		{
			team = t;
		}
	}
	public virtual void Start()
	{
		// Integer division makes level grow the force in steps of ten, e.g. level 20 with
		// chargeAmount 1 gives (130000 + 2 * 5000) * 2 = 280000.
		if (isemp == false)
		{
			rigidbody.AddRelativeForce(0, 0, (130000 + (level / 10) * 5000) * (chargeAmount + 1));
		}
		else
		{
			rigidbody.AddRelativeForce(0, 0, (100000 + (level / 10) * 5000) * (chargeAmount + 1));
		}
	}
	public virtual void Update()
	{
		if (timeout > 0)
		{
			timeout -= Time.deltaTime;
		}
		else
		{
			// Setting bounceonce first makes localExplode detonate on this call rather than only
			// arming.
			bounceonce = true;
			localExplode(transform.position, transform.rotation);
		}
	}
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Objects whose PhotonView this client owns are ignored unless their AIManager is enabled,
		// which keeps the grenade from striking its local thrower.
		if (collision.transform.gameObject.GetComponent(typeof(PhotonView)) == null || ((PhotonView)collision.transform.gameObject.GetComponent(typeof(PhotonView))).isMine == false || (collision.transform.gameObject.GetComponent<AIManager>()).enabled == true)
		{
			ContactPoint contact = collision.contacts[0];
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			var pos = contact.point;
			// A plain surface only arms the grenade on the first contact; player bodies detonate
			// at once.
			if (bounceonce == true || collision.gameObject.name == "CarPrefab(Clone)" || collision.gameObject.name == "MainBoxCol" || collision.gameObject.name == "HumanPrefab(Clone)")
			{
				// Surfaces tagged WorldColliders never detonate the grenade.
				if (collision.gameObject.tag != "WorldColliders")
				{
					bounceonce = true;
					string tempname = string.Empty;
					string nm = string.Empty;
					if (collision.gameObject.name == "CarPrefab(Clone)" || collision.gameObject.name == "MainBoxCol" || collision.gameObject.name == "HumanPrefab(Clone)")
					{
						returnname = (ReturnName) collision.gameObject.GetComponent("ReturnName");
						tempname = returnname.returnName();
						ReturnName returnname2 = (ReturnName) collision.gameObject.GetComponent("ReturnName");
						if (returnname2.returnAI() == false)
						{
							// Only the thrower's client broadcasts the hit, converting the point
							// into the target's local space so each client can rebuild it from its
							// own copy of that target; the struck player's client instead applies
							// the direct hit itself.
							if (AuthGameObject.username == theowner)
							{
								pos = collision.gameObject.transform.InverseTransformPoint(pos);
								((PhotonView)GameObject.Find("/ProjectileMan").GetComponent(typeof(PhotonView))).RPC("networkExplode", PhotonTargets.All, pos, rot,tempname,pid);
							}						
							else if (tempname == AuthGameObject.username && gavedamage == false && team != SpawningScript.team2)
							{
								gavedamage = true;
								SpawningScript.playertrans.gameObject.SendMessage(isemp==false?"grenadeHit":"empgrenadeHit", theowner + "|" + level + "|" + dM);
								localExplode(pos,rot);
							}
						}
						else
						{
							// AI targets are damaged directly and exploded locally, without a
							// network call.
							gavedamage = true;
							collision.gameObject.SendMessage(isemp==false?"grenadeHit":"empgrenadeHit", theowner + "|" + level + "|" + dM);
							localExplode(pos,rot);
						}
					}
					else
					{
						localExplode(pos,rot);
					}
				}
			}
			else
			{
				bounceonce = true;
			}
		}
	}

	public virtual IEnumerator networkExplode(Vector3 pos, Quaternion rot,string user)
	{
		// Always true, so the splash check below only needs cansplash to be true.
		var gc = true;
		if (user != string.Empty)
		{
			var scount = 0;
			// Finds the named player among spawned cars and humans, skipping layer 16, and turns
			// the local hit point back into world space; if no match is found the point stays
			// local.
			foreach(GameObject obj in new ArrayList(SpawningScript.spawnedCars))
			{		
				if (obj)
				{
					if (obj.name == "CarPrefab(Clone)" || obj.name=="HumanPrefab(Clone)")
					{
						if (obj.layer != 16)
						{
							returnname = (ReturnName) obj.gameObject.GetComponent("ReturnName");
				
							if (user == returnname.returnName())
							{
								pos = obj.transform.TransformPoint(pos);
								break;	
							}
						}
					}
					scount++;	
				}
				else
				{
					// The loop walks a copy, so removing here does not disturb the enumeration,
					// and scount only advances for live entries so that it matches the index of
					// the null entry in the list.
					SpawningScript.spawnedCars.RemoveAt(scount);
				}
			}
		}
		// The first explosion on a client spawns the blast; a repeat only does so for the local
		// user or an AI name, and only if no direct hit was sent yet.
		if (exploded == false)
		{
			exploded = true;
			Instantiate(isemp==false?explosion:empexplosion, pos, rot);
			var colliders = Physics.OverlapSphere(pos, (25 + (level / 2))) as Collider[];
			for (var i = 0; i < colliders.Length; ++i)
			{			
				if (colliders[i].gameObject.name.Contains("Bot") == true && botfire == false)
				{
					colliders[i].gameObject.SendMessage("explosionHit",theowner + "|*",SendMessageOptions.DontRequireReceiver);
					if (isemp == true)
					{
						colliders[i].gameObject.SendMessage("empDisable",((4 + (level / 8)) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)),SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					// Damage falls off linearly with distance from the grenade's own position,
					// e.g. level 20 at 10 units gives Mathf.Round(40 * 0.8) = 32; EMP grenades use
					// a base of 20.
					colliders[i].gameObject.SendMessage("explosionHit",theowner + "|" + Mathf.Round((isemp==false?(30 + (level / 2)):20) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)) + "|" + dM,SendMessageOptions.DontRequireReceiver);	
					if (isemp == true)
					{
						// Disable time scales the same way, e.g. level 16 at 25 units gives (4 +
						// 2) * 0.5 = 3.
						colliders[i].gameObject.SendMessage("empDisable",((4 + (level / 8)) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)),SendMessageOptions.DontRequireReceiver);
					}
				}		
			}	
		}
		else
		{
			if (AuthGameObject.username == user || user==MasterServerScript.ainame || user == MasterServerScript.ainame2 || user == MasterServerScript.ainame3)
			{	
				if (gavedamage == false)
				{
					exploded = true;	
					Instantiate(isemp==false?explosion:empexplosion, pos, rot);
					var colliders = Physics.OverlapSphere(pos, (25 + (level / 2))) as Collider[];
					for (var i = 0; i < colliders.Length; ++i)
					{			
						if (colliders[i].gameObject.name.Contains("Bot") == true && botfire == false)
						{
							colliders[i].gameObject.SendMessage("explosionHit",theowner + "|*",SendMessageOptions.DontRequireReceiver);
							if (isemp == true)
							{
								colliders[i].gameObject.SendMessage("empDisable",((4 + (level / 8)) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)),SendMessageOptions.DontRequireReceiver);
							}
						}
						else
						{
							colliders[i].gameObject.SendMessage("explosionHit",theowner + "|" + Mathf.Round((isemp==false?(30 + (level / 2)):20) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)) + "|" + dM,SendMessageOptions.DontRequireReceiver);	
							if (isemp == true)
							{
								colliders[i].gameObject.SendMessage("empDisable",((4 + (level / 8)) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)),SendMessageOptions.DontRequireReceiver);
							}
						}		
					}
				}
			}
		}
		// Only the master client applies direct hits to the three AI players, indexed 0 to 2 by
		// their name slot.
		if (user == MasterServerScript.ainame && gavedamage == false && PhotonNetwork.isMasterClient == true && MasterServerScript.ainame != string.Empty)
		{
			gavedamage = true;
			SpawningScript.aiplayerobjs[0].SendMessage(isemp==false?"grenadeHit":"empgrenadeHit",theowner + "|" + level + "|" + dM);
		}

		if (user == MasterServerScript.ainame2 && gavedamage == false && PhotonNetwork.isMasterClient == true && MasterServerScript.ainame2 != string.Empty)
		{
			gavedamage = true;
			SpawningScript.aiplayerobjs[1].SendMessage(isemp==false?"grenadeHit":"empgrenadeHit",theowner + "|" + level + "|" + dM);
		}

		if (user == MasterServerScript.ainame3 && gavedamage == false && PhotonNetwork.isMasterClient == true && MasterServerScript.ainame3 != string.Empty)
		{
			gavedamage = true;
			SpawningScript.aiplayerobjs[2].SendMessage(isemp==false?"grenadeHit":"empgrenadeHit",theowner + "|" + level + "|" + dM);
		}
		// The struck local player is hit directly unless it shares the thrower's stored team.
		if (AuthGameObject.username == user && gavedamage == false && team != SpawningScript.team2)
		{
			gavedamage = true;
			SpawningScript.playertrans.gameObject.SendMessage(isemp==false?"grenadeHit":"empgrenadeHit",theowner + "|" + level + "|" + dM);
		}
		
		if (transform.position.y <= 11.5f && cansplash == gc && splashonce == false)
		{
			splashonce = true;
			Instantiate(splashprefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
		}

		// The grenade is hidden and made non-solid at once but kept alive 2.5 seconds; the null
		// check covers the case where waitDestroy already removed it.
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		renderer.enabled = false;
		yield return new WaitForSeconds(2.5f);
		if (this != null)
		{
			Destroy(gameObject);
		}
	}
	public virtual void setowner(string t)
	{
		theowner = t;
	}

	public virtual void setlevel(int l)
	{
		level = l;
	}
	public virtual void Awake()
	{
		lastpos = transform.position;
	}
	/// <summary>
	/// The first call without bounceonce only arms the grenade, and the second detonates it.
	/// </summary>
	public virtual void localExplode(Vector3 pos,Quaternion rot)
	{
		bool gc = true;
		if (bounceonce == true)
		{
			if (exploded == false)
			{
				exploded = true;
				rigidbody.isKinematic = true;
				collider.isTrigger = true;
				renderer.enabled = false;
				Instantiate(isemp==false?explosion:empexplosion, pos, rot);
				// Radius grows by one unit per two levels, e.g. level 5 gives 25 + 2 = 27.
				var colliders = Physics.OverlapSphere(pos, (25 + (level / 2))) as Collider[];
				for (var i = 0; i < colliders.Length; ++i)
				{			
					// Objects named with Bot get an undamaged marker message unless a bot threw
					// the grenade.
					if (colliders[i].gameObject.name.Contains("Bot") == true && botfire == false)
					{
						colliders[i].gameObject.SendMessage("explosionHit",theowner + "|*",SendMessageOptions.DontRequireReceiver);
						if (isemp == true)
						{
							colliders[i].gameObject.SendMessage("empDisable",((4 + (level / 8)) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)),SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						colliders[i].gameObject.SendMessage("explosionHit",theowner + "|" + Mathf.Round((isemp==false?(30 + (level / 2)):20) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)) + "|" + dM,SendMessageOptions.DontRequireReceiver);
						if (isemp == true)
						{
							colliders[i].gameObject.SendMessage("empDisable",((4 + (level / 8)) * (1 - Vector3.Distance(colliders[i].gameObject.transform.position,transform.position) / 50)),SendMessageOptions.DontRequireReceiver);
						}
					}		
				}
				StartCoroutine(waitDestroy());
			}
			
			// A splash is added when the blast happens at or below the water height of 11.5.
			if (transform.position.y <= 11.5f && cansplash == gc && splashonce == false)
			{
				splashonce = true;
				Instantiate(splashprefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
			}
		}
		else
		{
			bounceonce = true;
		}
	}
	public virtual IEnumerator waitDestroy()
	{
		yield return new WaitForSeconds(2.5f);
		if (this != null)
		{
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// The linecast covers the whole path travelled since the last frame, so a fast grenade that
	/// skips past a thin collider is still caught.
	/// </summary>
	public virtual void LateUpdate()
	{
		bool gc = true;
		// The water check runs only when the world has a sea or no world URL is set.
		if (WhirldIn.hassea || AuthGameObject.whirldurl == string.Empty)
		{
			// cansplash is armed only after the grenade has been above water, so a grenade
			// starting below 11.5 never splashes.
			if (transform.position.y > 11.5f)
			{
				cansplash = true;		
			}
			if (transform.position.y <= 11.5f && cansplash == gc && splashonce == false)
			{
				splashonce = true;
				Instantiate(splashprefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
			}
		}
		var hit = new RaycastHit();
		// lastpos is advanced only when nothing qualifying is hit, so after a hit the same segment
		// is tested again and the exploded and gavedamage flags stop repeats.
		if (Physics.Linecast(lastpos, transform.position, out hit, layermask))
		{
			if (hit.transform.gameObject.GetComponent("PhotonView") == null || ((PhotonView)hit.transform.gameObject.GetComponent(typeof(PhotonView))).isMine == false || ((Behaviour)hit.transform.gameObject.GetComponent("AIManager")).enabled == true)
			{
				if (hit.transform.gameObject.tag != "WorldColliders")
				{
					// Any non-world hit arms the grenade so the localExplode calls below detonate
					// immediately.
					bounceonce = true;
					string tempname = string.Empty;
					string nm = string.Empty;
					var rot = transform.rotation;
					var pos = hit.point;
					if (hit.transform.gameObject.name == "CarPrefab(Clone)" || hit.transform.gameObject.name == "MainBoxCol" || hit.transform.gameObject.name == "HumanPrefab(Clone)")
					{
						returnname = (ReturnName) hit.transform.gameObject.GetComponent("ReturnName");
						tempname = returnname.returnName();
						ReturnName returnname2x = (ReturnName) hit.transform.gameObject.GetComponent("ReturnName");
				
						if (returnname2x == null || returnname2x.returnAI() == false)
						{
							if (AuthGameObject.username == theowner)
							{
								pos = hit.transform.gameObject.transform.InverseTransformPoint(pos);
								((PhotonView)GameObject.Find("/ProjectileMan").GetComponent(typeof(PhotonView))).RPC("networkExplode", PhotonTargets.All, pos, rot,tempname,pid);
							}						
							else if (tempname == AuthGameObject.username && gavedamage == false && team != SpawningScript.team2)
							{
								gavedamage = true;
								SpawningScript.playertrans.gameObject.SendMessage(isemp==false?"grenadeHit":"empgrenadeHit", theowner + "|" + level + "|" + dM);
								localExplode(pos,rot);
							}
						}
						else if (gavedamage == false)
						{
							gavedamage = true;
							hit.transform.gameObject.SendMessage(isemp==false?"grenadeHit":"empgrenadeHit", theowner + "|" + level + "|" + dM);
							localExplode(pos,rot);
						}
					}
					else
					{
						// Other objects detonate the grenade at the hit point.
						localExplode(pos,rot);	
					}
				}
				else
				{
					lastpos = transform.position;
				}
			
			}
			else
			{
				lastpos = transform.position;
			}
		}
		else
		{
			lastpos = transform.position;
		}
	}
}
