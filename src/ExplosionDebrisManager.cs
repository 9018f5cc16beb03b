/*
 * Once at start, pushes the rigidbody of each collider within radius of this object away from it
 * with an explosion force of power and an upward modifier of 3.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionDebrisManager : MonoBehaviour
{
	public float radius;

	public float power;

	public ExplosionDebrisManager()
	{
		radius = 5f;
		power = 10f;
	}

	public virtual void Start()
	{
		Vector3 center = ((Component)this).transform.position;
		Collider[] colliders = Physics.OverlapSphere(center, radius);
		int index = 0;
		Collider[] hits = colliders;
		int count = hits.Length;
		while (index < count)
		{
			// Entries that test false, such as destroyed colliders, are skipped.
			if (!(bool)hits[index])
			{
				index++;
				continue;
			}
			// Colliders without a rigidbody are left alone.
			if ((bool)((Component)hits[index]).rigidbody)
			{
				((Component)hits[index]).rigidbody.AddExplosionForce(power, center, radius, 3f);
			}
			index++;
		}
	}

	public virtual void Main()
	{
	}
}
