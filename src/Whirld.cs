/*
 * Stores a level's environment settings. When a scene is generated, it pushes them into
 * RenderSettings, finds or creates the base objects and passes the event on to every other object.
 * UpdateRenderingSettings copies the current RenderSettings back into the stored fields, so the
 * two methods form a round trip. AddTerrainSeaFloor repaints the active terrain's splat map so
 * that ground below height zero fades into the floor texture. Because the class runs in edit mode,
 * OnEnable and OnDisable also fire in the editor, where Cleanup destroys the sea and floor objects
 * immediately.
 */
using System;
using System.Collections;
using UnityEngine;

[ExecuteInEditMode(), Serializable]
public class Whirld : MonoBehaviour
{
    [NonSerialized] public static Whirld Controller;
    [NonSerialized] public static int lodDist;
    /// <summary>
    /// First entry of bases, set by OnSceneGenerated.
    /// </summary>
    [NonSerialized] public Transform @base;
    [NonSerialized] public GameObject[] bases = new GameObject[1];
    [NonSerialized] public Terrain[] terrains;
    [NonSerialized] public GameObject sunLight;
    public Hashtable @params = new Hashtable();
    [NonSerialized] public GameObject sea;
    public bool whirldSea;
    public Color whirldWaterColorLight;
    public Color whirldWaterColorDark;
    public float whirldWaterWaveSize;
    public Texture2D whirldWaterTexture;
    public float whirldWaterTextureStrength;
    [NonSerialized] public GameObject floor;
    public bool whirldFloor;
    public Color whirldFloorTint = Color.white;
    public Texture2D whirldFloorTexture;
    public float whirldFloorAlt;
    public WhirldWeatherTypes WhirldWeather = WhirldWeatherTypes.Clear;
    public string title = "My Whirld";
    public string desc = string.Empty;
    public string credits = string.Empty;
    public string welcome = string.Empty;
    public string prefs = string.Empty;
    /// <summary>
    /// Stored copies of the render settings. OnSceneGenerated writes them to RenderSettings, and
    /// UpdateRenderingSettings reads them back.
    /// </summary>
    public Color fogColor;
    public float fogDensity;
    public Color ambientLight;
    public float haloStrength;
    public float flareStrength;
    public Material skybox;
    Vector3 camPos;
    Vector3 camUpdatePos = Vector3.zero;
    int camUpdateThreshold = 500;
    float updateTime;
    [NonSerialized] public static bool isExporting;

    [NonSerialized] public Cubemap whirldCubemap;

    public virtual void OnEnable()
    {
        this.UpdateWhirld();
    }

    public virtual void OnDisable()
    {
        this.Cleanup();
    }

    public virtual void Update()
    {
    }


    public virtual void UpdateCubemap()
    {
        // A temporary camera 150 units up renders the scene into a new cubemap, 128 pixels per
        // face, RGB24, with no mipmaps. The camera is then destroyed at once.
        var tempCam = new GameObject("CubemapCamera", typeof(Camera));
        tempCam.transform.position = Vector3.up * 150;
        tempCam.transform.rotation = Quaternion.identity;
        var cam = tempCam.camera;

        whirldCubemap = new Cubemap(128, TextureFormat.RGB24, false);
        // The far plane is set to 5000 so distant scenery still reaches the cubemap.
        cam.farClipPlane = 5000;
        cam.RenderToCubemap(whirldCubemap);
        DestroyImmediate(tempCam);
    }

    public virtual void Cleanup()
    {
        DestroyImmediate(sea);
        DestroyImmediate(floor);
    }

    public virtual void OnSceneGenerated()
    {
        var hasLights = false;

        foreach (Light lit in UnityEngine.Object.FindObjectsOfType(typeof(Light)))
        {
            hasLights = true;
            // If there are several directional lights, the last one found becomes sunLight.
            if (lit.type == LightType.Directional)
                sunLight = lit.gameObject;
        }

        // Fog is always switched on; its look comes from the stored fields.
        RenderSettings.fog = true;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.haloStrength = haloStrength;
        RenderSettings.flareStrength = flareStrength;
        RenderSettings.skybox = skybox;
        terrains = ((Terrain[]) UnityEngine.Object.FindObjectsOfType(typeof(Terrain)));
        
        UnityScript.Lang.Array essBases = new UnityScript.Lang.Array();
        
        foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            // Bases are looked up by name in order. First WhirldBase or its clone, then any object
            // named Base. If neither exists, a WhirldBase prefab is loaded from Resources and
            // placed 5 units up, so bases always has at least one entry after this.
            if ((obj.name == "WhirldBase") || (obj.name == "WhirldBase(Clone)"))
                essBases.Add(obj);
        }
        
        if (essBases.length < 1)
        {
            foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                if (obj.name == "Base")
                    essBases.Add(obj);
            }
        }
        
        if (essBases.length < 1)
            essBases.Add(((GameObject) UnityEngine.Object.Instantiate(((GameObject) Resources.Load("WhirldBase"))
            ,Vector3.up * 5,Quaternion.identity)));

        bases = ((GameObject[]) essBases.ToBuiltin(typeof(GameObject)));
        // Which base comes first depends on the order FindObjectsOfType returns.
        @base = bases[0].transform;

        foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            // Skipping itself keeps the SendMessage below from calling this method again without
            // end.
            if (obj == this.gameObject)
                continue;
            var rend = ((Renderer) obj.GetComponent(typeof(Renderer)));
            // Only renderers with a lightmap assigned cast shadows; index values 255 and -1 are
            // treated as no lightmap.
            if (rend)
                rend.castShadows = (rend.lightmapIndex != 255) && (rend.lightmapIndex != -1);
            // DontRequireReceiver lets objects without a handler pass without an error.
            obj.SendMessage("OnSceneGenerated", SendMessageOptions.DontRequireReceiver);
        }
    }


    public virtual void UpdateRenderingSettings()
    {
        fogColor = RenderSettings.fogColor;
        fogDensity = RenderSettings.fogDensity;
        ambientLight = RenderSettings.ambientLight;
        haloStrength = RenderSettings.haloStrength;
        flareStrength = RenderSettings.flareStrength;
        skybox = RenderSettings.skybox;
    }
  
    public virtual void UpdateWhirld()
    {
    }


    /// <summary>
    /// Rounds num down to a multiple of rnd, with operand types resolved at run time. For example,
    /// 17 and 5 give 15.
    /// </summary>
    public virtual object mRound(object num, object rnd)
    {
        return Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", num,
            Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Modulus", num, rnd));
    }

    public virtual bool AddTerrainSeaFloor()
    {
        // The sea, the floor and the floor texture must all be set. Otherwise the terrain is left
        // unchanged and false is returned.
        if (!((this.whirldSea && this.whirldFloor) && this.whirldFloorTexture))
        {
            Debug.Log("You need a Sea, a Floor, and a Floor Texture before the seafloor texture can be added.");
            return false;
        } else
        {
            var terrain = Terrain.activeTerrain;
            var terrainData = terrain.terrainData;
            // Heights are in world units: cells below 0 get sea floor, and cells at -1.5 or deeper
            // get it fully.
            var seaFloorHigh = 0 + 0;
            var seaFloorLow = 0 + -1.5f;

            var seaFloorTexId = -1;

            // Reuses the splat layer that already has the floor texture. If there is none, a new
            // layer is added at the end and its index kept.
            for (var i = 0; (i < UnityScript.Lang.Extensions.get_length(terrainData.splatPrototypes)); i++)
                if (terrainData.splatPrototypes[i].texture == whirldFloorTexture)
                {
                    seaFloorTexId = i;
                    break;
                }

            if (seaFloorTexId == -1)
            {
                var newSplats = new SplatPrototype[UnityScript.Lang.Extensions.get_length(terrainData.splatPrototypes) + 1];
                seaFloorTexId = (UnityScript.Lang.Extensions.get_length(newSplats) - 1);
                for (var i = 0; (i < UnityScript.Lang.Extensions.get_length(terrainData.splatPrototypes)); i++)
                    newSplats[i] = terrainData.splatPrototypes[i];
                newSplats[seaFloorTexId] = new SplatPrototype();
                newSplats[seaFloorTexId].texture = whirldFloorTexture;
                terrainData.splatPrototypes = newSplats;
            }

            var TerrainData = new TerrainControllerData();
            // Reads the whole alphamap and heightmap. The alpha weights are edited in place and
            // written back by SetAlphamaps.
            TerrainData.alphaMap = terrainData.GetAlphamaps(0, 0, terrainData.alphamapResolution,
                terrainData.alphamapResolution);
            TerrainData.heightMap = terrainData.GetHeights(0, 0, terrainData.heightmapWidth,
                terrainData.heightmapHeight);
            var alphaMap = TerrainData.alphaMap;
            for (var j = 0; (j < terrainData.alphamapResolution); j++)
            {
                for (var k = 0; (k < terrainData.alphamapResolution); k++)
                {
                    var boolByHeight = false;
                    float alphaByHeight = 0;
                    // Maps the alphamap cell to the heightmap by proportion, then turns the
                    // normalized height into world units. With resolution 512 and heightmap width
                    // 513, k 256 reads heightmap index 256; a value of 0.01 on a 600-high terrain
                    // at y -10 gives -4.
                    var localHeight = Terrain.activeTerrain.transform.position.y +
                                      UnityScript.Lang.UnityBuiltins.parseFloat(TerrainData.heightMap[
                                          (int) (UnityScript.Lang.UnityBuiltins.parseFloat(
                                              k / UnityScript.Lang.UnityBuiltins.parseFloat(terrainData.alphamapResolution)) *
                                          terrainData.heightmapWidth),
                                          (int) (UnityScript.Lang.UnityBuiltins.parseFloat(
                                              j / UnityScript.Lang.UnityBuiltins.parseFloat(terrainData.alphamapResolution)) *
                                          terrainData.heightmapHeight)]*terrainData.size.y);
                    if (!(localHeight >= seaFloorHigh))
                    {
                        boolByHeight = true;
                        // Lerp clamps its input, so -0.75 gives 0.5 and anything at or below -1.5
                        // gives 1.
                        alphaByHeight = Mathf.Lerp(0, 1, (localHeight / seaFloorLow));
                    }

                    // Partly submerged cells away from the border are blended. The floor layer
                    // takes alphaByHeight, and the other layers share the rest in proportion to
                    // their summed weights in the four diagonal neighbours. Only indices 2 through
                    // resolution minus 2 qualify.
                    if (((boolByHeight ? 1 : 0) == 1))
                        if (!(alphaByHeight >= 1) && k > 1 && j > 1 && j < terrainData.alphamapResolution - 1 &&
                            k < terrainData.alphamapResolution - 1)
                        {
                            var neighborAlpha = new float[terrainData.alphamapLayers];
                            float totalNeighborAlpha = 0;
                            for (var b1 = 0; (b1 < terrainData.alphamapLayers); b1++)
                            {
                                if (b1 == seaFloorTexId)
                                    continue;
                                neighborAlpha[b1] = neighborAlpha[b1] + alphaMap[k - 1, j - 1, b1];
                                neighborAlpha[b1] = neighborAlpha[b1] + alphaMap[k - 1, j + 1, b1];
                                neighborAlpha[b1] = neighborAlpha[b1] + alphaMap[k + 1, j - 1, b1];
                                neighborAlpha[b1] = neighborAlpha[b1] + alphaMap[k + 1, j + 1, b1];
                                totalNeighborAlpha += neighborAlpha[b1];
                            }

                            for (var b2 = 0; (b2 < terrainData.alphamapLayers); b2++)
                                if (b2 == seaFloorTexId)
                                    alphaMap[k, j, b2] = alphaByHeight;
                                else
                                    alphaMap[k, j, b2] = (1 - alphaByHeight) * (neighborAlpha[b2] / totalNeighborAlpha);
                        }
                        else
                        {
                            // Fully deep cells, and shallow cells near the border, become pure
                            // floor texture.
                            for (var b3 = 0; (b3 < terrainData.alphamapLayers); b3++)
                                alphaMap[k, j, b3] = b3 != seaFloorTexId ? 0 : 1;
                        }
                    else
                    {
                        float alphaTot = 0;
                        // At or above height 0 the floor layer is removed. If the remaining
                        // weights add up to less than 0.5, the cell falls back to layer 0 alone.
                        alphaMap[k, j, seaFloorTexId] = 0;
                        for (var b4 = 0; (b4 < terrainData.alphamapLayers); b4++)
                            alphaTot += alphaMap[k, j, b4];
                        if (!(alphaTot >= 0.5f))
                            for (var b5 = 0; (b5 < terrainData.alphamapLayers); b5++)
                                alphaMap[k, j, b5] = b5 != 0 ? 0 : 1;
                        else
                            for (var b6 = 0; (b6 < terrainData.alphamapLayers); b6++)
                                alphaMap[k, j, b6] = TerrainData.alphaMap[k, j, b6];
                    }
                }
            }

            // Writes the edited weights back starting at the terrain's origin.
            terrainData.SetAlphamaps(0, 0, alphaMap);
            return true;
        }
    }
}
