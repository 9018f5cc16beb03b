/*
 * A Unity MonoBehaviour that holds the shop screen's state: category name lists with matching
 * object arrays, item textures, GUI styles, materials, scroll positions and selection indices.
 * Most fields are public and set in the Unity inspector. The private fields track selection,
 * selling and rental state. The static fields are shared by every instance. Awake's only work is
 * to set two position offsets to negative values before the screen is shown.
 */
using System;
using UnityScript.Lang;

[Serializable]
public partial class ShopGUI : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every ShopGUI instance. Awake overwrites it each time an
    /// instance wakes.
    /// </summary>
    [NonSerialized]
    public static  float offset;
    public string[] categories;
    public string[] cat1;
    public string[] cat2;
    public string[] cat3;
    public string[] cat4;
    public string[] cat5;
    public string[] cat6;
    public string[] dbindex;
    public string[] autharraytoformat;
    public UnityEngine.Texture[] itemicons;
    public UnityEngine.Texture hasImage;
    private  int toolbarInt;
    private  int itemsInt;
    private  int inInt;
    public UnityEngine.GUIStyle toolbarbuttons;
    public UnityEngine.GUIStyle shopwindow;
    public UnityEngine.GUIStyle shopwindow2;
    public UnityEngine.GUIStyle buttonstyle;
    public UnityEngine.GUISkin scrollstyle;
    public UnityEngine.GUIStyle labelstyle;
    public UnityEngine.GUIStyle labelstyle2;
    public UnityEngine.GUIStyle labelstyle3;
    public UnityEngine.GUIStyle labelstyle3p;
    public UnityEngine.GUIStyle bars1;
    public UnityEngine.GUIStyle bars2;
    public UnityEngine.GUIStyle itemsStyle;
    public UnityEngine.Texture[] bars;
    public UnityEngine.Texture[] gold;
    public UnityEngine.GUIStyle equipbackground;
    public UnityEngine.GUIStyle largeblue;
    public UnityEngine.GUIStyle smallgrey;
    public UnityEngine.Texture greybackground;
    /// <summary>
    /// Both scroll positions start at the zero vector, so each list opens scrolled to its top.
    /// </summary>
    public UnityEngine.Vector2 scrollPosition = default(UnityEngine.Vector2);
    public UnityEngine.Vector2 scrollPosition2 = default(UnityEngine.Vector2);
    public UnityEngine.GameObject maincar;
    public UnityEngine.GameObject maincarfake;
    public UnityEngine.GameObject[] cat1obj;
    public UnityEngine.GameObject[] cat2obj;
    public UnityEngine.GameObject[] cat3obj;
    public UnityEngine.GameObject[] cat4obj;
    public UnityEngine.GameObject[] cat5obj;
    public UnityEngine.GameObject[] cat6obj;
    public UnityEngine.GameObject maingun;
    private  string keyGen = "http://203.0.113.10/serverKeyGen.php?";
    private  string storeInterface = "http://203.0.113.10/storeInterface.php?";
    private  bool fadetool;
    private  float toolalpha;
    public UnityEngine.GUIStyle tooltipstyle;
    public UnityEngine.Texture origtooltip;
    public UnityEngine.Texture flippedtooltip;
    public AuthGameObject authobj;
    public LoginWindow lwindow;
    /// <summary>
    /// The initializer and Awake both set -290, so the value is in place from the moment the object
    /// is created.
    /// </summary>
    private  float offset2 = -290f;
    private  bool isbuying;
    public UnityEngine.Renderer[] meshes;
    public UnityEngine.Material goldmat;
    public UnityEngine.Material platinummat;
    public UnityEngine.Material defaultblack;
    public UnityEngine.Material carbonfibermat;
    public UnityEngine.Material crystalmat;
    public UnityEngine.Material camomat;
    public UnityEngine.Material rustmat;
    public UnityEngine.Material neonmat;
    public UnityEngine.Material aquamat;
    public DontDestroyOnLoad ddol;
    /// <summary>
    /// Created empty rather than left null, so items can be added to it without a null check.
    /// </summary>
    private  UnityScript.Lang.Array equipped = new UnityScript.Lang.Array();
    public UnityEngine.GameObject[] equippedarray;
    /// <summary>
    /// The search box starts with placeholder text instead of an empty string.
    /// </summary>
    private  string searchstring = "Search...";
    private  bool startsell;
    /// <summary>
    /// Starts at 5 and is reset only by code that manages selling.
    /// </summary>
    private  float sellcounter = 5f;
    private  int sellindex;
    private  int lastitemInt;
    private  int lastToolbarInt;
    public UnityEngine.GameObject gtrbasic;
    public UnityEngine.GameObject gtrinvis;
    public UnityEngine.GameObject gtrhealth;
    /// <summary>
    /// Static, so this count is shared by every instance and outlives any single shop object.
    /// </summary>
    [NonSerialized]
    public static  int itemsBuy;
    [NonSerialized]
    public static  int itemsBought;
    private  int lastSelInt;
    public UnityEngine.GameObject gtrinvinc;
    private  PreloaderExplosion pex;
    public DisplayTopPlayers dplayer;
    private  float creditalpha;
    public UnityEngine.GUIStyle credback;
    public UnityEngine.GUIStyle credtxt;
    public UnityEngine.Texture toolbarBack;
    private  float rentalpha;
    private  int baseCost;
    private  int itemIndex;
    private  bool isRenewing;
    private  int showLayer = 9;
    public UnityEngine.GameObject previewCarMesh;
    public virtual void Awake()
    {
        // Uses the screen height at wake time, so a screen 1080 pixels tall gives -(1080 + 5) =
        // -1085.
        offset = -(UnityEngine.Screen.height + 5f);
        offset2 = -290f;
    }
}
