/*
 * Plays the audio clip once on wake at a random pitch between 0.9 and 1.1.
 */
using UnityEngine;

[System.Serializable]
public class LowPolyExplosion : MonoBehaviour {

	public virtual void Awake()
	{
		audio.pitch=Random.Range(0.9f, 1.1f);
		audio.PlayOneShot(audio.clip);
	}
	public virtual void Main () {
	}
}
