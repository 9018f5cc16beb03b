/*
 * Pushes a free-flying spectator rigidbody from keyboard and mouse input each frame, and gives it
 * heavier drag whenever it is below a fixed height in a scene that has sea or no world URL.
 */
using UnityEngine;

public class SpectatorBot : MonoBehaviour {
	
	public AuthGameObject authobj;
	public WhirldIn win;
	public PauseObject pobj;
	
	// Update is called once per frame
	public void Update () {
		// Horizontal and Vertical push along local x and z, Mouse Y lifts and Mouse X turns; both
		// mouse terms scale with the shared sensitivity divided by 5.
		rigidbody.AddRelativeForce (Input.GetAxis ("Horizontal")*1100000*Time.deltaTime, Input.GetAxis ("Mouse Y")*137500*Time.deltaTime*(PauseObject.fpssens/5), Input.GetAxis ("Vertical")*1100000*Time.deltaTime);	
		rigidbody.AddRelativeTorque (0, Input.GetAxis ("Mouse X")*33000*Time.deltaTime*(PauseObject.fpssens/5), 0);
		// Below 11.5 the drag depends on the scene; at or above it the lighter 0.8/2 pair always
		// applies.
		if (transform.position.y < 11.5f) {
			if (WhirldIn.hassea || AuthGameObject.whirldurl==string.Empty) {
				rigidbody.drag = 3.1f;
				rigidbody.angularDrag = 4.5f;
			}
			else {
				rigidbody.drag = 0.8f;
				rigidbody.angularDrag = 2;
			}

		}
		else {
			rigidbody.drag = 0.8f;
			rigidbody.angularDrag = 2;
		}	
	}
}
