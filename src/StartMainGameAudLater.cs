/*
 * Fades in the first AudioSource on this object after a delay, keeps the second only for weather
 * index 2 or 5, and sets a third, if present, by height.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StartMainGameAudLater : MonoBehaviour
{
	private float t = 1.3f;

	public AudioSource[] auds;

	public AuthGameObject auth;

	public virtual void Start()
	{
		auds = GetComponents<AudioSource>();
		auds[0].volume = 0f;
		auds[0].Play();
		if (AuthGameObject.weatherindex == 2 || AuthGameObject.weatherindex == 5)
		{
		}
		else
		{
			auds[1].volume = 0f;
			auds[1].enabled = false;
		}
		StartCoroutine(startgameaud());
	}

	public virtual IEnumerator startgameaud()
	{
		yield return new WaitForSeconds(1.1f);
		// Volume rises 0.24 per second, so reaching 0.6 takes about 2.5 seconds.
		while (auds[0].volume < 0.6f)
		{
			auds[0].volume = auds[0].volume + 0.24f * Time.deltaTime;
			yield return null;
		}
	}

	public virtual void Update()
	{
		if (auds.Length == 3)
		{
			if (!(transform.position.y >= 11.5f))
			{
				// Lerp clamps Time.time to 1, so after the first second of play the volume jumps
				// straight to its target.
				auds[2].volume = Mathf.Lerp(auds[2].volume, 0.7f, Time.time);
			}
			else
			{
				auds[2].volume = Mathf.Lerp(auds[2].volume, 0f, Time.time);
			}
		}
	}
}
