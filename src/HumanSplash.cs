/*
 * Tracks whether the human has crossed a water plane at height 11.5, measured 3 units below the
 * transform. It spawns a splash prefab at the surface on each crossing. Water counts only when the
 * map has a sea or no whirld URL is set. For the locally owned player, entering water divides
 * seven CharacterMotor movement limits by 2.5 and leaving multiplies them back.
 */
using System;
using UnityEngine;

[Serializable]
public class HumanSplash : Photon.MonoBehaviour {
public GameObject splashPrefab;
private WhirldIn win;
private AuthGameObject authobj;
/// <summary>
/// Edge flag so the splash and speed change happen once per crossing rather than every frame; it
/// also keeps each divide paired with one multiply, so the limits return to their earlier values.
/// </summary>
private bool isUnderwater;

public void Update() {
	// Example: at y = 14.5, 14.5 - 3 = 11.5 counts as underwater, while y = 14.6 counts as above.
	if(transform.position.y - 3 <= 11.5f && (WhirldIn.hassea || AuthGameObject.whirldurl == ""))
		if(!isUnderwater) {
			isUnderwater = true;
			Instantiate(splashPrefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
			if(photonView.isMine) {
				gameObject.GetComponent<CharacterMotor>().movement.maxForwardSpeed /= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed /= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed /= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxGroundAcceleration /= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxAirAcceleration /= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.gravity /= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxFallSpeed /= 2.5f;
			}
		}
	if(transform.position.y - 3 > 11.5f && (WhirldIn.hassea || AuthGameObject.whirldurl == ""))
		if(isUnderwater) {
			isUnderwater = false;
			Instantiate(splashPrefab, new Vector3(transform.position.x, 11.5f, transform.position.z), Quaternion.Euler(0, 0, 0));
			if(photonView.isMine) {
				gameObject.GetComponent<CharacterMotor>().movement.maxForwardSpeed *= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxSidewaysSpeed *= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxBackwardsSpeed *= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxGroundAcceleration *= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxAirAcceleration *= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.gravity *= 2.5f;
				gameObject.GetComponent<CharacterMotor>().movement.maxFallSpeed *= 2.5f;
			}
		}
}

}
