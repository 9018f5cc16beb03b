/*
 * Applies incoming hit damage to a car, from an EMP grenade, a grenade or a bullet, and handles
 * either its death or its survival. Each handler takes a "|"-separated message: the attacker name,
 * the weapon level, and an optional damage multiplier. A hit passes through the same guards in
 * every handler, then a summed armor reduction, then a damage roll, and the health loss is
 * reported back to the attacker. After that the static armorHealth is worn down, and the car
 * either dies, which broadcasts the kill, drops a carried flag and resets kill tracking, or
 * survives, which adds the attacker's assist score and updates the smoke and screen effects. AI
 * cars take the same path, but their armor comes from aimanager.armorLevel, and the player-only
 * screen and armor-wear steps are skipped for them.
 */
using System;

public partial class CalculateHealth : Photon.MonoBehaviour
{
	/// <summary>
	/// Handles an EMP grenade hit. Damage rolls between 15 and 20 plus half the level, and the
	/// shield takes 65 plus half the level.
	/// </summary>
	public virtual void  empgrenadeHit(string u)
	{
		// flagHeld is never changed, so the flag check further down only tests that
		// CTFFlagSender.gotflag is true.
		bool flagHeld = true;
		// The message needs at least two "|" fields, or the index [1] on the next line throws.
		string attacker = u.Split(new char[]{"|"[0]})[0];
		// level is an int, so every level / 2 in this handler is integer division: level 7 gives
		// 3.
		int level = UnityScript.Lang.UnityBuiltins.parseInt(u.Split(new char[]{"|"[0]})[1]);
		((UnityEngine.Component)this).gameObject.SendMessage("flash");
		// All five guards must pass before any damage is applied. The car must be locally owned or
		// AI, in car mode, not already at 0 health, and not AFK. A player must not be invincible,
		// and the attacker must not be the local username.
		if ((bool)this.photonView.isMine || (bool)this.aimanager.isAI)
			if (ChatScript.isCar || (bool)this.aimanager.isAI)
				if (this.currenthealth != 0)
					if (!isafking || (bool)this.aimanager.isAI)
						if ((!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true) && attacker != AuthGameObject.username)
						{
							// armorR is the fraction of damage absorbed, from 0 to 1. A player
							// adds one term for each armor flag they own. An AI matches exactly
							// one armorLevel from 0 to 4, and it gets nothing from armor 7 or 8.
							float armorR = 0;
							if (this.shieldobject.active)
								this.shieldobject.SendMessage("takeDamage", UnityScript.Lang.UnityBuiltins.parseInt(65 + level / 2));
							// Each armor term adds levels[2] / 300 on top of its base. For
							// example, armor 3 with levels[2] of "30" gives 0.45 + 0.1 = 0.55.
							if ((bool)ChatScript.hasarmor1 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 0)
								armorR += 0.1f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor2 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 1)
								armorR += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor3 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 2)
								armorR += 0.45f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor4 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 3)
								armorR += 0.65f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							// Armor 5 and armor 6 share one branch, so owning both still adds 0.35
							// only once.
							if ((bool)ChatScript.hasarmor5 && !this.aimanager.isAI || (bool)ChatScript.hasarmor6 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 4)
								armorR += 0.35f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor7 && !this.aimanager.isAI)
								armorR += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor8 && !this.aimanager.isAI)
								armorR += 0.3f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							// The cap matters because a player owning several armors can sum past
							// 1. Without it, the damage factor (1 - armorR) would go negative.
							if (armorR > 1)
								armorR = 1;
							// Any hit that gets past the guards cancels an active grapple by
							// clearing grappling and raising stopgrapple.
							if ((bool)FireGun.grappling)
							{
								FireGun.grappling = false;
								FireGun.stopgrapple = true;
							}
							// s is the multiplier times a random roll scaled by (1 - min(armorR *
							// armorHealth + shield, 1)). The shield adds 0.85. For example, level
							// 7, armorR 0.55, armorHealth 1 and no shield give 18 to 23 times
							// 0.45, which is about 8.1 to 10.35. With the shield up, 0.55 + 0.85
							// is capped at 1, so the damage is 0.
							float s = ((float)(u.Split(new char[]{"|"[0]}).Length <= 2 ? 1 : UnityScript.Lang.UnityBuiltins.parseFloat(u.Split(new char[]{"|"[0]})[2]))) * UnityEngine.Random.Range((15 + level / 2) * (1 - UnityEngine.Mathf.Min(armorR * CalculateHealth.armorHealth + (!((bool)this.shieldobject.active) ? 0 : 0.85f), 1)), (20 + level / 2) * (1 - UnityEngine.Mathf.Min(armorR * CalculateHealth.armorHealth + (!((bool)this.shieldobject.active) ? 0 : 0.85f), 1)));
							float est = this.currenthealth;
							// An AI victim takes exactly 1 damage while the tutorial is shown and
							// its index is below 7. Everyone else takes s.
							this.currenthealth -= !((bool)this.aimanager.isAI && TutorialManager.curTutIndex < 7 && (bool)AuthGameObject.showTutorial) ? s : 1;
							// The damage dealt, est minus the new health, is rounded and sent by
							// the "hD" RPC only to a human attacker. The three AI names are
							// skipped, and the RPC is also skipped when no PhotonPlayer matches
							// the name.
							if (attacker != MasterServerScript.ainame && attacker != MasterServerScript.ainame2 && attacker != MasterServerScript.ainame3)
							{
								PhotonPlayer pp = usernameToPlayer(attacker);
								if (pp != null)
									((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("hD", pp, new object[]{((int)System.Math.Round(est - this.currenthealth))});
							}
							// stallGlider is a static flag raised on every hit that gets past the
							// guards.
							CalculateHealth.stallGlider = true;
							// Only players wear armor down. A player with no armor has armorHealth
							// reset to 1, so wear doesn't carry over into the next armor they
							// equip.
							if (!((bool)this.aimanager.isAI))
								if ((bool)ChatScript.hasarmor1 || (bool)ChatScript.hasarmor2 || (bool)ChatScript.hasarmor3 || (bool)ChatScript.hasarmor4 || (bool)ChatScript.hasarmor5 || (bool)ChatScript.hasarmor6 || (bool)ChatScript.hasarmor7 || (bool)ChatScript.hasarmor8)
								{
									// This wear uses its own integer roll, with the upper bound
									// exclusive in Random.Range(int, int), not the damage roll.
									// For example, a roll of 18 with armorR 0.55 gives 18 * 0.45 /
									// 1.5 / 100 = 0.054. The Max on the next line keeps the value
									// from going below 0.
									CalculateHealth.armorHealth -= UnityEngine.Random.Range(15 + level / 2, 20 + level / 2) * (1 - armorR) / 1.5f / 100;
									CalculateHealth.armorHealth = UnityEngine.Mathf.Max((float)0, CalculateHealth.armorHealth);
								}
								else
									CalculateHealth.armorHealth = (float)1;
							// Written as !(health > 0), so both zero and negative health count as
							// death.
							if (!(this.currenthealth > 0))
							{
								// findkiller goes to all clients with the attacker, the victim's
								// name (the username, or the AI name for an AI), a flag that is
								// true unless the victim is on the red team, and the verb for the
								// kill feed.
								if (!isafking ||
								(bool)this.aimanager.isAI)
									if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
									((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("findkiller", PhotonTargets.All, new object[]{attacker , (!((bool)this.aimanager.isAI) ? AuthGameObject.username : this.aimanager.ainame), !(SpawningScript.team2 == "red" && !((bool)this.aimanager.isAI) || this.aimanager.aiteam == "red" && ((bool)this.aimanager.isAI)), "fragged"});
								if (!((bool)this.aimanager.isAI))
								{
									UnityEngine.GameObject.Find("HealthEffect").SendMessage("setnfo");
									UnityEngine.GameObject.Find("HealthEffect").SendMessage("Fadeout");
								}
								else
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", this.aimanager.aiteam);
								// Health is clamped to exactly 0 so that the != 0 guard rejects
								// every later hit until health is raised again.
								this.currenthealth = 0;
								// The self-kill branch is taken when the attacker matches the
								// local username or this AI's own name. Otherwise the kill feed
								// names the attacker and the weapon level.
								if (AuthGameObject.username == attacker || this.aimanager.ainame == attacker)
								{
									this.chatGUI.SendMessage("OutsideSystem", this.username + " killed himself!");
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
								}
								else
								{
									this.chatGUI.SendMessage("OutsideSystem", attacker + " fragged " + this.username + "!");
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", attacker + " (lvl " + level + " EMP Grenade Launcher)");
								}
								// In Capture the Flag, a player who dies while holding the flag
								// clears that state and drops the flag at the car's position.
								if ((bool)CTFFlagSender.gotflag == flagHeld && AuthGameObject.gametype == "Capture the Flag" && !((bool)this.aimanager.isAI))
								{
									((UnityEngine.Component)this).gameObject.SendMessage("setctf", (bool)false);
									((UnityEngine.Component)this).gameObject.SendMessage("dropflagdel", ((UnityEngine.Component)this.maincar).transform.position);
									this.chatGUI.SendMessage("OutsideSystem", this.username + " dropped the flag.");
								}
								if (!isafking ||
								(bool)this.aimanager.isAI)
									if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
									this.tchooseGUI.SendMessage("addkiller", attacker);
								// rounddeaths is static, so it counts deaths across every
								// CalculateHealth instance.
								CalculateHealth.rounddeaths++;
								this.updatehealth = true;
								// Setting isKinematic stops physics from moving the dead car's
								// rigidbody.
								this.maincar.isKinematic = true;
								// Kill tracking is cleared only when the attacker isn't the local
								// username.
								if (AuthGameObject.username != attacker)
								{
									this.killerarr.Clear();
									this.killedby.Clear();
								}
							}
							else
							{
								// On survival, killedby adds 30 plus half the level to this
								// attacker's running total, for example 33 at level 7. killerarr
								// records each attacker once, in the order of their first hit.
								if (AuthGameObject.username != attacker)
									if (!(bool)this.killedby.ContainsKey(attacker))
									{
										this.killedby.Add(attacker, (30 + level / 2));
										this.killerarr.Add(attacker);
									}
									else
										this.killedby[attacker] = System.Convert.ToSingle(this.killedby[attacker]) + (30 + level / 2);
								((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("setsmoke", PhotonTargets.All, new object[]{this.currenthealth});
								// This applies to players only. At 15 health or less the screen is
								// held at 65 and reseteffects is set. Above that it fades to (100
								// - health) / 1.3, so 48 health gives 40.
								if (!((bool)this.aimanager.isAI))
									if (!(this.currenthealth > 15))
									{
										UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeAt", (float)65);
										this.reseteffects = true;
									}
									else
										UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - this.currenthealth) / 1.3f);
							}
							// updatehealth is set on both the death and survival paths once damage
							// has been applied.
							this.updatehealth = true;
						}
	}
	
	/// <summary>
	/// Handles a grenade hit. It follows the same steps as empgrenadeHit, but with a larger damage
	/// range and "Grenade Launcher" in the kill message.
	/// </summary>
	public virtual void  grenadeHit(string u)
	{
		bool flagHeld = true;
		string attacker = u.Split(new char[]{"|"[0]})[0];
		int level = UnityScript.Lang.UnityBuiltins.parseInt(u.Split(new char[]{"|"[0]})[1]);
		((UnityEngine.Component)this).gameObject.SendMessage("flash");
		if ((bool)this.photonView.isMine || (bool)this.aimanager.isAI)
			if (ChatScript.isCar || (bool)this.aimanager.isAI)
				if (this.currenthealth != 0)
					if (!isafking || (bool)this.aimanager.isAI)
						if ((!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true) && attacker != AuthGameObject.username)
						{
							float armorR = 0;
							if (this.shieldobject.active)
								this.shieldobject.SendMessage("takeDamage", UnityScript.Lang.UnityBuiltins.parseInt(65 + level / 2));
							if ((bool)ChatScript.hasarmor1 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 0)
								armorR += 0.1f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor2 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 1)
								armorR += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor3 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 2)
								armorR += 0.45f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor4 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 3)
								armorR += 0.65f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor5 && !this.aimanager.isAI || (bool)ChatScript.hasarmor6 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 4)
								armorR += 0.35f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor7 && !this.aimanager.isAI)
								armorR += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if ((bool)ChatScript.hasarmor8 && !this.aimanager.isAI)
								armorR += 0.3f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
							if (armorR > 1)
								armorR = 1;
							if ((bool)FireGun.grappling)
							{
								FireGun.grappling = false;
								FireGun.stopgrapple = true;
							}
							// The roll spans 30 to 45 plus half the level before the armor factor.
							// For example, level 10 with no armor gives 35 to 50 times the
							// multiplier.
							float s = ((float)(u.Split(new char[]{"|"[0]}).Length <= 2 ? 1 : UnityScript.Lang.UnityBuiltins.parseFloat(u.Split(new char[]{"|"[0]})[2]))) * UnityEngine.Random.Range((30 + level / 2) * (1 - UnityEngine.Mathf.Min(armorR * CalculateHealth.armorHealth + (!((bool)this.shieldobject.active) ? 0 : 0.85f), 1)), (45 + level / 2) * (1 - UnityEngine.Mathf.Min(armorR * CalculateHealth.armorHealth + (!((bool)this.shieldobject.active) ? 0 : 0.85f), 1)));
							float est = this.currenthealth;
							this.currenthealth -= !((bool)this.aimanager.isAI && TutorialManager.curTutIndex < 7 && (bool)AuthGameObject.showTutorial) ? s : 1;
							if (attacker != MasterServerScript.ainame && attacker != MasterServerScript.ainame2 && attacker != MasterServerScript.ainame3)
							{
								PhotonPlayer pp = usernameToPlayer(attacker);
								if (pp != null)
									((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("hD", pp, new object[]{((int)System.Math.Round(est - this.currenthealth))});
							}
							CalculateHealth.stallGlider = true;
							if (!((bool)this.aimanager.isAI))
								if ((bool)ChatScript.hasarmor1 || (bool)ChatScript.hasarmor2 || (bool)ChatScript.hasarmor3 || (bool)ChatScript.hasarmor4 || (bool)ChatScript.hasarmor5 || (bool)ChatScript.hasarmor6 || (bool)ChatScript.hasarmor7 || (bool)ChatScript.hasarmor8)
								{
									// Wear uses the grenade's own integer range. For example, a
									// roll of 40 with armorR 0.3 gives 40 * 0.7 / 1.5 / 100, which
									// is about 0.187.
									CalculateHealth.armorHealth -= UnityEngine.Random.Range(30 + level / 2, 45 + level / 2) * (1 - armorR) / 1.5f / 100;
									CalculateHealth.armorHealth = UnityEngine.Mathf.Max((float)0, CalculateHealth.armorHealth);
								}
								else
									CalculateHealth.armorHealth = (float)1;
							if (!(this.currenthealth > 0))
							{
								if (!isafking ||
								(bool)this.aimanager.isAI)
									if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
									((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("findkiller", PhotonTargets.All, new object[]{attacker , (!((bool)this.aimanager.isAI) ? AuthGameObject.username : this.aimanager.ainame), !(SpawningScript.team2 == "red" && !((bool)this.aimanager.isAI) || this.aimanager.aiteam == "red" && ((bool)this.aimanager.isAI)), "fragged"});
								if (!((bool)this.aimanager.isAI))
								{
									UnityEngine.GameObject.Find("HealthEffect").SendMessage("setnfo");
									UnityEngine.GameObject.Find("HealthEffect").SendMessage("Fadeout");
								}
								else
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", this.aimanager.aiteam);
								this.currenthealth = 0;
								if (AuthGameObject.username == attacker || this.aimanager.ainame == attacker)
								{
									this.chatGUI.SendMessage("OutsideSystem", this.username + " killed himself!");
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
								}
								else
								{
									this.chatGUI.SendMessage("OutsideSystem", attacker + " fragged " + this.username + "!");
									// The weapon label here is the only text difference from the
									// EMP death message.
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", attacker + " (lvl " + level + " Grenade Launcher)");
								}
								if ((bool)CTFFlagSender.gotflag == flagHeld && AuthGameObject.gametype == "Capture the Flag" && !((bool)this.aimanager.isAI))
								{
									((UnityEngine.Component)this).gameObject.SendMessage("setctf", (bool)false);
									((UnityEngine.Component)this).gameObject.SendMessage("dropflagdel", ((UnityEngine.Component)this.maincar).transform.position);
									this.chatGUI.SendMessage("OutsideSystem", this.username + " dropped the flag.");
								}
								if (!isafking ||
								(bool)this.aimanager.isAI)
									if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
									this.tchooseGUI.SendMessage("addkiller", attacker);
								CalculateHealth.rounddeaths++;
								this.updatehealth = true;
								this.maincar.isKinematic = true;
								if (AuthGameObject.username != attacker)
								{
									this.killerarr.Clear();
									this.killedby.Clear();
								}
							}
							else
							{
								if (AuthGameObject.username != attacker)
									if (!(bool)this.killedby.ContainsKey(attacker))
									{
										// The assist score is 30 plus half the level, the same
										// formula empgrenadeHit uses.
										this.killedby.Add(attacker, (30 + level / 2));
										this.killerarr.Add(attacker);
									}
									else
										this.killedby[attacker] = System.Convert.ToSingle(this.killedby[attacker]) + (30 + level / 2);
								((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("setsmoke", PhotonTargets.All, new object[]{this.currenthealth});
								if (!((bool)this.aimanager.isAI))
									if (!(this.currenthealth > 15))
									{
										UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeAt", (float)65);
										this.reseteffects = true;
									}
									else
										UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - this.currenthealth) / 1.3f);
							}
							this.updatehealth = true;
						}
	}
	
	/// <summary>
	/// Handles a bullet hit. Damage is fixed for a given level and armor, with no random roll.
	/// Self-hits are filtered at the top instead of in the inner guard.
	/// </summary>
	public virtual void  bulletHit(string u)
	{
		bool flagHeld = true;
		string attacker = u.Split(new char[]{"|"[0]})[0];
		int level = UnityScript.Lang.UnityBuiltins.parseInt(u.Split(new char[]{"|"[0]})[1]);
		// Bullets from the local username are ignored unless the victim is an AI. Unlike the
		// grenade handlers, this check runs before the flash.
		if (attacker != AuthGameObject.username || (bool)this.aimanager.isAI)
		{
			((UnityEngine.Component)this).gameObject.SendMessage("flash");
			if ((bool)this.photonView.isMine || (bool)this.aimanager.isAI)
				if (ChatScript.isCar || (bool)this.aimanager.isAI)
					if (this.currenthealth != 0)
						if (!isafking || (bool)this.aimanager.isAI)
							if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
							{
								float armorR = 0;
								if (this.shieldobject.active)
									this.shieldobject.SendMessage("takeDamage", UnityScript.Lang.UnityBuiltins.parseInt(5f + level / 15));
								if ((bool)ChatScript.hasarmor1 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 0)
									armorR += 0.1f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if ((bool)ChatScript.hasarmor2 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 1)
									armorR += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if ((bool)ChatScript.hasarmor3 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 2)
									armorR += 0.45f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if ((bool)ChatScript.hasarmor4 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 3)
									armorR += 0.65f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if ((bool)ChatScript.hasarmor5 && !this.aimanager.isAI || (bool)ChatScript.hasarmor6 && !this.aimanager.isAI || this.aimanager.isAI && this.aimanager.armorLevel == 4)
									armorR += 0.35f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if ((bool)ChatScript.hasarmor7 && !this.aimanager.isAI)
									armorR += 0.2f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if ((bool)ChatScript.hasarmor8 && !this.aimanager.isAI)
									armorR += 0.3f + UnityScript.Lang.UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300;
								if (armorR > 1)
									armorR = 1;
								if ((bool)FireGun.grappling)
								{
									FireGun.grappling = false;
									FireGun.stopgrapple = true;
								}
								float est = this.currenthealth;
								// The damage is the multiplier times (1.5 + level / 15) times the
								// armor factor. For example, level 30 with armorR 0.3, armorHealth
								// 0.5 and no shield gives 3.5 * 0.85 = 2.975. The AI tutorial case
								// still takes exactly 1.
								this.currenthealth -= !((bool)this.aimanager.isAI && TutorialManager.curTutIndex < 7 && (bool)AuthGameObject.showTutorial) ? ((float)(u.Split(new char[]{"|"[0]}).Length <= 2 ? 1 : UnityScript.Lang.UnityBuiltins.parseFloat(u.Split(new char[]{"|"[0]})[2]))) * (1.5f + level / 15) * (1 - UnityEngine.Mathf.Min(armorR * CalculateHealth.armorHealth + (!((bool)this.shieldobject.active) ? 0 : 0.85f), 1)) : 1;
								if (attacker != MasterServerScript.ainame && attacker != MasterServerScript.ainame2 && attacker != MasterServerScript.ainame3)
								{
									PhotonPlayer pp = usernameToPlayer(attacker);
									if (pp != null)
										((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("hD", pp, new object[]{((int)System.Math.Round(est - this.currenthealth))});
								}
								CalculateHealth.stallGlider = true;
								if (!((bool)this.aimanager.isAI))
									if ((bool)ChatScript.hasarmor1 || (bool)ChatScript.hasarmor2 || (bool)ChatScript.hasarmor3 || (bool)ChatScript.hasarmor4 || (bool)ChatScript.hasarmor5 || (bool)ChatScript.hasarmor6 || (bool)ChatScript.hasarmor7 || (bool)ChatScript.hasarmor8)
									{
										// Bullet wear is the base damage times (1 - armorR) / 1.5
										// / 100. For example, level 30 with armorR 0.3 gives 3.5 *
										// 0.7 / 150, which is about 0.0163.
										CalculateHealth.armorHealth -= (1.5f + level / 15) * (1 - armorR) / 1.5f / 100;
										CalculateHealth.armorHealth = UnityEngine.Mathf.Max((float)0, CalculateHealth.armorHealth);
									}
									else
										CalculateHealth.armorHealth = (float)1;
								if (!(this.currenthealth > 0))
								{
									if (!isafking ||
									(bool)this.aimanager.isAI)
										if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
										((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("findkiller", PhotonTargets.All, new object[]{attacker , (!((bool)this.aimanager.isAI) ? AuthGameObject.username : this.aimanager.ainame), !(SpawningScript.team2 == "red" && !((bool)this.aimanager.isAI) || this.aimanager.aiteam == "red" && ((bool)this.aimanager.isAI)), "gunned down"});
									if (!((bool)this.aimanager.isAI))
									{
										UnityEngine.GameObject.Find("HealthEffect").SendMessage("setnfo");
										UnityEngine.GameObject.Find("HealthEffect").SendMessage("Fadeout");
									}
									else
										UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", this.aimanager.aiteam);
									this.currenthealth = 0;
									// There is no self-kill branch here, because a self-hit only
									// reaches this point when the victim is an AI.
									this.chatGUI.SendMessage("OutsideSystem", attacker + " gunned down " + this.username + "!");
									UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", attacker + " (lvl " + level + " Minigun/Assault Rifle)");
									if ((bool)CTFFlagSender.gotflag == flagHeld && AuthGameObject.gametype == "Capture the Flag" && !((bool)this.aimanager.isAI))
									{
										((UnityEngine.Component)this).gameObject.SendMessage("setctf", (bool)false);
										((UnityEngine.Component)this).gameObject.SendMessage("dropflagdel", ((UnityEngine.Component)this.maincar).transform.position);
										this.chatGUI.SendMessage("OutsideSystem", this.username + " dropped the flag.");
									}
									if (!isafking ||
									(bool)this.aimanager.isAI)
										if (!((bool)this.aimanager.isAI) ? !((bool)FireGun.isInvincible) : true)
										this.tchooseGUI.SendMessage("addkiller", attacker);
									CalculateHealth.rounddeaths++;
									this.updatehealth = true;
									this.maincar.isKinematic = true;
									// Unlike the grenade handlers, bullet deaths always clear kill
									// tracking, whoever the attacker is.
									this.killerarr.Clear();
									this.killedby.Clear();
								}
								else
								{
									if (!(bool)this.killedby.ContainsKey(attacker))
									{
										// The bullet assist score is 3.5 plus level / 5 in integer
										// division. For example, level 12 gives 3.5 + 2 = 5.5. The
										// stored value is converted to float before each addition.
										this.killedby.Add(attacker, 3.5f + level / 5);
										this.killerarr.Add(attacker);
									}
									else
										this.killedby[attacker] = System.Convert.ToSingle(this.killedby[attacker]) + (3.5f + level / 5);
									((PhotonView)((UnityEngine.GameObject)((UnityEngine.Component)this).gameObject).GetComponent(typeof(PhotonView))).RPC("setsmoke", PhotonTargets.All, new object[]{this.currenthealth});
									if (!((bool)this.aimanager.isAI))
										if (!(this.currenthealth > 15))
										{
											UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeAt", (float)65);
											this.reseteffects = true;
										}
										else
											UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - this.currenthealth) / 1.3f);
								}
								// updatehealth is set after either outcome, the same as in the
								// grenade handlers.
								this.updatehealth = true;
							}
		}
	}
	
}
