/*
 * Starts the attached audio source half a second after creation and sets its pitch to 1.
 */
using UnityEngine;
using System.Collections;

public class StartCarAudio : MonoBehaviour
{
	public IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		audio.Play();
		audio.pitch = 1;
	}
}
