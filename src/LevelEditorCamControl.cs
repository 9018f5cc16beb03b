/*
 * Moves an editor-style camera from mouse input each frame. Alt with left drag orbits target,
 * right drag free-looks, Alt with Cmd pans and Alt with Ctrl dollies; the pan, dolly and scroll
 * steps scale with the distance to target. Each drag keeps its last mouse position in its own
 * field, where zero means no drag has started. A left click without Alt selects an object by
 * raycast, swaps its material and makes it the new target. F glides the camera to target through a
 * temporary parent object.
 */
using UnityEngine;

[System.Serializable]
public class LevelEditorCamControl : MonoBehaviour
{
    public Vector3 target = Vector3.zero; //Where we'll orbit around
    private Vector2 lastMousePos;
    private Vector2 lastMousePos2;
    private Vector2 lastMousePosPan;
    private Vector2 lastMousePosScroll;
    private GameObject gobj;
    public GameObject selectedObj;
    public Material[] smat;
    
    public void Update ()
    {
        // Zeroing marks the next pressed frame as the start of a drag, so the first movement delta
        // is zero.
        if (Input.GetAxis ("Fire1") == 0 || !Input.GetKey(KeyCode.LeftAlt)) { //Reset "last" pos Stuff
        	lastMousePos = Vector2.zero;
        	lastMousePosPan = Vector2.zero;
        	lastMousePosScroll = Vector2.zero;
        }
        if (Input.GetAxis ("Fire2") == 0) { //Reset "last" pos Stuff
        	lastMousePos2 = Vector2.zero;
        }
    	
        if (Input.GetKey (KeyCode.LeftAlt) && !Input.GetKey (KeyCode.LeftApple)&& !Input.GetKey (KeyCode.LeftControl) && Input.GetAxis ("Fire1") != 0 && lastMousePos == Vector2.zero) {
        	lastMousePos = Input.mousePosition;
        }
        if (Input.GetKey (KeyCode.LeftAlt) && !Input.GetKey (KeyCode.LeftApple) && !Input.GetKey (KeyCode.LeftControl) && Input.GetAxis ("Fire1") != 0) {
        	// 0.25 degrees per pixel; the vertical turn uses the camera's own left axis, so pitch
        	// follows its current facing.
        	transform.RotateAround (target, Vector3.up, (Input.mousePosition.x - lastMousePos.x) * 0.25f);
			transform.RotateAround (target, transform.TransformDirection (Vector3.left), (Input.mousePosition.y - lastMousePos.y) * 0.25f);
			lastMousePos = Input.mousePosition;
        }
        if (!Input.GetKey (KeyCode.LeftAlt) && !Input.GetKey (KeyCode.LeftApple) && !Input.GetKey (KeyCode.LeftControl) && Input.GetAxis ("Fire2") != 0 && lastMousePos2 == Vector2.zero) {
        	lastMousePos2 = Input.mousePosition;
        }
        if (!Input.GetKey (KeyCode.LeftAlt) && !Input.GetKey (KeyCode.LeftApple) && !Input.GetKey (KeyCode.LeftControl) && Input.GetAxis ("Fire2") != 0) {
	        transform.Rotate (Vector3.up, (Input.mousePosition.x - lastMousePos2.x) * 0.25f, Space.World);//For Free-look, RMB
			transform.Rotate (Vector3.left, (Input.mousePosition.y - lastMousePos2.y) * 0.25f);
			lastMousePos2 = Input.mousePosition;
        }
        if (Input.GetKey (KeyCode.LeftAlt) && Input.GetKey (KeyCode.LeftApple) && Input.GetAxis ("Fire1") != 0 && lastMousePosPan == Vector2.zero) {
        	lastMousePosPan = Input.mousePosition;
        }
        if (Input.GetKey (KeyCode.LeftAlt) && Input.GetKey (KeyCode.LeftApple) && Input.GetAxis ("Fire1") != 0) {
        	// Pans 0.0017 × distance per pixel, so at 10 units away, 100 pixels moves the camera
        	// 1.7 units.
        	transform.Translate (Vector3.left * ((Input.mousePosition.x - lastMousePosPan.x) * 0.0017f * Vector3.Distance(transform.position, target)), Space.Self);
        	transform.Translate (Vector3.up * ((Input.mousePosition.y - lastMousePosPan.y) * -0.0017f * Vector3.Distance(transform.position, target)), Space.Self);
			lastMousePosPan = Input.mousePosition;
        }
        if (Input.GetKey (KeyCode.LeftAlt) && Input.GetKey (KeyCode.LeftControl) && Input.GetAxis ("Fire1") != 0 && lastMousePosScroll == Vector2.zero) {
        	lastMousePosScroll = Input.mousePosition;
        }
        if (Input.GetKey (KeyCode.LeftAlt) && Input.GetKey (KeyCode.LeftControl) && Input.GetAxis ("Fire1") != 0) {
        	// Both mouse axes feed the forward move with opposite signs: dragging right or down
        	// moves in, left or up moves out.
        	transform.Translate (Vector3.forward * ((Input.mousePosition.x - lastMousePosScroll.x) * 0.0035f * Vector3.Distance(transform.position, target)), Space.Self);
			transform.Translate (Vector3.forward * ((Input.mousePosition.y - lastMousePosScroll.y) * -0.0035f * Vector3.Distance(transform.position, target)), Space.Self);
			lastMousePosScroll = Input.mousePosition;
        }
        if (Input.GetAxis ("Mouse ScrollWheel") != 0) {
          // A scroll of 0.1 at distance 20 moves 0.1 × 0.03 × 20 = 0.06 units.
          transform.Translate (Vector3.forward * ((Input.GetAxis("Mouse ScrollWheel") * 0.03f) * Vector3.Distance(transform.position, target)), Space.Self);
        }
        // Replaces any earlier focus parent with a new one 3.5 units ahead of the camera, then
        // parents the camera to it.
        if (Input.GetKeyDown("f")) {
        	// True when gobj exists, through Unity's object-to-bool conversion.
        	if (!gobj == false) {
            	gobj.transform.DetachChildren();
            	Destroy(gobj);
            }
          gobj = new GameObject("FocusCam");
          gobj.transform.position = transform.TransformPoint(new Vector3(0, 0, 3.5f));
          transform.parent = gobj.transform;
        }
        if (!gobj == false) {
        // The parent moves a 10 × deltaTime share of the way each frame, carrying the camera;
        // Unity's Vector3 inequality allows a tiny tolerance, so it does reach target and then
        // releases the camera.
        if (gobj.transform.position != target)
        	gobj.transform.position = Vector3.Lerp(gobj.transform.position, target, 10 * Time.deltaTime);
        else
        {
        	transform.parent = null;
            Destroy(gobj); }
    	}
        // Runs every frame the button is held without Alt.
        if (Input.GetAxis ("Fire1") != 0 && !Input.GetKey (KeyCode.LeftAlt)) {
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit hit = new RaycastHit ();
            if (Physics.Raycast (ray, out hit, Mathf.Infinity)) { //If we clicked on something
                if (hit.transform.gameObject != selectedObj) {
                    // selectedObj must already point at an object with a renderer, and smat needs
                    // at least two entries: 0 for unselected and 1 for selected.
                    selectedObj.renderer.material = smat[0];
                    selectedObj = hit.transform.gameObject;
                    selectedObj.renderer.material = smat[1];
                    target = hit.transform.gameObject.transform.position;
                }
            }
        }
    }
}
