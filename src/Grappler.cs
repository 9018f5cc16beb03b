/*
 * Drives one Photon-networked grapple projectile. On the owning client, LateUpdate linecasts from
 * the last position to the current one. On the first hit it broadcasts hitCar for cars, attaches
 * to another rigidbody, or anchors to an object without one. Each attach path ends in a
 * SpringJoint with maxDistance 50, which startRetract shrinks toward 10. The grapple is torn down
 * on every client through the everyoneDestroy RPC, and setfirepoint must have been called before
 * LateUpdate draws the rope from firepoint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Grappler : Photon.MonoBehaviour
{
	private string theowner;

	private bool gavedamage;

	private Rigidbody homeobject;

	private SpringJoint spj;

	private bool alreadyhit;

	private Vector3 lastpos;

	public LayerMask layermask;

	private Transform firepoint;

	public AuthGameObject authobj;

	public SpawningScript spwnsrc;

	public FireGun firegun;

	public HealthBar hbar;

	private GameObject kinobj;

	private bool wearegrappled;

	private string team = string.Empty;

	public Grappler()
	{
	}

	public virtual void Awake()
	{
		lastpos = transform.position;
	}

	/// <summary>
	/// Clears gavedamage so each new owner starts fresh.
	/// </summary>
	public virtual void setowner(string u)
	{
		theowner = u;
		gavedamage = false;
	}

	/// <summary>
	/// team stays empty unless friendly fire is off and the game type is none of these three;
	/// hitCar compares it with SpawningScript.team2.
	/// </summary>
	public virtual void setteam(string t)
	{
		if (!AuthGameObject.ff && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival")
		{
			team = t;
		}
	}

	public virtual void setfirepoint(Transform p)
	{
		firepoint = p;
	}

	[RPC]
	public virtual void hitCar(string user, Vector3 pos, string theuser)
	{
		// Runs on every client. It scans spawnedCars to find the grappled car (matching user) and
		// the firing car (matching theuser), and sends empDisable with 5 to each AI car it passes.
		GameObject grappledCar = null;
		GameObject firingCar = null;
		int index = 0;
		// Iterating a copy lets the loop remove entries from the live list, and index counts only
		// kept cars so RemoveAt hits the right slot. For example, with [A, dead, B]: A is kept and
		// index becomes 1, dead is removed at 1, then B sits at 1 and is kept.
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(new System.Collections.ArrayList(SpawningScript.spawnedCars));
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is GameObject))
			{
				current = RuntimeServices.Coerce(current, typeof(GameObject));
			}
			GameObject car = (GameObject)current;
			if ((bool)car && car.active)
			{
				if (car.name == "CarPrefab(Clone)")
				{
					ReturnName returnName = (ReturnName)car.GetComponent("ReturnName");
					UnityRuntimeServices.Update(enumerator, car);
					if (returnName.returnName() == user)
					{
						grappledCar = car;
						UnityRuntimeServices.Update(enumerator, car);
					}
					if (returnName.returnName() == theuser)
					{
						firingCar = car;
						UnityRuntimeServices.Update(enumerator, car);
					}
					if (returnName.returnAI())
					{
						car.SendMessage("empDisable", 5f);
						UnityRuntimeServices.Update(enumerator, car);
					}
				}
				index++;
			}
			else
			{
				SpawningScript.spawnedCars.RemoveAt(index);
			}
		}
		// With its Rigidbody gone, the projectile rides as a child of the car at pos, which the
		// sender computed in the car's local space.
		Destroy((Rigidbody)gameObject.GetComponent(typeof(Rigidbody)));
		transform.parent = grappledCar.transform;
		transform.localPosition = pos;
		// Only the owner of the grappled car takes this branch, with damper 0; the owner of the
		// firing car takes the next one, with damper 0.2; other clients only reparent.
		if (((PhotonView)grappledCar.GetComponent(typeof(PhotonView))).isMine)
		{
			UnityEngine.Debug.Log("WE ARE GRAPPLED");
			wearegrappled = true;
			if (team != SpawningScript.team2)
			{
				grappledCar.SendMessage("empDisable", 5f);
			}
			// Destroying any earlier anchor keeps a single spring per grapple.
			if ((bool)kinobj)
			{
				Destroy(kinobj);
			}
			kinobj = new GameObject("GrappleLoc");
			kinobj.transform.parent = firepoint.transform;
			kinobj.transform.localPosition = Vector3.zero;
			kinobj.AddComponent(typeof(Rigidbody));
			kinobj.rigidbody.isKinematic = true;
			kinobj.AddComponent(typeof(SpringJoint));
			spj = (SpringJoint)kinobj.GetComponent(typeof(SpringJoint));
			spj.connectedBody = grappledCar.rigidbody;
			spj.spring = 100f;
			spj.damper = 0f;
			spj.minDistance = 0f;
			spj.maxDistance = 50f;
			StartCoroutine(startRetract());
		}
		else if (((PhotonView)firingCar.GetComponent(typeof(PhotonView))).isMine)
		{
			UnityEngine.Debug.Log("WE FIRED");
			if ((bool)kinobj)
			{
				Destroy(kinobj);
			}
			kinobj = new GameObject("GrappleLoc");
			kinobj.transform.parent = firepoint.transform;
			kinobj.transform.localPosition = Vector3.zero;
			kinobj.AddComponent(typeof(Rigidbody));
			kinobj.rigidbody.isKinematic = true;
			kinobj.AddComponent(typeof(SpringJoint));
			spj = (SpringJoint)kinobj.GetComponent(typeof(SpringJoint));
			spj.connectedBody = grappledCar.rigidbody;
			spj.spring = 100f;
			spj.damper = 0.2f;
			spj.minDistance = 0f;
			spj.maxDistance = 50f;
			StartCoroutine(startRetract());
		}
	}

	/// <summary>
	/// Local counterpart of hitCar for non-car rigidbodies; it sends no RPC, so only the owner
	/// builds the spring.
	/// </summary>
	public virtual void hitRigidbody(GameObject hitobj)
	{
		Destroy((Rigidbody)gameObject.GetComponent(typeof(Rigidbody)));
		transform.parent = hitobj.transform;
		if ((bool)kinobj)
		{
			Destroy(kinobj);
		}
		kinobj = new GameObject("GrappleLoc");
		kinobj.transform.parent = firepoint.transform;
		kinobj.transform.localPosition = Vector3.zero;
		kinobj.AddComponent(typeof(Rigidbody));
		kinobj.rigidbody.isKinematic = true;
		kinobj.AddComponent(typeof(SpringJoint));
		spj = (SpringJoint)kinobj.GetComponent(typeof(SpringJoint));
		spj.connectedBody = hitobj.rigidbody;
		spj.spring = 100f;
		spj.damper = 0.2f;
		spj.minDistance = 0f;
		spj.maxDistance = 50f;
		StartCoroutine(startRetract());
	}

	public virtual void LateUpdate()
	{
		if (photonView.isMine)
		{
			if (!alreadyhit)
			{
				RaycastHit hitInfo = default(RaycastHit);
				// The linecast from lastpos catches surfaces the projectile skipped over within a
				// frame; alreadyhit limits handling to the first hit.
				if (Physics.Linecast(lastpos, transform.position, out hitInfo, layermask))
				{
					transform.position = hitInfo.point;
					// Turns the projectile so its back faces along the surface normal.
					transform.rotation = Quaternion.FromToRotation(-Vector3.forward, hitInfo.normal);
					alreadyhit = true;
					transform.parent = hitInfo.transform;
					if (hitInfo.transform.gameObject.name == "MainBoxCol" || hitInfo.transform.gameObject.name == "CarPrefab(Clone)")
					{
						ReturnName returnName = (ReturnName)hitInfo.transform.gameObject.GetComponent("ReturnName");
						((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("hitCar", PhotonTargets.All, returnName.returnName(), hitInfo.transform.InverseTransformPoint(hitInfo.point), AuthGameObject.username);
					}
					else if ((bool)(Rigidbody)hitInfo.transform.gameObject.GetComponent(typeof(Rigidbody)))
					{
						hitRigidbody(hitInfo.transform.gameObject);
					}
					else
					{
						// Here the joint sits on the projectile itself and is connected to
						// homeobject from sethome; making the projectile kinematic fixes the hook
						// so the spring pulls the home body toward it.
						transform.parent = hitInfo.transform;
						gameObject.AddComponent(typeof(SpringJoint));
						spj = (SpringJoint)gameObject.GetComponent(typeof(SpringJoint));
						spj.connectedBody = homeobject;
						spj.spring = 100f;
						spj.damper = 0.2f;
						spj.minDistance = 0f;
						spj.maxDistance = 50f;
						StartCoroutine(startRetract());
						rigidbody.isKinematic = true;
					}
				}
			}
			if (FireGun.stopgrapple && photonView.isMine)
			{
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("everyoneDestroy", PhotonTargets.All);
			}
			// Stored after the checks so the next frame's linecast starts where this one ended.
			lastpos = transform.position;
		}
		// These checks run on every client; wearegrappled is set only where the grappled car is
		// owned.
		if (wearegrappled && HealthBar.isdead)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("everyoneDestroy", PhotonTargets.All);
		}
		if (wearegrappled && FireGun.respawngrapplestop)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("everyoneDestroy", PhotonTargets.All);
		}
		// Redraws the rope from the firing point to the projectile each frame.
		LineRenderer lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
		lineRenderer.SetPosition(0, firepoint.position);
		lineRenderer.SetPosition(1, transform.position);
	}

	[RPC]
	public virtual void everyoneDestroy()
	{
		if ((bool)kinobj)
		{
			Destroy(kinobj);
		}
		if ((bool)spj)
		{
			Destroy(spj);
		}
		if (photonView.isMine)
		{
			// Only the owner signals FireGun that the grapple has ended.
			FireGun.stopgrappleyield = true;
		}
		Destroy(gameObject);
	}

	public virtual void sethome(Rigidbody o)
	{
		homeobject = o;
	}

	/// <summary>
	/// At 2.5 units per second, shrinking from 50 to 10 takes about 16 seconds; the loop stops once
	/// maxDistance is 10 or less.
	/// </summary>
	public virtual System.Collections.IEnumerator startRetract()
	{
		while (spj.maxDistance > 10)
		{
			spj.maxDistance -= 2.5f * Time.deltaTime;
			yield return null;
		}
	}
}
