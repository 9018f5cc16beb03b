/*
 * Detonates a networked mine once: on contact with anything that is neither the active terrain nor
 * static, or when justGoBoom runs from a missile, bullet or particle hit. Detonation sends
 * explosionHit, and empDisable when isemp is set, to every collider within radius, spawns the
 * explosion effect and asks all clients by Photon RPC to destroy the mine's parent. setowner
 * broadcasts the owner name so each client holds it for the hit message.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MineExploder : Photon.MonoBehaviour
{
	private String theowner;
	public  GameObject  explosion;
	public  int         damage;
	public  int         radius;
	public  bool        isemp;
	public  float       emptime;
	private bool        wentboom      = false;
	public  AuthGameObject      authobj;
	
	public  void OnCollisionEnter (Collision col)
	{
		// Hitting the terrain (where the world has one) or static geometry does not trigger the mine.
		// wentboom makes sure it detonates only once.
		if((!Terrain.activeTerrain || col.gameObject!=Terrain.activeTerrain.gameObject) && !col.gameObject.isStatic && !wentboom)
		{
			// Set before any message goes out, so later collisions or hits do nothing.
			wentboom = true;
			Collider[] hitcollly = Physics.OverlapSphere(transform.position, radius);
         	foreach (Collider hit in hitcollly) {
         		// The payload is owner and rounded damage joined by '|', e.g. owner "A" with
         		// damage 40 gives "A|40".
         		hit.gameObject.SendMessage("explosionHit",theowner+"|"+Mathf.Round(damage),SendMessageOptions.DontRequireReceiver);
				if(isemp)
					hit.gameObject.SendMessage("empDisable",emptime,SendMessageOptions.DontRequireReceiver);
			}
         	Instantiate(explosion, transform.position, transform.rotation);
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("destroy", PhotonTargets.All);
		}
	}
	
	public virtual void justGoBoom ()
	{
		if(!wentboom)
		{
			wentboom = true;
			Collider[] hitcollly = Physics.OverlapSphere(transform.position, radius);
         	foreach (Collider hit in hitcollly) {
         		hit.gameObject.SendMessage("explosionHit",theowner+"|"+Mathf.Round(damage),SendMessageOptions.DontRequireReceiver);
				if(isemp)
					hit.gameObject.SendMessage("empDisable",emptime,SendMessageOptions.DontRequireReceiver);
			}
         	Instantiate(explosion, transform.position, transform.rotation);
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("destroy", PhotonTargets.All);
		}
	}
	
	public virtual void setteam (String t)
	{
	}

	public virtual void missileHit ()
	{
		justGoBoom();
	}

	public virtual void OnParticleCollision (GameObject col)
	{
		justGoBoom();
	}

	public virtual void bulletHit ()
	{
		justGoBoom();
	}

	public virtual void setlevel (int l)
	{
		// Integer division: level 5 adds 2, level 1 adds nothing.
		damage += l/2;
	}

	public virtual void setowner (String t)
	{
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("setownerRPC", PhotonTargets.All, new object[]{t});
	}

	[UnityEngine.RPC]
	public virtual void setownerRPC (String t)
	{
		theowner = t;
	}

	[UnityEngine.RPC]
	public virtual void destroy ()
	{
		// The parent is destroyed, so the mine goes together with whatever object it sits under.
		Destroy(transform.parent.gameObject);
	}
}
