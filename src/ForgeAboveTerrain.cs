/*
 * Keeps this object at least 2 units above the active terrain, checked each LateUpdate.
 */
using UnityEngine;

[System.Serializable]
public class ForgeAboveTerrain : UnityEngine.MonoBehaviour
{

	public virtual void  LateUpdate (){

		if (Terrain.activeTerrain) {
			// SampleHeight is terrain-relative, so the terrain's own y is added.
			float heightatpos = Terrain.activeTerrain.SampleHeight (this.transform.position) + Terrain.activeTerrain.transform.position.y;

			if ((heightatpos + 2) > this.transform.position.y){
				Vector3 newpos = this.transform.position;
				newpos.y = heightatpos + 2;
				this.transform.position = newpos;
			}
		}
				}

}
