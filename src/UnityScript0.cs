/*
 * Holds two unrelated behaviours. GliderController fades a glider renderer in or out from
 * gliderState. The owner toggles the state with F by broadcasting sS with the negated value, while
 * non-owners send rsS to the owner on Start. While gliding, it overrides the vehicle root
 * rigidbody's velocity and torque with its own flight model. GrabDroppedGold destroys itself after
 * 120 seconds, or hands the gold to the local player's car collider on contact.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityScript.Lang;

[Serializable]
public class GliderController : Photon.MonoBehaviour
{
	public bool gliderState;

	private float alphaMult = 1f;

	private Color initColor;

	private Color deadColor;

	private PhotonView cachedPView;

	private CalculateHealth chealth;

	public float motorInputSmoothed;

	private Rigidbody rigidbodyObj;

	private WheelCollider wheel;

	private float upForce = -5000000;

	public bool isStalling;

	private bool buggyFlightLooPower;

	private float buggyFlightDrag = 8.5E+10f;

	private float buggyFlightAgility = 10f;

	private bool buggyFlightSlip = true;

	private Vector3 maxVel = Vector3.zero;

	public GliderController()
	{
	}

	public virtual void Start()
	{
		// The starting colour is kept so Update can lerp between transparent black and it.
		initColor = renderer.material.GetColor("_Color");
		deadColor = Color.black;
		deadColor.a = 0;
		cachedPView = (PhotonView)(transform.root.gameObject.GetComponent(typeof(PhotonView)));
		rigidbodyObj = transform.root.rigidbody;
		wheel = (WheelCollider)(transform.root.Find("Wheel Colliders/BL").GetComponent(typeof(WheelCollider)));
		if (!cachedPView.isMine)
		{
			cachedPView.RPC("rsS", cachedPView.owner);
		}
		else
		{
			cachedPView.RPC("sS", PhotonTargets.All, false);
			gliderState = false;
		}
	}

	public virtual void Update()
	{
		// At 5 per second alphaMult crosses 0 to 1 in 0.2 seconds; the renderer is switched off
		// only while it sits at 0.
		if (gliderState && alphaMult < 1f)
		{
			alphaMult = Mathf.Min(1f, alphaMult + 5f * Time.deltaTime);
		}
		if (!gliderState && alphaMult > 0)
		{
			alphaMult = Mathf.Max(0, alphaMult - 5f * Time.deltaTime);
		}
		renderer.material.SetColor("_Color", Color.Lerp(deadColor, initColor, alphaMult));
		if (!(alphaMult > 0))
		{
			if (renderer.enabled)
			{
				renderer.enabled = false;
			}
		}
		else if (!renderer.enabled)
		{
			renderer.enabled = true;
		}
		if (cachedPView.isMine && Input.GetKeyDown(KeyCode.F))
		{
			cachedPView.RPC("sS", PhotonTargets.All, !gliderState);
		}
	}

	public virtual void FixedUpdate()
	{
		if (!gliderState || rigidbodyObj.isKinematic)
		{
			return;
		}
		// A Lerp with t 0.8 gives 0.2 × target + 0.8 × previous. For example, from 0 with the axis
		// at 1, successive steps give 5.2 and then 9.36, approaching 26.
		motorInputSmoothed = Mathf.Lerp(Input.GetAxis("Vertical") * 26f, motorInputSmoothed, 0.8f);
		Vector3 localVelocity = transform.InverseTransformDirection(rigidbodyObj.velocity);
		// Maps Euler angles from 0–360 to -180–180, so 350 becomes -10 and small tilts either way
		// stay small.
		float roll = ((transform.eulerAngles.z <= 180) ? transform.eulerAngles.z : (transform.eulerAngles.z - 360));
		float pitch = ((transform.eulerAngles.x <= 180) ? transform.eulerAngles.x : (transform.eulerAngles.x - 360));
		rigidbodyObj.angularDrag = 1.5f;
		isStalling = false;
		if (!wheel.isGrounded)
		{
			rigidbodyObj.drag = rigidbodyObj.velocity.magnitude / (buggyFlightDrag * 900000f);
		}
		float flightAngle = Vector3.Angle(rigidbodyObj.velocity, transform.TransformDirection(Vector3.forward));
		if (!wheel.isGrounded)
		{
			// Beyond 10° between velocity and nose, sideways and vertical local speed are scaled
			// by 0.95, and part of them is moved onto forward speed.
			if (!(flightAngle <= 10) && buggyFlightSlip)
			{
				rigidbodyObj.velocity = rigidbodyObj.transform.TransformDirection(localVelocity.x * 0.95f, localVelocity.y * 0.95f, localVelocity.z + (Mathf.Abs(localVelocity.x) + Mathf.Abs(localVelocity.y)) * 0.1f * (flightAngle / 360));
			}
			else
			{
				float power;
				if (!buggyFlightLooPower)
				{
					// Power is |motorInputSmoothed| / 10 only while its magnitude is below 0.999,
					// and 0 otherwise; for example, 0.5 gives 0.05.
					power = (motorInputSmoothed >= 0.999f || motorInputSmoothed <= -0.999f) ? 0f : Mathf.Abs(motorInputSmoothed) / 10f;
				}
				else
				{
					power = Mathf.Abs(motorInputSmoothed) / 10f;
				}
				// Redirects all speed along the nose, adding 50 × power per second.
				rigidbodyObj.velocity = rigidbodyObj.transform.TransformDirection(0, 0, localVelocity.magnitude + Time.deltaTime * 50 * power);
			}
		}
		else if (!(Input.GetAxis("Vertical") >= 0))
		{
			// On the ground with negative vertical input, a local vertical force scaled by speed /
			// 65 is applied; upForce is negative, so the negative input makes the push positive.
			rigidbodyObj.AddRelativeForce(0, ((!(Input.GetAxis("Vertical") >= 0)) ? Input.GetAxis("Vertical") : 0f) * upForce * Time.deltaTime * rigidbodyObj.velocity.magnitude / 65f, 0f);
		}
		// Each world velocity axis is clamped to ±180.
		rigidbodyObj.velocity = new Vector3(Mathf.Clamp(rigidbodyObj.velocity.x, -180f, 180f), Mathf.Clamp(rigidbodyObj.velocity.y, -180f, 180f), Mathf.Clamp(rigidbodyObj.velocity.z, -180f, 180f));
		rigidbodyObj.AddRelativeTorque(new Vector3(motorInputSmoothed * 100 * buggyFlightAgility, 0f, Input.GetAxis("Horizontal") * 26 * -100 * buggyFlightAgility));
		if (Input.GetAxis("Horizontal") == 0)
		{
			// With no steering and the glider near upright, roll is damped by yaw torque -0.6 ×
			// roll and, within 20°, a roll torque of -0.5 × roll; the pitch term is multiplied by
			// zero.
			if (transform.eulerAngles.z < 90 || !(transform.eulerAngles.z <= 270))
			{
				float pitchCorrection = (transform.eulerAngles.x < 10 || !(transform.eulerAngles.x <= 350)) ? (pitch - 0.95f) : 0f;
				float yaw = roll * -0.6f;
				float rollCorrection = (transform.eulerAngles.z < 20 || !(transform.eulerAngles.z <= 340)) ? (roll * -0.5f) : 0f;
				rigidbodyObj.AddRelativeTorque(pitchCorrection * 0, yaw, rollCorrection);
				return;
			}
		}
		if (Input.GetAxis("Horizontal") == 0)
		{
			// Reached only when flipped past 90°, where the yaw torque grows with the z angle's
			// distance from 180.
			rigidbodyObj.AddRelativeTorque(0, (transform.eulerAngles.z - 180) * 0.4f, 0f);
		}
	}
}

[Serializable]
public class GrabDroppedGold : MonoBehaviour
{
	public GrabDroppedGold()
	{
	}

	public virtual System.Collections.IEnumerator Start()
	{
		// Uncollected gold is removed after 120 seconds.
		yield return new WaitForSeconds(120f);
		Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		// The isMine check lets only the client owning that car collect the gold; the parent
		// object is destroyed with it.
		if (col.gameObject.name == "MainBoxCol" && ((PhotonView)col.gameObject.GetComponent(typeof(PhotonView))).isMine)
		{
			col.SendMessage("grabGold");
			Destroy(transform.parent.gameObject);
		}
	}
}
