/*
 * Applies incoming weapon hits to a car owned by this client or driven by an AI, and also runs
 * smoke, weapon-drop, gold-string and AI chat helpers. Each hit handler parses a pipe-separated
 * payload, checks ownership, alive, AFK, invincibility and team, then adds up armor reduction,
 * charges the shield, subtracts health and sends the health lost to the attacker through the hD
 * RPC. It then wears down armor and branches on death. On death it broadcasts findkiller, updates
 * the GUI and drops a carried CTF flag. Otherwise it adds damage credit to killedby/killerarr,
 * syncs engine smoke and fades the screen. The static armorHealth, rounddeaths, stallGlider and
 * isafking are shared by every instance, AI cars included.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class CalculateHealth : Photon.MonoBehaviour
{
    /// <summary>
    /// Payload is "attacker|level|team", with an optional fourth field that scales the damage; the
    /// string is split again for each field read.
    /// </summary>
    public virtual void laserCannonHit(string u)
    {
        // Compared with CTFFlagSender.gotflag further down, so the flag is dropped only when that
        // static is true.
        bool carryingFlag = true;
        string attacker = u.Split(new char[] { "|"[0] })[0];
        // level is an int, so the later level / 2 uses integer division: level 21 gives 10.
        int level = UnityBuiltins.parseInt(u.Split(new char[] { "|"[0] })[1]);
        string attackerTeam = u.Split(new char[] { "|"[0] })[2];
        ((UnityEngine.Component)this).gameObject.SendMessage("flash");
        // Only the owning client or an AI instance goes on. A health of exactly 0 means already
        // dead, so repeat hits are ignored until health is restored elsewhere.
        if (photonView.isMine || aimanager.isAI)
            if (global::ChatScript.isCar || aimanager.isAI)
                if (currenthealth != 0)
                    if (!CalculateHealth.isafking || aimanager.isAI)
                        if (!aimanager.isAI ? !global::FireGun.isInvincible : true)
                            if (attackerTeam != global::SpawningScript.team2 || global::AuthGameObject.ff || aimanager.isAI)
                            {
                                // Each equipped armor piece adds its base value plus levels[2] /
                                // 300. A player is checked against the hasarmor flags and an AI
                                // against its single armorLevel. With levels[2] = "30", hasarmor2
                                // adds 0.2 + 0.1 = 0.3.
                                float armorReduction = 0;
                                if (shieldobject.active)
                                    shieldobject.SendMessage("takeDamage", (object)(100 + level / 2));
                                if (global::ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0)
                                    armorReduction += 0.1f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                if (global::ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1)
                                    armorReduction += 0.2f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                if (global::ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2)
                                    armorReduction += 0.45f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                if (global::ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3)
                                    armorReduction += 0.65f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                // hasarmor5 and hasarmor6 share one bonus, so wearing both still
                                // adds 0.35 only once.
                                if (global::ChatScript.hasarmor5 && !aimanager.isAI || global::ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4)
                                    armorReduction += 0.35f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                if (global::ChatScript.hasarmor7 && !aimanager.isAI)
                                    armorReduction += 0.2f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                if (global::ChatScript.hasarmor8 && !aimanager.isAI)
                                    armorReduction += 0.3f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                                // Caps the total so the damage factor 1 - reduction can't go
                                // negative.
                                if (!(armorReduction <= 1))
                                    armorReduction = 1;
                                // Any hit ends an active grapple by clearing grappling and raising
                                // stopgrapple for FireGun.
                                if (global::FireGun.grappling)
                                {
                                    FireGun.grappling = false;
                                    FireGun.stopgrapple = true;
                                }
                                // Base damage is 100 + level / 2, times the optional multiplier,
                                // times 1 minus (armorReduction scaled by armorHealth plus 0.85
                                // for an active shield), with the subtracted part capped at 1.
                                // Example: level 21, reduction 0.3, armorHealth 0.5, no shield
                                // gives 110 * (1 - 0.15) = 93.5. With the shield on, 0.15 + 0.85 =
                                // 1 and the damage is 0.
                                float damage = (u.Split(new char[] { "|"[0] }).Length <= 3 ? 1 : (float)UnityBuiltins.parseFloat(u.Split(new char[] { "|"[0] })[3])) * (float)UnityBuiltins.parseInt(100 + level / 2) * (1 - global::UnityEngine.Mathf.Min(armorReduction * CalculateHealth.armorHealth + (!shieldobject.active ? 0 : 0.85f), 1));
                                float previousHealth = currenthealth;
                                // Damage is rounded before it is subtracted. An AI in a tutorial
                                // before step 7 loses only 1 per hit.
                                currenthealth -= !(aimanager.isAI && TutorialManager.curTutIndex < 7 && AuthGameObject.showTutorial) ? global::UnityEngine.Mathf.Round(damage) : 1;
                                // Attackers whose names match the three MasterServerScript AI
                                // names get no hD message, since they have no PhotonPlayer.
                                if (attacker != MasterServerScript.ainame && attacker != MasterServerScript.ainame2 && attacker != MasterServerScript.ainame3)
                                {
                                    PhotonPlayer attackerPlayer = this.usernameToPlayer(attacker);
                                    // Sends only to the attacker the health actually lost, rounded
                                    // to an int, from the values saved before and after the
                                    // subtraction.
                                    if (attackerPlayer != null)
                                        ((PhotonView)((UnityEngine.Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("hD", attackerPlayer, new object[] { global::UnityEngine.Mathf.RoundToInt(previousHealth - currenthealth) });
                                }
                                CalculateHealth.stallGlider = true;
                                // Player armor wears by the damage reduced by armorReduction but
                                // not by armorHealth or the shield. Example: 110 * (1 - 0.3) / 1.5
                                // / 100 ≈ 0.513, floored at 0. Without armor, armorHealth goes
                                // back to 1, and AI hits leave it unchanged.
                                if (!aimanager.isAI)
                                    if (global::ChatScript.hasarmor1 || global::ChatScript.hasarmor2 || global::ChatScript.hasarmor3 || global::ChatScript.hasarmor4 || global::ChatScript.hasarmor5 || global::ChatScript.hasarmor6 || global::ChatScript.hasarmor7 || global::ChatScript.hasarmor8)
                                    {
                                        CalculateHealth.armorHealth -= (float)UnityBuiltins.parseInt(100 + level / 2) * (1 - armorReduction) / 1.5f / 100;
                                        CalculateHealth.armorHealth = global::UnityEngine.Mathf.Max(0, CalculateHealth.armorHealth);
                                    }
                                    else
                                        CalculateHealth.armorHealth = 1;
                                // Death is health at or below zero. The kill broadcast is skipped
                                // for AFK or invincible players, but the local death handling
                                // below still runs.
                                if (!(currenthealth > 0))
                                {
                                    if (!CalculateHealth.isafking || aimanager.isAI)
                                        if (!aimanager.isAI ? !global::FireGun.isInvincible : true)
                                        {
                                            PhotonView view = (PhotonView)((UnityEngine.Component)this).gameObject.GetComponent(typeof(PhotonView));
                                            string rpcName = "findkiller";
                                            PhotonTargets targets = PhotonTargets.All;
                                            // findkiller args are killer name, victim name (the
                                            // player's login or the AI's name), a team bool and
                                            // the verb "fried".
                                            object[] args = new object[4];
                                            args[0] = attacker;
                                            args[1] = !aimanager.isAI ? global::AuthGameObject.username : aimanager.ainame;
                                            object[] killArgs = args;
                                            int teamIndex = 2;
                                            int teamFlag;
                                            if (!aimanager.isAI)
                                                if (global::SpawningScript.team2 == "red")
                                                    teamFlag = 0;
                                                else
                                                    teamFlag = 1;
                                            else if (aimanager.aiteam == "red")
                                                teamFlag = 0;
                                            else
                                                teamFlag = 1;
                                            // The bool is false when the victim's team is "red"
                                            // and true for any other team, including an empty one.
                                            killArgs[teamIndex] = teamFlag != 0;
                                            args[3] = "fried";
                                            view.RPC(rpcName, targets, args);
                                        }
                                    if (!aimanager.isAI)
                                    {
                                        // The player's death clears the screen effect, while an AI
                                        // death is reported to HealthDisplay with its team
                                        // instead.
                                        UnityEngine.GameObject.Find("HealthEffect").SendMessage("setnfo");
                                        UnityEngine.GameObject.Find("HealthEffect").SendMessage("Fadeout");
                                    }
                                    else
                                        UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", (object)aimanager.aiteam);
                                    // Pins overkill to 0 so the currenthealth != 0 check above
                                    // rejects later hits.
                                    currenthealth = 0;
                                    chatGUI.SendMessage("OutsideSystem", (object)(attacker + " fried " + username + "!"));
                                    // The killer line shows the attacker's level and the weapon
                                    // name for the death screen.
                                    UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", (object)(attacker + " (lvl " + level + " Laser Cannon)"));
                                    // In Capture the Flag a player who dies holding the flag drops
                                    // it at the car's current position and announces it in chat.
                                    if (CTFFlagSender.gotflag == carryingFlag && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI)
                                    {
                                        ((UnityEngine.Component)this).gameObject.SendMessage("setctf", (object)false);
                                        ((UnityEngine.Component)this).gameObject.SendMessage("dropflagdel", (object)((UnityEngine.Component)maincar).transform.position);
                                        chatGUI.SendMessage("OutsideSystem", (object)(username + " dropped the flag."));
                                    }
                                    if (!CalculateHealth.isafking || aimanager.isAI)
                                        if (!aimanager.isAI ? !global::FireGun.isInvincible : true)
                                            tchooseGUI.SendMessage("addkiller", (object)attacker);
                                    // rounddeaths is static, so all instances of this class add to
                                    // one death count.
                                    CalculateHealth.rounddeaths++;
                                    updatehealth = true;
                                    // Freezing the rigidbody stops the wreck from being moved by
                                    // physics.
                                    maincar.isKinematic = true;
                                    killerarr.Clear();
                                    this.killedby.Clear();
                                }
                                else
                                {
                                    // Records damage credit per attacker: a first hit adds the
                                    // name to killerarr in hit order, and later hits add to the
                                    // stored value through a runtime addition because the table
                                    // holds objects. The credit is the nominal 100 + level / 2,
                                    // not the damage after reduction, and every client then gets
                                    // setsmoke with the new health.
                                    if (!this.killedby.ContainsKey((object)attacker))
                                    {
                                        this.killedby.Add((object)attacker, (object)(100 + level / 2));
                                        killerarr.Add((object)attacker);
                                    }
                                    else
                                        this.killedby[(object)attacker] = RuntimeServices.InvokeBinaryOperator("op_Addition", (object)this.killedby[(object)attacker], (object)(100 + level / 2));
                                    ((PhotonView)((UnityEngine.Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("setsmoke", PhotonTargets.All, new object[] { currenthealth });
                                    // At 15 health or below a player's screen is held at a fixed
                                    // 65 fade and flagged for reset. Above that the fade follows
                                    // damage: 50 health gives (100 - 50) / 1.3 ≈ 38.5.
                                    if (!aimanager.isAI)
                                        if (!(currenthealth > 15))
                                        {
                                            UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeAt", (object)65f);
                                            reseteffects = true;
                                        }
                                        else
                                            UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeTo", (object)((100 - currenthealth) / 1.3f));
                                }
                                // Set on every processed hit so other code knows health changed.
                                updatehealth = true;
                            }
    }

    /// <summary>
    /// Handles a Plasma Blaster hit with payload "attacker|level", where an optional third field
    /// scales damage. It runs the same steps as laserCannonHit but with random, smaller damage.
    /// </summary>
    public virtual void laserhit(string u)
    {
        bool carryingFlag = true;
        string attacker = u.Split(new char[] { "|"[0] })[0];
        int level = UnityBuiltins.parseInt(u.Split(new char[] { "|"[0] })[1]);
        ((UnityEngine.Component)this).gameObject.SendMessage("flash");
        // There is no attacker-team field here, so hits pass through no team or friendly-fire
        // check.
        if (photonView.isMine || aimanager.isAI)
            if (global::ChatScript.isCar || aimanager.isAI)
                if (currenthealth != 0)
                    if (!CalculateHealth.isafking || aimanager.isAI)
                        if (!aimanager.isAI ? !global::FireGun.isInvincible : true)
                        {
                            float armorReduction = 0;
                            if (shieldobject.active)
                                shieldobject.SendMessage("takeDamage", (object)(15 + level / 5));
                            if (global::ChatScript.hasarmor1 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 0)
                                armorReduction += 0.1f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (global::ChatScript.hasarmor2 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 1)
                                armorReduction += 0.2f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (global::ChatScript.hasarmor3 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 2)
                                armorReduction += 0.45f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (global::ChatScript.hasarmor4 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 3)
                                armorReduction += 0.65f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (global::ChatScript.hasarmor5 && !aimanager.isAI || global::ChatScript.hasarmor6 && !aimanager.isAI || aimanager.isAI && aimanager.armorLevel == 4)
                                armorReduction += 0.35f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (global::ChatScript.hasarmor7 && !aimanager.isAI)
                                armorReduction += 0.2f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (global::ChatScript.hasarmor8 && !aimanager.isAI)
                                armorReduction += 0.3f + (float)UnityBuiltins.parseFloat(global::ChatScript.levels[2]) / 300;
                            if (!(armorReduction <= 1))
                                armorReduction = 1;
                            if (global::FireGun.grappling)
                            {
                                FireGun.grappling = false;
                                FireGun.stopgrapple = true;
                            }
                            // Damage is a random float between (3 + level / 5) and (6 + level /
                            // 5), each times the same reduction factor. Example: level 25 with
                            // factor 0.8 gives a value from 6.4 to 8.8, then times the optional
                            // multiplier.
                            float rolledDamage = (u.Split(new char[] { "|"[0] }).Length <= 2 ? 1 : (float)UnityBuiltins.parseFloat(u.Split(new char[] { "|"[0] })[2])) * global::UnityEngine.Random.Range((3 + level / 5) * (1 - global::UnityEngine.Mathf.Min(armorReduction * CalculateHealth.armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)), (6 + level / 5) * (1 - global::UnityEngine.Mathf.Min(armorReduction * CalculateHealth.armorHealth + (!shieldobject.active ? 0 : 0.85f), 1)));
                            float damage = rolledDamage;
                            float previousHealth = currenthealth;
                            // Unlike the cannon, damage is not rounded, so health can hold
                            // fractions.
                            currenthealth -= !(aimanager.isAI && TutorialManager.curTutIndex < 7 && AuthGameObject.showTutorial) ? damage : 1;
                            if (attacker != MasterServerScript.ainame && attacker != MasterServerScript.ainame2 && attacker != MasterServerScript.ainame3)
                            {
                                PhotonPlayer attackerPlayer = this.usernameToPlayer(attacker);
                                if (attackerPlayer != null)
                                    ((PhotonView)((UnityEngine.Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("hD", attackerPlayer, new object[] { global::UnityEngine.Mathf.RoundToInt(previousHealth - currenthealth) });
                            }
                            CalculateHealth.stallGlider = true;
                            // During the tutorial a player's health is floored at 5 after hD is
                            // sent, so a player can't die from this weapon there.
                            if (AuthGameObject.showTutorial && !aimanager.isAI)
                                currenthealth = global::UnityEngine.Mathf.Max(currenthealth, 5);
                            if (!aimanager.isAI)
                                if (global::ChatScript.hasarmor1 || global::ChatScript.hasarmor2 || global::ChatScript.hasarmor3 || global::ChatScript.hasarmor4 || global::ChatScript.hasarmor5 || global::ChatScript.hasarmor6 || global::ChatScript.hasarmor7 || global::ChatScript.hasarmor8)
                                {
                                    // Wear uses a separate integer roll whose maximum is
                                    // exclusive. Level 25 rolls 8, 9 or 10; with a roll of 9 and
                                    // reduction 0.2, wear is 9 * 0.8 / 1.5 / 100 = 0.048.
                                    CalculateHealth.armorHealth -= global::UnityEngine.Random.Range((3 + level / 5), (6 + level / 5)) * (1 - armorReduction) / 1.5f / 100;
                                    CalculateHealth.armorHealth = global::UnityEngine.Mathf.Max(0, CalculateHealth.armorHealth);
                                }
                                else
                                    CalculateHealth.armorHealth = 1;
                            if (!(currenthealth > 0))
                            {
                                if (!CalculateHealth.isafking || aimanager.isAI)
                                    if (!aimanager.isAI ? !global::FireGun.isInvincible : true)
                                    {
                                        PhotonView view = (PhotonView)((UnityEngine.Component)this).gameObject.GetComponent(typeof(PhotonView));
                                        string rpcName = "findkiller";
                                        PhotonTargets targets = PhotonTargets.All;
                                        object[] args = new object[4];
                                        args[0] = attacker;
                                        args[1] = !aimanager.isAI ? global::AuthGameObject.username : aimanager.ainame;
                                        object[] killArgs = args;
                                        int teamIndex = 2;
                                        int teamFlag;
                                        if (!aimanager.isAI)
                                            if (global::SpawningScript.team2 == "red")
                                                teamFlag = 0;
                                            else
                                                teamFlag = 1;
                                        else if (aimanager.aiteam == "red")
                                            teamFlag = 0;
                                        else
                                            teamFlag = 1;
                                        killArgs[teamIndex] = teamFlag != 0;
                                        // The verb passed to findkiller differs from the cannon's,
                                        // as do the chat and killer texts below.
                                        args[3] = "zapped";
                                        view.RPC(rpcName, targets, args);
                                    }
                                if (!aimanager.isAI)
                                {
                                    UnityEngine.GameObject.Find("HealthEffect").SendMessage("setnfo");
                                    UnityEngine.GameObject.Find("HealthEffect").SendMessage("Fadeout");
                                }
                                else
                                    UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("aiDeath", (object)aimanager.aiteam);
                                currenthealth = 0;
                                chatGUI.SendMessage("OutsideSystem", (object)(attacker + " zapped " + username + "!"));
                                UnityEngine.GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", (object)(attacker + " (lvl " + level + " Plasma Blaster)"));
                                if (CTFFlagSender.gotflag == carryingFlag && AuthGameObject.gametype == "Capture the Flag" && !aimanager.isAI)
                                {
                                    ((UnityEngine.Component)this).gameObject.SendMessage("setctf", (object)false);
                                    ((UnityEngine.Component)this).gameObject.SendMessage("dropflagdel", (object)((UnityEngine.Component)maincar).transform.position);
                                    chatGUI.SendMessage("OutsideSystem", (object)(username + " dropped the flag."));
                                }
                                if (!CalculateHealth.isafking || aimanager.isAI)
                                    if (!aimanager.isAI ? !global::FireGun.isInvincible : true)
                                        tchooseGUI.SendMessage("addkiller", (object)attacker);
                                CalculateHealth.rounddeaths++;
                                updatehealth = true;
                                maincar.isKinematic = true;
                                killerarr.Clear();
                                this.killedby.Clear();
                            }
                            else
                            {
                                if (!this.killedby.ContainsKey((object)attacker))
                                {
                                    // Credit per bolt is 5 + level / 3, whatever damage the roll
                                    // actually did.
                                    this.killedby.Add((object)attacker, (object)(5 + level / 3));
                                    killerarr.Add((object)attacker);
                                }
                                else
                                    this.killedby[(object)attacker] = RuntimeServices.InvokeBinaryOperator("op_Addition", (object)this.killedby[(object)attacker], (object)(5 + level / 3));
                                ((PhotonView)((UnityEngine.Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("setsmoke", PhotonTargets.All, new object[] { currenthealth });
                                if (!aimanager.isAI)
                                    if (!(currenthealth > 15))
                                    {
                                        UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeAt", (object)65f);
                                        reseteffects = true;
                                    }
                                    else
                                        UnityEngine.GameObject.Find("HealthEffect").SendMessage("FadeTo", (object)((100 - currenthealth) / 1.3f));
                            }
                            updatehealth = true;
                        }
    }

    /// <summary>
    /// The body is empty, so receiving this RPC changes nothing.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void youHelpedToKill(string u, int i, string deaduser, bool team)
    {
    }

    /// <summary>
    /// Spawns a dropped weapon at t and gives it the supplied view ID, so every client refers to
    /// the same networked object. It then calls setWeapon dynamically on its DroppedWeaponScript
    /// with the weapon string and team.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void dropWeapon(string s, UnityEngine.Vector3 t, string team, PhotonViewID id)
    {
        UnityEngine.GameObject drop = (UnityEngine.GameObject)global::UnityEngine.Object.Instantiate((UnityEngine.Object)weaponDropPrefab, t, UnityEngine.Quaternion.identity);
        ((PhotonView)drop.GetComponent(typeof(PhotonView))).viewID = id;
        UnityRuntimeServices.Invoke(drop.GetComponent("DroppedWeaponScript"), "setWeapon", new object[] { s, team }, typeof(UnityEngine.MonoBehaviour));
    }

    /// <summary>
    /// Health above 40 turns engine smoke off. From 40 down it thickens linearly, with health below
    /// 15 treated as 15.
    /// </summary>
    [UnityEngine.RPC]
    public virtual void setsmoke(float i)
    {
        if (!(i <= 40))
            enginesmoke.emit = false;
        else
        {
            enginesmoke.emit = true;
            if (!(i >= 15))
                i = 15;
            // Emission scales from 0 at 40 health to full at 15. Example: 27.5 gives 60 * 0.5 = 30
            // minimum and 80 * 0.5 = 40 maximum.
            enginesmoke.minEmission = 60 * (1 - (i - 15) / 25);
            enginesmoke.maxEmission = 80 * (1 - (i - 15) / 25);
        }
    }

    /// <summary>
    /// Turns the letter-coded goldearned back into digits, mapping a to j onto 0 to 9. For example,
    /// "fbc" becomes "512".
    /// </summary>
    public virtual string returnGold()
    {
        string encoded = CalculateHealth.goldearned;
        string result = System.String.Empty;
        // Characters outside a to j are skipped silently, so the result can be shorter than the
        // input.
        for (int  index = 0; index < encoded.Length; index++)
        {
            if (encoded.Substring(index, 1) == "a")
                result += "0";
            if (encoded.Substring(index, 1) == "b")
                result += "1";
            if (encoded.Substring(index, 1) == "c")
                result += "2";
            if (encoded.Substring(index, 1) == "d")
                result += "3";
            if (encoded.Substring(index, 1) == "e")
                result += "4";
            if (encoded.Substring(index, 1) == "f")
                result += "5";
            if (encoded.Substring(index, 1) == "g")
                result += "6";
            if (encoded.Substring(index, 1) == "h")
                result += "7";
            if (encoded.Substring(index, 1) == "i")
                result += "8";
            if (encoded.Substring(index, 1) == "j")
                result += "9";
        }

        // An empty goldearned gives an empty string.
        return result;
    }

    /// <summary>
    /// Reverse mapping that turns each digit 0 to 9 in goldearned into a to j, so "512" becomes
    /// "fbc". It reads the same field as returnGold, and only digit characters survive.
    /// </summary>
    public virtual string returnGoldEncrypted()
    {
        string plain = CalculateHealth.goldearned;
        // result starts as null and string concatenation treats null as empty, so a non-empty
        // result is built normally. An input with no digits returns null rather than an empty
        // string.
        string result = (string)null;
        for (int  index = 0; index < plain.Length; index++)
        {
            if (plain.Substring(index, 1) == "0")
                result += "a";
            if (plain.Substring(index, 1) == "1")
                result += "b";
            if (plain.Substring(index, 1) == "2")
                result += "c";
            if (plain.Substring(index, 1) == "3")
                result += "d";
            if (plain.Substring(index, 1) == "4")
                result += "e";
            if (plain.Substring(index, 1) == "5")
                result += "f";
            if (plain.Substring(index, 1) == "6")
                result += "g";
            if (plain.Substring(index, 1) == "7")
                result += "h";
            if (plain.Substring(index, 1) == "8")
                result += "i";
            if (plain.Substring(index, 1) == "9")
                result += "j";
        }

        return result;
    }

    public virtual void grabGold()
    {
    }

    /// <summary>
    /// Coroutine that posts a random win line into chat for an AI after a short delay, so it must
    /// be started with StartCoroutine.
    /// </summary>
    public virtual System.Collections.IEnumerator aiWin(string s)
    {
        // The integer Random.Range has an exclusive maximum, so the delay is 2, 3 or 4 seconds.
        yield return new UnityEngine.WaitForSeconds((float)global::UnityEngine.Random.Range(2, 5));
        // An AI with no team speaks as red. The team is appended to "aiSpeaking" to form the Chat
        // message name.
        string speakerTeam = aimanager.aiteam != System.String.Empty ? aimanager.aiteam : "red";
        // The index is drawn from 0 up to winMessage.length, exclusive, so it stays within the
        // array's bounds.
        UnityEngine.GameObject.Find("/GUI/Chat").SendMessage("aiSpeaking" + speakerTeam, (object)(s + ": " + winMessage[global::UnityEngine.Random.Range(0, winMessage.length)]));
    }
}
