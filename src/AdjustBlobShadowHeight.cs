/*
 * Keeps a projector blob shadow just under any surface found within one unit above it, and widens
 * its field of view with distance to the ground below.
 */
using UnityEngine;
using System;

[Serializable]
public class AdjustBlobShadowHeight : MonoBehaviour
{
	public LayerMask layermask;
	public virtual void LateUpdate() {
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(this.transform.position, Vector3.up, out hit, 1)) {
			float tgtYpos = hit.point.y - 1;
			Vector3 tgtVar = this.transform.position;
			tgtVar.y = tgtYpos;
			Vector3 newPos = this.transform.position = tgtVar;
			Debug.DrawLine(this.transform.position, hit.point, Color.red);
			// The upward ray ignores layermask, but this downward one uses it. A hit 1,000 units
			// down gives a field of view of about 1.27; a miss here, or no surface above, gives
			// 38.
			if (Physics.Raycast(this.transform.position, -Vector3.up, out hit, Mathf.Infinity, layermask)) {
				this.gameObject.GetComponent<Projector>().fieldOfView = 0.00126823f * hit.distance;
			}
			else {
				this.gameObject.GetComponent<Projector>().fieldOfView = 38;
			}
		}
		else {
			this.gameObject.GetComponent<Projector>().fieldOfView = 38;
		}
	}
}
