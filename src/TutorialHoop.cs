/*
 * When the player enters this trigger, it increments the TutorialManager's hoopCounter and
 * deactivates the parent hoop.
 */
using UnityEngine;


[System.Serializable]
public class TutorialHoop : MonoBehaviour {
	
	SpawningScript spawnsrc;
	public void OnTriggerEnter (Collider col) {
		if (col.transform == SpawningScript.playertrans) {
			((TutorialManager)GameObject.Find("/TutorialManager").GetComponent(typeof(TutorialManager))).hoopCounter = ((TutorialManager)GameObject.Find("/TutorialManager").GetComponent(typeof(TutorialManager))).hoopCounter + 1;
			// Deactivating the parent with its children keeps this hoop from counting twice.
			transform.parent.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void Main () {
	}
}
