/*
 * Swaps a car's detailed wheels and shocks for simple wheels once it is far from maincar, and
 * shows a brief glow when the car is cloaked. maincar starts as the spawner's player transform and
 * can be replaced through setmain. setwheels reads maincar together with the cloaked flag, which
 * setcloak writes and returncloakstate reports back to a calling object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SwitchWheelLOD : Photon.MonoBehaviour
{
	public Transform maincar;

	public Renderer wheel1;

	public Renderer wheel2;

	public Renderer wheel3;

	public Renderer wheel4;

	public Renderer simp1;

	public Renderer simp2;

	public Renderer simp3;

	public Renderer simp4;

	public Renderer shock1;

	public Renderer shock2;

	public Renderer shock3;

	public Renderer shock4;

	private float timer = 5f;

	public SpawningScript spawnobj;

	private bool cloaked;

	public ParticleEmitter invisglow;

	public virtual void setmain(Transform t)
	{
		maincar = t;
	}

	public virtual void Start()
	{
		maincar = SpawningScript.playertrans;
	}

	public virtual void returncloakstate(GameObject s)
	{
		s.SendMessage("returnedcloakstate", cloaked);
	}

	public virtual void Update()
	{
		if (!photonView.isMine)
		{
			// On remote copies only, this is a 5-second countdown that restarts when it runs out.
			if (!(timer <= 0f))
			{
				timer -= Time.deltaTime;
			}
			else if (timer <= 0f)
			{
				timer = 5f;
			}
		}
	}

	public virtual IEnumerator setcloak(bool t)
	{
		bool flag = true;
		cloaked = t;
		// Turning the cloak on emits the glow for one second; turning it off stops it at once.
		if (t == flag)
		{
			invisglow.emit = true;
			yield return new WaitForSeconds(1f);
			invisglow.emit = false;
		}
		else
		{
			invisglow.emit = false;
		}
	}

	public virtual void setwheels()
	{
		bool flag = true;
		// Nothing changes while cloaked or without a main car, so the last renderer state stays.
		if (maincar != null && !cloaked)
		{
			float num = (maincar.position - transform.position).sqrMagnitude;
			bool flag2 = false;
			// 422500 is 650 squared, so beyond 650 units the simple set shows. At exactly 422500
			// neither test fires and the detailed set stays.
			if (!(num <= 422500f))
			{
				flag2 = true;
			}
			if (!(num >= 422500f))
			{
				flag2 = false;
			}
			if (flag2 == flag)
			{
				wheel1.enabled = false;
				wheel2.enabled = false;
				wheel3.enabled = false;
				wheel4.enabled = false;
				simp1.enabled = true;
				simp2.enabled = true;
				simp3.enabled = true;
				simp4.enabled = true;
				shock1.enabled = false;
				shock2.enabled = false;
				shock3.enabled = false;
				shock4.enabled = false;
			}
			else
			{
				wheel1.enabled = true;
				wheel2.enabled = true;
				wheel3.enabled = true;
				wheel4.enabled = true;
				simp1.enabled = false;
				simp2.enabled = false;
				simp3.enabled = false;
				simp4.enabled = false;
				shock1.enabled = true;
				shock2.enabled = true;
				shock3.enabled = true;
				shock4.enabled = true;
			}
		}
	}
}
