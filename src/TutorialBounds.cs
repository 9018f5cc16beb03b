using UnityEngine;

/// <summary>
/// The area around the first enemy car of the tutorial: the player's car reaching it ends the step that asks
/// the player to drive there.
/// </summary>
public class TutorialBounds : MonoBehaviour {
	
	private TutorialManager tMan;

	public void OnTriggerEnter (Collider col) {
		if (TutorialManager.curTutIndex == 1 && col.transform == SpawningScript.playertrans) {
			tMan = (TutorialManager)GameObject.Find("/TutorialManager").GetComponent(typeof(TutorialManager));
			tMan.nextOne = true;
		}
	}
}
