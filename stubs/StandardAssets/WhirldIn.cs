// Stand-in for the Whirld world importer script: the statics its callers read and the messages they send it.
// Once the world file is in, it builds a plain flat world (a flat terrain, no sea), whatever the file holds, in
// the map the menu loads next, and drives that map's loading overlay (InitWorld) as the importer does.
using System.Collections;
using UnityEngine;

public class WhirldIn : MonoBehaviour
{
    public static bool hassea;
    public static float progress;
    public static WhirldInStatus status = WhirldInStatus.Idle;
    public static PhotonViewID flagId;
    public static PhotonViewID flag2Id;

    public string worldName = "";
    public string worldUrl = "";
    public string loadedUrl = "";
    bool fileIn;

    // The overlay's load fractions, each the share of its kind loaded; the flat world has a terrain and nothing else.
    static readonly string[] loads = { "assetLoad", "sceneLoad", "textureLoad", "meshLoad", "meshtextureLoad", "terrainLoad", "skyboxLoad" };

    // The menu instantiates the importer and later scenes find it as "WhirldIn", so it keeps that name across loads.
    void Awake()
    {
        name = "WhirldIn";
        DontDestroyOnLoad(gameObject);
    }

    public void setwname(string name) { worldName = name; }
    public void setwurl(string url) { worldUrl = url; }

    // Fetches the world file; progress follows the download (1 once it is done, failed or not), and a failed
    // fetch leaves status WWWError for the map's loader screen.
    public IEnumerator Load(string url)
    {
        loadedUrl = url;
        status = WhirldInStatus.Working;
        progress = 0;
        hassea = false;
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            progress = www.progress;
            yield return null;
        }
        progress = www.progress;
        fileIn = string.IsNullOrEmpty(www.error);
        if (!fileIn) status = WhirldInStatus.WWWError;
    }

    // The world is built in the map loaded after the file is in, whose overlay has just cleared its statics (InitWorld.Awake).
    void OnLevelWasLoaded(int level)
    {
        GameObject overlay = GameObject.Find("InitWorld");
        if (!fileIn || overlay == null) return;
        fileIn = false;
        StartCoroutine(Build(overlay));
    }

    // The load fractions over loadCount (set by name: the game is built after this project), dloading, perc while
    // the world is built, then FadeOut.
    IEnumerator Build(GameObject overlay)
    {
        System.Type init = overlay.GetComponent("InitWorld").GetType();
        init.GetField("loadCount").SetValue(null, loads.Length);
        foreach (string load in loads)
        {
            yield return null;
            init.GetField(load).SetValue(null, 1f);
        }
        overlay.SendMessage("dloading");
        TerrainData flat = new TerrainData();
        flat.heightmapResolution = 33;
        Terrain.CreateTerrainGameObject(flat).transform.position = new Vector3(-1000, 0, -1000);
        overlay.SendMessage("perc", 100);
        status = WhirldInStatus.Success;
        overlay.SendMessage("FadeOut");
    }
}
