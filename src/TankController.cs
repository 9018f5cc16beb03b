using UnityEngine;
using System;

[Serializable]
public class TankController : MonoBehaviour {

	public WheelCollider FR;		// Wheel collider variables are assigned in the
	public WheelCollider FL;		// inspector panel.
	public WheelCollider BL;
	public WheelCollider BR;
	
	private int enginetorque = 600;
	
	private int dragdiv = 10;
	
	
	
	private int steerangle = 10;
	
	[NonSerialized]
	public static bool pivoting = false;
	
	public virtual void Start(){
		
        Vector3 centerofmass = rigidbody.centerOfMass;		// Adjusts the center of mass of the attached rigidbody to allow for 
        centerofmass.y = -1.5f;									// proper handling of the vehicle.
    
	    rigidbody.centerOfMass  = centerofmass;

	}
	
	public virtual void FixedUpdate(){
		// Drag rises with speed: 20 m/s divided by 10 gives drag 2.
		rigidbody.drag = rigidbody.velocity.magnitude/dragdiv;
		FR.steerAngle = steerangle * Input.GetAxis("Horizontal");
		FL.steerAngle = steerangle * Input.GetAxis("Horizontal");
		// Rear wheels steer opposite to the front, so full input gives 10 and -10 degrees.
		BR.steerAngle = -steerangle * Input.GetAxis("Horizontal");
		BL.steerAngle = -steerangle * Input.GetAxis("Horizontal");
		
		if(Input.GetAxis("Horizontal") != 0 && Input.GetAxis("Vertical") == 0){//checks if the tank is trying to pivot
				
			int cnt = 0;
			
			if(FR.isGrounded)//see how many wheels are touching the ground
				cnt++;
			if(FL.isGrounded)
				cnt++;
			if(BR.isGrounded)
				cnt++;
			if(BL.isGrounded)
				cnt++;
				
			if(cnt >= 3){//at least 3 wheels touching the ground, it can pivot!
				
					 
					 
				// A large sideways extremum slip lets the wheels slide, so the torque can spin the
				// hull.
				setExtremumSlip(FR, 1000);
				setExtremumSlip(FL, 1000);
				setExtremumSlip(BR, 1000);
				setExtremumSlip(BL, 1000);
				
				rigidbody.AddRelativeTorque(0,50000 * Input.GetAxis("Horizontal"),0);//apply rotation
				
				pivoting = true;
			}
			
		}
		else{//the tank is not pivoting
			
			pivoting = false;
			
			//gradually make the wheels go back to normal
			if(FR.sidewaysFriction.extremumSlip > 1){

				setExtremumSlip(FR, FR.sidewaysFriction.extremumSlip - 1000 * Time.deltaTime);
				setExtremumSlip(FL, FL.sidewaysFriction.extremumSlip - 1000 * Time.deltaTime);
				setExtremumSlip(BR, BR.sidewaysFriction.extremumSlip - 1000 * Time.deltaTime);
				setExtremumSlip(BL, BL.sidewaysFriction.extremumSlip - 1000 * Time.deltaTime);			
			}
			else{//to save time, just make them the normal slip when they are close

				setExtremumSlip(FR, 1);
				setExtremumSlip(FL, 1);
				setExtremumSlip(BR, 1);
				setExtremumSlip(BL, 1);			
			}
		
		
			// In FixedUpdate deltaTime is the fixed step, so full input at 0.02 gives 12.
			FR.motorTorque = Input.GetAxis("Vertical") * enginetorque * Time.deltaTime;
			FL.motorTorque = Input.GetAxis("Vertical") * enginetorque * Time.deltaTime;
			BL.motorTorque = Input.GetAxis("Vertical") * enginetorque * Time.deltaTime;
			BR.motorTorque = Input.GetAxis("Vertical") * enginetorque * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// WheelFrictionCurve is a struct, so it is copied, edited and assigned back.
	/// </summary>
	private static void setExtremumSlip(WheelCollider wheel, float slip){
		WheelFrictionCurve friction = wheel.sidewaysFriction;
		friction.extremumSlip = slip;
		wheel.sidewaysFriction = friction;
	}
}
