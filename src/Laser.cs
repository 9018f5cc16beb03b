using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Laser : MonoBehaviour
{
	public Transform explosion;

	public bool explode;

	private bool disableray;

	public LayerMask layermask;

	public virtual void FixedUpdate()
	{
		if (!explode)
		{
			// The bolt travels along its local -x at 1000 units per second, so the ray below is
			// cast along -right, which is the direction of travel.
			transform.Translate(new Vector3(-1000 * Time.deltaTime, 0, 0));
		}
		RaycastHit hitInfo = default(RaycastHit);
		if (!disableray && Physics.Raycast(transform.position, -transform.right, out hitInfo, 5000f, layermask) && hitInfo.transform.gameObject.tag != "WorldColliders")
		{
			float distance = hitInfo.distance;
			// num is the time, in seconds, to reach the hit. The bolt detonates when the hit is
			// within one step of travel at this speed. Farther hits wait for a later step.
			float num = distance / 1000;
			if (!(num > Time.deltaTime))
			{
				Quaternion rotation = transform.rotation;
				Vector3 point = hitInfo.point;
				laserhit(point, rotation);
				// Stops further raycasts so one bolt triggers only one hit.
				disableray = true;
			}
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag != "WorldColliders")
		{
			ContactPoint contactPoint = collision.contacts[0];
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
			Vector3 pos = contactPoint.point;
			laserhit(pos, rot);
			disableray = true;
		}
	}

	public virtual void laserhit(Vector3 pos, Quaternion rot)
	{
		Transform transform2 = null;
		explode = true;
		// Children are detached before the bolt is destroyed, so attached effects stay in the
		// scene.
		transform2 = (Transform)UnityEngine.Object.Instantiate(explosion, pos, rot);
		transform.DetachChildren();
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
