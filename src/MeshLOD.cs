using UnityEngine;
using System;

// Simple script to handle LOD by swapping meshes based on distance.

[Serializable]
public class MeshLOD : MonoBehaviour
{
	
private MeshFilter	meshFilter;
private Mesh		regMesh;
public Mesh			simpMesh;
/// <summary>
/// The threshold is compared with squared distance, so 105625 corresponds to 325 units and no
/// square root is needed.
/// </summary>
public int 			simpDist = 105625;			// Distance in squared units at which to swap meshes.
public float		d2C;

private float 		checkCounter = 3;

public virtual void Awake ()
{
	// set refs
	meshFilter = (MeshFilter) gameObject.GetComponent(typeof(MeshFilter));
	regMesh = meshFilter.sharedMesh;
}


public virtual void Update ()
{
	// do a distance check and mesh swap if deemed appropriate.
	if(checkCounter > 0)
	{
		checkCounter -= Time.deltaTime;
	} else
	{
		
		// The check is staggered randomly over 2 to 4 s so that many objects do not all swap
		// meshes in the same frame. Hidden renderers are checked five times less often.
		if(renderer.enabled)
			checkCounter = UnityEngine.Random.Range(2f, 4f);
		else
			checkCounter = UnityEngine.Random.Range(2f, 4f) * 5;
		
		var dist = (transform.position - Camera.main.transform.position).sqrMagnitude;			// Find the distance
		// Simple meshSwap
		if(dist > simpDist)
		{
			if(meshFilter.sharedMesh != simpMesh)
				meshFilter.sharedMesh = simpMesh;
		} else
		{
			if(meshFilter.sharedMesh != regMesh)
				meshFilter.sharedMesh = regMesh;
		}
	}
}

public virtual void Main ()
{
}
}
