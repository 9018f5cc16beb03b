using UnityEngine;
using System;




[Serializable]
public class LockCursor : MonoBehaviour {
	// This script locks the cursor to the middle of the screen when the game starts.
	// It is useful for games such as FPS.

	public virtual void Start(){
		// Lock at start
		Screen.lockCursor = true;
	}

	/// <summary>
	/// Relocks on any Fire1 input, so a click restores a lock that was released.
	/// </summary>
	public virtual void Update(){
		// If the user presses a mouse button, lock the cursor again.
		if(Input.GetAxis("Fire1") != 0)
			Screen.lockCursor = true;
	}
}
