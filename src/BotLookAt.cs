/*
 * Each frame, turns this object to face the drone's target, or the last known location published
 * by BotAI while cloaked; it runs only where the parent's PhotonView is owned.
 */
using System;
using UnityEngine;

[Serializable]
public class BotLookAt : MonoBehaviour
{
	public  SpawningScript src;

	public  BotSpawner bspawn;

	public  BotAI mainsrc;

	private  Transform ptarget;

	public BotLookAt()
	{
	}

	public virtual void setTarget(Transform t)
	{
		ptarget = t;
	}

	public virtual void Update()
	{
		// Root drones not named "Attack" follow the spawner's shared target.
		if (!((UnityEngine.Object)((Component)((Component)this).transform.root).gameObject).name.Contains("Attack"))
		{
			ptarget = BotSpawner.hiveMindTarget;
		}
		if (((PhotonView)((Component)((Component)this).transform.parent).GetComponent(typeof(PhotonView))).isMine && (UnityEngine.Object)this.ptarget != (UnityEngine.Object)null)
		{
			// BotAI.disbot and BotAI.lkl are static, so they hold whichever owning drone updated
			// last.
			if (!BotAI.disbot)
			{
				((Component)this).transform.LookAt(this.ptarget);
			}
			else
			{
				((Component)this).transform.LookAt(BotAI.lkl);
			}
		}
	}
}
