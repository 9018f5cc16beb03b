/*
 * When a red or blue preloader clone leaves this trigger, an explosion replaces it and the main
 * camera is sent SpawnObj with 1.
 */
using UnityEngine;

[System.Serializable]
public class PreloaderAutoblowup : MonoBehaviour
{
	
	public GameObject explosion;
	
	public virtual void OnTriggerExit( Collider col )
	{
		// Exact names match only copies made by Instantiate, which appends "(Clone)".
		if( col.gameObject.name == "PreloaderRed(Clone)" || col.gameObject.name == "PreloaderBlue(Clone)" )
		{
			//Explode and kill myself
			GameObject.Instantiate( explosion, col.transform.position, col.transform.rotation );
			Object.Destroy( col.gameObject );
			
			//Activate counter
			Camera.main.SendMessage("SpawnObj", 1);
		}
	}
}
