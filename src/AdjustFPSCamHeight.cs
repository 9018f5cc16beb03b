/*
 * Aims this camera at lookpoint, raised when a minigun is the active weapon, then zeroes the y and
 * z components of its local rotation quaternion, leaving only x and w.
 */
using UnityEngine;
using System;

[Serializable]
public class AdjustFPSCamHeight : MonoBehaviour
{
	public Transform lookpoint;
	public GunController gc;
	public ChatScript cscript;
	public ToggleGuns togguns;
	public virtual void Update() {
		float gunheightoffset = 0.0f;
		// Mode 1 uses the primary slot and mode 2 the secondary; the raise applies only when the
		// active slot holds the minigun.
		if (ChatScript.primaryweapon == "minigun" && ToggleGuns.curmode == 1) {
			gunheightoffset = 0.92052764f;
		}
		if (ChatScript.secondaryweapon == "minigun" && ToggleGuns.curmode == 2) {
			gunheightoffset = 0.92052764f;
		}
		this.transform.LookAt(new Vector3(lookpoint.position.x, lookpoint.position.y + gunheightoffset, lookpoint.position.z));
		if (this.transform.localRotation.y != 0) {
			int tgtVar = 0;
			Quaternion tgtVar1 = this.transform.localRotation;
			float newVarName = tgtVar1.y = tgtVar;
			Quaternion newPos = this.transform.localRotation = tgtVar1;
		}
		if (this.transform.localRotation.z != 0) {
			int tgtVar0 = 0;
			Quaternion tgtVar3 = this.transform.localRotation;
			float newVarName0 = tgtVar3.z = tgtVar0;
			Quaternion newPos0 = this.transform.localRotation = tgtVar3;
		}
	}
}
