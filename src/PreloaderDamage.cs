using UnityEngine;

[System.Serializable]
public class PreloaderDamage : MonoBehaviour
{
	
	int myhealth;
	public GameObject explosion;
	public GameObject maincar;
	
	public PreloaderDamage()
	{
		myhealth=100;
	}
	
	public virtual void DoDamage()
	{
		// With 100 health, two hits leave 30 and the third hit destroys it.
		myhealth-=35; //Should never shoot ONCE, TWICE should be max, and THREE much less than that
		
		if (myhealth<=0)
		{
			//Explode and kill myself
			GameObject.Instantiate( explosion, transform.position, transform.rotation );
			Camera.main.SendMessage("SpawnObj", 1);
			//Add game CPU/physics boost instead of having two things exploding at once
			Object.Destroy( maincar );			
		}
	}
}
