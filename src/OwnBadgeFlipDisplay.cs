/*
 * Shows a flip-car prompt and flips a car on the f key. Calling enable with a car rigidbody arms
 * it, and a flip or a call to disable disarms it. Each flip pushes the car upward and spins it
 * about its local z axis.
 */
using UnityEngine;

public class OwnBadgeFlipDisplay : MonoBehaviour
{
	public GUIStyle boxstyle;
	private bool go = false;
	private Rigidbody obj;
	private ChatScript cscript;
	public void OnGUI(){
		if(go==true && ChatScript.isCar){
			GUI.depth = -1;
			// The prompt appears only while a rigidbody is armed and ChatScript.isCar is set.
			GUI.Box(new Rect(Screen.width/2-75,Screen.height/2-50-50,150,35),(Application.absoluteURL.Contains("Conduit.unity3d"))?"Flip Car":"Press [f] to Flip Car",boxstyle);
		}
	}
	
	public void Update(){
		if(go==true && Input.GetKeyDown("f")){
			obj.AddForce(0,350000,0);
			// The torque sign follows the local z angle, which runs 0 to 360. For example, 200
			// gives +20000000 and 90 gives -20000000.
			obj.AddRelativeTorque(0,0,(Mathf.Abs(obj.transform.localRotation.eulerAngles.z)>=180)?20000000:-20000000);
			go=false;
		}
	}
	
	public void enable(Rigidbody t){
		go = true;
		obj = t;
	}
	
	public void disable(GameObject t){
		go = false;
	}
}
