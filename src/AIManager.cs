/*
 * Drives a computer-controlled vehicle by writing steering (horizontalInput), throttle
 * (verticalInput) and a jump flag (spaceButton) into public fields. Start sets difficulty and
 * armor from the player's points. Update copies health from an object's name, applies tutorial
 * gating and picks the nearest eligible car once per second. LateUpdate turns that target and a
 * fan of horizontal raycasts into inputs, on randomized timers. The stopSteer and startRoll
 * coroutines set flags (stopsteer, rollDisable, startedRoll) that LateUpdate checks to suppress
 * steering or jumping.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class AIManager : MonoBehaviour
{
	public float horizontalInput = 0.0f;
	public float verticalInput = 1.0f;
	public bool spaceButton = false;
	public int firetype;
	public Transform[] rayPoints;
	public LayerMask layermask;
	/// <summary>
	/// Countdown to the next steering decision; LateUpdate resets it to a random 0.2–0.65 seconds.
	/// </summary>
	float timeBetweenControl = 0.5f;
	Vector3 lastPos = Vector3.zero;
	/// <summary>
	/// Every 1.5 seconds the position is compared with lastPos to detect being stuck.
	/// </summary>
	float lastPosCheck = 1.5f;
	public Transform target;
	public string aiteam;
	public string ainame;
	public bool isAI;
	public WheelCollider[] wheels;
	/// <summary>
	/// Set while a startRoll coroutine is pending, so a second one is not started.
	/// </summary>
	bool startedRoll = false;
	public bool isDead = false;
	bool stopsteer = false;
	public bool stopFiring;
	public bool stopMoving;
	public int aihealth = 100;
	public bool hideBadge;
	GameObject badgeObj;
	public bool forceEnable;
	bool rollDisable = false;
	public AuthGameObject authobj;
	public SpawningScript spwnsrc;
	/// <summary>
	/// Limits the target search in Update to once per second.
	/// </summary>
	float targetCounter = 1.0f;
	public EndofRound endofround;
	public DisplayTopPlayers dplayer;
	public TutorialManager tMan;
	public int armorLevel;
	public int aiDiff;
	public GameObject localHealthObj;
	public virtual void resetHealth() {
		this.gameObject.GetComponent<HardImpactSend>().resethealth();
	}
	public virtual void Start() {
		// Instances that are not AI disable themselves, so their Update and LateUpdate never run.
		if (isAI == false) {
			this.enabled = false;
		}
		else {
			badgeObj = this.transform.Find("Colliders/MainBoxCol").gameObject;
			StartCoroutine(stopSteer());
			firetype = UnityEngine.Random.Range(0, 2);
			// Whole thousands of points, capped at 9, plus one: 4,500 points gives (4500 − 500) /
			// 1000 = 4, so aiDiff 5 and armorLevel 1.
			aiDiff = (int)Mathf.Min(9, (DisplayTopPlayers.mypointsStat - DisplayTopPlayers.mypointsStat % 1000) / 1000.0f) + 1;
			if (aiDiff >= 1 && aiDiff <= 3) {
				armorLevel = 0;
			}
			if (aiDiff >= 4 && aiDiff <= 5) {
				armorLevel = 1;
			}
			if (aiDiff == 6) {
				armorLevel = 2;
			}
			if (aiDiff >= 7 && aiDiff <= 8) {
				armorLevel = 3;
			}
			if (aiDiff >= 9 && aiDiff <= 10) {
				armorLevel = 4;
			}
			// Range with int arguments excludes the maximum, so this is a one-in-five chance to
			// drop armor one level (not below 0), then a one-in-four chance to remove it entirely
			// (-1).
			if (UnityEngine.Random.Range(0, 5) == 0) {
				armorLevel = (int)Mathf.Max(0, armorLevel - 1);
			}
			if (UnityEngine.Random.Range(0, 4) == 0) {
				armorLevel = -1;
			}
			if (ainame.Contains("guest_")) {
				armorLevel = -1;
			}
		}
	}
	public virtual void Update() {
		if (AuthGameObject.showTutorial) {
			if (hideBadge) {
				badgeObj.tag = "minimap";
			}
			else {
				badgeObj.tag = "BlueObjects";
			}
			if (aihealth <= 0) {
				GameObject.Find("/TutorialManager").GetComponent<TutorialManager>().botsDestroyed += 1;
				this.gameObject.SetActiveRecursively(false);
			}
			// Tutorial stage 6 lets force-enabled bots drive without firing; later stages fully
			// activate bots unless disableBots is set; otherwise bots are frozen as kinematic.
			if (TutorialManager.curTutIndex == 6 && forceEnable) {
				stopFiring = true;
				stopMoving = false;
				this.rigidbody.isKinematic = false;
			}
			else if (TutorialManager.curTutIndex > 6 && TutorialManager.disableBots == false) {
				stopFiring = false;
				stopMoving = false;
				this.rigidbody.isKinematic = false;
			}
			else {
				stopFiring = true;
				stopMoving = true;
				this.rigidbody.isKinematic = true;
			}
		}
		// Health is mirrored from localHealthObj's name and reparsed only when the text differs.
		if (aihealth.ToString() != localHealthObj.name) {
			aihealth = UnityScript.Lang.UnityBuiltins.parseInt(localHealthObj.name);
		}
		if (isDead && !stopsteer) {
			StartCoroutine(stopSteer());
		}
		if (targetCounter > 0) {
			targetCounter -= Time.deltaTime;
		}
		else {
			targetCounter = 1.0f;
			// Squared distances are compared, so no square root is needed.
			float closestDistance = 10000000000000.0f;
			Transform closestTarget = null;
			foreach (GameObject carobj in SpawningScript.spawnedCars) {
				if (carobj) {
					if (carobj.name == "CarPrefab(Clone)" || carobj.name == "HumanPrefab(Clone)") {
						if (carobj != this.gameObject) {
							// A candidate is another car of a different team, or any other car in
							// Deathmatch or Survival, whose root is not on layer 16.
							if (carobj.GetComponent<ReturnName>().team != aiteam || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") {
								if (carobj.transform.root.gameObject.layer != 16) {
									float distance = (carobj.transform.position - this.transform.position).sqrMagnitude;
									if (distance < closestDistance || closestDistance == 10000000000000.0f) {
										closestTarget = carobj.transform;
										closestDistance = distance;
									}
								}
							}
						}
					}
				}
			}
			// If nothing qualifies, the previous target is kept.
			if (closestTarget) {
				target = closestTarget;
			}
		}
	}
	public virtual IEnumerator stopSteer() {
		// Only in MainScene: holds stopsteer for 8 seconds, during which LateUpdate zeroes
		// steering; Update restarts it while isDead.
		if (!stopsteer && Application.loadedLevelName == "MainScene") {
			stopsteer = true;
			yield return new WaitForSeconds((float)8);
			stopsteer = false;
		}
	}
	public virtual void LateUpdate() {
		if (stopMoving) {
			horizontalInput = 0;
			verticalInput = 0;
			spaceButton = false;
		}
		// Runs only while EndofRound.alphastat is 0.
		if (EndofRound.alphastat == 0 && stopMoving == false) {
			float closestHit = -1.0f;
			float furthestHit = Mathf.Infinity;
			int selectedPoint = 0;
			int curPoint = 0;
			RaycastHit hit = new RaycastHit();
			if (timeBetweenControl <= 0 && target) {
				// Each ray is cast flat from the point's parent toward the point, up to 250 units.
				// closestHit ends as the longest clear distance, selectedPoint its index, and
				// furthestHit the shortest; a miss counts as 250 and selects that point.
				foreach (Transform point in rayPoints) {
					if (Physics.Raycast(point.parent.position, new Vector3((point.position - point.parent.position).normalized.x, 0, (point.position - point.parent.position).normalized.z), out hit, 250, layermask)) {
						Debug.DrawLine(hit.point, point.parent.position, Color.green);
						if (hit.distance > closestHit) {
							selectedPoint = curPoint;
							closestHit = hit.distance;
						}
						if (hit.distance < furthestHit) {
							furthestHit = hit.distance;
						}
					}
					else {
						closestHit = 250.0f;
						selectedPoint = curPoint;
					}
					curPoint += 1;
				}
				timeBetweenControl = UnityEngine.Random.Range(0.2f, 0.65f);
				// The target's sideways offset in local space sets the blend: x = 75 gives
				// 2·75/300 = 0.5, so steering moves halfway toward full lock.
				float PointVector = this.transform.InverseTransformPoint(target.position).x;
				if (PointVector > 0) {
					horizontalInput = Mathf.Lerp(horizontalInput, 1.0f, 2.0f * Mathf.Abs(PointVector) / 300);
				}
				else {
					horizontalInput = Mathf.Lerp(horizontalInput, -1.0f, 2.0f * Mathf.Abs(PointVector) / 300);
				}
				// When the shortest ray is at most 85% of the longest (hits at 40 and 100 give
				// 0.4), steering turns toward the most open ray: index 0 left, 1 straight, above 1
				// right. It jumps fully there if the shortest hit is under 50 units, otherwise
				// 30%.
				if (furthestHit / closestHit <= 0.85f) {
					if (selectedPoint < 1) {
						horizontalInput = Mathf.Lerp(horizontalInput, -1.0f, furthestHit < 50 ? 1.0f : 0.3f);
					}
					if (selectedPoint == 1) {
						horizontalInput = Mathf.Lerp(horizontalInput, 0.0f, furthestHit < 50 ? 1.0f : 0.3f);
					}
					if (selectedPoint > 1) {
						horizontalInput = Mathf.Lerp(horizontalInput, 1.0f, furthestHit < 50 ? 1.0f : 0.3f);
					}
				}
				// Jump only with nothing overhead within 250 units, no roll pending, and the
				// target within √500000 ≈ 707 units and higher; more than 50 units higher also
				// cuts throttle.
				if (!Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.up), out hit, 250, layermask) && !startedRoll && (target.position - this.transform.position).sqrMagnitude < 500000) {
					if (target.position.y > this.transform.position.y) {
						if ((target.position - this.transform.position).sqrMagnitude < 500000 && (target.position.y - this.transform.position.y) > 50) {
							verticalInput = 0;
						}
						else if (target.position.y <= this.transform.position.y) {
							verticalInput *= 0.5f;
						}
						spaceButton = true;
					}
					else {
						spaceButton = false;
					}
				}
				else {
					Debug.DrawLine(this.transform.position, hit.point, Color.white);
					spaceButton = false;
				}
			}
			else {
				timeBetweenControl -= Time.deltaTime;
			}
			// Moving less than √50 ≈ 7.1 units in 1.5 seconds makes the bot reverse; otherwise it
			// drives forward.
			if (lastPosCheck <= 0) {
				lastPosCheck = 1.5f;
				if ((lastPos - this.transform.position).sqrMagnitude < 50.0f) {
					verticalInput = -1;
				}
				else {
					verticalInput = 1;
				}
				lastPos = this.transform.position;
				if (verticalInput == -1) {
					int howManyGrounded = 0;
					foreach (WheelCollider wheel in wheels) {
						if (wheel.isGrounded) {
							howManyGrounded += 1;
						}
					}
					// Reversing with at most two wheels grounded suggests the car is tipped over,
					// so a self-righting roll is started.
					if (howManyGrounded <= 2 && !startedRoll) {
						startedRoll = true;
						spaceButton = false;
						StartCoroutine(startRoll());
					}
				}
			}
			else {
				lastPosCheck -= Time.deltaTime;
			}
			if (spaceButton) {
				// While jumping with ground within 15 units below, driving input is zeroed.
				if (Physics.Raycast(this.transform.position, -Vector3.up, out hit, 15, layermask)) {
					verticalInput = 0;
					horizontalInput = 0;
				}
			}
			// These overrides come last so they win. On these levels, dropping below a set height
			// forces a jump unless a roll is recovering.
			if (this.transform.position.y <= 325 && Application.loadedLevelName == "ChokePoint" && !rollDisable) {
				spaceButton = true;
			}
			if (this.transform.position.y <= 95 && Application.loadedLevelName == "Sanctum" && !rollDisable) {
				spaceButton = true;
			}
			if (stopsteer == true) {
				horizontalInput = 0;
			}
			if (rollDisable == true) {
				spaceButton = false;
			}
		}
	}
	/// <summary>
	/// Flips the car if it is still upturned: jumping is blocked for 1.2 seconds, then with at most
	/// one wheel grounded an upward force and roll torque are applied. Jumping stays blocked for
	/// another random 1–2 seconds.
	/// </summary>
	public virtual IEnumerator startRoll() {
		rollDisable = true;
		yield return new WaitForSeconds(1.2f);
		int howManyG = 0;
		foreach (WheelCollider wheel in wheels) {
			if (wheel.isGrounded) {
				howManyG += 1;
			}
		}
		if (howManyG <= 1) {
			this.rigidbody.AddForce((float)0, (float)350000, (float)0);
			this.rigidbody.AddRelativeTorque((float)0, (float)0, (float)20000000);
		}
		startedRoll = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 2.0f));
		rollDisable = false;
	}
}
