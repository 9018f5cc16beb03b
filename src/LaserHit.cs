/*
 * On spawn, pushes every rigidbody inside radius away from this position with power as the force,
 * weakening the push for shock-resistant player cars.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class LaserHit : MonoBehaviour
{
	public float radius;

	public float power;

	public LaserHit()
	{
		radius = 5f;
		power = 10f;
	}

	public virtual void Start()
	{
		Vector3 position = transform.position;
		Collider[] array = Physics.OverlapSphere(position, radius);
		int num = 0;
		Collider[] array2 = array;
		for (int length = array2.Length; num < length; num++)
		{
			if (!array2[num])
			{
				continue;
			}
			if ((bool)array2[num].rigidbody)
			{
				float force = power;
				// Only the object named CarPrefab(Clone) is checked, and its isShockResistant
				// property is read by name; a resistant car with power 10 gets a force of 2.
				if (array2[num].gameObject.name == "CarPrefab(Clone)" && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(array2[num].gameObject.GetComponent("PlayerCar_Script"), "isShockResistant")))
				{
					force *= 0.2f;
				}
				array2[num].rigidbody.AddExplosionForce(force, position, radius);
			}
		}
	}

	public virtual void Main()
	{
	}
}
