using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/FPS Input Controller")]

public class FPSInputController : MonoBehaviour
{
private CharacterMotor motor;
private CalculateHealth chealth;
private EndofRound eor;
private ConduitInputReciever cInput;
[System.NonSerialized]
public static float jumpAmt;
private bool isControlling = true;

public virtual void setcontrol( bool t )
{
isControlling = t;
}

public virtual void Awake()
{
motor = (CharacterMotor)GetComponent( typeof( CharacterMotor ) );
}

public virtual void Update()
{
if ( isControlling && EndofRound.alphastat == 0 )
	{
		// A nonzero d-pad axis replaces the keyboard axis and is divided by 50, so a d-pad x of 25
		// gives 0.5.
		float h = ( Mathf.Abs( ((Vector2)ConduitInputReciever.ht["dPad"]).x ) == 0 ) ? Input.GetAxis( "Horizontal" ) : ((Vector2)ConduitInputReciever.ht["dPad"]).x / 50f;
		float d = 0;
		float v = ( Mathf.Abs( ((Vector2)ConduitInputReciever.ht["dPad"]).y ) == 0 ) ? Input.GetAxis( "Vertical" ) : ((Vector2)ConduitInputReciever.ht["dPad"]).y / 50f;
		
		Vector3 directionVector = new Vector3( h, d, v );
		
		// Skipping the zero vector avoids dividing by a zero length below.
		if (directionVector != Vector3.zero) {
			
			
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
		motor.inputMoveDirection = transform.rotation * directionVector;
		
		// Fuel stays within 0 to 1. A full tank empties after 12.5 seconds of holding jump, and an
		// empty one refills in about 22 seconds.
		if ( Input.GetButton("Jump")|| (bool)ConduitInputReciever.ht["jump"])
			CalculateHealth.jetFuel = Mathf.Max( 0, CalculateHealth.jetFuel - ( Time.deltaTime * 0.08f ) );
		else
			CalculateHealth.jetFuel = Mathf.Min( 1, CalculateHealth.jetFuel + ( Time.deltaTime * 0.045f ) );
		
		// No jump once fuel reaches zero, even while the button is held.
		motor.inputJump = ( CalculateHealth.jetFuel <= 0 ) ? false : ( !Input.GetButton("Jump") ) ? (bool)ConduitInputReciever.ht["jump"] : Input.GetButton("Jump");
		
		
		if ( Input.GetButton("Jump") || (bool)ConduitInputReciever.ht["jump"] )
			jumpAmt = Mathf.SmoothStep( jumpAmt, 1, 6f * Time.deltaTime );
		else
			jumpAmt = Mathf.SmoothStep( jumpAmt, 0, 18f * Time.deltaTime );
	}
	else
	{
		// Clearing the input stops the motor from keeping the last direction or jump while control
		// is off.
		motor.inputMoveDirection = transform.rotation * Vector3.zero;
		motor.inputJump = false;
	}
}
}
