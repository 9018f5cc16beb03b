/*
 * Rebuilds world-space UVs on meshes of AutoTile-tagged objects whose name contains "Primative" or
 * whose root object is named StaticObjectsParent. Each frame Update scans these objects. It calls
 * DoMesh the first time an object is seen, or when its summed transform vector changes. DoMesh
 * gives each triangle planar coordinates chosen by the face's dominant axis, so texture density
 * follows world size rather than mesh scale.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ForgeCubePrimativeTile : MonoBehaviour
{
	/// <summary>
	/// Maps each processed GameObject to the position + euler-angle + scale sum recorded at its
	/// last UV rebuild.
	/// </summary>
	Hashtable ht;
	
	public ForgeCubePrimativeTile()
	{
		ht = new Hashtable();
	}
	
	// Update is called once per frame
	public virtual void  Update()
	{
		int i = 0;
		GameObject[] auto = GameObject.FindGameObjectsWithTag("AutoTile");
		
		for (; i < auto.Length; i++) {
			if (auto[i].name.Contains("Primative") || auto[i].transform.root.gameObject.name == "StaticObjectsParent")
			{
				if (ht.ContainsKey(auto[i]))
				{
					if (auto[i].transform.position + auto[i].transform.rotation.eulerAngles + auto[i].transform.localScale != (Vector3) ht[auto[i]])
					{					
						ht[auto[i]] = auto[i].transform.position + auto[i].transform.rotation.eulerAngles + auto[i].transform.localScale;
						DoMesh(auto[i]);									
					}//end if
				}//if contains key
				else
				{
					ht.Add(auto[i], (auto[i].transform.position + auto[i].transform.rotation.eulerAngles + auto[i].transform.localScale));
					DoMesh(auto[i]);
				}//end if not contains key
			}
		}//end for
	}//end Update function
	
	public virtual void DoMesh(GameObject go)
	{
		MeshFilter meshFilter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
		// Objects without a MeshFilter still get an entry in ht, so they are not retried until
		// their transform changes.
		if (!meshFilter)
			return;
		
		Mesh mesh = meshFilter.mesh;
		Vector2[] uvs = new Vector2[mesh.vertices.Length];
		
		int[] triangles = mesh.triangles;
		for (int i=0;i<triangles.Length;i+=3) {
			Vector3 p0 = go.transform.TransformPoint(mesh.vertices[triangles[i+0]]);
			Vector3 p1 = go.transform.TransformPoint(mesh.vertices[triangles[i+1]]);
			Vector3 p2 = go.transform.TransformPoint(mesh.vertices[triangles[i+2]]);
			Vector3 normal = Vector3.Cross(p0-p2, p1-p2).normalized;
			// A dot product of at least 0.5 means the face is within 60 degrees of that axis.
			// Floors and ceilings take world XZ, faces along x take YZ, and the rest take YX. A
			// vertex shared by faces in different groups keeps the last value written.
			if (Vector3.Dot(Vector3.up, normal) >= 0.5f || Vector3.Dot(-Vector3.up, normal) >= 0.5f) {		    
				uvs[triangles[i+0]] = new Vector2(p0.x, p0.z);
				uvs[triangles[i+1]] = new Vector2(p1.x, p1.z);
				uvs[triangles[i+2]] = new Vector2(p2.x, p2.z);
			} else if (Vector3.Dot(Vector3.right, normal) >= 0.5f || Vector3.Dot(Vector3.left, normal) >= 0.5f) {
				uvs[triangles[i+0]] = new Vector2(p0.y, p0.z);
				uvs[triangles[i+1]] = new Vector2(p1.y, p1.z);
				uvs[triangles[i+2]] = new Vector2(p2.y, p2.z);
				
			} else {
				uvs[triangles[i+0]] = new Vector2(p0.y, p0.x);
				uvs[triangles[i+1]] = new Vector2(p1.y, p1.x);
				uvs[triangles[i+2]] = new Vector2(p2.y, p2.x);
			}
		}
		
		mesh.uv = uvs;    
	}//end Domesh function 
	
	public virtual void Main()
	{
		
	}
}
