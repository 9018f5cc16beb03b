/*
 * Each late frame, turns the object to face target, then zeroes its local roll so only its pitch
 * and yaw follow the target.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class HydraulicPoint : MonoBehaviour
{
	public Transform target;

	public virtual void LateUpdate()
	{
		transform.LookAt(target);
		int num = 0;
		Quaternion quaternion = transform.localRotation;
		Vector3 eulerAngles = quaternion.eulerAngles;
		eulerAngles.z = num;
		quaternion.eulerAngles = eulerAngles;
		transform.localRotation = quaternion;
	}

	public virtual void Main()
	{
	}
}
