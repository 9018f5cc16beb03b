/*
 * On each LateUpdate, copies only the parent's yaw and position onto this object, so it follows
 * the parent on the ground plane without pitching or rolling with it.
 */
using UnityEngine;

public class OtherDotController : MonoBehaviour
{
	public void LateUpdate () {
		Vector3 rotation = Vector3.zero;
		transform.rotation=Quaternion.Euler(rotation);
		float rot = transform.parent.rotation.eulerAngles.y;
		transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x,rot,transform.rotation.eulerAngles.z));
		transform.position = transform.parent.position;
	}
}
