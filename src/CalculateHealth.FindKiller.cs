/*
 * Processes a kill that arrives by Photon RPC. Each client updates its own killstreak, round
 * kills, credits and XP when it is the killer, and awards an achievement for a teammate kill. The
 * master client handles the AI side: AI wins, weapon drops and score penalties. findkiller is a
 * coroutine that yields on each rankings web request in turn, so its later steps wait for earlier
 * replies. usernameToPlayer supports findkiller's sender check, hD passes damage to the display,
 * and Main allocates the class's hashtables.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public partial class CalculateHealth : Photon.MonoBehaviour
{
    [RPC]
    public virtual IEnumerator findkiller(string u, string deaduser, bool team, string action, PhotonMessageInfo info)
    {
        int actualGoldEarned=0;
        float calcscore=0;
        // There is a one-in-four chance, and only on the master client, that aiWin starts for the
        // AI name that matches killer u.
        if((UnityEngine.Random.Range(0,4)==0)&&PhotonNetwork.isMasterClient){
            if(u==MasterServerScript.ainame)
                StartCoroutine(this.aiWin(MasterServerScript.ainame));
            if(u==MasterServerScript.ainame2)
                StartCoroutine(this.aiWin(MasterServerScript.ainame2));
            if(u==MasterServerScript.ainame3)
                StartCoroutine(this.aiWin(MasterServerScript.ainame3));
        }
        bool isalias=false;
        // The alias list is stored pipe-separated. A victim found in it marks the kill as an alias
        // kill, which blocks killstreak, round kills and rewards, unless the local name is
        // "AdminUser".
        var aliases=PlayerPrefs.GetString("alias",string.Empty).Split('|');
        foreach(string i in aliases){
	        if(i==deaduser&&(AuthGameObject.username!="AdminUser"))
                isalias=true;
        }
        if(AuthGameObject.username==u&&!isalias)
            killstreak+=1;
        var isownteam=false;
        // Teams apply only outside these three modes. A false team flag matches red and a true
        // flag matches blue.
        if(AuthGameObject.gametype!="Deathmatch"&&AuthGameObject.gametype!="Freeplay"&&AuthGameObject.gametype!="Survival"){
            if(SpawningScript.team2=="red"&&!team)
                isownteam=true;
            if(SpawningScript.team2=="blue"&&team)
                isownteam=true;
        }
        if(AuthGameObject.username==u){
            if(isownteam)
                GameObject.Find("/AuthGameObject").SendMessage("gotAch","Accidents Happen");
        }
        if(deaduser==MasterServerScript.ainame||deaduser==MasterServerScript.ainame2||deaduser==MasterServerScript.ainame3)
        {
            // Only the master client sends the drop, so it is broadcast once: "rocket" when
            // firetype is 0, otherwise "laser".
            if(PhotonNetwork.isMasterClient)
            {
                ((PhotonView)(this.GetComponent(typeof(PhotonView)))).RPC("dropWeapon",PhotonTargets.All,aimanager.firetype==0?"rocket":"laser",this.transform.position,aimanager.aiteam,PhotonNetwork.AllocateViewID());
            }
        }
        int randomnumber;
        WWW rankings;
        if(u==MasterServerScript.ainame||u==MasterServerScript.ainame2||u==MasterServerScript.ainame3)
        {
            // An AI kill takes 3 from the victim's score only when the victim is not a guest and
            // the RPC came from this client or from the victim's own player.
            if(PhotonNetwork.isMasterClient && !deaduser.Contains("guest_") && info.sender!=null && (info.sender.isLocal || object.Equals(info.sender, usernameToPlayer(deaduser))))
            {
                randomnumber = UnityEngine.Random.Range(0,99999);
                rankings= new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&user="+deaduser+"&score="+(-3).ToString()+"&random="+randomnumber.ToString());
                yield return rankings;
            }
        }
        if(AuthGameObject.username==u&&!AuthGameObject.username.Contains("guest_")&&!isalias&&AuthGameObject.gametype!="Freeplay")
        {
            roundkills+=1;
            ((PhotonView)(GameObject.Find("/GUI/Chat").GetComponent(typeof(PhotonView)))).RPC("gotKill",PhotonTargets.All,true,AuthGameObject.username); //sends message that you got a kill
            if(AuthGameObject.shop){
                actualGoldEarned=0;
                if(!isownteam){
                    // goldearned briefly holds the new plain total before returnGoldEncrypted's
                    // result replaces it. The reward is 20 plus 10 times bonus, with the bonus
                    // part doubled for an underdog. For example, bonus 1 as underdog gives
                    // 20+20=40.
                    goldearned=(Int32.Parse(returnGold())+Mathf.Round(20+(10*bonus*((RefreshMasterServer.isunderdog==true)?2:1)))).ToString();
                    goldearned=returnGoldEncrypted();
                    actualGoldEarned+=(int)Mathf.Round(20+(10*bonus*((RefreshMasterServer.isunderdog==true)?2:1)));
                    // Each enemy kill raises bonus by 0.3 and each team kill lowers it by 0.2,
                    // kept within 0.5 to 2.
                    bonus=Mathf.Clamp(bonus+.3F,.5F,2);
                }else{
                    bonus=Mathf.Clamp(bonus-.2F,.5F,2);
                }
                randomnumber = UnityEngine.Random.Range(0,99999);
                rankings= new WWW("http://203.0.113.10/rankingsManager.php?request=returnspecific&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&random="+randomnumber.ToString()+"&user="+deaduser);
                yield return rankings;
                // Both scores fall back to 500 when a lookup returns an error.
                var killedscore=500;
                var myscore=500;
                if(String.IsNullOrEmpty(rankings.error)){
                    killedscore=Int32.Parse(rankings.text);
                }
                // This lookup reuses the previous random number and key.
                rankings=new WWW("http://203.0.113.10/rankingsManager.php?request=returnspecific&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&random="+randomnumber.ToString()+"&user="+AuthGameObject.username);
                yield return rankings;
                if(String.IsNullOrEmpty(rankings.error)){
                    myscore=Int32.Parse(rankings.text);
                }
                randomnumber = UnityEngine.Random.Range(0,99999);
                // When the victim outranks the killer, the XP is 5 plus sqrt of the gap, rounded;
                // otherwise it is 3. A teammate kill negates it. For example, 600 against 500
                // gives 5+100/10=15, or -15 for a teammate.
                calcscore=((killedscore>myscore)?Mathf.Round(5+(killedscore-myscore)/Mathf.Sqrt((killedscore-myscore)*1.0F)):3)*((!isownteam)?1:-1);
                if(!isownteam){
                    // Extra credits are calcscore minus 2, so 15 XP adds 13 credits.
                    goldearned=(Int32.Parse(returnGold())+Mathf.Round(calcscore-2)).ToString();
                    actualGoldEarned+=(int)Mathf.Round(calcscore-2);
                    goldearned=returnGoldEncrypted();
                }
                totalXPEarned+=(int)calcscore;
                if(!isownteam)
                    totalCKills++;
                rankings= new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&user="+AuthGameObject.username+"&score="+calcscore.ToString()+"&random="+randomnumber.ToString());
                yield return rankings;

                if(!deaduser.Contains("guest_")&&!isownteam){
                    randomnumber = UnityEngine.Random.Range(0,99999);
                    // The victim loses half the killer's gain, for example -7.5 for 15.
                    rankings= new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&user="+deaduser+"&score="+(-.5F*calcscore).ToString()+"&random="+randomnumber.ToString());
                    yield return rankings;
                }
            }
            // The kill stat is submitted only in the web player build.
            if (Application.isWebPlayer){
                GameObject kongobj=GameObject.Find("KongregateAPI");
                ((KongregateAPI)kongobj.GetComponent(typeof(KongregateAPI))).SubmitStat("TotalKillsEver", 1);
            }
        }
        // Only the killer sees this message, and not for a self-kill. The credits and XP line
        // appears only when calcscore is nonzero, which needs the shop rankings exchange to have
        // run.
        if(AuthGameObject.username==u&&AuthGameObject.username!=deaduser)
            GameObject.Find("/GUI/SubMessage").SendMessage("setMessage","You "+action+" "+deaduser+((!isownteam)?string.Empty:" (your own teammate)")+"!"+((calcscore==0)?string.Empty:"\n+"+actualGoldEarned.ToString()+" credits  "+((calcscore>0)?"+":string.Empty)+calcscore.ToString()+" XP"));
    }

    [RPC]
    public virtual void hD(int amnt)
    {
        // Shows the damage amount at this object's position.
        damageDisplay.addDamage(amnt,this.transform.position);
    }

    /// <summary>
    /// Linear search over netPlayers that returns the first name match, or null when none matches.
    /// </summary>
    public virtual PhotonPlayer usernameToPlayer(string u)
    {
        foreach(NetPlayer n in SpawningScript.netPlayers)
            if(n.username==u)
                return n.nplayer;
        return null;
    }

    /// <summary>
    /// Allocates empty hashtables for origtags, origtagsreal and killedby.
    /// </summary>
    public virtual void Main ()
    {
        origtags=new Hashtable();
        origtagsreal=new Hashtable();
        killedby=new Hashtable();
    }
}
