using UnityEngine;

public class TestingScript : MonoBehaviour {
	
	// Update is called once per frame
	public void Update () {
		// Logs the angle between the object's right axis and world up every frame, between 0 and
		// 180 degrees.
		Debug.Log (Vector3.Angle(transform.right, Vector3.up));
	}
}
