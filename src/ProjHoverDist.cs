/*
 * Each frame after updates, holds the object 20 units above the active terrain's surface.
 */
using UnityEngine;

[System.Serializable]
public class ProjHoverDist : MonoBehaviour
{
	public	ProjHoverDist () {}
	public virtual void  LateUpdate ()
	{
		if (Terrain.activeTerrain)
		{
			// SampleHeight is relative to the terrain's origin, so the terrain's world y is added.
			var h = Terrain.activeTerrain.SampleHeight(transform.position) + Terrain.activeTerrain.transform.position.y;
			var hp = h + 20;
			Vector3 pos = transform.position;
			pos.y = hp;
			transform.position = pos;
		}
 		
	}
}
