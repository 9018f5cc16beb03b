/*
 * Waits 20 seconds, then lowers the material's _TintColor alpha by 0.5 per second, about two
 * seconds from full, and destroys the object once it reaches zero.
 */
using System;
using UnityEngine;

[Serializable]
public class BulletFadeAway : MonoBehaviour
{
	public BulletFadeAway ()
	{
	}

public virtual System.Collections.IEnumerator Start ()
	{
		yield return new WaitForSeconds(20);
		Color origcolor = renderer.material.GetColor("_TintColor");
		while(origcolor.a > 0)
		{
			origcolor.a = origcolor.a - 0.5f*Time.deltaTime;
			renderer.material.SetColor("_TintColor",origcolor);
			yield return null;
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main ()
	{
	}
}
