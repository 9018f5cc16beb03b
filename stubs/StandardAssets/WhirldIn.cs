// Stand-in for the Whirld world importer script: the statics its callers read and the messages they send it.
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

    public void setwname(string name) { worldName = name; }
    public void setwurl(string url) { worldUrl = url; }

    // Placeholder: records the url; the world loading itself comes with a later issue.
    public void Load(string url) { loadedUrl = url; }
}
