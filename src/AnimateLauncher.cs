/*
 * Scrolls the renderer's _SurfaceTex offset up and down between about 0.65 and 0.71 at 0.05 per
 * second, with x held at 1.
 */
using UnityEngine;

[System.Serializable]
public class AnimateLauncher : MonoBehaviour {
	/// <summary>
	/// A value of 0 scrolls down and any other value scrolls up; Awake seeds it from startingval.
	/// </summary>
	private int upordown = 0;
	public int startingval;
	
	public void Awake () {
		upordown = startingval;
	}
	
	public void Update () {
		if (upordown == 0) {
			renderer.material.SetTextureOffset("_SurfaceTex", new Vector2(1, renderer.material.GetTextureOffset("_SurfaceTex").y - 0.05f*Time.deltaTime));
			// Direction flips only after the bound is passed, so the offset can overshoot by one
			// frame's step.
			if (renderer.material.GetTextureOffset("_SurfaceTex").y <= 0.65f) upordown = 1;
		}
		else {
			renderer.material.SetTextureOffset("_SurfaceTex", new Vector2(1, renderer.material.GetTextureOffset("_SurfaceTex").y + 0.05f*Time.deltaTime));
			if (renderer.material.GetTextureOffset("_SurfaceTex").y >= 0.71f) upordown = 0;
		}
	}
	public virtual void Main () {}
}
