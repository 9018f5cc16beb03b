/*
 * Applies incoming weapon damage to a vehicle from three sources: flame particles that touch it,
 * and missile and rocket hits that arrive as "attacker|level[|multiplier]" strings. Each handler
 * runs the same steps. It first requires that the vehicle is owned locally or AI-controlled,
 * alive, not AFK and not invincible. It then sums an armor reduction from the owned armor flags,
 * scales damage by that reduction and any active shield, cancels a grapple, and lowers
 * currenthealth and armorHealth. A hit that brings health to zero or below broadcasts findkiller,
 * drives the death UI, chat and CTF flag drop, and freezes the car; any other hit adds to the
 * attacker's tally in killedby and broadcasts a smoke level.
 */
using UnityEngine;

public partial class CalculateHealth : Photon.MonoBehaviour 
{
	/// <summary>
	/// Unity calls this when a particle hits this object. Only particles from instantiated flame
	/// prefabs (named "flameprefab(Clone)") are handled; all others are ignored after the name
	/// check.
	/// </summary>
	public virtual void OnParticleCollision (GameObject theparticle)
	{
		// flag is never reassigned, so the CTF test below just checks that gotflag is true.
		bool flag = true;
		if (theparticle.name == "flameprefab(Clone)") {
			gameObject.SendMessage ("flash");
			// The flame's owner, weapon level and team are read through late-bound calls on its
			// FlameScript component. obj stays typed as object and serves as the attacker key in
			// killedby and killerarr.
			object obj = UnityScript.Lang.UnityRuntimeServices.Invoke(theparticle.GetComponent ("FlameScript"), "returnUser", new object[0], typeof(MonoBehaviour));
			int num = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(theparticle.GetComponent ("FlameScript"), "returnLevel", new object[0], typeof(MonoBehaviour)));
			string s = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(UnityScript.Lang.UnityRuntimeServices.Invoke(theparticle.GetComponent ("FlameScript"), "returnTeam", new object[0], typeof(MonoBehaviour)), typeof(string));
			// Damage applies only when the flame's team differs from SpawningScript.team2 and the
			// vehicle is alive (not exactly 0). The flame must also not belong to the local user,
			// the vehicle must not be AFK or invincible, and it must be locally owned and a car.
			// An AI vehicle skips the owner, ownership, car, AFK and invincibility requirements,
			// but the team and alive checks still apply.
			if ((!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(obj, AuthGameObject.username) || aimanager.isAI) && s != SpawningScript.team2 && (photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)) {
				// The burn starts only once per burning period; curBurnner keeps the first
				// attacker while isburning stays set.
				if (!isburning) {
					this.curBurnner = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
					((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("startBurn", PhotonTargets.All, new object[0]);
				}
				float num2 = 0;
				// An active shield takes its own small hit, which grows in steps of 160 weapon
				// levels because num / 160 is integer division.
				if (shieldobject.active) {
					shieldobject.SendMessage ("takeDamage", UnityScript.Lang.UnityBuiltins.parseInt (0.7f + num / 160));
				}
				// Each owned armor adds its base value plus levels[2]/300. For example, hasarmor2
				// and hasarmor3 with levels[2] = "60" give 0.2+0.2 + 0.45+0.2 = 1.05. An AI
				// instead uses its single armorLevel from 0 to 4.
				if ((ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0)) {
					num2 += 0.1f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}
				if ((ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1)) {
					num2 += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}
				if ((ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2)) {
					num2 += 0.45f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}
				if ((ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3)) {
					num2 += 0.65f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}
				// hasarmor5 and hasarmor6 share one test, so owning both adds this bonus only
				// once.
				if ((ChatScript.hasarmor5 && !aimanager.isAI || (ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4))) {
					num2 += 0.35f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}
				// Armors 7 and 8 have no AI equivalent.
				if ((ChatScript.hasarmor7 && !aimanager.isAI)) {
					num2 += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}
				if ((ChatScript.hasarmor8 && !aimanager.isAI)) {
					num2 += 0.3f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
				}				
				if ((ChatScript.hasgtrcar && !aimanager.isAI)) {
				}
				// Capping at 1 keeps the armor term from exceeding full protection before
				// armorHealth scales it.
				if (num2 > 1) {
					num2 = 1;
				}
				// Taking damage ends an active grapple through FireGun's static flags.
				if (FireGun.grappling) {
					FireGun.grappling = false;
					FireGun.stopgrapple = true;
				}				
				// Example: level 320 gives 0.35 + 320/160 = 2.35 (integer division, so levels
				// below 160 add nothing). With num2 = 0.55, armorHealth = 1 and no shield, the hit
				// is 2.35 × 0.45 ≈ 1.06. A shield adds 0.85 to the reduction, capped at 1. During
				// the early tutorial, AI targets take a flat 1.
				currenthealth -= (!(aimanager.isAI && TutorialManager.curTutIndex < 7 && AuthGameObject.showTutorial) ?
				(0.35f + num / 160) * (1 - Mathf.Min (num2 * armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)) : 1);
				stallGlider = true;
				if (!aimanager.isAI) {
					// Armor wears by the unreduced base times (1 - num2), over 150. In the example
					// above, 2.35 × 0.45 / 150 ≈ 0.007. The value is clamped at 0.
					if ((ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8)) {
						armorHealth -= (0.35f + num / 160) * (1 - num2) / 1.5f / 100;
						armorHealth = Mathf.Max (0, armorHealth);						
					} else {
						// A player without armor keeps armorHealth at 1.
						armorHealth = 1;
					}
				}
				// Death path. It runs once per life because currenthealth is pinned to 0 below,
				// which fails the != 0 test on later hits.
				if ((currenthealth <= 0)) {
					// findkiller receives the killer, the victim's name (player or AI), whether
					// the victim's team is not "red", and the kill verb.
					if (((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true))) {
						((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("findkiller", PhotonTargets.All, new object[]{obj, (!aimanager.isAI ? AuthGameObject.username : aimanager.ainame), (!aimanager.isAI ? SpawningScript.team2 != "red" : aimanager.aiteam != "red"), "burned"});
					}
					if (!aimanager.isAI) {
						// The local player gets the screen fade; an AI death is reported to the
						// HUD with its team instead.
						GameObject.Find ("HealthEffect").SendMessage ("setnfo");
						GameObject.Find ("HealthEffect").SendMessage ("Fadeout");
					} else {
						GameObject.Find ("/GUI/HealthDisplay").SendMessage ("aiDeath", aimanager.aiteam);
					}
					currenthealth = 0;
					// The text is joined with late-bound addition because obj is typed as object.
					chatGUI.SendMessage ("OutsideSystem", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator ("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator ("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator ("op_Addition", obj, " burned "), username), "!"));
					// This produces a label such as "<killer> (lvl 5 Flamethrower)".
					GameObject.Find ("/GUI/HealthDisplay").SendMessage ("killerusername", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator ("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator ("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator ("op_Addition", obj, " (lvl "), num), " Flamethrower)"));
					// A local player carrying the flag in Capture the Flag drops it at the car's
					// current position.
					if ((CTFFlagSender.gotflag == flag && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI)) {
						gameObject.SendMessage ("setctf", false);
						gameObject.SendMessage ("dropflagdel", maincar.transform.position);
						chatGUI.SendMessage ("OutsideSystem", Boo.Lang.Runtime.RuntimeServices.op_Addition (username, " dropped the flag."));
					}
					if ((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)) {
						tchooseGUI.SendMessage ("addkiller", obj);
					}
					// The car is frozen, and the attacker history is emptied so the next life
					// starts fresh.
					CalculateHealth.rounddeaths++;
					updatehealth = true;
					maincar.isKinematic = true;
					killerarr.Clear ();
					killedby.Clear ();
				} else {
					// killedby keeps a running score per attacker, and killerarr records each
					// attacker once, in first-hit order. The flame score is 0.1 + num/60 with
					// integer division, so level 120 adds 2.1. This score is separate from the
					// damage applied.
					if ((!killedby.ContainsKey (obj))) {
						killedby.Add (obj, 0.1f + num / 60);
						killerarr.Add (obj);
					} else {
						// Stored values are object-typed, so the sum goes through the runtime's
						// addition operator.
						killedby [obj] = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", killedby [obj], (0.1f + num / 60));
					}
					((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("setsmoke", PhotonTargets.All, new object[]{currenthealth});
					if (!aimanager.isAI) {
						// At 15 health or less the overlay is fixed at 65 and reseteffects is set.
						// Above 15 it scales with damage taken; for example, health 48 gives
						// (100-48)/1.3 = 40.
						if (!(currenthealth > 15f)) {
							GameObject.Find ("HealthEffect").SendMessage ("FadeAt", 65f);
							reseteffects = true;
						} else {					
							GameObject.Find ("HealthEffect").SendMessage ("FadeTo", (100f - currenthealth) / 1.3f);
						}
					}
				}
				// Set on both branches so the health display refreshes after any accepted hit.
				updatehealth = true;
			}
		}
	}

	/// <summary>
	/// u must hold at least "attacker|level". Without a '|', indexing [1] throws. An optional third
	/// field multiplies the damage.
	/// </summary>
	public virtual void missileHit (string u)
	{
		bool flag = true;
		string text = u.Split ('|') [0];
		int num = UnityScript.Lang.UnityBuiltins.parseInt(u.Split ('|') [1]);
		gameObject.SendMessage ("flash");
		// This uses the same gate as the flame handler, but without the attacker or team checks.
		if ((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)) {
			float num2 = 0;
			if (shieldobject.active) {
				// Example: level 40 sends 30 + 40/8 = 35 to the shield.
				shieldobject.SendMessage ("takeDamage", UnityScript.Lang.UnityBuiltins.parseInt(30 + num / 8));
			}			
			if ((ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0)) {
				num2 += 0.1f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1)) {
				num2 += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2)) {
				num2 += 0.45f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3)) {
				num2 += 0.65f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor5 && !aimanager.isAI || (ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4))) {
				num2 += 0.35f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor7 && !aimanager.isAI)) {
				num2 += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}	
			if ((ChatScript.hasarmor8 && !aimanager.isAI)) {
				num2 += 0.3f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}	
			if ((ChatScript.hasgtrcar && !aimanager.isAI)) {
			}
			if (num2 > 1) {
				num2 = 1;
			}
			if (FireGun.grappling) {
				FireGun.grappling = false;
				FireGun.stopgrapple = true;
			}
			// The damage is a random float between (10 + num/8) and (15 + num/8), scaled by the
			// armor/shield factor and the optional multiplier. At level 40 with no armor or shield
			// the range is 15–20; "|2" doubles it to 30–40.
			float num3 = ((u.Split ('|').Length <= 2 ? 1 : UnityScript.Lang.UnityBuiltins.parseFloat(u.Split ('|') [2]))) * UnityEngine.Random.Range((10 + num / 8) *
			(1 - Mathf.Min (num2 * armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)), (15 + num / 8) * (1 - Mathf.Min (num2 * armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)));
			// The health before the hit is saved so the exact loss can be reported to the
			// attacker.
			float num5 = currenthealth;
			currenthealth -= (!(aimanager.isAI && TutorialManager.curTutIndex < 7 && AuthGameObject.showTutorial) ? num3 : 1);
			// A hit-damage report goes only to attackers not named as one of MasterServerScript's
			// AI names and resolvable to a Photon player. A tutorial AI target reports 1.
			if (text != MasterServerScript.ainame && text != MasterServerScript.ainame2 && text != MasterServerScript.ainame3) {
				PhotonPlayer photonPlayer = usernameToPlayer (text);
				if ((object)photonPlayer != null) {
					((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("hD", photonPlayer, Mathf.RoundToInt (num5 - currenthealth));
				}
			}
			stallGlider = true;
			if (!aimanager.isAI) {
				if ((ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8)) {
					// Armor wear uses a fresh random roll, so it does not follow num3 and ignores
					// the multiplier.
					armorHealth -= UnityEngine.Random.Range((10 + num / 8), (15 + num / 8)) * (1 - num2) / 1.5f / 100;
					armorHealth = Mathf.Max (0, armorHealth);
				} else {
					armorHealth = 1;
				}
			}
			if ((currenthealth <= 0)) {
				if (((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true))) {
					((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("findkiller", PhotonTargets.All, new object[]{text, (!aimanager.isAI ? AuthGameObject.username : aimanager.ainame), (!aimanager.isAI ? SpawningScript.team2 != "red" : aimanager.aiteam != "red"), "blew up"});
				}
				if (!aimanager.isAI) {
					GameObject.Find ("HealthEffect").SendMessage ("setnfo");
					GameObject.Find ("HealthEffect").SendMessage ("Fadeout");
				} else {
					GameObject.Find ("/GUI/HealthDisplay").SendMessage ("aiDeath", aimanager.aiteam);
				}
				currenthealth = 0;
				chatGUI.SendMessage ("OutsideSystem", Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (text, " blew up "), username), "!"));
				// The kill label names the Missile Launcher with the attacker's level.
				GameObject.Find ("/GUI/HealthDisplay").SendMessage ("killerusername", Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (text, " (lvl "), (object)num), " Missile Launcher)"));
				if ((CTFFlagSender.gotflag == flag && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI)) {
					gameObject.SendMessage ("setctf", false);
					gameObject.SendMessage ("dropflagdel", maincar.transform.position);
					chatGUI.SendMessage ("OutsideSystem", Boo.Lang.Runtime.RuntimeServices.op_Addition (username, " dropped the flag."));
				}
				if ((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)) {
					tchooseGUI.SendMessage ("addkiller", text);
				}
				CalculateHealth.rounddeaths++;
				updatehealth = true;
				maincar.isKinematic = true;
				killerarr.Clear ();
				killedby.Clear ();
			} else {
				if ((!killedby.ContainsKey (text))) {
					// The missile tally adds 12 + num/2; for example, level 40 adds 32.
					killedby.Add (text, 12 + num / 2);
					killerarr.Add (text);
				} else {
					killedby [text] = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", killedby [text], 12 + num / 2);
				}
				((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("setsmoke", PhotonTargets.All, new object[]{currenthealth});
				if (!aimanager.isAI) {
					if (!(currenthealth > 15f)) {
						GameObject.Find ("HealthEffect").SendMessage ("FadeAt", 65f);
						reseteffects = true;
					} else {					
						GameObject.Find ("HealthEffect").SendMessage ("FadeTo", (100f - currenthealth) / 1.3f);
					}
				}
			}
			updatehealth = true;
		}
	}

	/// <summary>
	/// Takes the same "attacker|level[|multiplier]" input as missileHit, but with heavier base
	/// damage.
	/// </summary>
	public virtual void rockethit (string u)
	{
		bool flag = true;
		string text = u.Split ('|') [0];
		int num = UnityScript.Lang.UnityBuiltins.parseInt(u.Split ('|') [1]);
		gameObject.SendMessage ("flash");
		if ((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)) {
			float num2 = 0;
			if (shieldobject.active) {
				// Example: level 50 sends 50 + 50/5 = 60 to the shield.
				shieldobject.SendMessage ("takeDamage", UnityScript.Lang.UnityBuiltins.parseInt(50 + num / 5));
			}			
			if ((ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0)) {
				num2 += 0.1f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1)) {
				num2 += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2)) {
				num2 += 0.45f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3)) {
				num2 += 0.65f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor5 && !aimanager.isAI || (ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4))) {
				num2 += 0.35f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasarmor7 && !aimanager.isAI)) {
				num2 += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}	
			if ((ChatScript.hasarmor8 && !aimanager.isAI)) {
				num2 += 0.3f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels [2]) / 300f;
			}
			if ((ChatScript.hasgtrcar && !aimanager.isAI)) {
			}
			if (num2 > 1) {
				num2 = 1;
			}
			if (FireGun.grappling) {
				FireGun.grappling = false;
				FireGun.stopgrapple = true;
			}
			// The roll is between (30 + num/5) and (40 + num/5); at level 50 with no protection
			// that is 40–50, times the optional multiplier.
			float num3 = ((u.Split ('|').Length <= 2 ? 1 : UnityScript.Lang.UnityBuiltins.parseFloat(u.Split ('|') [2]))) * UnityEngine.Random.Range((30 + num / 5) *
			(1 - Mathf.Min (num2 * armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)), (40 + num / 5) * (1 - Mathf.Min (num2 * armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)));
			float num4 = num3;
			float num5 = currenthealth;
			// Tutorial AI targets take a flat 1 instead of num4.
			currenthealth -= (!(aimanager.isAI && TutorialManager.curTutIndex < 7 && AuthGameObject.showTutorial) ? num4 : 1);
			if (text != MasterServerScript.ainame && text != MasterServerScript.ainame2 && text != MasterServerScript.ainame3) {
				PhotonPlayer photonPlayer = usernameToPlayer (text);
				if ((object)photonPlayer != null) {
					((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("hD", photonPlayer, Mathf.RoundToInt (num5 - currenthealth));
				}
			}
			stallGlider = true;
			// A tutorial player's health never drops below 5 from rockets, so the death branch
			// cannot run for them. This clamp comes after the hD report, so the attacker sees the
			// unclamped loss.
			if (AuthGameObject.showTutorial && !aimanager.isAI) {
				currenthealth = Mathf.Max (currenthealth, 5);
			}
			if (!aimanager.isAI) {
				if ((ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8)) {
					// Wear uses its own 30–40 + num/5 roll, not num4.
					armorHealth -= UnityEngine.Random.Range((30 + num / 5), (40 + num / 5)) * (1 - num2) / 1.5f / 100;
					armorHealth = Mathf.Max (0, armorHealth);
				} else {
					armorHealth = 1;
				}
			}
			if ((currenthealth <= 0)) {
				if (((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true))) {
					((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("findkiller", PhotonTargets.All, new object[]{text, (!aimanager.isAI ? AuthGameObject.username : aimanager.ainame), (!aimanager.isAI ? SpawningScript.team2 != "red" : aimanager.aiteam != "red"), "blew up"});
				}
				if (!aimanager.isAI) {
					GameObject.Find ("HealthEffect").SendMessage ("setnfo");
					GameObject.Find ("HealthEffect").SendMessage ("Fadeout");
				} else {
					GameObject.Find ("/GUI/HealthDisplay").SendMessage ("aiDeath", aimanager.aiteam);
				}
				currenthealth = 0;
				chatGUI.SendMessage ("OutsideSystem", Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (text, " blew up "), username), "!"));
				// The kill label names the Rocket Launcher.
				GameObject.Find ("/GUI/HealthDisplay").SendMessage ("killerusername", Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (Boo.Lang.Runtime.RuntimeServices.op_Addition (text, " (lvl "), (object)num), " Rocket Launcher)"));
				if ((CTFFlagSender.gotflag == flag && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI)) {
					gameObject.SendMessage ("setctf", false);
					gameObject.SendMessage ("dropflagdel", maincar.transform.position);
					chatGUI.SendMessage ("OutsideSystem", Boo.Lang.Runtime.RuntimeServices.op_Addition (username, " dropped the flag."));
				}
				if ((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)) {
					tchooseGUI.SendMessage ("addkiller", text);
				}
				CalculateHealth.rounddeaths++;
				maincar.isKinematic = true;
				updatehealth = true;
				killerarr.Clear ();
				killedby.Clear ();
			} else {
				if ((!killedby.ContainsKey (text))) {
					// The rocket tally adds 30 + num/5; for example, level 50 adds 40.
					killedby.Add (text, 30 + num / 5);
					killerarr.Add (text);
				} else {
					killedby [text] = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", killedby [text], 30 + num / 5);
				}
				((PhotonView)gameObject.GetComponent (typeof(PhotonView))).RPC ("setsmoke", PhotonTargets.All, new object[]{currenthealth});
				if (!aimanager.isAI) {
					if (!(currenthealth > 15f)) {
						GameObject.Find ("HealthEffect").SendMessage ("FadeAt", 65f);
						reseteffects = true;
					} else {					
						GameObject.Find ("HealthEffect").SendMessage ("FadeTo", (100f - currenthealth) / 1.3f);
					}
				}
			}
			// Refreshes the health display after any hit that passed the gate.
			updatehealth = true;
		}
	}
}
