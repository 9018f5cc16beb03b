// Stand-in for the runtime Wavefront OBJ loader script (OBJ): fetches the .obj at objPath through WWW, builds
// a Mesh from its v/vt/f lines (polygons fanned into triangles) and gives the object a MeshFilter,
// MeshRenderer and MeshCollider; callers wait for the collider. Normals (vn) are read past: the Mesh
// stand-in holds none, as nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class OBJ : MonoBehaviour
{
    [SerializeField] string path = "";
    // The path whose mesh this object holds; a copy of a loaded object keeps its mesh and does not fetch again.
    [SerializeField] string loadedPath = "";
    [NonSerialized] bool started;

    public string objPath
    {
        get { return path; }
        set { path = value ?? ""; if (started) Load(); }
    }

    void Start()
    {
        started = true;
        Load();
    }

    void Load()
    {
        if (path == "" || path == loadedPath) return;
        loadedPath = path;
        WWW www = new WWW(path);
        if (!string.IsNullOrEmpty(www.error)) { Debug.LogError("OBJ: " + path + ": " + www.error); return; }

        Mesh mesh;
        try { mesh = Parse(www.text); }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentOutOfRangeException)
        {
            Debug.LogError("OBJ: " + path + ": not a readable .obj file (" + e.Message + ")");
            return;
        }
        mesh.name = System.IO.Path.GetFileNameWithoutExtension(new Uri(path).AbsolutePath);
        MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter)) ?? (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
        filter.sharedMesh = mesh;
        if (GetComponent(typeof(MeshRenderer)) == null) gameObject.AddComponent(typeof(MeshRenderer));
        MeshCollider collider = (MeshCollider)GetComponent(typeof(MeshCollider)) ?? (MeshCollider)gameObject.AddComponent(typeof(MeshCollider));
        collider.sharedMesh = mesh;
    }

    static Mesh Parse(string text)
    {
        List<Vector3> positions = new List<Vector3>();
        List<Vector2> coords = new List<Vector2>();
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> triangles = new List<int>();
        // One mesh vertex for each distinct position/texture-coordinate pair a face uses.
        Dictionary<long, int> corners = new Dictionary<long, int>();

        foreach (string raw in text.Split('\n'))
        {
            string[] parts = raw.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            switch (parts[0])
            {
                case "v":
                    positions.Add(new Vector3(Number(parts, 1), Number(parts, 2), Number(parts, 3)));
                    break;
                case "vt":
                    coords.Add(new Vector2(Number(parts, 1), Number(parts, 2)));
                    break;
                case "f":
                    int[] face = new int[parts.Length - 1];
                    for (int i = 1; i < parts.Length; i++)
                    {
                        string[] refs = parts[i].Split('/');
                        int v = Index(refs[0], positions.Count);
                        int t = refs.Length > 1 && refs[1] != "" ? Index(refs[1], coords.Count) : -1;
                        long key = ((long)v << 32) | (uint)t;
                        int corner;
                        if (!corners.TryGetValue(key, out corner))
                        {
                            corner = corners[key] = vertices.Count;
                            vertices.Add(positions[v]);
                            uvs.Add(t >= 0 ? coords[t] : Vector2.zero);
                        }
                        face[i - 1] = corner;
                    }
                    for (int i = 2; i < face.Length; i++) triangles.AddRange(new[] { face[0], face[i - 1], face[i] });
                    break;
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateBounds();
        return mesh;
    }

    static float Number(string[] parts, int i)
    {
        return i < parts.Length ? float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture) : 0f;
    }

    // OBJ indices count from 1; negative ones count back from the last element read so far.
    static int Index(string s, int count)
    {
        int i = int.Parse(s, CultureInfo.InvariantCulture);
        return i < 0 ? count + i : i - 1;
    }
}
