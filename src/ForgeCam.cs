/*
 * Drives a free-flying editor rig for building a level, as long as no menu or mesh window is open.
 * Update reads keyboard and mouse input to move the rig, place prefabs, select, drag, duplicate,
 * delete and undo objects, and to run the move, rotate and scale handles. The current object is
 * held in selObj and the delete target in pselObj. isDrag names the active handle operation until
 * the primary button is released. OnGUI picks hints from overSpawn and edits
 * textFieldPos/textFieldRot, which Update applies to the selection first and reads back from it
 * last. LateUpdate then places the handle tool on the selection, and the main camera eases toward
 * this transform at the end of Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ForgeCam : MonoBehaviour {
	/// <summary>
	/// Speed factors for Horizontal, Vertical and Space/Shift input. Each eases toward 100 while
	/// its input is held and drops back to 1 when released; hspeed and vspeed multiply the
	/// per-frame translation.
	/// </summary>
	private float hspeed = 1;
	private float vspeed = 1;
	private float aspeed = 1;
	/// <summary>
	/// Clearance factors from 0 to 1, set by raycasts at the end of Update as (distance - 5) / 50.
	/// A wall 30 units away gives 0.5 and anything within 5 units gives 0; mult scales forward
	/// movement and mult3 sideways movement.
	/// </summary>
	private float mult = 1;
	private float mult2 = 1;
	private float mult3 = 1;
	private Vector2 cPoint;
	private Vector3 lastPos = Vector3.zero;
	/// <summary>
	/// Placeable prefabs, chosen by index. Slot 0 is handled as the terrain brush, and duplication
	/// finds an entry by matching its name plus "(Clone)".
	/// </summary>
	public GameObject[] itemPrefab;
	[System.NonSerialized]
	public static int index = 0;
	private Vector2 downPos;
	private bool isSelecting;
	/// <summary>
	/// Surface point under the cursor and the object's root position at the moment of a click
	/// selection. While dragging, the object goes to selPosOrig plus how far the cursor's surface
	/// point has moved away from selOffset.
	/// </summary>
	private Vector3 selOffset;
	private Vector3 selPosOrig;
	/// <summary>
	/// Object being edited, or null when nothing is selected. pselObj normally follows it but is
	/// what Backspace/Delete destroys, and it is cleared by a duplicate that does not move the
	/// selection.
	/// </summary>
	private GameObject selObj;
	private GameObject pselObj;
	/// <summary>
	/// Camera yaw and object yaw at grab time; during a drag the object's yaw becomes origDrag plus
	/// how far the camera has turned since the grab.
	/// </summary>
	private float dragRot;
	private float origDrag;
	/// <summary>
	/// Hit distance at grab time; it limits the drag raycast and sets the depth of the fallback
	/// point when that ray misses.
	/// </summary>
	private float objDist;
	public Hashtable hashtable;
	public Hashtable hashtable2;
	public LayerMask layerMask;
	public Texture crossHair;
	/// <summary>
	/// Active handle operation: x/x2/y/y2/z/z2 scale, mx/my/mz move and rx/ry/rz rotate, with an
	/// empty string meaning none. It is set on a primary press over a handle and cleared on release
	/// or deselection.
	/// </summary>
	private string isDrag = string.Empty;
	/// <summary>
	/// World point 100 units along the cursor ray when a handle was grabbed; handle drags measure
	/// cursor travel from it.
	/// </summary>
	private Vector3 dragOrigPos;
	[System.NonSerialized]
	public static bool snap = false;
	public GUIStyle rotationStyle;
	public GUIStyle rotationStyleShadow;
	/// <summary>
	/// What the hover ray hit this frame: "red", "blue", "obj", "terrain" or empty. It is used by
	/// OnGUI for hints and by the duplicate key to exclude spawns.
	/// </summary>
	private string overSpawn = string.Empty;
	public ForgeGUI fgui;
	/// <summary>
	/// Last object selected by clicking, plus a transform holding its position, rotation and scale
	/// at that click; Brake plus z copies these back onto it.
	/// </summary>
	private GameObject undoObj;
	public Transform undoOrig;

	/// <summary>
	/// Handle tool shown over the selection. The handle test looks for hit objects named with
	/// Arrow, Ring or DragCube, and LateUpdate finds its ArrowParent child by name.
	/// </summary>
	public Transform objectTool;


	/// <summary>
	/// myLayerMask serves the hover, placement, click-selection and clearance rays, and
	/// myMoveLayerMask only the handle test on a primary press. The separate layerMask limits the
	/// ray that tracks a dragged object.
	/// </summary>
	public LayerMask myLayerMask;
	public LayerMask myMoveLayerMask;
	[System.NonSerialized]
	public static bool isDragging = false;

	/// <summary>
	/// Starting value of the handled quantity: the object's position for arrows and its localScale
	/// for drag cubes.
	/// </summary>
	private Vector3 origMovePos;
	private Quaternion origMoveRot;
	public Transform origMoveRotObj;
	private Vector3 origMoveRealPos;
	[System.NonSerialized]
	public static bool isUsingGizmo = false;
	[System.NonSerialized]
	public static int brushSize = (int)5;

	private TerrainDeform td;


	/// <summary>
	/// Accumulated free-look yaw and pitch in degrees, used when orbiting with nothing selected or
	/// with the terrain selected. ClampAngle keeps them within ±360 and ±90.
	/// </summary>
	private float rotationX = 0F;
	private float rotationY = 0F;

	public GUISkin guiskin;

	public GUIStyle labelStyleShadow;

	public GUIStyle labelStyle;

	/// <summary>
	/// Values shown in the Selection Details fields, mirrored from selObj at the end of each
	/// Update.
	/// </summary>
	private Vector3 textFieldPos;

	private Vector3 textFieldRot;

	/// <summary>
	/// Draws a hint near the cursor and, while something is selected, the Selection Details panel.
	/// Each text is drawn twice, in the shadow style first, so the main style lands on top.
	/// </summary>
	void OnGUI(){

		GUI.skin = guiskin;

		Rect labelRect = new Rect();

		// Input.mousePosition counts y from the bottom while GUI rects count from the top, so y is
		// flipped. The rect is a full screen wide and tall and shifted back by half, so text
		// centred by its style lands centred on the cursor, 10 pixels lower.
		labelRect.x = Input.mousePosition.x - Screen.width/2;

		labelRect.y = 10 + (Screen.height - Input.mousePosition.y) - Screen.height/2;

		labelRect.width = Screen.width;
		
		labelRect.height = Screen.height;


		// Selection hints appear only when the hover target is neither a spawn nor the terrain and
		// the selection is not a terrain. selObj is dereferenced here, so isSelecting may only be
		// true while selObj is set.
		if(isSelecting && overSpawn != "red" && overSpawn != "blue" && !selObj.name.Contains("Terrain") && overSpawn != "terrain"){
			
			if(!isUsingGizmo && !selObj.name.Contains("Primative")){

				GUI.Label (labelRect, "Press [x] to duplicate", this.rotationStyleShadow);

				GUI.Label (labelRect, "Press [x] to duplicate", this.rotationStyle);

			} else if(!isUsingGizmo && selObj.name.Contains("Primative")){

				GUI.Label (labelRect, "Press [x] to duplicate\nPress [c] to change color", this.rotationStyleShadow);

				GUI.Label (labelRect, "Press [x] to duplicate\nPress [c] to change color", this.rotationStyle);
				
			} else {

				GUI.Label (labelRect, "FOR ROTATING & SCALING:\nDragging up increases value;\nDragging down decreases", this.rotationStyleShadow);

				GUI.Label (labelRect, "FOR ROTATING & SCALING:\nDragging up increases value;\nDragging down decreases", this.rotationStyle);
				
			}
			
		} else {
			
			// With nothing editable selected, the hint comes from what the cursor is over.
			// "terrain" is only set while slot 0 is chosen, and the size hint takes over once
			// TerrainDeform.deforming is true.
			if(overSpawn == "red") {

				GUI.Label (labelRect, "Red Spawn Point/Size Rep.\nClick & drag to move", this.rotationStyleShadow);

				GUI.Label (labelRect, "Red Spawn Point/Size Rep.\nClick & drag to move", this.rotationStyle);

			} else if (overSpawn == "blue") {

				GUI.Label (labelRect, "Blue Spawn Point/Size Rep.\nClick & drag to move", this.rotationStyleShadow);

				GUI.Label (labelRect, "Blue Spawn Point/Size Rep.\nClick & drag to move", this.rotationStyle);

			} else if (overSpawn == "obj") {

				GUI.Label (labelRect, "Click & drag to move", this.rotationStyleShadow);

				GUI.Label (labelRect, "Click & drag to move", this.rotationStyle);

			} else if (overSpawn == "terrain" && !TerrainDeform.deforming) {
				GUI.Label (labelRect, "Click to raise terrain\n[Shift] + click to lower", this.rotationStyleShadow);

				GUI.Label (labelRect, "Click to raise terrain\n[Shift] + click to lower", this.rotationStyle);
			} else if(TerrainDeform.deforming){
				GUI.Label (labelRect, "[e] and [q] adjusts size", this.rotationStyleShadow);
				
				GUI.Label (labelRect, "[e] and [q] adjusts size", this.rotationStyle);
			}
		}


		if(selObj != null){

			// The panel occupies the top-right 150-pixel column. The primary-click handler in
			// Update ignores presses over the top 175 pixels of that column while something is
			// selected, so clicking into these fields does not change the selection.
			GUI.Label(new Rect( Screen.width - 150 , 10 , 150 , 20), "Selection Details", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 10 , 150 , 20), "Selection Details", this.labelStyle);


			GUI.Label(new Rect( Screen.width - 150 , 35 , 150 , 20), "Position", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 35 , 150 , 20), "Position", this.labelStyle);

			GUI.Label(new Rect( Screen.width - 150 , 53 , 150 , 20), "X:", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 53 , 150 , 20), "X:", this.labelStyle);


			// The fields are parsed every frame into textFieldPos/textFieldRot. Update writes
			// these to the object before anything else and reads them back at the end, so typed
			// values and gizmo edits both end up on the object. Text that cannot be read as a
			// number, for example an empty field, keeps the previous value.
			textFieldPos.x = ParseField(GUI.TextField(new Rect(Screen.width - 130 , 50, 120,  20), ""+textFieldPos.x ), textFieldPos.x);

			GUI.Label(new Rect( Screen.width - 150 , 73 , 150 , 20), "Y:", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 73 , 150 , 20), "Y:", this.labelStyle);

			textFieldPos.y = ParseField(GUI.TextField(new Rect(Screen.width - 130 , 70, 120,  20), ""+textFieldPos.y ), textFieldPos.y);

			GUI.Label(new Rect( Screen.width - 150 , 93 , 150 , 20), "Z:", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 93 , 150 , 20), "Z:", this.labelStyle);

			textFieldPos.z = ParseField(GUI.TextField(new Rect(Screen.width - 130 , 90, 120,  20), ""+textFieldPos.z ), textFieldPos.z);

			GUI.Label(new Rect( Screen.width - 150 , 115 , 150 , 20), "Rotation", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 115 , 150 , 20), "Rotation", this.labelStyle);
			
			GUI.Label(new Rect( Screen.width - 150 , 138 , 150 , 20), "X:", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 138 , 150 , 20), "X:", this.labelStyle);
			
			textFieldRot.x = ParseField(GUI.TextField(new Rect(Screen.width - 130 , 135, 120,  20), ""+textFieldRot.x ), textFieldRot.x);

			GUI.Label(new Rect( Screen.width - 150 , 158 , 150 , 20), "Y:", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 158 , 150 , 20), "Y:", this.labelStyle);

			textFieldRot.y = ParseField(GUI.TextField(new Rect(Screen.width - 130 , 155, 120,  20), ""+textFieldRot.y ), textFieldRot.y);

			GUI.Label(new Rect( Screen.width - 150 , 178 , 150 , 20), "Z:", this.labelStyleShadow);
			GUI.Label(new Rect( Screen.width - 150 , 178 , 150 , 20), "Z:", this.labelStyle);

			textFieldRot.z = ParseField(GUI.TextField(new Rect(Screen.width - 130 , 175, 120,  20), ""+textFieldRot.z ), textFieldRot.z);

		}
		
	}
	
	/// <summary>
	/// Static fields outlive scene loads, so each new instance puts them back to their starting
	/// values.
	/// </summary>
	public void Awake (){
		index = 0;
		snap = false;
		isDragging = false;
		isUsingGizmo = false;
		brushSize = (int)5;
	}
	
	/// <summary>
	/// Runs after every Update, so the tool sits on the selection's final position for this frame.
	/// Only the ArrowParent child takes the selection's rotation; the tool root keeps its own.
	/// </summary>
	public void LateUpdate (){

		if(isSelecting) {
			
			if(!objectTool.gameObject.active) objectTool.gameObject.SetActiveRecursively(true);
			
			objectTool.position = selObj.transform.position;
			
			objectTool.Find("ArrowParent").rotation = selObj.transform.rotation;
			
		} else {
			
			if(objectTool.gameObject.active) objectTool.gameObject.SetActiveRecursively(false);
			
		}
	}

	/// <summary>
	/// Everything except the final field refresh and the camera follow is skipped while the menu or
	/// mesh window is open. The order is: typed field values, hover test, keys, handle drags,
	/// placement, clicking, free drag, rig movement, and finally rereading the fields from the
	/// object.
	/// </summary>
	public void Update (){

		
		if (!ForgeGUI.showMenu && !ForgeGUI.showMeshWindow){

			// Because the fields were reread from the object at the end of the previous Update,
			// this changes nothing unless the user typed. It runs before any handle or drag code
			// moves the object this frame.
			if(selObj != null) {
				
				selObj.transform.position = textFieldPos;
				
				Vector3 rotation = textFieldRot;
				
				Quaternion tempPos = selObj.transform.rotation;
				
				tempPos.eulerAngles = rotation;
				
				selObj.transform.rotation = tempPos;
				
			}
			RaycastHit terrainHit = new RaycastHit();
			Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);

			// Hover test from the rig's position along the cursor direction. A root named
			// RedSpawn(Clone) or BlueSpawn(Clone) is a spawn, and any other root containing
			// (Clone) is a placed object. An object named Terrain counts only while slot 0 is
			// chosen. The spawn tests come first because spawn names also contain (Clone).
			if (Physics.Raycast (transform.position, ray2.direction, out terrainHit, Mathf.Infinity, myLayerMask.value)) {

				if(terrainHit.transform.root.gameObject.name == "RedSpawn(Clone)"){

					overSpawn = "red";

				} else if (terrainHit.transform.root.gameObject.name == "BlueSpawn(Clone)"){

					overSpawn = "blue";

				} else if (terrainHit.transform.root.gameObject.name.Contains("(Clone)")){

					overSpawn = "obj";

				} else if (terrainHit.transform.gameObject.name == "Terrain" && ForgeCam.index == 0){

					overSpawn = "terrain";

				} else {

					overSpawn = string.Empty;

				}

			} else {

				overSpawn =  string.Empty;
				
			}

			
			// Releasing the primary button ends any handle operation and the free drag, but the
			// selection stays.
			if (Input.GetButtonUp ("Fire1")) {

				if(isSelecting || isDrag != string.Empty){
					
					isDrag = string.Empty;
					
					isDragging = false;

					isUsingGizmo = false;
					
				}
				
			}
			// Deletes the last selected or spawned object unless its name contains Spawn. The
			// isSelecting block further down handles the same keys for selObj.
			if (Input.GetKeyDown (KeyCode.Backspace) || Input.GetKeyDown (KeyCode.Delete)) {

				if (pselObj != null && !pselObj.name.Contains("Spawn")){
					
					GameObject.Destroy (pselObj);
					
				}
				
			} 


			// Undo needs the Brake axis held together with z. It restores the last click-selected
			// object from the snapshot taken at that click, not spawned or duplicated objects.
			if (Input.GetKeyDown("z") && Input.GetAxis ("Brake") != 0) {
				
				undoObj.transform.position = undoOrig.position;
				
				undoObj.transform.rotation = undoOrig.rotation;
				
				undoObj.transform.localScale = undoOrig.localScale;
				
			}
			
			if (Input.GetKeyDown("c") && isSelecting && selObj.name.Contains("Primative")){
				
				selObj.SendMessage("toggleColor");
				
			}
			
			// Example: at 25, e leaves it at 25; at 2, q leaves it at 2.
			if(Input.GetKeyDown("q")){
				
				brushSize =  Mathf.Clamp(brushSize - 1, 2, 25);
				
			}
			
			if(Input.GetKeyDown("e")){
				
				brushSize = Mathf.Clamp(brushSize + 1, 2, 25);
				
			}
			
			// Resets the rig to a fixed start pose; the camera then eases to it at the end of
			// Update.
			if(Input.GetKeyDown("r")){
				transform.position = new Vector3 (0f,105.0096f,0f);
				transform.rotation = Quaternion.identity;
			}


			// Duplicate. Spawns and terrain are excluded both by hover state and by the
			// selection's name. Non-Custom objects are rebuilt from the prefab whose name plus
			// (Clone) equals the selection's name; Custom objects are cloned directly.
			if(Input.GetKeyDown("x") && isSelecting && overSpawn != "red" && overSpawn != "blue" && !selObj.name.Contains("Terrain") && !selObj.name.Contains("Spawn")){


				if(!selObj.name.Contains("Custom")){
				
					int prefabIndex = 0;
					
					int j = 0;
				
					// The last matching prefab wins; with no match prefabIndex stays 0, so the
					// copy is made from the first prefab.
					foreach(GameObject i in itemPrefab){
						
						if(i.gameObject.name + "(Clone)" == selObj.name){
							
							prefabIndex = j;
							
						}
							
						j++;

					}

					GameObject tmpGO2 = (GameObject)Instantiate(itemPrefab[prefabIndex], selObj.transform.position, selObj.transform.rotation);

					tmpGO2.transform.localScale = selObj.transform.localScale;
					
					var parent = tmpGO2.gameObject.transform.root;
					
					// The selection moves to the copy only when the copy's root name contains
					// Primative. The old selection gets its physics and plain shader back, and the
					// copy gets the outline shader, visible Parent children and the old curColor.
					// Otherwise the copy stays unselected and pselObj is cleared.
					if(parent.name.Contains("Primative")){

						if(selObj != null) {

							if(selObj.GetComponent(typeof(Rigidbody))) {

								selObj.rigidbody.useGravity = true;

								selObj.rigidbody.isKinematic = false;
							}

							if(selObj.gameObject.name.Contains("Primative")){

								selObj.renderer.material.shader = Shader.Find("Diffuse");

								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
									
								}

								tmpGO2.SendMessage("setInitColor", ((ForgeCubePrimColor)selObj.GetComponent(typeof(ForgeCubePrimColor))).curColor);


							}
				
							selObj = null;

						}
					
						selObj = tmpGO2.transform.gameObject;

						textFieldPos = selObj.transform.position;

						textFieldRot = selObj.transform.rotation.eulerAngles;
					
						pselObj = tmpGO2.transform.gameObject;
					
						// Hashtable.Add throws on an existing key; the copy is a new transform, so
						// it has none.
						hashtable.Add(selObj.transform, 0);
					
						hashtable2.Add(selObj.transform, 0);

						if(selObj.gameObject.name.Contains("Primative")){

							selObj.renderer.material.shader = Shader.Find("Outlined/Diffuse");

							foreach(Transform trans in selObj.transform){
								
								if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(true);
								
							}
							
						}
						
					}else{
						
						pselObj = null;
						
					}

				} else {

					// Instantiating the scene object itself copies its current scale and component
					// state along with it.
					GameObject tmpGO2 = (GameObject)Instantiate(selObj, selObj.transform.position, selObj.transform.rotation);

					var parent = tmpGO2.gameObject.transform.root;
					
					if(parent.name.Contains("Primative")){
						
						if(selObj != null) {
							
							if(selObj.GetComponent(typeof(Rigidbody))) {
								
								selObj.rigidbody.useGravity = true;
								
								selObj.rigidbody.isKinematic = false;
							}
							
							if(selObj.gameObject.name.Contains("Primative")){
								
								selObj.renderer.material.shader = Shader.Find("Diffuse");
								
								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
									
								}
								
								tmpGO2.SendMessage("setInitColor", ((ForgeCubePrimColor)selObj.GetComponent(typeof(ForgeCubePrimColor))).curColor);

							}
							
							selObj = null;

						}
						
						selObj = tmpGO2.transform.gameObject;

						textFieldPos = selObj.transform.position;

						textFieldRot = selObj.transform.rotation.eulerAngles;
						
						pselObj = tmpGO2.transform.gameObject;
						
						hashtable.Add(selObj.transform, 0);
						
						hashtable2.Add(selObj.transform, 0);

						if(selObj.gameObject.name.Contains("Primative")){
							
							selObj.renderer.material.shader = Shader.Find("Outlined/Diffuse");
							
							foreach(Transform trans in selObj.transform){
								
								if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(true);
								
							}
							
						}
						
					} else {
						
						pselObj = null;
						
					}

				} 
				
			}
				
			
			if (Input.GetKeyDown ("g")) {

				snap = !snap;

			}
			
			// 1 and 3 step the slot down and up without wrapping; with 4 prefabs, index stops at
			// 3.
			if (Input.GetKeyDown ("1")) {

				if(index != 0) index--;

			}
			
			if (Input.GetKeyDown ("3")) {

				if(index < itemPrefab.Length -1) index++;

			}
			

			
			// Each handle mode recomputes its value every frame from the total cursor travel since
			// the grab, rather than adding per-frame deltas, so grabbing again starts from the
			// current value.
			Vector3 dragCurrent = new Vector3(0,0,0);
			
			
			// Scale drags use the vertical travel of the point 100 units ahead, whatever the axis.
			// Example: grabbed at scale.x 20, point rises 7.5 units, giving 27.5; with snap, 27.5
			// - 27.5 % 5 = 25. Results below 10 are raised to 10.
			if (isDrag == "x") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.x;

				Vector3 tmpVec = selObj.transform.localScale;
				
				tmpVec.x = dragCur;
				
				selObj.transform.localScale = tmpVec; 
				
				if (snap) {

					float newValue = selObj.transform.localScale.x - selObj.transform.localScale.x%5;
									
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.x = newValue;
					
					selObj.transform.localScale = tmpSnap;

				}
				
				if(selObj.transform.localScale.x < 10) {
					
					int setVal = 10;
					
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.x = setVal;
					
					selObj.transform.localScale = tmpSnap;
					
				}
				
				
			}
			
			
			// The second cube for an axis runs the same formula as the first.
			if (isDrag == "x2") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.x;

				Vector3 tmpVec = selObj.transform.localScale;
				
				tmpVec.x = dragCur;
				
				selObj.transform.localScale = tmpVec; 
				
				if (snap) {

					float newValue = selObj.transform.localScale.x - selObj.transform.localScale.x%5;
									
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.x = newValue;
					
					selObj.transform.localScale = tmpSnap;

				}
				
				if(selObj.transform.localScale.x < 10) {
					
					int setVal = 10;
					
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.x = setVal;
					
					selObj.transform.localScale = tmpSnap;
					
				}
				
				
			}
			
			// Y uses a floor of 1 instead of 10. Example: 3.4 with snap becomes 0, then is raised
			// to 1.
			if (isDrag == "y") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.y;

				Vector3 tmpVec = selObj.transform.localScale;
				
				tmpVec.y = dragCur;
				
				selObj.transform.localScale = tmpVec; 
				
				if (snap) {

					float newValue = selObj.transform.localScale.y - selObj.transform.localScale.y%5;
									
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.y = newValue;
					
					selObj.transform.localScale = tmpSnap;

				}
				
				if(selObj.transform.localScale.y < 1) {
					
					int setVal = 1;
					
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.y = setVal;
					
					selObj.transform.localScale = tmpSnap;
					
				}
				
				
			}
			
			if (isDrag == "y2") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.y;

				Vector3 tmpVec = selObj.transform.localScale;
				
				tmpVec.y = dragCur;
				
				selObj.transform.localScale = tmpVec; 
				
				if (snap) {

					float newValue = selObj.transform.localScale.y - selObj.transform.localScale.y%5;
									
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.y = newValue;
					
					selObj.transform.localScale = tmpSnap;

				}
				
				if(selObj.transform.localScale.y < 1) {
					
					int setVal = 1;
					
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.y = setVal;
					
					selObj.transform.localScale = tmpSnap;
					
				}
				
				
			}
			
			
			// Z matches X, including the floor of 10.
			if (isDrag == "z") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.z;

				Vector3 tmpVec = selObj.transform.localScale;
				
				tmpVec.z = dragCur;
				
				selObj.transform.localScale = tmpVec; 
				
				if (snap) {

					float newValue = selObj.transform.localScale.z - selObj.transform.localScale.z%5;
									
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.z = newValue;
					
					selObj.transform.localScale = tmpSnap;

				}
				
				if(selObj.transform.localScale.z < 10) {
					
					int setVal = 10;
					
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.z = setVal;
					
					selObj.transform.localScale = tmpSnap;
					
				}
				
				
			}
			
			
			if (isDrag == "z2") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.z;

				Vector3 tmpVec = selObj.transform.localScale;
				
				tmpVec.z = dragCur;
				
				selObj.transform.localScale = tmpVec; 
				
				if (snap) {

					float newValue = selObj.transform.localScale.z - selObj.transform.localScale.z%5;
									
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.z = newValue;
					
					selObj.transform.localScale = tmpSnap;

				}
				
				if(selObj.transform.localScale.z < 10) {
					
					int setVal = 10;
					
					Vector3 tmpSnap = selObj.transform.localScale;
					
					tmpSnap.z = setVal;
					
					selObj.transform.localScale = tmpSnap;
					
				}
				
				
			}
			
			
			


			// Move arrows follow the cursor point's travel along the same world axis, 100 units
			// from the camera, and ignore snap. Example: grabbed at x 12, point moves from x 40 to
			// 46, giving object x 18.
			if (isDrag == "mx"){

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.x - dragOrigPos.x + origMovePos.x;

				Vector3 tmpVec = selObj.transform.position;

 				tmpVec.x = dragCur;

				selObj.transform.position = tmpVec; 

			}
			
			
			if (isDrag == "my") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.y - dragOrigPos.y + origMovePos.y;

				Vector3 tmpVec = selObj.transform.position;
				
				tmpVec.y = dragCur;
				
				selObj.transform.position = tmpVec; 
				
			}
			
			
			if (isDrag == "mz") {

				dragCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

				float dragCur = dragCurrent.z - dragOrigPos.z + origMovePos.z;

				Vector3 tmpVec = selObj.transform.position;
				
				tmpVec.z = dragCur;
				
				selObj.transform.position = tmpVec; 
				
				
			}
			
			
			// Rings turn the object about a world axis by this frame's Mouse Y, in degrees; the
			// negated axis makes an upward drag turn it negatively about that axis.
			if (isDrag == "rx"){
				
				selObj.transform.Rotate(-Vector3.right * Input.GetAxis ("Mouse Y"), Space.World); 
				
			}
			
			if (isDrag == "ry"){
				
				selObj.transform.Rotate(-Vector3.up * Input.GetAxis ("Mouse Y"), Space.World); 
				
			}
			
			if (isDrag == "rz"){
				
				selObj.transform.Rotate(-Vector3.forward * Input.GetAxis ("Mouse Y"), Space.World); 
				
			}
			


			
			// A secondary click places the chosen prefab, unless slot 0 is chosen and a terrain is
			// active. The target is the first hit within 60 units on myLayerMask along the cursor
			// direction, starting from the rig's position.
			if (Input.GetButtonDown ("Fire2")) {


				
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				Debug.DrawRay (transform.position, ray.direction, Color.yellow);

				RaycastHit hit = new RaycastHit();

				



				if (Physics.Raycast (transform.position, ray.direction, out hit, 60.0f, myLayerMask) ) {
					

					if(index != 0 || !Terrain.activeTerrain){

						// Names containing Custom are not instantiated here; the main camera is
						// messaged to position, orient (yaw only) and fade in a mesh instead.
						if(itemPrefab[index].gameObject.name.Contains("Custom")){

							Camera.main.SendMessage ("setMeshPos", hit.point);

							Camera.main.SendMessage ("setMeshRot", Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y, 0)));

							Camera.main.SendMessage ("fadeInMesh");

						} else { 

							// Placed with the rig's yaw only, so it stands upright, facing the
							// view direction.
							GameObject tmpGO2 = (GameObject)Instantiate(itemPrefab[index], hit.point, Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y, 0)));

							// Reached for slot 0 only when no terrain is active. The object is
							// replaced by what setMode("create") returns and put at height 100.5.
							if(index == 0){ 

								tmpGO2 = ((TerrainDeform)tmpGO2.gameObject.GetComponent(typeof(TerrainDeform))).setMode("create");

								float pos = 100.5f;
								
								Vector3 tmpPos2 = tmpGO2.transform.position;
								
								tmpPos2.y = pos;
								
								tmpGO2.transform.position = tmpPos2; 


							} else {

								// Lifts the object by the distance from its pivot to its
								// collider's lowest point, so its bottom rests on the hit.
								// Example: hit at y 5 with the collider bottom at 4 gives 5 + (5 -
								// 4) = 6.
								float pos = tmpGO2.transform.position.y + (tmpGO2.transform.position.y-tmpGO2.collider.bounds.min.y);
								
								Vector3 tmpPos2 = tmpGO2.transform.position;
								
								tmpPos2.y = pos;
								
								tmpGO2.transform.position = tmpPos2; 

							}



							
							// The previous selection gets its physics and plain shader back before
							// the new object is selected.
							if(selObj != null) {
								
								if(selObj.GetComponent(typeof(Rigidbody))) {
									
									selObj.rigidbody.useGravity = true;
									
									selObj.rigidbody.isKinematic = false;
								}
								
								if(selObj.gameObject.name.Contains("Primative")){
									
									selObj.renderer.material.shader = Shader.Find("Diffuse");
									
									foreach(Transform trans in selObj.transform){
										
										if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
										
									}
									
								}
								
								selObj = null;
								
							}
							
							selObj = tmpGO2.transform.gameObject;

							textFieldPos = selObj.transform.position;

							textFieldRot = selObj.transform.rotation.eulerAngles;
							
							pselObj = tmpGO2.transform.gameObject;
							
							hashtable.Add(selObj.transform, 0);
							
							hashtable2.Add(selObj.transform, 0);
							
							if(selObj.gameObject.name.Contains("Primative")){
								
								selObj.renderer.material.shader = Shader.Find("Outlined/Diffuse");
								
								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(true);
									
								}
								
							}

							isSelecting = true;

						}



					}

				
				} else {
					
					// With no hit within 60 units, the point 60 units along the cursor is used,
					// pulled back to the first collider that the line from the rig crosses, if
					// any.
					if(index != 0 || !Terrain.activeTerrain){

						Vector3 hit2 = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 60));

						RaycastHit hit3 = new RaycastHit();

						if (Physics.Linecast (transform.position, hit2, out hit3, myLayerMask)) {
							
							hit2 = hit3.point;
							
						} 



						if(itemPrefab[index].gameObject.name.Contains("Custom")){

							Camera.main.SendMessage ("setMeshPos", hit2);

							Camera.main.SendMessage ("setMeshRot", Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y, 0)));

							Camera.main.SendMessage ("fadeInMesh");

						} else {

							GameObject tmpGO2 = (GameObject)Instantiate(itemPrefab[index], hit2, Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y, 0)));
							
							if(index == 0){ 

								tmpGO2 = ((TerrainDeform)tmpGO2.gameObject.GetComponent(typeof(TerrainDeform))).setMode("create");

								float pos = 100.5f;
								
								Vector3 tmpPos2 = tmpGO2.transform.position;
								
								tmpPos2.y = pos;
								
								tmpGO2.transform.position = tmpPos2; 

							} else {

				
								float pos = tmpGO2.transform.position.y + (tmpGO2.transform.position.y-tmpGO2.collider.bounds.min.y);
								
								Vector3 tmpPos2 = tmpGO2.transform.position;
								
								tmpPos2.y = pos;
								
								tmpGO2.transform.position = tmpPos2; 

							}
							
							if(selObj != null) {
								
								if(selObj.GetComponent(typeof(Rigidbody))) {
									
									selObj.rigidbody.useGravity = true;
									
									selObj.rigidbody.isKinematic = false;
								}
								
								if(selObj.gameObject.name.Contains("Primative")){
									
									selObj.renderer.material.shader = Shader.Find("Diffuse");
									
									foreach(Transform trans in selObj.transform){
										
										if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
										
									}
									
								}							
								
								selObj = null;
								
							}
							
							selObj = tmpGO2.transform.gameObject;

							textFieldPos = selObj.transform.position;

							textFieldRot = selObj.transform.rotation.eulerAngles;
							
							hashtable.Add(selObj.transform, 0);
							
							hashtable2.Add(selObj.transform, 0);
							
							pselObj = tmpGO2.transform.gameObject;
							
							if(selObj.gameObject.name.Contains("Primative")){
								
								selObj.renderer.material.shader = Shader.Find("Outlined/Diffuse");

								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(true);
									
								}
								
							}
							
							isSelecting = true;

						}

					}

				}

			}
			// Primary press without Option. Input.mousePosition counts from the bottom, so this
			// rect is the top 175 pixels of the right 150-pixel column, which is the details
			// panel; presses there are ignored while something is selected.
			if (Input.GetButtonDown ("Fire1") && !Input.GetButton ("Option")) {
				if(!new Rect(Screen.width - 150 , Screen.height - 175 , 150 , 175).Contains(Input.mousePosition) || selObj == null){

				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				Debug.DrawRay (transform.position, ray.direction, Color.yellow);

				// Handles take priority: anything on myMoveLayerMask under the cursor starts a
				// handle operation, and normal selection is skipped.
				if(Physics.Raycast (transform.position, ray.direction, Mathf.Infinity, myMoveLayerMask)){

					RaycastHit moveHit = new RaycastHit();

					if (Physics.Raycast (transform.position, ray.direction, out moveHit, Mathf.Infinity, myMoveLayerMask)){


						isUsingGizmo = true;
						
						// Arrow, Ring and DragCube names pick the operation. For arrows and rings
						// the axis letter is matched with Contains, so a later letter test
						// overrides an earlier one when a name holds several.
						if(moveHit.transform.gameObject.name.Contains("Arrow")){
							// selObj is dereferenced here, so handles must only be hittable while
							// something is selected; LateUpdate hides the tool otherwise.
							origMovePos = selObj.transform.position;
							if(moveHit.transform.gameObject.name.Contains("X")){
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));
								isDrag = "mx";
							}
							if(moveHit.transform.gameObject.name.Contains("Y")){
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));
								isDrag = "my";
							}
							if(moveHit.transform.gameObject.name.Contains("Z")){
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));
								isDrag = "mz";
							}
							isDragging = false;
						}
						
						else if(moveHit.transform.gameObject.name.Contains("Ring")){
							
							// These record the pose at the start of a rotation; the ring drags
							// themselves rotate incrementally from the mouse delta.
							origMoveRotObj.position = selObj.transform.position;
							
							origMoveRotObj.rotation = selObj.transform.rotation;
							
							origMoveRot = selObj.transform.rotation;
							
							if(moveHit.transform.gameObject.name.Contains("X")){
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));
								isDrag = "rx";
							}
							if(moveHit.transform.gameObject.name.Contains("Y")){
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));
								isDrag = "ry";
							}
							if(moveHit.transform.gameObject.name.Contains("Z")){
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));
								isDrag = "rz";
								
							}
							
							isDragging = false;
							
						}
						
						else if(moveHit.transform.gameObject.name.Contains("DragCube")){

							// The starting localScale goes into origMovePos, and the scale modes
							// add cursor travel to it.
							origMovePos = selObj.transform.localScale;

							origMoveRealPos = moveHit.transform.root.position;
							
							if(moveHit.transform.gameObject.name == "DragCubeX") {

								isDrag = "x";
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

							}

							if(moveHit.transform.gameObject.name == "DragCubeX2") {

								isDrag = "x2";
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

							}

							if(moveHit.transform.gameObject.name == "DragCubeY") {

								isDrag = "y";
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

							}

							if(moveHit.transform.gameObject.name == "DragCubeY2") {

								isDrag = "y2";
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

							}
							
							if(moveHit.transform.gameObject.name == "DragCubeZ") {

								isDrag = "z";
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

							}

							if(moveHit.transform.gameObject.name == "DragCubeZ2") {

								isDrag = "z2";
								
								dragOrigPos = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 100));

							}
							
						}
						
					} 
					
				} else {
					
					// With no handle hit, a ray on myLayerMask decides: a hit object whose name
					// contains (Clone) selects its root, while anything else, or no hit at all,
					// clears the selection and all drag state.
					isUsingGizmo = false;

					RaycastHit hit = new RaycastHit();

					if (Physics.Raycast (transform.position, ray.direction, out hit, Mathf.Infinity, myLayerMask)) {

					if (hit.transform.gameObject.name.Contains ("(Clone)")) {

						if (selObj != null) {
						
							if (selObj.GetComponent (typeof(Rigidbody))) {
							
								selObj.rigidbody.useGravity = true;
							
								selObj.rigidbody.isKinematic = false;
							}

							if(selObj.gameObject.name.Contains("Primative")){
								
								selObj.renderer.material.shader = Shader.Find("Diffuse");
								
								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
									
								}
								
							}
						
							selObj = null;

						}
					
						isSelecting = true;

						pselObj = hit.transform.root.gameObject;
					
						selObj = hit.transform.root.gameObject;

						textFieldPos = selObj.transform.position;
						
						textFieldRot = selObj.transform.rotation.eulerAngles;
					
						// The undo snapshot is retaken on every click selection and replaces the
						// previous one.
						undoOrig.position = selObj.transform.position;
					
						undoOrig.rotation = selObj.transform.rotation;
					
						undoOrig.localScale = selObj.transform.localScale;
					
						undoObj = selObj;
					
						selOffset = hit.point;
					
						selPosOrig = hit.transform.root.transform.position;
					
						dragRot = transform.rotation.eulerAngles.y;
					
						origDrag = selObj.transform.rotation.eulerAngles.y;
						
						// For an object lying upside down (tilt x under 80 or over 260, z past
						// 170) whose hashtable value exceeds 80, 180 is taken off the stored yaw.
						// The drag code adds 180 back under the same test, so the two cancel while
						// the test keeps its result.
						if ((selObj.transform.rotation.eulerAngles.x < 80 || selObj.transform.rotation.eulerAngles.x > 260) && (selObj.transform.rotation.eulerAngles.z > 170) && (System.Convert.ToDouble(hashtable[selObj.transform]) > 80)) {
							
							origDrag = origDrag - 180;
							
						}
					
						objDist = hit.distance;
					
						// Gravity is off while the object is held and is restored on deselect.
						if (selObj.GetComponent(typeof(Rigidbody))) selObj.rigidbody.useGravity = false;

						if(selObj.gameObject.name.Contains("Primative")){

							selObj.renderer.material.shader = Shader.Find("Outlined/Diffuse");

							foreach(Transform trans in selObj.transform){

								if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(true);

							}

						}

						// Starts the free drag that is handled in the isSelecting block below.
						isDragging = true;
					
					} else {

						if (selObj != null) {
						
							if (selObj.GetComponent (typeof(Rigidbody))) {
							
								selObj.rigidbody.useGravity = true;
							
								selObj.rigidbody.isKinematic = false;
							}

							if(selObj.gameObject.name.Contains("Primative")){
								
								selObj.renderer.material.shader = Shader.Find("Diffuse");
								
								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
									
								}
								
							}
						
						}
					
						selObj = null;

						pselObj = null;

						isSelecting = false;

						isDrag = string.Empty;

						isDragging = false;
					
					}

					} else {

						if (selObj != null) {
						
							if (selObj.GetComponent (typeof(Rigidbody))) {
							
								selObj.rigidbody.useGravity = true;
							
								selObj.rigidbody.isKinematic = false;
							}

							if(selObj.gameObject.name.Contains("Primative")){
								
								selObj.renderer.material.shader = Shader.Find("Diffuse");
								
								foreach(Transform trans in selObj.transform){
									
									if(trans.name == "Parent") trans.gameObject.SetActiveRecursively(false);
									
								}
								
							}
						
						}
					
						selObj = null;

						pselObj = null;

						isSelecting = false;

						isDrag = string.Empty;

						isDragging = false;

						isUsingGizmo = false;

						
					}
						
				}


				}

			}

			if (isSelecting) {

				// Click-selected objects may have no entries yet; ContainsKey stops Add from
				// throwing on objects that already have one.
				if(!hashtable.ContainsKey(selObj.transform)) hashtable.Add(selObj.transform, 0);

				if(!hashtable2.ContainsKey(selObj.transform)) hashtable2.Add(selObj.transform, 0);

				// Objects whose name contains Spawn cannot be deleted.
				if (Input.GetKeyDown (KeyCode.Backspace) || Input.GetKeyDown (KeyCode.Delete)) {

					if(!selObj.gameObject.name.Contains("Spawn")){

					isSelecting = false;
					
					GameObject.Destroy (selObj);
					
					isDrag = string.Empty;

					}

				}

				if(selObj != null) {

					// A held object's velocities are zeroed every frame, so physics does not carry
					// it off.
					if(selObj.GetComponent(typeof(Rigidbody))) {

						selObj.rigidbody.velocity = new Vector3 (0, 0, 0);
						
						selObj.rigidbody.angularVelocity = new Vector3 (0, 0, 0);

					}

				}

				
					if (isDragging) {

						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

						
						RaycastHit hit = new RaycastHit();

						// When a surface under the cursor lies within the grab distance, the
						// object eases toward selPosOrig plus the cursor movement, covering
						// 10*deltaTime of the gap each frame (about 17% at 60 fps). With snap,
						// each coordinate is cut toward zero to a multiple of 2, so 7.3 becomes 6.
						if (Physics.Raycast (transform.position, ray.direction, out hit, objDist, layerMask)) {

							Vector3 newhit = selPosOrig + (new Vector3 (hit.point.x, hit.point.y, hit.point.z) - selOffset);
							
							selObj.transform.position = Vector3.Lerp(selObj.transform.position, snap == false? newhit : new Vector3(newhit.x-newhit.x%2, newhit.y-newhit.y%2, newhit.z-newhit.z%2), 10f*Time.deltaTime);
							
						} else {
							
							
							// With no surface within objDist, the point at the grab distance along
							// the cursor is used, pulled back to any collider between the rig and
							// that point.
							float camx = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, objDist)).x;
							float camy = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, objDist)).y;
							float camz = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, objDist)).z;
							Vector3 hit3 = new Vector3 (camx, camy, camz);
							
							RaycastHit hit4 = new RaycastHit();
							
							if (Physics.Linecast (transform.position, hit3, out hit4, myLayerMask)) {

								hit3 = hit4.point;
								
							} 
							
							Vector3 newhit = selPosOrig + (hit3 - selOffset);
							
							selObj.transform.position = Vector3.Lerp(selObj.transform.position, snap == false? newhit : new Vector3(newhit.x-newhit.x%2, newhit.y-newhit.y%2, newhit.z-newhit.z%2), 10f*Time.deltaTime);
							
						}
						
						// The target yaw is the grab-time yaw plus the camera's yaw change since
						// the grab; pitch and roll are kept. Example: object at 30, camera turned
						// from 90 to 130, giving 70; with snap, 70 - 70 % 45 = 45.
						float tmp1 = selObj.transform.rotation.eulerAngles.x;
						
						float tmp2 = 0;
						
						if ((selObj.transform.rotation.eulerAngles.x < 80 || selObj.transform.rotation.eulerAngles.x > 260) && (selObj.transform.rotation.eulerAngles.z > 170) && (System.Convert.ToDouble(hashtable[selObj.transform]) > 80)) {
							
							tmp2 = 180 + origDrag;
							
						} else {
							
							tmp2 = origDrag;
							
						}
						
						float tmp3 = tmp2 +(transform.rotation.eulerAngles.y - dragRot);
						
						Vector3 hitV = new Vector3 (tmp1, tmp3, selObj.transform.rotation.eulerAngles.z);
						
						
						
						selObj.transform.rotation = Quaternion.Slerp (selObj.transform.rotation, Quaternion.Euler (snap == false? hitV : new Vector3(hitV.x, hitV.y-hitV.y%45, hitV.z)), 10f*Time.deltaTime);
						
				
						
					}

			} else if(selObj != null && !selObj.name.Contains("Primative")) {
				
				if(selObj.GetComponent(typeof(Rigidbody))) {
					
					selObj.rigidbody.useGravity = true;
					
					selObj.rigidbody.isKinematic = false;
				}
				
				
				selObj = null;
				
			}
			
		
			// The rig moves at 30 units per second times clearance (mult or mult3, which is 1 when
			// its ray finds nothing within 50) times the easing factor. At 1 the ternary gives 30
			// either way. Example: a wall 30 units ahead gives mult 0.5, so forward speed is 15 ×
			// vspeed.
			transform.Translate(Input.GetAxis("Horizontal") * (mult3 == 1 ? 30 : 30*mult3) * Time.deltaTime * hspeed, 0, Input.GetAxis("Vertical") * (mult == 1 ? 30 : 30*mult) * Time.deltaTime * vspeed, Space.Self);
			
			if (Input.GetButtonDown ("Fire1")) {
				cPoint = Input.mousePosition;
			}
			// Ctrl or Command pans the rig in its own plane by mouse movement, with the cursor
			// locked.
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand)) {
				Screen.lockCursor = true;
				
				transform.Translate(new Vector3(Input.GetAxis ("Mouse X")*2f*ForgeGUI.cspeed, 0, 0), Space.Self);
				transform.Translate(new Vector3(0, Input.GetAxis ("Mouse Y")*2f*ForgeGUI.cspeed, 0), Space.Self);

			}



			// With Option held and nothing selected or the terrain selected, the rig free-looks
			// from the accumulated yaw and pitch. Otherwise it orbits the selection: it faces it,
			// then turns around it horizontally on world up and vertically on its own left axis.
			if (Input.GetButton ("Option")) {

				Screen.lockCursor = true;

				if(!isSelecting || selObj.gameObject.name.Contains("Terrain")){



					rotationX += Input.GetAxis("Mouse X")*2.5f*ForgeGUI.cspeed;
					
					rotationY += Input.GetAxis ("Mouse Y")*2.5f*ForgeGUI.cspeed;
					
					rotationX = ClampAngle (rotationX, -360, 360);
					
					rotationY = ClampAngle (rotationY, -90, 90);
					
					transform.localRotation = Quaternion.AngleAxis (rotationX, Vector3.up);
					
					transform.localRotation *= Quaternion.AngleAxis (rotationY, Vector3.left);

				} else {

					transform.LookAt(selObj.transform);



					transform.RotateAround(selObj.transform.position,Vector3.up, Input.GetAxis("Mouse X")*2.5f*ForgeGUI.cspeed);

					transform.RotateAround(selObj.transform.position,transform.TransformDirection(Vector3.left), Input.GetAxis ("Mouse Y")*2.5f*ForgeGUI.cspeed);

				}

				cPoint = Input.mousePosition;

			}
			
			if(!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.LeftCommand) && !Input.GetButton ("Option")){
				Screen.lockCursor = false;
			}
			
			
			// SmoothStep with t = 5*deltaTime gives t ≈ 0.083 at 60 fps, an eased fraction of
			// about 0.02. So hspeed goes from 1 to about 2.95 in one frame and keeps climbing
			// toward 100.
			if (Input.GetAxis ("Horizontal") != 0) {

				hspeed = Mathf.SmoothStep(hspeed, 100, 5*Time.deltaTime);

			} else {
				
				hspeed = 1;

			}
			
			if (Input.GetAxis ("Vertical") != 0) {

				vspeed = Mathf.SmoothStep(vspeed, 100, 5*Time.deltaTime);

			} else {
				
				vspeed = 1;

			}
			
			if (Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.LeftShift)) {

				aspeed = Mathf.SmoothStep(aspeed, 100, 5*Time.deltaTime);

			} else {
				
				aspeed = 1;

			}

			// Clearance rays of 50 units: down (up while Space is held) for mult2, forward or back
			// by the sign of Vertical for mult, and right or left by the sign of Horizontal for
			// mult3. A zero axis points the ray back or left. A hit at 4 units gives a negative
			// value, which is clamped to 0.
			RaycastHit hitx1 = new RaycastHit();

			if (Physics.Raycast (transform.position, transform.TransformDirection(!Input.GetKey(KeyCode.Space)? -Vector3.up : Vector3.up), out hitx1, 50, myLayerMask)) {  
				
				Debug.DrawLine (transform.position, hitx1.point, Color.red);
				
				mult2 = (hitx1.distance - 5f)/50f;
				
			} else {
				
				mult2 = 1;
				
			}
			
			if(mult2 < 0) mult2 = 0;
			if(mult2 > 1) mult2 = 1;

			RaycastHit hitxz = new RaycastHit();
			
			if (Physics.Raycast (transform.position, transform.TransformDirection(!(Input.GetAxis ("Vertical") > 0)? -Vector3.forward : Vector3.forward), out hitxz, 50, myLayerMask)) {  
				
				Debug.DrawLine (transform.position, hitxz.point, Color.red);
				
				mult = (hitxz.distance - 5f)/50f;
				
			} else {
				
				mult = 1;
				
			}
			
			if(mult < 0) mult = 0;
			if(mult > 1) mult = 1;

			RaycastHit hitx3 = new RaycastHit();

			if (Physics.Raycast (transform.position, transform.TransformDirection(!(Input.GetAxis ("Horizontal") > 0)? Vector3.left : -Vector3.left), out hitx3, 50, myLayerMask)) {  
				
				Debug.DrawLine (transform.position, hitx3.point, Color.red);
				

				mult3 = (hitx3.distance - 5f)/50f;
				
			} else {
				
				mult3 = 1;
				
			}
			
			if(mult3 < 0) mult3 = 0;
			if(mult3 > 1) mult3 = 1;

		}

		// Runs even while a menu is open, so the detail fields always show the object's values
		// after this frame's edits.
		if(selObj != null) {
			
			textFieldPos = selObj.transform.position;
			
			textFieldRot = selObj.transform.rotation.eulerAngles;
			
		}
		
		// The main camera follows this rig, closing about 17% of the gap per frame at 60 fps, so
		// the visible view lags the rig that all the rays start from.
		if(Camera.main){

			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, transform.position, 10f*Time.deltaTime);

			Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, transform.rotation, 10f*Time.deltaTime);

		}
	}
	
	/// <summary>
	/// float.TryParse uses the current culture's number format; a lone minus sign also keeps the
	/// previous value.
	/// </summary>
	private float ParseField(string text, float current) {
		float value;
		return float.TryParse(text, out value) ? value : current;
	}

	/// <summary>
	/// Wraps once by 360, then clamps. Example: 370 becomes 10, -400 becomes -40, and for pitch 95
	/// is clamped to 90.
	/// </summary>
	public float ClampAngle(float angle, float min, float max) {		
		if (angle < -360) {
			angle += 360;
		}
		
		if (angle > 360) {
			angle -= 360;
		}
		
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Creates both tables. Main is not a Unity event method, so it runs only when called, and it
	/// must run before Update's placement, duplication or selection code calls Add or ContainsKey
	/// on the tables.
	/// </summary>
	public void Main() {
		hashtable = new Hashtable();
		hashtable2 = new Hashtable();
	}
}
