/*
 * Turns mouse or touch-pad motion into a clamped yaw and pitch applied to this object's local
 * rotation, but only while ChatScript.isCar is false and the PauseObject.pubalpha and
 * EndofRound.alphastat values are zero. Update reads the shared "tPadAlt" entry of
 * ConduitInputReciever.ht, and LateUpdate resets it to zero after each frame's updates.
 */
using UnityEngine;

[System.Serializable]
public class MouseLook : MonoBehaviour
{
public Axes Axis = Axes.MouseXandY;
public float sensitivityX = 15f;
public float sensitivityY = 15f;
public float minimumX = -360f;
public float maximumX = 360f;
public float minimumY = -90f;
public float maximumY = 90f;
public float rotationX = 0f;
public float rotationY = 0f;
private ChatScript cscript;
private PauseObject pobj;
private EndofRound eor;
private ConduitInputReciever cInput;

public virtual void LateUpdate()
{
// Zeroing the entry after it is read means one touch delta turns the view once instead of every
// frame.
if ( (Vector2)ConduitInputReciever.ht["tPadAlt"] != Vector2.zero ) ConduitInputReciever.ht["tPadAlt"] = Vector2.zero;
}

public virtual void Update()
{
// Sensitivity follows the shared setting, so an fpssens of 5 gives 2 and 10 gives 4.
sensitivityX = 2f * ( PauseObject.fpssens / 5f );
sensitivityY = 2f*  ( PauseObject.fpssens / 5f );
	
Vector2 tpadmove = (Vector2)ConduitInputReciever.ht["tPadAlt"] / 3.5f;
if ( ChatScript.isCar == false && PauseObject.pubalpha == 0 && EndofRound.alphastat == 0 )
	{
		if (Axis == Axes.MouseXandY)
		{
			// A non-zero touch-pad delta takes priority; otherwise the mouse axis is used.
			rotationX += ( Mathf.Abs( tpadmove.x ) <= 0 ) ? Input.GetAxis( "Mouse X" ) * sensitivityX : tpadmove.x * sensitivityX;
			
			rotationY += ( Mathf.Abs( tpadmove.y ) <= 0 ) ? Input.GetAxis( "Mouse Y" ) * sensitivityY : tpadmove.y * sensitivityY;
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			transform.localRotation = Quaternion.AngleAxis (rotationX, Vector3.up);
			// Yaw about the up axis comes first, then pitch is applied in the yawed frame, so
			// pitch tilts relative to the current heading.
			transform.localRotation = transform.localRotation * Quaternion.AngleAxis (rotationY, Vector3.left);
		}
		if (Axis == Axes.MouseX)
		{
			rotationX += ( Mathf.Abs( tpadmove.x ) <= 0 ) ? Input.GetAxis( "Mouse X" ) * sensitivityX : tpadmove.x * sensitivityX;
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			transform.localRotation = Quaternion.AngleAxis (rotationX, Vector3.up);
		}
		if (Axis == Axes.MouseY)
		{
			rotationY += ( Mathf.Abs( tpadmove.y ) <= 0 ) ? Input.GetAxis( "Mouse Y" ) * sensitivityY : tpadmove.y * sensitivityY;
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			transform.localRotation = Quaternion.AngleAxis (rotationY, Vector3.left);
		}
	}
}

public virtual void Adjust360andClamp()
{
if ( rotationX < -360 ) rotationX += 360;
if ( rotationX > 360 ) rotationX -= 360;
if ( rotationY < -360 ) rotationY += 360;
if ( rotationY > 360 ) rotationY -= 360;
rotationX = Mathf.Clamp( rotationX, minimumX, maximumX );
rotationY = Mathf.Clamp( rotationY, minimumY, maximumY );
}

public virtual void Start()
{
if (( bool ) rigidbody)
	{
		rigidbody.freezeRotation = true;
	}
}

/// <summary>
/// Wraps by at most one turn, then clamps: 370 becomes 10, and with limits -90 to 90 an angle of
/// 120 becomes 90.
/// </summary>
public virtual float ClampAngle( float angle, float min, float max )
{
if (angle < -360f)
	{
		angle += 360f;
	}
	
	if (angle > 360f)
	{
		angle -= 360f;
	}
	
	return Mathf.Clamp (angle, min, max);
}
}
