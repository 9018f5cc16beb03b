/*
 * Answers questions about the player or bot a collider belongs to: the name of nameobject, whether
 * it is AI, and for humans the team and a health summary sent back to a caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ReturnName : MonoBehaviour
{
	public GameObject nameobject;

	public AIManager aimanager;

	public string team;

	public bool isHuman;

	private GunAndCameraBob camBobScript;

	private FPSCalculateHealth calcHealth;

	public virtual IEnumerator Start()
	{
		if (isHuman)
		{
			camBobScript = (GunAndCameraBob)gameObject.GetComponent(typeof(GunAndCameraBob));
			calcHealth = (FPSCalculateHealth)gameObject.GetComponent(typeof(FPSCalculateHealth));
			// The team is read one frame later, after other components' Start has run.
			yield return null;
			team = camBobScript.team;
		}
	}

	public virtual string returnName()
	{
		return nameobject.name;
	}

	public virtual void returnpname(GameObject t)
	{
		if (isHuman)
		{
			// A team other than red or blue sends index 0.
			int index = default(int);
			if (camBobScript.team == "red")
			{
				index = 0;
			}
			if (camBobScript.team == "blue")
			{
				index = 1;
			}
			// Names in the fixed moderator list get a [mod] prefix; for example health 75 gives
			// [mod] name - 75%.
			t.SendMessage("returnedname", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(!(nameobject.name == "ModeratorAlpha" || nameobject.name == "moderatorbeta" || nameobject.name == "moderatorgamma" || nameobject.name == "ModeratorDelta" || nameobject.name == "Moderatorbeta" || nameobject.name == "ModeratorEpsilon") ? string.Empty : "[mod] ", nameobject.name), " - "), calcHealth.currenthealth), "%"));
			t.SendMessage("returnedteam", index);
		}
	}

	public virtual bool returnAI()
	{
		return (!isHuman) ? aimanager.isAI : false;
	}

	public virtual void Main()
	{
	}
}
