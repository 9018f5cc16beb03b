/*
 * Keeps a static table mapping network ids to projectile objects, filled through AllocateNewId.
 * Each RPC looks up its id and, if the object still exists, starts the hit or explosion coroutine
 * on that projectile's component; otherwise the stale id is dropped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ProjectileReferenceManager : Photon.MonoBehaviour
{
	/// <summary>
	/// Static, so all managers share one table.
	/// </summary>
	public static Hashtable itemHashtable = new Hashtable();
	public	ProjectileReferenceManager () {}
	public virtual void  Awake ()
	{
		// Every manager's Awake wipes the shared table, discarding ids registered before it.
		itemHashtable.Clear();
	}
	
	public virtual void  AllocateNewId (GameObject obj, int id)
	{
		// Hashtable.Add throws if the id is already registered.
		itemHashtable.Add(id, obj);
	}

	[RPC]
	public virtual void  shotgunBulletHit (Vector3 pos, Quaternion rot, string user, int id)
	{
		// The cast lets Unity's null check fail for destroyed objects as well as null entries.
		if (itemHashtable.ContainsKey(id) && (GameObject)itemHashtable[id])
		{
			StartCoroutine(((GameObject)itemHashtable[id]).GetComponent<LowPolyBulletExplode>().bulletHit(pos,rot,user,id));
		}
		else
		{
			UnAllocateId(id);
		}
	}

	[RPC]
	public virtual void  bulletHit (Vector3 pos, Quaternion rot, string user, int id)
	{
		if (itemHashtable.ContainsKey(id) && (GameObject)itemHashtable[id])
		{
			StartCoroutine(((GameObject)itemHashtable[id]).GetComponent<LowPolyBulletExplode>().bulletHit(pos,rot,user,id));
		}
		else
		{
			UnAllocateId(id);
		}
	}

	[RPC]
	public virtual void  laserhit (Vector3 pos, Quaternion rot, string user, int id)
	{
		if (itemHashtable.ContainsKey(id) && (GameObject)itemHashtable[id])
		{
			// Unlike the bullet handlers, the laser coroutine is not given the id.
			StartCoroutine(((GameObject)itemHashtable[id]).GetComponent<LaserSplat>().laserhit(pos,rot,user));
		}
		else
		{
			UnAllocateId(id);
		}
	}

	[RPC]
	public virtual void  rocketblowup (Vector3 pos, Quaternion rot, string user, int id)
	{
		if (itemHashtable.ContainsKey(id) && (GameObject)itemHashtable[id])
		{
			StartCoroutine(((GameObject)itemHashtable[id]).GetComponent<RocketBlowup>().rocketblowup(pos,rot,user));
		}
		else
		{
			UnAllocateId(id);
		}
	}

	[RPC]
	public virtual void  networkExplode (Vector3 pos, Quaternion rot, string user, int id)
	{
		if (itemHashtable.ContainsKey(id) && (GameObject)itemHashtable[id])
		{
			StartCoroutine(((GameObject)itemHashtable[id]).GetComponent<GrenadeExploder>().networkExplode(pos,rot,user));
		}
		else
		{
			UnAllocateId(id);
		}
	}
	
	public virtual void  UnAllocateId (int id)
	{
		if (itemHashtable.ContainsKey(id))
			itemHashtable.Remove(id);
	}
}
