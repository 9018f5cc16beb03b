// Stand-in for the Whirld world importer script: the statics its callers read and the messages they send it.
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

    // The menu instantiates the importer and later scenes find it as "WhirldIn", so it keeps that name across loads.
    void Awake()
    {
        name = "WhirldIn";
        DontDestroyOnLoad(gameObject);
    }

    public void setwname(string name) { worldName = name; }
    public void setwurl(string url) { worldUrl = url; }

    // Fetches the world file; progress follows the download (1 once it is done, failed or not), and a failed
    // fetch leaves status WWWError for the map's loader screen. Building the world from the file is not done.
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
        status = string.IsNullOrEmpty(www.error) ? WhirldInStatus.Success : WhirldInStatus.WWWError;
    }
}
