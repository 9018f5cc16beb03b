/*
 * Applies three kinds of incoming hit to this car's health: shotgun pellets, railgun shots and
 * burn ticks. Each handler reads the attacker from its payload and ignores self-hits on player
 * cars. Damage is applied only by the owning client or by an AI-controlled instance. The armor
 * reduction comes from the equipped armor flags, or from the AI's single armor level, and is
 * scaled by armorHealth. After the hit is reported to the attacker through "hD", the handler runs
 * either the death path or the wounded path. The rail and burn handlers also record per-attacker
 * damage in killedby and killerarr, which the shotgun handler leaves untouched.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class CalculateHealth : Photon.MonoBehaviour
{
	/// <summary>
	/// The payload is "killer|level" with an optional third field that multiplies damage. For
	/// example, "Bob|40|0.5" halves a level-40 pellet, so with no armor the loss is 0.5 * 10 = 5.
	/// </summary>
	public virtual void shotgunBulletHit(string u){
		bool t = true;
		// "|"[0] turns the string literal into the char separator that Split expects.
		string killer = u.Split("|"[0])[0];
		int datkiller = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		// A hit whose attacker matches the local username is ignored on player cars. AI cars
		// accept it, because they share the local username.
		if(killer != AuthGameObject.username || aimanager.isAI){
		// The flash is sent before the ownership gate, so every client shows the hit and not only
		// the one that applies damage.
		gameObject.SendMessage("flash");
		// Damage needs all of these: ownership, ChatScript.isCar, a live car, not AFK, and no
		// invincibility. AI instances skip the AFK and invincibility checks. Because currenthealth
		// is reset to exactly 0 on death, later hits on a dead car stop here.
		if((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
		float armorStat = 0;
		if(shieldobject.active){
			// The shield takes its own damage, 8.5 + level/5 converted to an int, separately from
			// health.
			shieldobject.SendMessage("takeDamage", UnityBuiltins.parseInt(8.5f + datkiller / 5f));
		}
		// Player armor flags stack, while an AI gets exactly one tier picked by armorLevel 0 to 4.
		// Each piece adds its base plus levels[2]/300. For example, hasarmor3 with levels[2] = 30
		// gives 0.45 + 0.1 = 0.55.
		if((ChatScript.hasarmor1 && !aimanager.isAI) || (aimanager.isAI && aimanager.armorLevel == 0)){
			armorStat += 0.1f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor2 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 1)){
			armorStat += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor3 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 2)){
			armorStat += 0.45f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor4 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 3)){
			armorStat += 0.65f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		// hasarmor5 and hasarmor6 share one 0.35 bonus, so owning both adds it only once.
		if((ChatScript.hasarmor5 && !aimanager.isAI) || ChatScript.hasarmor6 && !aimanager.isAI || (aimanager.isAI && aimanager.armorLevel == 4)){
			armorStat += 0.35f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(ChatScript.hasarmor7 && !aimanager.isAI){
			armorStat += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(ChatScript.hasarmor8 && !aimanager.isAI){
			armorStat += 0.3f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		// Written as a negation, so a NaN sum is also forced to 1.
		if(!(armorStat <= 1)){
			armorStat = 1;
		}
		// Taking a hit breaks an active grapple. Setting stopgrapple lets the grappling code
		// release it.
		if(FireGun.grappling == true){
	       FireGun.grappling = false;
	       FireGun.stopgrapple = true;
	    }
		// Health before the hit, kept so the exact amount lost can be reported to the attacker.
		float nonvartrem = currenthealth;
		// An AI car in the tutorial before step 7 loses a flat 1. Otherwise the loss is multiplier
		// * (5 + level/8) * (1 - min(armorStat * armorHealth + shield 0.85, 1)). With level 40 and
		// armorStat 0.55 at full armorHealth, 10 * 0.45 = 4.5. An active shield with any armor
		// reaches the cap of 1, so health loses nothing.
		currenthealth -= (!aimanager.isAI || TutorialManager.curTutIndex >= 7 || !AuthGameObject.showTutorial) ? (((u.Split("|"[0]).Length <= 2)) ? 1.0f : UnityBuiltins.parseFloat(u.Split("|"[0])[2])) * (5f + datkiller / 8f) * (1 - Mathf.Min(armorStat * armorHealth + ((!shieldobject.active) ? 0 : 0.85f),1)) : 1;
		// The three AI names have no PhotonPlayer, so they get no damage report.
		if(killer != MasterServerScript.ainame && killer != MasterServerScript.ainame2 && killer != MasterServerScript.ainame3){
			PhotonPlayer pphoton = usernameToPlayer(killer);
			if(pphoton != null){
			// Only the attacker receives "hD", with the loss rounded to an int.
			gameObject.GetComponent<PhotonView>().RPC("hD", pphoton, Mathf.RoundToInt(nonvartrem - currenthealth));
			}
		}
		stallGlider = true;
		if(!aimanager.isAI){
		// Only player cars wear armor down, by (8.5 + level/5) * (1 - armorStat) / 150. At level
		// 40 with armorStat 0.55 that is 16.5 * 0.45 / 150 = 0.0495. The value never drops below
		// 0. With no armor equipped it resets to 1, so armor equipped later starts at full
		// strength.
		if(ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8){
			armorHealth -= ((8.5f + datkiller / 5f) * (1 - armorStat) / 1.5f / 100);
			armorHealth = Mathf.Max(0,armorHealth);
		}else{
			armorHealth = 1;
		}
		}
		if(currenthealth <= 0){
			if((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
			// The death is broadcast with the killer, the victim name, whether the victim's team
			// is not "red", and the verb used in kill messages.
			gameObject.GetComponent<PhotonView>().RPC("findkiller", PhotonTargets.All, killer,!aimanager.isAI ? AuthGameObject.username : aimanager.ainame,(!aimanager.isAI ? SpawningScript.team2 != "red" : aimanager.aiteam != "red"),"blasted");
			}
			if(!aimanager.isAI){
			GameObject.Find("HealthEffect").SendMessage("setnfo");
			GameObject.Find("HealthEffect").SendMessage("Fadeout");
			}else{
			GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", aimanager.aiteam);
			}
			// Clamping to 0 removes overkill, which makes the currenthealth != 0 gate reject
			// further hits.
			currenthealth = 0;
			chatGUI.SendMessage("OutsideSystem", killer + " blasted " + username + "!");
			GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", killer + " (lvl " + datkiller + " Shotgun)");
			// A player carrying the flag in Capture the Flag drops it at the car's current
			// position.
			if(CTFFlagSender.gotflag == t && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI){
	        gameObject.SendMessage("setctf", false);
            gameObject.SendMessage("dropflagdel", maincar.transform.position);
            chatGUI.SendMessage("OutsideSystem", username + " dropped the flag.");
	        }
		if((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
	    tchooseGUI.SendMessage("addkiller", killer);
		}
			// Making the car kinematic freezes its physics body. Clearing the two damage-tracking
			// collections starts the next life with no recorded attackers.
			rounddeaths++;
			updatehealth = true; //update effect
			maincar.isKinematic = true;
			killerarr.Clear();
			killedby.Clear();
		}else{
			// Smoke is synced to all clients from the remaining health.
			gameObject.GetComponent<PhotonView>().RPC("setsmoke", PhotonTargets.All, currenthealth);
			if(!aimanager.isAI){
			// Below 16 health the screen is held at a fixed 65 fade, and reseteffects is flagged.
			// Above that the fade is (100 - health) / 1.3, so 48 health gives 40.
			if(currenthealth <= 15){
			GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
			reseteffects = true;
			}else{
			GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - currenthealth) / 1.3f);
			}
			}
		}
		// Runs for every applied hit, whether or not it killed the car.
		updatehealth = true;
		}
		}
	}

	/// <summary>
	/// Same flow as shotgunBulletHit, with base damage 75 + level/2 using integer division. Level
	/// 41 gives 75 + 20 = 95, so an unarmored car with no multiplier loses 95. The shield takes
	/// that same 95.
	/// </summary>
	public virtual void railBulletHit(string u){
		bool t = true;
		string killer = u.Split("|"[0])[0];
		int datkiller = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		if(killer != AuthGameObject.username || aimanager.isAI){
		gameObject.SendMessage("flash");
		if((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
		float armorStat = 0;
		if(shieldobject.active){
			shieldobject.SendMessage("takeDamage", 75 + datkiller / 2);
		}
		if((ChatScript.hasarmor1 && !aimanager.isAI) || (aimanager.isAI && aimanager.armorLevel == 0)){
			armorStat += 0.1f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor2 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 1)){
			armorStat += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor3 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 2)){
			armorStat += 0.45f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor4 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 3)){
			armorStat += 0.65f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor5 && !aimanager.isAI) || ChatScript.hasarmor6 && !aimanager.isAI || (aimanager.isAI && aimanager.armorLevel == 4)){
			armorStat += 0.35f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(ChatScript.hasarmor7 && !aimanager.isAI){
			armorStat += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(ChatScript.hasarmor8 && !aimanager.isAI){
			armorStat += 0.3f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(!(armorStat <= 1)){
			armorStat = 1;
		}
		if(FireGun.grappling == true){
	       FireGun.grappling = false;
	       FireGun.stopgrapple = true;
	    }
		float nonvartrem = currenthealth;
		currenthealth -= (!aimanager.isAI || TutorialManager.curTutIndex >= 7 || !AuthGameObject.showTutorial) ? (((u.Split("|"[0]).Length <= 2)) ? 1.0f : UnityBuiltins.parseFloat(u.Split("|"[0])[2])) * (75 + datkiller / 2) * (1 - Mathf.Min(armorStat * armorHealth + ((!shieldobject.active) ? 0 : 0.85f),1)) : 1;
		if(killer != MasterServerScript.ainame && killer != MasterServerScript.ainame2 && killer != MasterServerScript.ainame3){
			PhotonPlayer pphoton = usernameToPlayer(killer);
			if(pphoton != null){
			gameObject.GetComponent<PhotonView>().RPC("hD", pphoton, Mathf.RoundToInt(nonvartrem - currenthealth));
			}
		}
		stallGlider = true;
		if(!aimanager.isAI){
		if(ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8){
			// At level 41 with armorStat 0.55, armor wears by 95 * 0.45 / 150 = 0.285 per shot.
			armorHealth -= ((75 + datkiller / 2) * (1 - armorStat) / 1.5f / 100);
			armorHealth = Mathf.Max(0,armorHealth);
		}else{
			armorHealth = 1;
		}
		}
		if(currenthealth <= 0){
			if((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
			// "sniped" is the verb that findkiller receives for railgun kills.
			gameObject.GetComponent<PhotonView>().RPC("findkiller", PhotonTargets.All, killer,!aimanager.isAI ? AuthGameObject.username : aimanager.ainame,(!aimanager.isAI ? SpawningScript.team2 != "red" : aimanager.aiteam != "red"),"sniped");
			}
			if(!aimanager.isAI){
			GameObject.Find("HealthEffect").SendMessage("setnfo");
			GameObject.Find("HealthEffect").SendMessage("Fadeout");
			}else{
			GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", aimanager.aiteam);
			}
			currenthealth = 0;
			chatGUI.SendMessage("OutsideSystem", killer + " sniped " + username + "!");
			GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", killer + " (lvl " + datkiller + " Railgun)");
			if(CTFFlagSender.gotflag == t && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI){
	        gameObject.SendMessage("setctf", false);
            gameObject.SendMessage("dropflagdel", maincar.transform.position);
            chatGUI.SendMessage("OutsideSystem", username + " dropped the flag.");
	        }
		if((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
	    tchooseGUI.SendMessage("addkiller", killer);
		}
			rounddeaths++;
			updatehealth = true; //update effect
			maincar.isKinematic = true;
			killerarr.Clear();
			killedby.Clear();
		}else{
			// killedby stores each surviving hit's base damage per attacker, before armor and
			// multiplier. killerarr keeps attackers in first-hit order and never holds duplicates.
			// Both are cleared on death.
			if(!killedby.ContainsKey(killer)){
			killedby.Add(killer, 75 + datkiller / 2);
			killerarr.Add(killer);
			}else{
			// The stored value is read back as a float before the new base damage is added.
			killedby[killer] = System.Convert.ToSingle(killedby[killer]) + (75 + datkiller / 2);
			}
			gameObject.GetComponent<PhotonView>().RPC("setsmoke", PhotonTargets.All, currenthealth);
			if(!aimanager.isAI){
			if(currenthealth <= 15){
			GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
			reseteffects = true;
			}else{
			GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - currenthealth) / 1.3f);
			}
			}
		}
		updatehealth = true;
		}
		}
	}
	
	/// <summary>
	/// The payload is only the attacker's name. Each call removes Time.deltaTime health, so calls
	/// are expected once per frame, and at 60 fps that is about 0.0167 per call.
	/// </summary>
	public virtual void burnHit(string u){
		bool t = true;
		string killer = u;
		if(killer != AuthGameObject.username || aimanager.isAI){
		gameObject.SendMessage("flash");
		if((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0 && (!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
		float armorStat = 0;
		if(shieldobject.active){
			// The shield also loses only the frame time.
			shieldobject.SendMessage("takeDamage", Time.deltaTime);
		}
		if((ChatScript.hasarmor1 && !aimanager.isAI) || (aimanager.isAI && aimanager.armorLevel == 0)){
			armorStat += 0.1f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor2 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 1)){
			armorStat += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor3 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 2)){
			armorStat += 0.45f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor4 && !aimanager.isAI)  || (aimanager.isAI && aimanager.armorLevel == 3)){
			armorStat += 0.65f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if((ChatScript.hasarmor5 && !aimanager.isAI) || ChatScript.hasarmor6 && !aimanager.isAI || (aimanager.isAI && aimanager.armorLevel == 4)){
			armorStat += 0.35f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(ChatScript.hasarmor7 && !aimanager.isAI){
			armorStat += 0.2f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(ChatScript.hasarmor8 && !aimanager.isAI){
			armorStat += 0.3f + UnityBuiltins.parseFloat(ChatScript.levels[2]) / 300f;
		}
		if(!(armorStat <= 1)){
			armorStat = 1;
		}
		if(FireGun.grappling == true){
	       FireGun.grappling = false;
	       FireGun.stopgrapple = true;
	    }
		float nonvartrem = currenthealth;
		// An AI car in the early tutorial still loses a flat 1 per call.
		currenthealth -= (!aimanager.isAI || TutorialManager.curTutIndex >= 7 || !AuthGameObject.showTutorial) ? Time.deltaTime : 1;
		if(killer != MasterServerScript.ainame && killer != MasterServerScript.ainame2 && killer != MasterServerScript.ainame3){
		PhotonPlayer pphoton = usernameToPlayer(killer);
		if(pphoton != null){
		gameObject.GetComponent<PhotonView>().RPC("hD", pphoton, Mathf.RoundToInt(nonvartrem - currenthealth));
		}
		}
		if(!aimanager.isAI){
		if(ChatScript.hasarmor1 || ChatScript.hasarmor2 || ChatScript.hasarmor3 || ChatScript.hasarmor4 || ChatScript.hasarmor5 || ChatScript.hasarmor6 || ChatScript.hasarmor7 || ChatScript.hasarmor8){
			// Player armor wears by deltaTime * (1 - armorStat) / 150 per call.
			armorHealth -= (Time.deltaTime * (1 - armorStat) / 1.5f / 100);
			armorHealth = Mathf.Max(0,armorHealth);
		}else{
			armorHealth = 1;
		}
		}
		if(currenthealth <= 0){
			if((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
			gameObject.GetComponent<PhotonView>().RPC("findkiller",PhotonTargets.All,killer,!aimanager.isAI ? AuthGameObject.username : aimanager.ainame,(!aimanager.isAI ? SpawningScript.team2 != "red" : aimanager.aiteam != "red"),"burned");
			}
			if(!aimanager.isAI){
			GameObject.Find("HealthEffect").SendMessage("setnfo");
			GameObject.Find("HealthEffect").SendMessage("Fadeout");
			}else{
			GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", aimanager.aiteam);
			}
			currenthealth = 0;
			chatGUI.SendMessage("OutsideSystem", killer + " burned " + username + "!");
			// Burn kills show "burn damage" instead of a weapon and level.
			GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", killer + " (burn damage)");
			if(CTFFlagSender.gotflag == t && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI){
	        gameObject.SendMessage("setctf", false);
            gameObject.SendMessage("dropflagdel", maincar.transform.position);
            chatGUI.SendMessage("OutsideSystem", username + " dropped the flag.");
	        }
		if((!isafking || aimanager.isAI) && (!aimanager.isAI ? !FireGun.isInvincible : true)){
	    tchooseGUI.SendMessage("addkiller", killer);
		}
			rounddeaths++;
			updatehealth = true; //update effect
			maincar.isKinematic = true;
			killerarr.Clear();
			killedby.Clear();
		}else{
			if(!killedby.ContainsKey(killer)){
			// For burns, killedby accumulates the total burn time each attacker has inflicted on
			// this car.
			killedby.Add(killer, Time.deltaTime);
			killerarr.Add(killer);
			}else{
			killedby[killer] = System.Convert.ToSingle(killedby[killer]) + Time.deltaTime;
			}
			gameObject.GetComponent<PhotonView>().RPC("setsmoke", PhotonTargets.All, currenthealth);
			if(!aimanager.isAI){
			if(currenthealth <= 15){
			GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
			reseteffects = true;
			}else{
			// With 60 health, the fade target is 40 / 1.3, about 30.8.
			GameObject.Find("HealthEffect").SendMessage("FadeTo", (100 - currenthealth) / 1.3f);
			}
			}
		}
		updatehealth = true;
		}
		}
	}
}
