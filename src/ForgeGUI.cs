/*
 * Runs the map creator's on-screen interface and saves or loads a map as one delimited text
 * string. Each frame OnGUI draws help labels, a four-item strip around ForgeCam.index, an optional
 * custom mesh URL window and, while the menu is open, a settings menu with popups for exported
 * text and load input. Update opens and closes the menu with the m key and runs the quit-confirm
 * countdown. exportWorld writes the spawns and root-level clones as "header$transforms$types",
 * then either posts that text to a server or shows it; loadDataFunc parses the same layout back
 * into scene objects. Coroutines fade alpha and alpha2 at 4 per second, and the ground texture
 * chosen in the menu (chairvar) is applied to the scene in fadeOut.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using UnityScript.Lang;

[System.Serializable]
public class ForgeGUI : MonoBehaviour
{
	/// <summary>
	/// Static, so one value is shared by every instance and outlives scene loads; Awake puts it
	/// back to false.
	/// </summary>
	[System.NonSerialized]
	public static bool showMenu;
	private float alpha; //Alpha value used to fade in/fade out
	
	//Text styles
	public GUIStyle textStyle;
	/// <summary>
	/// Each style has a shadow twin; OnGUI draws the shadow first and then the main style into the
	/// same rect, so the main text sits on top.
	/// </summary>
	public GUIStyle textStyleShadow;
	public GUIStyle gridSnapStyle;
	public GUIStyle gridSnapStyleShadow;
	public GUIStyle quitStyle;
	public GUIStyle quitStyleShadow;
	
	//Icons
	public Texture[] icons;
	/// <summary>
	/// OnGUI reads items and icons with the same index it checks against itemObjects.Length, so
	/// both need at least as many entries as itemObjects.
	/// </summary>
	public string[] items;
	/// <summary>
	/// loadDataFunc picks prefabs by position: index 0 for terrain, 10 for custom meshes, and N+1
	/// for exported type code N.
	/// </summary>
	public GameObject[] itemObjects;
	
	//Selection box style
	public GUIStyle itemBoxStyle;
	
	public Color blueColor;
	
	public ForgeCam fcam;
	public Texture overlayTex;
	
	public GUIStyle menuBox;
	public GUIStyle labelstyle;
	public GUIStyle checkboxstyle;
	public GUIStyle buttonStyle;
	
	public GUIStyle exportLabel;
	
	//Chair chooser
	private bool tog1=true;
	private bool tog2=true;
	private bool tog3=true;
	/// <summary>
	/// Index into chairlist; it is written as the second header field by exportWorld and applied to
	/// the ground in fadeOut.
	/// </summary>
	public int chairvar=0;
	public Texture[] chairlist;
	
	/// <summary>
	/// Holds "Confirm (" during the confirm window, which OnGUI checks with Contains; Update
	/// restores this text after quitCount runs out.
	/// </summary>
	private string quitMessage="Quit Creator";
	private float quitCount=5.0f;
	
	/// <summary>
	/// Awake replaces this with a default built from the username; OnGUI strips characters from it
	/// every frame.
	/// </summary>
	private string wname=String.Empty;
	
	public GUIStyle popupWindowStyle;
	
	/// <summary>
	/// Non-empty means the export popup is open, and the main menu is drawn disabled behind it.
	/// </summary>
	private string exportedText=String.Empty;
	private bool isError=false;
	
	/// <summary>
	/// True while the load popup is open; it disables the main menu in the same way as
	/// exportedText.
	/// </summary>
	private bool loadData=false;
	private string loadDataText=String.Empty;
	
	[System.NonSerialized]
	public static bool showMeshWindow;
	public GUIStyle meshWindow;
	/// <summary>
	/// Opacity of the mesh window, faded by fadeInMesh and fadeOutMesh, separate from the menu's
	/// alpha.
	/// </summary>
	private float alpha2;
	/// <summary>
	/// meshPos and meshRot are set through setMeshPos and setMeshRot and used as the spawn pose in
	/// createMeshObject.
	/// </summary>
	private Vector3 meshPos;
	private Quaternion meshRot;
	private string meshUrl=String.Empty;
	
	public AuthGameObject authobj;
	[System.NonSerialized]
	public static float cspeed=1;
	
	void Awake() {
		showMenu=false;
		wname=AuthGameObject.username+"'s Cool Map";
	}
	
	public GameObject customMeshObject;
	
	private Hashtable meshCache;
	
	IEnumerator createMeshObject() {
		GameObject customObj=(GameObject)Instantiate(customMeshObject, meshPos, meshRot);
		OBJ obj=(OBJ)customObj.GetComponent("OBJ");
		obj.objPath=meshUrl;
		// The URL is copied before the wait, because meshUrl is the live text field value and can
		// change or be cleared while this coroutine waits.
		string murl=meshUrl;
		while(!customObj.GetComponent(typeof(Collider))) yield return null;
		// Runs only after the loop above has waited frame by frame for a Collider on the object.
		storeText st=(storeText)customObj.AddComponent("storeText");
		st.text=murl.Replace("http://", String.Empty);
	}
	
	public GUISkin scrollstyle;
	public GUIStyle sliderbk;
	public GUIStyle sliderbut;
	
	void OnGUI() {
		GUI.skin=scrollstyle;
		GUI.Label(new Rect(0, Screen.height-70, 400, 70), "WASD & mouse = move around\nAlt/Option = rotate camera\nCmd/Ctrl = pan camera\nRIGHT click to spawn objects; backspace to delete", textStyleShadow);
		GUI.Label(new Rect(0, Screen.height-70, 400, 70), "WASD & mouse = move around\nAlt/Option = rotate camera\nCmd/Ctrl = pan camera\nRIGHT click to spawn objects; backspace to delete", textStyle);
		GUI.Label(new Rect(0, 20, 200, 25), "Press [m] to Open Menu", quitStyleShadow);
		GUI.Label(new Rect(0, 20, 200, 25), "Press [m] to Open Menu", quitStyle);
		GUI.Label(new Rect(20, Screen.height-150, 400, 70), "Grid Snapping "+(!ForgeCam.snap ? "OFF" : "ON")+"\n[g] to toggle", gridSnapStyleShadow);
		GUI.Label(new Rect(20, Screen.height-150, 400, 70), "Grid Snapping "+(!ForgeCam.snap ? "OFF" : "ON")+"\n[g] to toggle", gridSnapStyle);
		
		GUI.Label(new Rect(Screen.width-355, Screen.height-30, 100, 35), "Sensitivity", textStyleShadow);
		GUI.Label(new Rect(Screen.width-355, Screen.height-30, 100, 35), "Sensitivity", textStyle);
		// Assigned straight back each frame, so dragging the thumb updates cspeed right away.
		cspeed=GUI.HorizontalSlider (new Rect (Screen.width-255, Screen.height-37, 250, 32), cspeed, 0.1f, 2.1f, sliderbk, sliderbut);
		
		// The strip starts one item before the selected one, clamped to 0; for example index 3
		// draws items 2, 3, 4 and 5.
		int newInt=ForgeCam.index-1;

		if(newInt<0) {
			newInt=0;
		}
		
		// At most four boxes; indices past the end of itemObjects are skipped, so the strip
		// shortens near the end of the list.
		for (int i=0;i<4;i++)
		{
			
			if(newInt<itemObjects.Length) {
			  //color unselected icons
			  if(newInt==ForgeCam.index)
			  {
			  	GUI.color=blueColor;
			  }
			  else
			  {
			  		GUI.color=Color.white;
			  	// Unselected items are drawn white at 0.85 opacity so the blue selected item
			  	// stands out.
			  	float temp=0.85f;
			  	Color clr=GUI.color;
					clr.a=temp;
			  	GUI.color=clr;
			  }
			  
			  GUI.BeginGroup(new Rect(15, 65*i+55, 150, 65));

			    // The neighbour before the selection gets "(Press 1)" and the one after gets
			    // "(Press 3)"; with index 3, item 2 shows Press 1 and item 4 shows Press 3.
			    GUI.Box(new Rect(0,0,150,65), items[newInt]+((newInt+1==(ForgeCam.index) || newInt-1==(ForgeCam.index)) ? "\n("+((newInt+1==(ForgeCam.index)) ? "Press 1" : "Press 3")+")" : String.Empty),itemBoxStyle);
			  	GUI.DrawTexture (new Rect(0, 0, icons[newInt].width, icons[newInt].height), icons[newInt]);

			  GUI.EndGroup();
			  
			  
				}
			newInt+=1;
		}
		
		GUI.color=Color.white;
		
		// The window is drawn at alpha2, so it stays visible while fading out and hides only when
		// fadeOutMesh clears showMeshWindow.
		Color newColorMesh = GUI.color;
		newColorMesh.a = alpha2;
		GUI.color = newColorMesh;
		if(showMeshWindow) {
			GUI.enabled=true;
			GUI.BeginGroup(new Rect(Screen.width/2-137, Screen.height/2-77, 275, 155));
				GUI.Box(new Rect(0,0,275,155),"Custom Mesh Loader", popupWindowStyle);
				GUI.Label(new Rect(0, 0, 275, 200),"Paste .obj URLs here. For best results, combine all submeshes and include the .mtl file.", exportLabel);
				meshUrl=GUI.TextField(new Rect(20,85,235,20), meshUrl);
				
				if(GUI.Button(new Rect(50, 115, 100, 25), "Cancel", buttonStyle)) StartCoroutine(fadeOutMesh());
				
				if(meshUrl.Contains("http://") && meshUrl.Contains(".obj")) GUI.enabled=true;
				else GUI.enabled=false;
				// Both coroutines start together: the window fades while the mesh object is
				// spawned.
				if(GUI.Button(new Rect(155, 115, 100, 25), "Load", buttonStyle)) {
					StartCoroutine(fadeOutMesh());
					StartCoroutine(createMeshObject());
				}
			GUI.EndGroup();
			
		}
		GUI.enabled=true;
		
		// The rest of the frame is drawn at the menu's alpha.
		Color newColor = GUI.color;
		newColor.a = alpha;
		GUI.color = newColor;
			//Create the window
	if(showMenu) {
		// While either popup is open, every menu control drawn before it is disabled.
		if(exportedText!=String.Empty || loadData) GUI.enabled=false;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayTex);

		GUI.BeginGroup (new Rect (Screen.width/2-196, Screen.height/2-130, 393, 260));
			GUI.Box (new Rect (0,0,393,260), "Creator Menu", menuBox);
			GUI.Label(new Rect(20, 35, 105, 35), "Name Your World", labelstyle);
			// The third argument limits the name to 25 characters.
			wname=GUI.TextField(new Rect(20, 50, 353, 20), wname, 25);
			// These replacements run every frame and remove the characters outright; the removed
			// set includes '$', '*', '#' and ',' used as separators by exportWorld.
			wname=wname.Replace("(", String.Empty);
			wname=wname.Replace(")", String.Empty);
			wname=wname.Replace("[", String.Empty);
			wname=wname.Replace("]", String.Empty);
			wname=wname.Replace("*", String.Empty);
			wname=wname.Replace("%", String.Empty);
			wname=wname.Replace("$", String.Empty);
			wname=wname.Replace("#", String.Empty);
			wname=wname.Replace(".", String.Empty);
			wname=wname.Replace("-", String.Empty);
			wname=wname.Replace(",", String.Empty);
			wname=wname.Replace("?", String.Empty);
			wname=wname.Replace("/", String.Empty);
			wname=wname.Replace("{", String.Empty);
			wname=wname.Replace("}", String.Empty);
			wname=wname.Replace("|", String.Empty);
			wname=wname.Replace("_", String.Empty);
			GUI.Label(new Rect(20, 85, 105, 35), "Ground Texture", labelstyle);
			// A checkbox is disabled while it is ticked, so it can't be unticked; the only way to
			// change the choice is to tick another one.
			if(tog1 || exportedText!=String.Empty || loadData) GUI.enabled=false;
			else GUI.enabled=true;
			tog1=GUI.Toggle(new Rect(110,115,20,20), tog1, String.Empty, checkboxstyle);
			GUI.enabled=true;
			GUI.DrawTexture (new Rect(70, 108, 35, 35), chairlist[0]);
			
			// Ticking one box clears the other two and sets chairvar; the ground itself changes
			// only when the menu closes, in fadeOut.
			if(tog1==true) {
				tog2=false;
				tog3=false;
				chairvar=0;
			}
			
			if(tog2 || exportedText!=String.Empty || loadData) GUI.enabled=false;
			else GUI.enabled=true;
			tog2=GUI.Toggle(new Rect(210,115,20,20), tog2, String.Empty, checkboxstyle);
			GUI.enabled=true;
			GUI.DrawTexture (new Rect(170, 108, 35, 35), chairlist[1]);
			
			if(tog2==true) {
				tog1=false;
				tog3=false;
				chairvar=1;
			}
			
			if(tog3 || exportedText!=String.Empty || loadData) GUI.enabled=false;
			else GUI.enabled=true;
			tog3=GUI.Toggle(new Rect(310,115,20,20), tog3, String.Empty, checkboxstyle);
			GUI.enabled=true;
			GUI.DrawTexture (new Rect(270, 108, 35, 35), chairlist[2]);
			
			if(tog3==true) {
				tog1=false;
				tog2=false;
				chairvar=2;
			}
			

			// This resets enabled after the toggles, so the export and quit buttons are again
			// disabled while a popup is open.
			if(exportedText!=String.Empty || loadData) GUI.enabled=false;
			GUI.Label(new Rect(20, 160, 105, 35), "Export/Save Map", labelstyle);

			// After a failed upload the label changes to an error message, until a later upload
			// succeeds.
			if(GUI.Button(new Rect(20, 180, 173, 25), !isError ? "To URL (online)" : "Error (upload failed)", buttonStyle)) {

				//ACHIEVEMENT UNLOCK POINT
				if(GameObject.Find("/AuthGameObject")) GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Playing God");
				
				StartCoroutine(exportWorld(0));
			}
			
			if(GUI.Button(new Rect(198, 180, 173, 25), "To Text (copy 'n paste)", buttonStyle)) {
			
					//ACHIEVEMENT UNLOCK POINT
				if(GameObject.Find("/AuthGameObject")) GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Playing God");
				
				StartCoroutine(exportWorld(1));
			}
			
			// The first click starts a confirm window and the label reads, for example, "Confirm
			// (5)". A second click before Update's countdown ends loads the Menu scene.
			if(GUI.Button(new Rect(20, 220, 100, 25), quitMessage+(!quitMessage.Contains("Confirm") ? String.Empty : Mathf.Round(quitCount).ToString()+")"), buttonStyle)) {
				if(quitMessage.Contains("Confirm")) {
					Application.LoadLevel("Menu");
				}
				else {
					quitMessage="Confirm (";
				}
			}
			
			// Opens the load popup; the Load button inside it starts loadDataFunc.
			if(GUI.Button(new Rect(145, 220, 100, 25), "Load Map", buttonStyle)) {
				loadData=true;
			}
			
			// Menu state is cleared by fadeOut once the fade ends, while the cursor is locked at
			// once.
			if(GUI.Button(new Rect(250, 220, 120, 25), "Close Window", buttonStyle)) {
				StartCoroutine(fadeOut());
				Screen.lockCursor=true;
			}
		GUI.EndGroup();
		
		// The export popup is drawn after the menu group so it sits on top, and it is enabled even
		// though the menu is not.
		if(exportedText!=String.Empty) {
			GUI.enabled=true;
			GUI.BeginGroup (new Rect (Screen.width/2-137, Screen.height/2-77, 275, 155));
			GUI.Box (new Rect (0,0,275,155), "Exported Content (ctrl + a, ctrl + c)",popupWindowStyle);
			GUI.Label(new Rect(0, 0, 275, 200),"To play in map, click Start Server in the menu; More Maps; then paste text below into CWF slot.", exportLabel);
			// The return value is dropped, so the field always shows exportedText for selecting
			// and copying.
			GUI.TextField(new Rect(20, 85, 235, 20), exportedText);
			if(GUI.Button(new Rect(155, 115, 100, 25), "Done", buttonStyle)) exportedText=String.Empty;
			GUI.EndGroup();
		}
		
		if(loadData) {
			GUI.enabled=true;
			GUI.BeginGroup (new Rect (Screen.width/2-137, Screen.height/2-50, 275, 100));
				GUI.Box (new Rect (0,0,275,100), "Paste URL or .cwf data", popupWindowStyle);
				loadDataText=GUI.TextField(new Rect(20, 35, 235, 20), loadDataText);
				// The text is passed to the coroutine before the field is cleared.
				if(GUI.Button(new Rect(155, 60, 100, 25), "Load", buttonStyle)) {
					loadData=false;
					StartCoroutine(loadDataFunc(loadDataText));
					loadDataText=String.Empty;
				}
			GUI.EndGroup();
		}
	}
	}
	
	/// <summary>
	/// Parses the "$" sections: [0] is "name*texture*blue*red" with each spawn as "x,y,z#rx,ry,rz";
	/// [1] is "*"-separated "pos#rot#scale" triples; [2] is comma-separated type codes, matched to
	/// [1] by position through counter.
	/// </summary>
	IEnumerator loadDataFunc(string t) {
					string[] chunks = null;

					if(t.Contains("http://")) {
						WWW www=new WWW(t);
						yield return www;
						chunks = www.text.Split("$"[0]);
					}
					else {
						chunks= t.Split("$"[0]);
					}
					
					//Loads name:texture:bluespawn:redspawn
					wname=WWW.UnEscapeURL(chunks[0].Split("*"[0])[0]);
					// The texture index sets the ground texture right away and also updates
					// chairvar and the radio flags below, so a later export keeps it.
					GameObject.Find("/Plane").renderer.material.SetTexture("_MainTex", chairlist[UnityBuiltins.parseInt(chunks[0].Split("*"[0])[1])]);
					chairvar=UnityBuiltins.parseInt(chunks[0].Split("*"[0])[1]);
					if(UnityBuiltins.parseInt(chunks[0].Split("*"[0])[1])==0) {
						tog1=true;
						tog2=false;
						tog3=false;
					}
					if(UnityBuiltins.parseInt(chunks[0].Split("*"[0])[1])==1) {
						tog1=false;
						tog2=true;
						tog3=false;
					}
					if(UnityBuiltins.parseInt(chunks[0].Split("*"[0])[1])==2) {
						tog1=false;
						tog2=false;
						tog3=true;
					}
					
					string bluespawn=chunks[0].Split("*"[0])[2];
					string redspawn=chunks[0].Split("*"[0])[3];
					// The spawns are moved, not created, so both "(Clone)" spawn objects must
					// already be in the scene.
					GameObject.Find("/BlueSpawn(Clone)").transform.position=new Vector3(UnityBuiltins.parseFloat(bluespawn.Split("#"[0])[0].Split(","[0])[0]), UnityBuiltins.parseFloat(bluespawn.Split("#"[0])[0].Split(","[0])[1]), UnityBuiltins.parseFloat(bluespawn.Split("#"[0])[0].Split(","[0])[2]));
					Vector3 eulX=new Vector3(UnityBuiltins.parseFloat(bluespawn.Split("#"[0])[1].Split(","[0])[0]),
					UnityBuiltins.parseFloat(bluespawn.Split("#"[0])[1].Split(","[0])[1]),
					UnityBuiltins.parseFloat(bluespawn.Split("#"[0])[1].Split(","[0])[2]));
					// Quaternion is a struct, so the copy is changed and then assigned back to the
					// transform.
					Quaternion ecs=GameObject.Find("/BlueSpawn(Clone)").transform.rotation;
					Vector3 eds=eulX;
					ecs.eulerAngles=eds;
					GameObject.Find("/BlueSpawn(Clone)").transform.rotation=ecs;
					GameObject.Find("/RedSpawn(Clone)").transform.position=new Vector3(UnityBuiltins.parseFloat(redspawn.Split("#"[0])[0].Split(","[0])[0]), UnityBuiltins.parseFloat(redspawn.Split("#"[0])[0].Split(","[0])[1]), UnityBuiltins.parseFloat(redspawn.Split("#"[0])[0].Split(","[0])[2]));
					Vector3 redX=new Vector3(UnityBuiltins.parseFloat(redspawn.Split("#"[0])[1].Split(","[0])[0]),
					UnityBuiltins.parseFloat(redspawn.Split("#"[0])[1].Split(","[0])[1]),
					UnityBuiltins.parseFloat(redspawn.Split("#"[0])[1].Split(","[0])[2]));
					Quaternion redC=GameObject.Find("/RedSpawn(Clone)").transform.rotation;
					Vector3 redD=redX;
					redC.eulerAngles=redD;
					GameObject.Find("/RedSpawn(Clone)").transform.rotation=redC;
					
					//Loads all objects
					int counter=0;
					// Each transform triple is read by "#" position: pos, rot, scale, with each
					// being comma-separated x,y,z.
					foreach(string o in chunks[1].Split("*"[0])) {
					string pos=o.Split("#"[0])[0];
					string rot=o.Split("#"[0])[1];
					string scale=o.Split("#"[0])[2];
					
					GameObject obj;
					
					// The type code picks the branch: ".obj" means a custom mesh URL, "T_R" means
					// terrain data, and anything else is "N" or "N-color".
					if(chunks[2].Split(","[0])[counter].Contains(".obj")) {

						// The first time a URL appears, the object is built from itemObjects[10]
						// and loaded over the network, which holds this loop until its Collider
						// exists.
						if(!meshCache.ContainsKey(chunks[2].Split(","[0])[counter])) {
							obj=(GameObject)Instantiate(itemObjects[10], new Vector3(UnityBuiltins.parseFloat(pos.Split(","[0])[0]), UnityBuiltins.parseFloat(pos.Split(","[0])[1]), UnityBuiltins.parseFloat(pos.Split(","[0])[2])),Quaternion.Euler(new Vector3(UnityBuiltins.parseFloat(rot.Split(","[0])[0]), UnityBuiltins.parseFloat(rot.Split(","[0])[1]),UnityBuiltins.parseFloat(rot.Split(","[0])[2]))));
							obj.transform.localScale=new Vector3(UnityBuiltins.parseFloat(scale.Split(","[0])[0]), UnityBuiltins.parseFloat(scale.Split(","[0])[1]), UnityBuiltins.parseFloat(scale.Split(","[0])[2]));
							OBJ loadObj=(OBJ)obj.GetComponent("OBJ");
							loadObj.objPath="http://"+chunks[2].Split(","[0])[counter];
							while(!obj.GetComponent(typeof(Collider))) yield return null;
							((storeText)obj.AddComponent("storeText")).text=chunks[2].Split(","[0])[counter];
							// The finished object is cached so later entries with the same URL are
							// copied without loading again.
							meshCache.Add(chunks[2].Split(","[0])[counter], obj);
						}
						else {
							// The copy keeps the loaded mesh and storeText; its name gains a
							// second "(Clone)", which exportWorld still matches with StartsWith.
							obj=(GameObject)Instantiate((UnityEngine.Object)meshCache[chunks[2].Split(","[0])[counter]], new Vector3(UnityBuiltins.parseFloat(pos.Split(","[0])[0]), UnityBuiltins.parseFloat(pos.Split(","[0])[1]), UnityBuiltins.parseFloat(pos.Split(","[0])[2])),Quaternion.Euler(new Vector3(UnityBuiltins.parseFloat(rot.Split(","[0])[0]), UnityBuiltins.parseFloat(rot.Split(","[0])[1]),UnityBuiltins.parseFloat(rot.Split(","[0])[2]))));
							obj.transform.localScale=new Vector3(UnityBuiltins.parseFloat(scale.Split(","[0])[0]), UnityBuiltins.parseFloat(scale.Split(","[0])[1]), UnityBuiltins.parseFloat(scale.Split(","[0])[2]));
						}
					}
					else if(chunks[2].Split(","[0])[counter].Contains("T_R")) {
						// Terrain is built from itemObjects[0] and gets its data without the "T_R"
						// prefix; no scale is applied in this branch.
						obj=(GameObject)Instantiate(itemObjects[0], new Vector3(UnityBuiltins.parseFloat(pos.Split(","[0])[0]), UnityBuiltins.parseFloat(pos.Split(","[0])[1]), UnityBuiltins.parseFloat(pos.Split(","[0])[2])),Quaternion.Euler(new Vector3(UnityBuiltins.parseFloat(rot.Split(","[0])[0]), UnityBuiltins.parseFloat(rot.Split(","[0])[1]),UnityBuiltins.parseFloat(rot.Split(","[0])[2]))));
						(obj.gameObject.GetComponent(typeof(TerrainDeform)) as TerrainDeform).importData=chunks[2].Split(","[0])[counter].Replace("T_R", String.Empty);
						(obj.gameObject.GetComponent(typeof(TerrainDeform)) as TerrainDeform).setMode("import");
					}
					else {
						// Export codes 0 to 8 map to itemObjects 1 to 9; for example "2" spawns
						// itemObjects[3] and "0-4" spawns itemObjects[1].
						int temp=UnityBuiltins.parseInt(chunks[2].Split(","[0])[counter].Split("-"[0])[0])+1;
						obj=(GameObject)Instantiate(itemObjects[temp],new Vector3(UnityBuiltins.parseFloat(pos.Split(","[0])[0]), UnityBuiltins.parseFloat(pos.Split(","[0])[1]), UnityBuiltins.parseFloat(pos.Split(","[0])[2])),Quaternion.Euler(new Vector3(UnityBuiltins.parseFloat(rot.Split(","[0])[0]), UnityBuiltins.parseFloat(rot.Split(","[0])[1]),UnityBuiltins.parseFloat(rot.Split(","[0])[2]))));
						obj.transform.localScale=new Vector3(UnityBuiltins.parseFloat(scale.Split(","[0])[0]), UnityBuiltins.parseFloat(scale.Split(","[0])[1]), UnityBuiltins.parseFloat(scale.Split(","[0])[2]));
					}
					
					// A primitive gets the color after "-" (6 when there is none), the Diffuse
					// shader, and its direct children deactivated.
					if(obj.name.Contains("Primative")) {
						obj.SendMessage("setInitColor", (chunks[2].Split(","[0])[counter].Contains("-") ? UnityBuiltins.parseInt(chunks[2].Split(","[0])[counter].Split("-"[0])[1]) : 6));
						obj.renderer.material.shader = Shader.Find ("Diffuse");
					
						foreach (Transform trans in obj.transform) { 
							trans.gameObject.SetActiveRecursively(false); 
						}
					
					}
					counter+=1;
					}
	}
	
	/// <summary>
	/// Builds the map string in three "$" sections: header, transforms and type codes. i == 0
	/// uploads it and shows the returned link; any other value shows the raw text.
	/// </summary>
	IEnumerator exportWorld(int i) {

				//Algorithm for export goes here
				Transform rspawn=GameObject.Find("/RedSpawn(Clone)").transform, bspawn=GameObject.Find("/BlueSpawn(Clone)").transform; 
				UnityScript.Lang.Array objs=new UnityScript.Lang.Array();
				string exportedData=String.Empty;
				//Add static objects
				foreach(GameObject obj in FindObjectsOfType(typeof(GameObject))) {
					GameObject o=obj;
					// Only root-level clones are exported, and the spawns are left out because the
					// header stores them.
					if(o.name.Contains("(Clone)") && !o.name.Contains("Spawn") && o.transform.parent==null) objs.Add(o.transform);
				}
				// Each value is rounded to one decimal: 3.14159 → 31.4159 → 31 → 3.1.
				// InvariantCulture keeps '.' as the decimal point, so it never clashes with the
				// ',' separator.
				exportedData=WWW.EscapeURL(wname)+"*"+chairvar.ToString()+"*"+(Mathf.Round(bspawn.position.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(bspawn.position.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(bspawn.position.z*10)/10).ToString(CultureInfo.InvariantCulture)+"#"+(Mathf.Round(bspawn.rotation.eulerAngles.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(bspawn.rotation.eulerAngles.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(bspawn.rotation.eulerAngles.z*10)/10).ToString(CultureInfo.InvariantCulture)+"*"+(Mathf.Round(rspawn.position.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(rspawn.position.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(rspawn.position.z*10)/10).ToString(CultureInfo.InvariantCulture)+"#"+(Mathf.Round(rspawn.rotation.eulerAngles.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(rspawn.rotation.eulerAngles.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(rspawn.rotation.eulerAngles.z*10)/10).ToString(CultureInfo.InvariantCulture)+"$";
				//Compile & add all item c&r
				foreach(Transform fco in objs) {		
					// Each object adds "pos#rot#scale*", and the trailing '*' is trimmed after the
					// loop.
					exportedData+=(Mathf.Round(fco.position.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(fco.position.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(fco.position.z*10)/10).ToString(CultureInfo.InvariantCulture)+"#"+(Mathf.Round(fco.rotation.eulerAngles.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(fco.rotation.eulerAngles.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(fco.rotation.eulerAngles.z*10)/10).ToString(CultureInfo.InvariantCulture)+"#"+(Mathf.Round(fco.localScale.x*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(fco.localScale.y*10)/10).ToString(CultureInfo.InvariantCulture)+","+(Mathf.Round(fco.localScale.z*10)/10).ToString(CultureInfo.InvariantCulture)+"*";
				}
				exportedData=exportedData.Substring(0, exportedData.Length-1);
				exportedData+="$";
				//Compile & add prim colors
				//First, find color of every prim
				foreach(Transform fco in objs) {
					// This loop walks objs in the same order as the transform loop, so the Nth
					// type code matches the Nth transform.
					if(fco.gameObject.name=="ForgeCubePrimative(Clone)") {
						ForgeCubePrimColor prim=(ForgeCubePrimColor)fco.gameObject.GetComponent(typeof(ForgeCubePrimColor));
						exportedData+="0-"+prim.curColor+",";
					}
					if(fco.gameObject.name=="Barracade(Clone)") {
						exportedData+="1,";
					}
					if(fco.gameObject.name=="CratePrefab(Clone)") {
						exportedData+="2,";
					}
					if(fco.gameObject.name=="CanisterPrefab(Clone)") {
						exportedData+="3,";
					}
					if(fco.gameObject.name=="ForgeHealthItem(Clone)") {
						exportedData+="4,";
					}
					if(fco.gameObject.name=="ForgeInvisItem(Clone)") {
						exportedData+="5,";
					}
					if(fco.gameObject.name=="ScotsPineTypeB (With Collider)(Clone)") {
						exportedData+="6,";
					}
					if(fco.gameObject.name=="Mimosa (With Collider)(Clone)") {
						exportedData+="7,";
					}
					if(fco.gameObject.name=="Willow (With Collider)(Clone)") {
						exportedData+="8,";
					}
					// A copy of a custom mesh (a duplicate, or a loaded one from the cache) is named "(Clone)(Clone)".
					if(fco.gameObject.name.StartsWith("CustomMeshPrefab(Clone)")) {
						storeText stx=(storeText)fco.GetComponent("storeText");
						exportedData+=stx.text+",";
					}
					if(fco.gameObject.name=="ForgeTerrainObject(Clone)") {
						exportedData+="T_R"+(fco.gameObject.GetComponent(typeof(TerrainDeform)) as TerrainDeform).exportTerrain()+",";
					}

				}
				//Finish
				exportedData=exportedData.Substring(0, exportedData.Length-1);
				
				if(i==0) {

				WWWForm form = new WWWForm ();
				// An empty username is sent as "NO_NAME".
				form.AddField ("username",(AuthGameObject.username!=String.Empty ? AuthGameObject.username : "NO_NAME")); //datasets are named according to username
				form.AddField ("data",exportedData);
				WWW post =new WWW("http://203.0.113.10/creator.php",form);
				yield return post;
				Debug.Log(post.text);
				
				if(post.text.Contains("http://")) {
					exportedText=post.text;
					isError=false;
				}
				else {
					isError=true;
				}
				}
				else {
					// Setting exportedText opens the export popup showing the raw map string.
					exportedText=exportedData;
				}
				
	}
	
	// Update is called once per frame
	void Update () {
		// A first press fades the menu in and closes the mesh window; a second press fades the
		// menu out, and fadeOut then sets showMenu to false.
		if(Input.GetKeyDown("m")){
			if(showMenu==false){
 				StartCoroutine(fadeIn());
				showMenu = true;
				if(showMeshWindow) StartCoroutine(fadeOutMesh());
				
				Screen.lockCursor = false;
			}else{
				StartCoroutine(fadeOut());
				Screen.lockCursor=true;
			}
		}
		
		// While confirming, the countdown runs for 5 seconds before the Quit Creator label
		// returns.
		if(quitMessage.Contains("Confirm")) {
			if(quitCount>0) quitCount-=Time.deltaTime;
			else {
				quitCount=5.0f;
				quitMessage="Quit Creator";
			}
		}
		
	}
	//callbacks, this makes composition easier
	void setMeshPos(Vector3 t) {
		// setMeshPos and setMeshRot store the pose createMeshObject will use, so they must be
		// called before the Load button is pressed.
		meshPos=t;
	}
	void setMeshRot(Quaternion r) {
		meshRot=r;
	}
	/// <summary>
	/// Clears the URL field and shows the window at once, then raises alpha2 at 4 per second, about
	/// 0.25 seconds from 0 to 1.
	/// </summary>
	IEnumerator fadeInMesh() {
		Screen.lockCursor = false;
		meshUrl=String.Empty;
		showMeshWindow=true;
		while(alpha2<1.0f) {
			alpha2+=4.0f*Time.deltaTime;
			yield return null;
		}
		alpha2=1.0f;
	}
	
	/// <summary>
	/// The window stays shown while alpha2 falls, so it keeps drawing as it fades.
	/// </summary>
	IEnumerator fadeOutMesh() {
		while(alpha2>0) {
			alpha2-=4.0f*Time.deltaTime;
			yield return null;
		}
		alpha2=0;
		// The cursor is locked (unless the menu has been opened) and the window hidden only once the fade has finished.
		Screen.lockCursor=!showMenu;
		showMeshWindow=false;
	}
	
	IEnumerator fadeIn() { //Our fade in function
		while( alpha < 1.0f ) { //While our alpha is less than one
			alpha += 4.0f * Time.deltaTime; //Change the value
			yield return null; //Wait a frame
		}
		alpha = 1.0f; //Make sure it is at 1.0
	}
	
	IEnumerator fadeOut() { //Our fade out function
		while( alpha > 0 ) { //While our alpha is greater than zero
			alpha -= 4.0f * Time.deltaTime; //Change the value
			yield return null; //Wait a frame
		}
		alpha = 0; //Make sure it is at 0
		// The chosen ground texture is applied only here, to the Plane and, if there is an active
		// terrain, to its first splat prototype, which requires chairlist entries to be Texture2D.
		GameObject.Find("/Plane").renderer.material.SetTexture("_MainTex", chairlist[chairvar]);
		if(Terrain.activeTerrain) {
			SplatPrototype[] sP=Terrain.activeTerrain.terrainData.splatPrototypes;
			sP[0].texture=(Texture2D)chairlist[chairvar];
			Terrain.activeTerrain.terrainData.splatPrototypes=sP;
			Terrain.activeTerrain.Flush();
			Terrain.activeTerrain.terrainData.RefreshPrototypes();
		}
		// Hiding the menu also closes the export popup.
		exportedText=String.Empty;
		showMenu = false;
	}
	
	/// <summary>
	/// Creates the mesh cache that loadDataFunc reads and fills.
	/// </summary>
	public void Main () {
	meshCache=new Hashtable();
	}

}
