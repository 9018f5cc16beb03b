/*
 * Grows the object's uniform scale with its distance from the main camera, both on enable and
 * every frame.
 */
using UnityEngine;

[System.Serializable]
public class AdjustScaleBasedOnCamDist : MonoBehaviour {
	public void OnEnable () {
		// At 130 units away the scale is 2; within 65 units the clamp holds it at 1.
		transform.localScale = Vector3.one * Mathf.Clamp(Vector3.Distance(transform.position, Camera.main.transform.position)/65, 1, Mathf.Infinity);
	}
	
	public void Update () {
		transform.localScale = Vector3.one * Mathf.Clamp(Vector3.Distance(transform.position, Camera.main.transform.position)/65, 1, Mathf.Infinity);
	}
	public virtual void Main () {}
}
