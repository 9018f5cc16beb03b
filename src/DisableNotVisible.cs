/*
 * Switches this component off while no camera sees its renderer.
 */
using UnityEngine;

[System.Serializable]
public class DisableNotVisible : MonoBehaviour {

	void OnBecameInvisible()
	{
		enabled = false;
	}

	void OnBecameVisible()
	{
		enabled = true;
	}
}
