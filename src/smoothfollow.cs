/*
 * Third-person chase camera that, while ChatScript.isCar is set, follows behind and above a target
 * with damped yaw and height. Each LateUpdate runs the same follow math twice: once for a hidden
 * "FakeCam" transform, which also serves as the probe for line-of-sight checks, and once for the
 * real camera. Update sets per-layer cull distances and stretches the follow distance with target
 * speed. Coroutines temporarily swap the target or suspend collision and damping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class smoothfollow : MonoBehaviour
{
	public Transform target; // The target Transform
	/// <summary>
	/// Set only by SetTarget; tempswitch restores target from it after four seconds, so without a
	/// prior SetTarget the target ends up null.
	/// </summary>
	private Transform backuptarget; // For temporary stuffs
	public float distance = 10; // The distance in the x-z plane to the target
	public float height = 5; // the height we want the camera to be above the target
	public float heightDamping = 2;
	public float rotationDamping = 3;

	private float hDamp;
	private float rDamp;

	public LayerMask layermask;

	public bool spawn = true;

	private bool enable = true;

	private bool camcol;
	private bool firsttimeonly = false;

	// Camera collision
	private float counter = 1;
	private float hitdist = 26.5f;

	private Transform lerppos; // Fake camera position lerp

	public PauseObject pobj;

	private ChatScript cscript;
	private SpawningScript spwnsrc;

	private Vector2 startPos;
	private Vector3 lastDir = new Vector3(1, 1, 1);
	private Vector3 lastDir2 = new Vector3(1, 1, 1);

	private Quaternion oldRotation;
	private Quaternion targetRotation;

	public IEnumerator Start()
	{
		while (!target)
			yield return null;
		oldRotation = target.rotation;
	}

	public IEnumerator tempswitch()
	{
		// A new object copying the target's pose freezes the view in place for four seconds.
		GameObject tempTarget = new GameObject("TempCamTarget");
		tempTarget.transform.position = target.position;
		tempTarget.transform.rotation = target.rotation;
		target = tempTarget.transform;

		yield return new WaitForSeconds(4);

		target = backuptarget;
	}

	public void Awake()
	{
		hDamp = heightDamping;
		rDamp = rotationDamping;

		GameObject g = new GameObject("FakeCam");
		lerppos = g.transform;
		lerppos.position = transform.position;
	}

	public IEnumerator SetFPSTarget(Transform t)
	{
		target = t;

		yield return new WaitForSeconds(4);
		target = SpawningScript.playertrans;
		// The passed object is destroyed once the view returns to SpawningScript.playertrans, so
		// callers must hand over a disposable object.
		Destroy(t.gameObject);
	}

	public IEnumerator SetFPSTargetRound(Transform t)
	{
		target = t;

		yield return new WaitForSeconds(0.101f);
		target = SpawningScript.playertrans;
		Destroy(t.gameObject);
	}

	public void SetTarget(Transform t)
	{
		target = t;
		backuptarget = t;
	}

	public void setenable(bool t)
	{
		enable = t;
	}

	public IEnumerator camcolstart()
	{
		yield return new WaitForSeconds(0.5f);
		camcol = true;
	}

	public IEnumerator respawndisable()
	{
		camcol = false;

		// Lerp clamps its factor to 1, so 100 times deltaTime snaps height and rotation at any
		// frame rate of 100 fps or lower, e.g. 1.67 at 60 fps, for 0.2 s with collision off.
		heightDamping = 100;
		rotationDamping = 100;

		yield return new WaitForSeconds(0.2f);

		heightDamping = hDamp;
		rotationDamping = rDamp;

		camcol = true;
	}

	public void Update()
	{
		// Layers 21 and 22 are culled beyond an eighth of the far plane, e.g. 125 for a plane at
		// 1000; zero entries keep the far plane for the other layers.
		float[] cullDistances = new float[32];

		float farClip = camera.farClipPlane / 8;

		cullDistances[21] = farClip;
		cullDistances[22] = farClip;

		camera.layerCullDistances = cullDistances;

		height = PauseObject.camerafh;

		// Eases toward PauseObject.camerafd plus 8.5 units per 88.5 units/s of target speed, e.g.
		// speed 88.5 adds 8.5; a target without a Rigidbody adds nothing.
		distance = Mathf.Lerp(distance, PauseObject.camerafd + ((target == null || target.GetComponent(typeof(Rigidbody)) == null) ? 0 : ((target.rigidbody.velocity.magnitude / 88.5f) * 8.5f)), 3 * Time.deltaTime);
	}

	public void LateUpdate()
	{
		bool T = true;

		if (!target)
			return;

		if (ChatScript.isCar)
		{
			// On the first car frame, snaps the camera into place and enables collision after 0.2
			// s; camcolstart sets it again at 0.5 s.
			if (target && firsttimeonly == false)
			{
				StartCoroutine(respawndisable());
				firsttimeonly = true;
				StartCoroutine(camcolstart());
			}

			if (enable == T)
			{
				// While Fire2 is held, orbits 50 times deltaTime degrees per pixel of horizontal
				// mouse motion, e.g. 10 pixels at 60 fps turns about 8.3 degrees.
				if (Input.GetButtonDown("Fire2"))
					startPos = Input.mousePosition;

				if (Input.GetButton("Fire2"))
				{
					transform.RotateAround(target.position, Vector3.up, 50 * Time.deltaTime * (Input.mousePosition.x - startPos.x));
					lerppos.rotation = transform.rotation;
					startPos = Input.mousePosition;
				}

				// Lerp

				Quaternion wantedRotationAngle = target.rotation;

				float wantedHeight = target.position.y + height;

				Quaternion currentRotationAngle2 = lerppos.rotation;
				float currentHeight2 = lerppos.position.y;

				if (!Input.GetButton("Fire2"))
					currentRotationAngle2 = Quaternion.Lerp(currentRotationAngle2, wantedRotationAngle, rotationDamping * Time.deltaTime);

				currentHeight2 = Mathf.Lerp(currentHeight2, wantedHeight, heightDamping * Time.deltaTime);

				// Keeping only yaw stops the target's pitch and roll from tilting the follow
				// offset.
				Quaternion currentRotation2 = Quaternion.Euler(0, currentRotationAngle2.eulerAngles.y, 0);

				Vector3 newPos;
				newPos = target.position;

				newPos -= currentRotation2 * Vector3.forward * distance;

				newPos.y = currentHeight2;

				lerppos.position = newPos;

				// Camera

				wantedRotationAngle = target.rotation;

				wantedHeight = target.position.y + height;

				Quaternion currentRotationAngle = transform.rotation;
				float currentHeight = transform.position.y;

				if (!Input.GetButton("Fire2"))
					currentRotationAngle = Quaternion.Lerp(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

				currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

				Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle.eulerAngles.y, 0);

				newPos = target.position;

				newPos -= currentRotation * Vector3.forward * distance;

				newPos.y = currentHeight;

				// Camera collision
				RaycastHit hit;

				if (camcol == T)
				{
					// Walls between the target and the fake camera pull the real camera to 1.5
					// units before the hit and raise it, e.g. distance 10 with a hit at 4 adds 4.5
					// height; Rigidbodies don't block.
					if (Physics.Linecast(target.position, lerppos.position, out hit, layermask))
					{
						if (hit.transform.GetComponent(typeof(Rigidbody)) == null)
						{
							newPos = hit.point;
							newPos -= (newPos - target.position).normalized * 1.5f;

							newPos.y += (1 - hit.distance / distance) * distance * 0.75f;

							hitdist = Mathf.Lerp(hitdist, hit.distance, Time.deltaTime * 15);

							transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 10);
						}
						else
						{
							transform.position = newPos;
							hitdist = Mathf.Lerp(hitdist, distance, Time.deltaTime * 15);
						}
					}
					else
					{
						transform.position = newPos;
						hitdist = Mathf.Lerp(hitdist, distance, Time.deltaTime * 15);
					}
				}
				else
				{
					transform.position = newPos;
					hitdist = Mathf.Lerp(hitdist, distance, Time.deltaTime * 15);
				}

				transform.LookAt(target);
				lerppos.LookAt(target);
			}
		}
	}
}
