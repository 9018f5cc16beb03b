/*
 * On start, hides both guns and reactivates one picked at random.
 */
using UnityEngine;

[System.Serializable]
public class PreloaderGunType : MonoBehaviour
{
	public GameObject[] guns;
	public	Renderer	gunrenderer;
	public	PreloaderGunType () {}
	public virtual void  Start ()
	{
		// Integer Random.Range excludes its max, so type is 0 or 1.
		var type = Random.Range(0,2);
		guns[0].SetActiveRecursively(false);
		guns[1].SetActiveRecursively(false);
		guns[type].SetActiveRecursively(true); 
	}
}
