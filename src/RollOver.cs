/*
 * Detects an overturned car for the local, non-AI player. Touching static, non-trigger scenery
 * while fewer than three wheels are grounded starts a countdown. When the countdown runs out, the
 * FlipGUI object receives enable with the car rigidbody. Grounding all four wheels, or leaving
 * such scenery, clears the timer flags and sends disable.
 */
using UnityEngine;

public class RollOver : Photon.MonoBehaviour {
	
	public Rigidbody maincar;
	
	public WheelCollider wheel1;
	public WheelCollider wheel2;
	public WheelCollider wheel3;
	public WheelCollider wheel4;
	private float counter = 2;
	
	private bool messagesend = false;
	private bool starttimer = false;
	private GameObject GUIobj;
	
	public AIManager aimanager;
	
	// Use this for initialization
	public void Start () {
		// For remote or AI cars the component is disabled, which stops Update. Unity still
		// delivers trigger messages to disabled components, so those handlers repeat the ownership
		// checks.
		if(photonView.isMine && !aimanager.isAI){
			GUIobj = GameObject.Find("FlipGUI");
		}
		else{
			enabled = false;
		}
	}
	
	public void OnTriggerEnter(Collider objenter){
		if(photonView.isMine){
		// Filters out the listed objects by name, any collider with a rigidbody, and any trigger
		// collider.
		if(objenter.gameObject.name!="WaterTrigger" && objenter.gameObject.name!="RainDropWater" && objenter.gameObject.name!="RollOverCol" && objenter.gameObject.name!="CarPrefab(Clone)" && objenter.gameObject.name!="LaserPrefab(Clone)" && objenter.gameObject.name!="RocketPrefab(Clone)"
			&& objenter.gameObject.name!="MainBoxCol" && objenter.gameObject.name!="LowPolyCasingPrefab(Clone)" && objenter.gameObject.name!="GrenadePrefab(Clone)" && !objenter.attachedRigidbody && !objenter.collider.isTrigger){
			int count = 0;
			if(wheel1.isGrounded){
				count++;
			}
			
			if(wheel2.isGrounded){
				count++;
			}
			
			if(wheel3.isGrounded){
				count++;
			}
			
			if(wheel4.isGrounded){
				count++;
			}
			
			// Two or fewer grounded wheels, for example 2 of 4, starts the countdown.
			if(count < 3){
				starttimer = true;
			}
		}
		}
	}
	
	public void OnTriggerExit(Collider col){
		if(photonView.isMine && !aimanager.isAI
			&& col.gameObject.name!="WaterTrigger" && col.gameObject.name!="RainDropWater" && col.gameObject.name!="RollOverCol" && col.gameObject.name!="CarPrefab(Clone)" && col.gameObject.name!="LaserPrefab(Clone)" && col.gameObject.name!="RocketPrefab(Clone)"
			&& col.gameObject.name!="MainBoxCol" && col.gameObject.name!="LowPolyCasingPrefab(Clone)" && col.gameObject.name!="GrenadePrefab(Clone)" && !col.attachedRigidbody && !col.isTrigger){
			GUIobj.SendMessage("disable",gameObject);
			messagesend = false;
			starttimer = false;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		
		if(photonView.isMine){
			if(wheel1.isGrounded == true 
				&& wheel2.isGrounded == true 
				&& wheel3.isGrounded == true 
				&& wheel4.isGrounded == true){
					
				// counter returns to 2 only here. After leaving scenery with the wheels still
				// airborne, a later countdown continues from whatever time is left.
				counter = 2;
				GUIobj.SendMessage("disable",gameObject);
				
				messagesend = false;
				starttimer = false;
			}
			
			if(starttimer == true){
				if(counter>0){
					counter -= Time.deltaTime;
				}
				else{
					// Once counter reaches zero, after about 2 seconds of countdown, flipping is
					// offered a single time until a reset.
					GUIobj.SendMessage("enable",maincar);
					
					messagesend = true;
					starttimer = false;
				}
			}
		}
	}
}
