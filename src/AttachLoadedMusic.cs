/*
 * Gives the audio source a preloaded clip from LoadMusicDynamically.audioArray and plays it, but
 * only if gotconfirm is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AttachLoadedMusic : MonoBehaviour {
	public int musicindex;
	public AudioSource audioSource;
	public LoadMusicDynamically lmusic;
	
	public IEnumerator Start () {
		if (LoadMusicDynamically.gotconfirm) {
			audioSource.clip = LoadMusicDynamically.audioArray[musicindex];
			yield return null;
			audioSource.Play();
		}
	}
	public virtual void Main () {}
}
