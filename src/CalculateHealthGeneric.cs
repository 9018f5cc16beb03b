/*
 * Handles a networked car's health: it applies incoming explosion and blade hits, tracks who
 * damaged it, and runs the death-and-respawn sequence. Each hit handler follows the same steps. It
 * checks that this client simulates the car (its own view or an AI), builds an armor reduction
 * fraction, and subtracts damage from currenthealth. It also wears down armorHealth, then either
 * reports a kill over RPC or records the attacker in killedby/killerarr. The handlers share state
 * with the rest of the class, such as currenthealth, armorHealth, updatehealth and maincar. Flag
 * drops in Capture the Flag go through the same setctf/dropflagdel messages used by externaldrop.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class CalculateHealth : Photon.MonoBehaviour  {
	/// <summary>
	/// Death sequence run on every client. It leaves a tagged DeathIcon marker, disables the car,
	/// waits four seconds, respawns AI cars at a random team spawn, then re-enables everything. The
	/// hit handlers set maincar.isKinematic to true on death, and this routine turns it back off
	/// for AI only.
	/// </summary>
	[RPC]
	public virtual IEnumerator killonall( Vector3 pos ) {
		// Only the master client triggers the AI blow-up RPC and kill smoke, so an AI death is
		// broadcast once rather than once per client.
		if (aimanager.isAI && PhotonNetwork.isMasterClient) {
			((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("aiBlowupNetwork",PhotonTargets.All, new object[0]);
			aimanager.isDead = true;
			everyoneKillSmoke();
		}
		// The marker object is positioned at the death point and tagged so it can be found among
		// DeadCars. It is handed to the destroy component only after the wait below.
		GameObject icon = new GameObject("DeathIcon");
		icon.transform.position = pos;
		icon.tag = "DeadCars";
		DisableAll();
		yield return new WaitForSeconds(4);
		if (aimanager.isAI) {
			aimanager.isDead = false;
			// Random.Range with integer arguments excludes the upper bound, so ran is 0 to 5 and
			// each branch below picks one of six spawn transforms. Red AIs use redspawn1 to
			// redspawn6, and every other team uses spawn1 to spawn6.
			var ran = Random.Range(0,6);
			var spwnsrc = (SpawningScript) GameObject.Find( "/Spawn Point" ).GetComponent("SpawningScript");
			if (teamtype == "red") {
				if (ran == 0) {
					maincar.transform.position = spwnsrc.redspawn1.transform.position; maincar.transform.rotation = spwnsrc.redspawn1.transform.rotation;
				}
				if (ran == 1) {
					maincar.transform.position = spwnsrc.redspawn2.transform.position; maincar.transform.rotation = spwnsrc.redspawn2.transform.rotation;
				}
				if (ran == 2) {
					maincar.transform.position = spwnsrc.redspawn3.transform.position; maincar.transform.rotation = spwnsrc.redspawn3.transform.rotation;
				}
				if (ran == 3) {
					maincar.transform.position = spwnsrc.redspawn4.transform.position; maincar.transform.rotation = spwnsrc.redspawn4.transform.rotation;
				}
				if (ran == 4) {
					maincar.transform.position = spwnsrc.redspawn5.transform.position; maincar.transform.rotation = spwnsrc.redspawn5.transform.rotation;
				}
				if (ran == 5) {
					maincar.transform.position = spwnsrc.redspawn6.transform.position; maincar.transform.rotation = spwnsrc.redspawn6.transform.rotation;
				}
			} else {
				if (ran == 0) {
					maincar.transform.position = spwnsrc.spawn1.transform.position; maincar.transform.rotation = spwnsrc.spawn1.transform.rotation;
				}
				if (ran == 1) {
					maincar.transform.position = spwnsrc.spawn2.transform.position; maincar.transform.rotation = spwnsrc.spawn2.transform.rotation;
				}
				if (ran == 2) {
					maincar.transform.position = spwnsrc.spawn3.transform.position; maincar.transform.rotation = spwnsrc.spawn3.transform.rotation;
				}
				if (ran == 3) {
					maincar.transform.position = spwnsrc.spawn4.transform.position; maincar.transform.rotation = spwnsrc.spawn4.transform.rotation;
				}
				if (ran == 4) {
					maincar.transform.position = spwnsrc.spawn5.transform.position; maincar.transform.rotation = spwnsrc.spawn5.transform.rotation;
				}
				if (ran == 5) {
					maincar.transform.position = spwnsrc.spawn6.transform.position; maincar.transform.rotation = spwnsrc.spawn6.transform.rotation;
				}
			}
			// Restores physics that was frozen when the car died, so the respawned AI can move
			// again.
			maincar.isKinematic = false;
		}
		icon.AddComponent("DestroyAfter4");
		icon.SendMessage("StartDestroy", 25f);
		// Resets maincounter before re-enabling, so the revived car starts from zero.
		maincounter = 0;
		// A destroyed Unity object evaluates as false. The check keeps the coroutine from being
		// started on a component removed during the four-second wait.
		if (this) StartCoroutine(EnableAll());
	}

	/// <summary>
	/// Drops the flag at the car's current position and announces it in chat, but only for a human
	/// player who holds the flag in Capture the Flag.
	/// </summary>
	public virtual void externaldrop(  ) {
		bool a = true;
		if (CTFFlagSender.gotflag == a && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI && !aimanager.isAI) {
			gameObject.SendMessage("setctf", false);
			gameObject.SendMessage("dropflagdel", maincar.transform.position);
			chatGUI.SendMessage("OutsideSystem", (username + " dropped the flag."));
		}
	}

	/// <summary>
	/// u is "attacker|damage" or "attacker|damage|multiplier". a[1] is parsed both as an int for
	/// the shield and as a float for health, and the multiplier defaults to 1 when there are only
	/// two fields.
	/// </summary>
	public virtual void explosionHit( string u ) {
		bool gr = true;
		var a = u.Split("|"[0]);
		gameObject.SendMessage("flash");
		// Damage applies only on the client that simulates this car (its own view, or any AI)
		// while it is a car, still alive and not AFK. The flash above plays regardless.
		if ((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI)){
			if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) {
				// k is the armor reduction fraction. A human adds a term for each armor flag it
				// holds, and an AI adds the term for its armorLevel (0 to 4). Each term is a base
				// value plus levels[2]/300, so several flags can stack past 1.
				float k = 0; if (shieldobject.active) shieldobject.SendMessage("takeDamage", int.Parse(a[1]));
				if (ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0) {
					k += 0.1f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1) {
					k += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2) {
					k += 0.45f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3) {
					k += 0.65f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor5 && !aimanager.isAI || ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4) {
					k += 0.35f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor7 && !aimanager.isAI) {
					k += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor8 && !aimanager.isAI) {
					k += 0.3f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				// Caps the fraction at 1, so armor alone can at most cancel all damage.
				if (!(k <= 1)) k = 1;
				if (FireGun.grappling) {
					FireGun.grappling = false; FireGun.stopgrapple = true;
				}
				var healthBefore = currenthealth;
				// Damage is multiplier × round(damage) × (1 − min(k·armorHealth + 0.85 if
				// shielded, 1)). AI cars take a flat 1 while the tutorial is shown below step 7.
				// Example: damage 40, armor3 only, levels[2] 30 gives k = 0.45 + 0.1 = 0.55 and a
				// loss of 40 × 0.45 = 18. Add a shield and the min reaches 1, so the loss is 0.
				currenthealth -= Mathf.Abs( (!aimanager.isAI || TutorialManager.curTutIndex >= 7 || !AuthGameObject.showTutorial)?
						(a.Length <= 2? 1f : UnityBuiltins.parseFloat(u.Split("|"[0])[2])) * Mathf.Round(UnityBuiltins.parseFloat(a[1])) * (1-Mathf.Min(k*armorHealth+(!shieldobject.active?0:0.85f), 1)):1
				);
				var aa = usernameToPlayer(a[0]);
				// Sends the health actually removed back to the attacker's player, if the name
				// resolves, so they can see the hit.
				if (aa != null) ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("hD",aa,	new object[] { Mathf.RoundToInt(healthBefore - currenthealth) });
				stallGlider = true;
				// The else binds to the inner if. A human with no armor gets armorHealth reset to
				// 1, and AI cars never change it. With the example above, wear is 40 × 0.45 / 1.5
				// / 100 = 0.12, floored at 0.
				if (!aimanager.isAI) if (ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8) {
					armorHealth -= Mathf.Round(UnityBuiltins.parseFloat(a[1])) * (1 - k) / 1.5f / 100;
					armorHealth = Mathf.Max(0, armorHealth);
				} else armorHealth = 1.0f;
				// Death branch. It broadcasts findkiller with the attacker, the victim's name, a
				// not-red team flag and the kill verb, updates HUD effects and clamps health to 0.
				if (currenthealth <= 0) {
					if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("findkiller",PhotonTargets.All,new object[] { a[0],aimanager.isAI?aimanager.ainame:AuthGameObject.username,!aimanager.isAI && SpawningScript.team2 != "red" || aimanager.isAI && aimanager.aiteam != "red", "fragged" });
					if (!aimanager.isAI) {
						GameObject.Find("HealthEffect").SendMessage("setnfo");
						GameObject.Find("HealthEffect").SendMessage("Fadeout");
					} else GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", aimanager.aiteam);
					currenthealth = 0;
					// A hit from the local player's own name, or from the AI's own name, counts as
					// a suicide and shows "YOU" as the killer.
					if (AuthGameObject.username == a[0] || aimanager.ainame == a[0]) {
						chatGUI.SendMessage("OutsideSystem", (username + " killed himself!"));
						GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
					} else {
						chatGUI.SendMessage("OutsideSystem", ( 
							a[0] + " fragged " + username + "!"));
						GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername",( 
							a[0] + " (explosion damage)"));
					}
					if (CTFFlagSender.gotflag == gr && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI) {
						gameObject.SendMessage("setctf", false);
						gameObject.SendMessage("dropflagdel", maincar.transform.position);
						chatGUI.SendMessage("OutsideSystem", (username + " dropped the flag."));
					}
					if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) tchooseGUI.SendMessage("addkiller", a[0]);
					++rounddeaths;
					updatehealth = true;
					// Freezes the wreck. killonall undoes this for AI respawns.
					maincar.isKinematic = true;
					// Assist tallies are cleared on death unless the killer is the local user.
					if (AuthGameObject.username != a[0]) {
						killerarr.Clear();
						killedby.Clear();
					}
				} else {
					// While alive, killedby accumulates the raw damage per attacker and killerarr
					// keeps first-hit order. Hits carrying the local user's name are not recorded.
					if (AuthGameObject.username != a[0]) if (!killedby.ContainsKey(a[0])) {
						killedby.Add(a[0], int.Parse(a[1]));
						killerarr.Add(a[0]);
					} else killedby[a[0]] = System.Convert.ToSingle(killedby[a[0]]) + int.Parse(a[1]);
					((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("setsmoke",PhotonTargets.All,	new object[] { currenthealth });
					// Screen damage effect for humans only. At 15 health or less it fades to a
					// fixed 65 and flags a reset. Otherwise it fades by (100 − health)/1.3, so
					// health 60 gives about 30.8.
					if (!aimanager.isAI) if (currenthealth <= 15) {
						GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
						reseteffects = true;
					} else GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - currenthealth)/1.3f);
				}
				updatehealth = true;
			}
		}
	}

	/// <summary>
	/// Large blade contact. u is "attacker|level", and level/2 uses integer division, so level 7
	/// contributes 3. The damage range scales with Time.deltaTime, so the amount lost in one call
	/// depends on the frame time.
	/// </summary>
	public virtual void bladeHitLarge( string u ) {
		bool a = true;
		var b = u.Split("|"[0])[0];
		var level = int.Parse(u.Split("|"[0])[1]);
		gameObject.SendMessage("flash");
		if ((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI)) {
			// Hits carrying the local user's name are ignored here, for AI cars as well as
			// players.
			if (((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) && b != AuthGameObject.username) {
				// The shield absorbs 65 + level/2 per call, independent of frame time.
				float k = 0; if (shieldobject.active) shieldobject.SendMessage("takeDamage", int.Parse(""+(65 + level/2)));
				if (ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0) {
					k += 0.1f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1) {
					k += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2) {
					k += 0.45f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3) {
					k += 0.65f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor5 && !aimanager.isAI || ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4) {
					k += 0.35f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor7 && !aimanager.isAI) {
					k += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor8 && !aimanager.isAI) {
					k += 0.3f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (!(k <= 1)) k = 1;
				if (FireGun.grappling) {
					FireGun.grappling = false; FireGun.stopgrapple = true;
				}
				// Damage is a random value between (20·dt + level/2) and (36·dt + level/2), both
				// scaled by the same armor/shield factor as explosions. Example: level 10, dt
				// 0.02, no armor gives a range of 5.4 to 5.72.
				var second = Random.Range((20 * Time.deltaTime + level / 2) * (1-Mathf.Min(k*armorHealth+(!shieldobject.active?0:0.85f), 1)), (36 * Time.deltaTime + level / 2) * (1-Mathf.Min(k*armorHealth+(!shieldobject.active?0:0.85f), 1)));
				// AI cars take a flat 1 while the tutorial is shown below step 7.
				currenthealth -= (!aimanager.isAI || TutorialManager.curTutIndex >= 7 || !AuthGameObject.showTutorial) ? second : 1;
				stallGlider = true;
				if (!aimanager.isAI) if (ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8) {
					// Armor wear uses its own random draw from the unscaled range, so it does not
					// match the health actually lost and ignores the shield.
					armorHealth -= Random.Range(20 * Time.deltaTime + level / 2, 36 * Time.deltaTime + level / 2) * (1 - k) / 1.5f / 100;
					armorHealth = Mathf.Max(0, armorHealth);
				} else armorHealth = 1.0f;
				if (currenthealth <= 0) {
					if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("findkiller",PhotonTargets.All,new object[] { b,aimanager.isAI?aimanager.ainame:AuthGameObject.username,!aimanager.isAI && SpawningScript.team2 != "red" || aimanager.isAI && aimanager.aiteam != "red", "sliced" });
					if (!aimanager.isAI) {
						GameObject.Find("HealthEffect").SendMessage("setnfo");
						GameObject.Find("HealthEffect").SendMessage("Fadeout");
					} else GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", aimanager.aiteam);
					currenthealth = 0;
					if (AuthGameObject.username == b || aimanager.ainame == b) {
						chatGUI.SendMessage("OutsideSystem", (username + " killed himself!"));
						GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
					} else {
						chatGUI.SendMessage("OutsideSystem", ( 
							b + " sliced " + username + "!"));
						GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername",( 
							b + " (lvl " + level + " Melee Slicer Armor)"));
					}
					if (CTFFlagSender.gotflag == a && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI) {
						gameObject.SendMessage("setctf", false);
						gameObject.SendMessage("dropflagdel", maincar.transform.position);
						chatGUI.SendMessage("OutsideSystem", (username + " dropped the flag."));
					}
					if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) tchooseGUI.SendMessage("addkiller", b);
					++rounddeaths;
					updatehealth = true;
					maincar.isKinematic = true;
					if (AuthGameObject.username != b) {
						killerarr.Clear();
						killedby.Clear();
					}
				} else {
					// The tally records a nominal 10 + level/2 per hit rather than the random
					// damage dealt.
					if (AuthGameObject.username != b) if (!killedby.ContainsKey(b + "")) {
						killedby.Add(b + "",  10 + level / 2);
						killerarr.Add(b);
					} else killedby[b+""] = System.Convert.ToSingle(killedby[b+""]) + (10 + level / 2);
					((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("setsmoke",PhotonTargets.All,	new object[] { currenthealth });
					if (!aimanager.isAI) if (currenthealth <= 15) {
						GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
						reseteffects = true;
					} else GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - currenthealth)/1.3f);
				}
				updatehealth = true;
			}
		}
	}

	/// <summary>
	/// Smaller blade contact. It follows the same steps as bladeHitLarge, but with a 10 to 18 × dt
	/// range, a 5 + level/2 tally and a different killer label.
	/// </summary>
	public virtual void bladeHit( string u ) {
		bool a = true;
		var b = u.Split("|"[0])[0];
		var level = int.Parse(u.Split("|"[0])[1]);
		gameObject.SendMessage("flash");
		if ((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI)) {
			// Unlike bladeHitLarge, an AI car accepts hits under any attacker name, and only human
			// players skip hits carrying their own name.
			if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) if (b != AuthGameObject.username || aimanager.isAI) {
				float k = 0; if (shieldobject.active) shieldobject.SendMessage("takeDamage", int.Parse(""+(65 + level/2)));
				if (ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0) {
					k += 0.1f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1) {
					k += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2) {
					k += 0.45f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3) {
					k += 0.65f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor5 && !aimanager.isAI || ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4) {
					k += 0.35f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor7 && !aimanager.isAI) {
					k += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (ChatScript.hasarmor8 && !aimanager.isAI) {
					k += 0.3f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
				} 
				if (!(k <= 1)) k = 1;
				if (FireGun.grappling) {
					FireGun.grappling = false; FireGun.stopgrapple = true;
				}
				// Example: level 4, dt 0.02, armor factor 1 gives a random loss between 2.2 and
				// 2.36.
				var second = Random.Range((10 * Time.deltaTime + level / 2) * (1-Mathf.Min(k*armorHealth+(!shieldobject.active?0:0.85f), 1)), (18 * Time.deltaTime + level / 2) * (1-Mathf.Min(k*armorHealth+(!shieldobject.active?0:0.85f), 1)));
				currenthealth -= (!aimanager.isAI || TutorialManager.curTutIndex >= 7 || !AuthGameObject.showTutorial) ? second : 1;
				stallGlider = true;
				if (!aimanager.isAI) if (ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8) {
					armorHealth -= Random.Range(10 * Time.deltaTime + level / 2, 18 * Time.deltaTime + level / 2) * (1 - k) / 1.5f / 100;
					armorHealth = Mathf.Max(0, armorHealth);
				} else armorHealth = 1.0f;
				if (currenthealth <= 0) {
					if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("findkiller",PhotonTargets.All,new object[] { b,aimanager.isAI?aimanager.ainame:AuthGameObject.username,!aimanager.isAI && SpawningScript.team2 != "red" || aimanager.isAI && aimanager.aiteam != "red", "sliced" });
					if (!aimanager.isAI) {
						GameObject.Find("HealthEffect").SendMessage("setnfo");
						GameObject.Find("HealthEffect").SendMessage("Fadeout");
					} else GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", aimanager.aiteam);
					currenthealth = 0;
					if (AuthGameObject.username == b || aimanager.ainame == b) {
						chatGUI.SendMessage("OutsideSystem", (username + " killed himself!"));
						GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
					} else {
						chatGUI.SendMessage("OutsideSystem", ( 
							b + " sliced " + username + "!"));
						GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername",( 
							b + " (lvl " + level + " Melee Ramming Blade)"));
					}
					if (CTFFlagSender.gotflag == a && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI) {
						gameObject.SendMessage("setctf", false);
						gameObject.SendMessage("dropflagdel", maincar.transform.position);
						chatGUI.SendMessage("OutsideSystem", (username + " dropped the flag."));
					}
					if ((!aimanager.isAI && !FireGun.isInvincible) || aimanager.isAI) tchooseGUI.SendMessage("addkiller", b);
					++rounddeaths;
					updatehealth = true;
					maincar.isKinematic = true;
					if (AuthGameObject.username != b) {
						killerarr.Clear();
						killedby.Clear();
					}
				} else {
					// Unlike the other handlers, the key is b itself rather than b + "". The
					// nominal 5 + level/2 is added per hit.
					if (AuthGameObject.username != b) if (!killedby.ContainsKey(b)) {
						killedby.Add(b, 5 + level / 2);
						killerarr.Add(b);
					} else killedby[b] = System.Convert.ToSingle(killedby[b]) + (5 + level / 2);
					((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("setsmoke",PhotonTargets.All,	new object[] { currenthealth });
					if (!aimanager.isAI) if (currenthealth <= 15) {
						GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
						reseteffects = true;
					} else GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - currenthealth)/1.3f);
				}
				updatehealth = true;
			}
		}
	}
}
