using UnityEngine;

[System.Serializable]
public class AnimationCullManager : MonoBehaviour {
	/* Attach this script to all animated prefabs to cull the animation at lowest quality or when too far away */
	private float checkCounter;
	public AnimationCullManager () { 
		checkCounter = 2;
	}
	
	public void Update () {
		if (QualitySettings.GetQualityLevel() == 0) {
			// At the lowest quality level animation is always stopped, before any distance check.
			if (animation.isPlaying) animation.Stop(); //culling at lowest quality based on unity data to determine best setup for low-end machine
			return;
		}
		
		// The distance check runs only once every 2 seconds to keep per-frame cost low.
		if (checkCounter > 0) {
			checkCounter -= Time.deltaTime;
			return;
		}
		checkCounter = 2;
		
		float dist = (Camera.main.transform.position-transform.position).sqrMagnitude;
		// Compared as squared distance, so 9000 means roughly 95 units.
		if (dist < 9000) {
			if (!animation.isPlaying) {
				animation.Play();
			}
		}
		else {
			if (animation.isPlaying) animation.Stop();
		}
	}
	public virtual void Main () {}
}
