using UnityEngine;

/// <summary>
/// Holds a reference to TutorialManager and defines no behaviour.
/// </summary>
public class TutorialBounds : MonoBehaviour {
	
	private TutorialManager tMan;
}
