/*
 * Reshapes this mesh once at start against the collider col. Vertices are taken in pairs, and a
 * ray from each odd vertex toward its even partner that hits col within 30 units moves the partner
 * onto col. A downward ray from slightly past the hit then sets its height.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WaveMeshAdjustment : MonoBehaviour
{
    public Collider col;
    public virtual void Start()
    {
        MeshFilter mesh = (MeshFilter) GetComponent(typeof (MeshFilter));
        Mesh m = mesh.mesh;
        Transform trans = transform;
        Vector3[] verts = m.vertices;
        RaycastHit hit = default(RaycastHit);
        for (int i = 1; i < Extensions.get_length((System.Array) verts) - 1; i += 2)
        {
            Vector3 diff = verts[i - 1] - verts[i];
            if ((trans.TransformDirection(diff) != Vector3.zero) && col.Raycast(new Ray(trans.TransformPoint(verts[i]), trans.TransformDirection(diff)), out hit, (float) 30))
            {
                Vector3 p = trans.InverseTransformPoint(hit.point);
                // The probe starts a third of the pair's offset beyond the hit and 15 units above
                // it.
                Vector3 pastp = p + (diff / 3);
                pastp.y += 15;
                if (col.Raycast(new Ray(trans.TransformPoint(pastp), -Vector3.up), out hit, (float) 30))
                {
                    p = trans.InverseTransformPoint(hit.point);
                }
                // Points higher than 1.5 are flattened to 0.
                if (!(p.y <= 1.5f))
                {
                    p.y = 0;
                }
                verts[i - 1] = p;
            }
        }
        m.vertices = verts;
        mesh.mesh = m;
    }
}
