// Stand-in for Unity's Terrain, TerrainData and SplatPrototype (UnityEngine): real height and alpha (splat weight) arrays; nothing is drawn.
using System;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public sealed class SplatPrototype
    {
        public Texture2D texture;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public float basemapDistance = 1000f;
        public float detailObjectDensity = 1f;
        public float detailObjectDistance = 80f;
        public float heightmapPixelError = 5f;
        public float treeBillboardDistance = 50f;
        public float treeDistance = 5000f;

        // The last enabled terrain in an active object.
        public static Terrain activeTerrain
        {
            get
            {
                Terrain last = null;
                foreach (Object o in Host.FindObjects(typeof(Terrain))) if (((Terrain)o).enabled) last = (Terrain)o;
                return last;
            }
        }

        // A "Terrain" object with a Terrain and a TerrainCollider sharing the data.
        public static GameObject CreateTerrainGameObject(TerrainData assignTerrain)
        {
            GameObject go = new GameObject("Terrain");
            ((Terrain)go.AddComponent(typeof(Terrain))).terrainData = assignTerrain;
            ((TerrainCollider)go.AddComponent(typeof(TerrainCollider))).terrainData = assignTerrain;
            return go;
        }

        // Height of the ground under a world position, in the terrain's own space (its y not added), as in Unity.
        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null) return 0f;
            Vector3 p = worldPosition - transform.position, size = terrainData.size;
            return terrainData.GetInterpolatedHeight(size.x == 0f ? 0f : p.x / size.x, size.z == 0f ? 0f : p.z / size.z);
        }

        // Pushes edits to the renderer in Unity; nothing is rendered here.
        public void Flush() { }
    }

    // Heights are 0..1 fractions of size.y in a [y, x] array (y runs along world z); alpha maps
    // are [y, x, layer] weights, one layer per splat prototype.
    public class TerrainData : Object
    {
        int resolution = 513;
        public Vector3 size = new Vector3(2000f, 600f, 2000f);
        float[,] heights = new float[513, 513];
        int alphaResolution = 512;
        float[,,] alphas = new float[512, 512, 0];
        SplatPrototype[] splats = new SplatPrototype[0];

        const string OutOfBounds = "Trying to access out-of-bounds terrain height information.";

        // Like Unity: a power of two plus one, between 33 and 4097; the heights are cleared.
        public int heightmapResolution
        {
            get { return resolution; }
            set
            {
                int v = Mathf.Clamp(value - 1, 32, 4096), r = 32;
                while (r < 4096 && Math.Abs(r * 2 - v) < Math.Abs(r - v)) r *= 2;
                resolution = r + 1;
                heights = new float[resolution, resolution];
            }
        }
        public int heightmapWidth { get { return resolution; } }
        public int heightmapHeight { get { return resolution; } }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            if (xBase < 0 || yBase < 0 || width < 0 || height < 0 || xBase + width > resolution || yBase + height > resolution)
                throw new ArgumentException(OutOfBounds);
            float[,] result = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) result[y, x] = heights[yBase + y, xBase + x];
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            int h = values.GetLength(0), w = values.GetLength(1);
            if (xBase < 0 || yBase < 0 || xBase + w > resolution || yBase + h > resolution)
                throw new ArgumentException("X or Y base out of bounds. Setting up to " + (xBase + w) + "x" + (yBase + h) + " while map size is " + resolution + "x" + resolution);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++) heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
        }

        // Bilinear height in world units (local to the terrain) at normalised coordinates.
        public float GetInterpolatedHeight(float x, float y)
        {
            float fx = Mathf.Clamp01(x) * (resolution - 1), fy = Mathf.Clamp01(y) * (resolution - 1);
            int x0 = Math.Min((int)fx, resolution - 2), y0 = Math.Min((int)fy, resolution - 2);
            float tx = fx - x0, ty = fy - y0;
            float a = heights[y0, x0] + (heights[y0, x0 + 1] - heights[y0, x0]) * tx;
            float b = heights[y0 + 1, x0] + (heights[y0 + 1, x0 + 1] - heights[y0 + 1, x0]) * tx;
            return (a + (b - a) * ty) * size.y;
        }

        // Slope in degrees (0 flat, 90 vertical) at normalised coordinates, from the height differences one sample either side.
        public float GetSteepness(float x, float y)
        {
            float d = 1f / (resolution - 1);
            float dx = (GetInterpolatedHeight(x + d, y) - GetInterpolatedHeight(x - d, y)) / (2f * d * size.x);
            float dz = (GetInterpolatedHeight(x, y + d) - GetInterpolatedHeight(x, y - d)) / (2f * d * size.z);
            return (float)(Math.Atan(Math.Sqrt(dx * dx + dz * dz)) * 180.0 / Math.PI);
        }

        // Setting it clears the alpha maps to the first layer.
        public int alphamapResolution
        {
            get { return alphaResolution; }
            set
            {
                alphaResolution = Mathf.Clamp(value, 16, 2048);
                alphas = new float[alphaResolution, alphaResolution, splats.Length];
                if (splats.Length > 0) for (int y = 0; y < alphaResolution; y++) for (int x = 0; x < alphaResolution; x++) alphas[y, x, 0] = 1f;
            }
        }
        public int alphamapWidth { get { return alphaResolution; } }
        public int alphamapHeight { get { return alphaResolution; } }
        public int alphamapLayers { get { return alphas.GetLength(2); } }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || width < 0 || height < 0 || x + width > alphaResolution || y + height > alphaResolution)
                throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
            int layers = alphamapLayers;
            float[,,] result = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++) result[j, i, l] = alphas[y + j, x + i, l];
            return result;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int h = map.GetLength(0), w = map.GetLength(1);
            if (map.GetLength(2) != alphamapLayers) throw new ArgumentException("Float array size wrong (layers should be " + alphamapLayers + ")");
            if (x < 0 || y < 0 || x + w > alphaResolution || y + h > alphaResolution)
                throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                    for (int l = 0; l < map.GetLength(2); l++) alphas[y + j, x + i, l] = map[j, i, l];
        }

        // Copies both ways, as in Unity: edit the array and assign it back. A change in the number
        // of prototypes adds or drops alpha layers (a first layer starts at full weight).
        public SplatPrototype[] splatPrototypes
        {
            get
            {
                SplatPrototype[] copy = new SplatPrototype[splats.Length];
                for (int i = 0; i < copy.Length; i++) copy[i] = new SplatPrototype { texture = splats[i].texture };
                return copy;
            }
            set
            {
                SplatPrototype[] next = new SplatPrototype[value == null ? 0 : value.Length];
                for (int i = 0; i < next.Length; i++) next[i] = new SplatPrototype { texture = value[i] == null ? null : value[i].texture };
                int old = alphamapLayers;
                splats = next;
                if (next.Length == old) return;
                float[,,] resized = new float[alphaResolution, alphaResolution, next.Length];
                for (int y = 0; y < alphaResolution; y++)
                    for (int x = 0; x < alphaResolution; x++)
                        for (int l = 0; l < next.Length; l++) resized[y, x, l] = l < old ? alphas[y, x, l] : (old == 0 && l == 0 ? 1f : 0f);
                alphas = resized;
            }
        }

        // Reloads the prototypes' textures in Unity; they are read straight from splatPrototypes here.
        public void RefreshPrototypes() { }
    }
}
