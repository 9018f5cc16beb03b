/*
 * Buys shop item i for c gold as a coroutine. It takes a key from keyGen, asks storeInterface to
 * set the item's field to 1 with expiry rtime, and on an "updated" reply it requests the gold
 * deduction. It then rewrites the local '#'-separated record in AuthGameObject.inventory[2] and
 * marks the item owned. Afterwards it checks the all-items achievement and, on success, starts
 * updateEquip for the tab that was open when the purchase began. isbuying stays true and a status
 * message stays shown until the coroutine ends.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System;

public partial class ShopGUI : MonoBehaviour
{
	public IEnumerator buyItemGold(int i, int c, int rtime)
	{
		// Captured before the first yield so that the equip update uses the tab active at purchase
		// time, even if toolbarInt changes during the waits.
		int oldToolbarInt = toolbarInt;
		bool buysuccess = false;		
		isbuying = true;
		gameObject.SendMessage("showStatus", "Buying Item...");		
		// The text of this first key is never used because the request below replaces it.
		WWW key = new WWW (keyGen + "username=" + Md5Sum.Hash(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return key;
		
		key = new WWW (keyGen + "username=" + Md5Sum.Hash(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider)); //need a fresh key hash generated or we can get an invalid key occasionally
		yield return key;
		

        // The purchase counts only if there is no transport error and the reply text contains
        // "updated".
        WWW set = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=changevalue" + "&serverkey=" + Md5Sum.Hash(key.text + global::DontDestroyOnLoad.hitcollider) + "&field=" + getFieldFor(i) + "&changeto=1"  + "&ex=" + rtime);
        yield return set;
        if (string.IsNullOrEmpty(set.error))
        {
            if (set.text.Contains("updated"))
            {
				key = new WWW (keyGen + "username=" + Md5Sum.Hash(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider)); //need a fresh key hash generated or we can get an invalid key occasionally
				yield return key;
			
			
				// The price is sent as a negative change, so c = 250 sends changeto=-250.
				set = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=addcreds" + "&serverkey=" + Md5Sum.Hash(key.text + global::DontDestroyOnLoad.hitcollider) + "&changeto=" + (-1 * c).ToString());
				yield return set;
				
				// inventory[2] needs at least seven '#' fields. Fields 1–4 and 6 are copied
				// unchanged, field 5 becomes LoginWindow.curday, and field 0 holds gold.
				AuthGameObject.inventory[2] = (UnityBuiltins.parseInt(returnGold()) - c).ToString() + "#" + AuthGameObject.inventory[2].Split('#')[1] + "#" + AuthGameObject.inventory[2].Split('#')[2] + "#" + AuthGameObject.inventory[2].Split('#')[3] + "#" + AuthGameObject.inventory[2].Split('#')[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split('#')[6];
    
				AuthGameObject.inventory[2] = returnGoldEncrypted() + "#" + AuthGameObject.inventory[2].Split('#')[1] + "#" + AuthGameObject.inventory[2].Split('#')[2] + "#" + AuthGameObject.inventory[2].Split('#')[3] + "#" + AuthGameObject.inventory[2].Split('#')[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split('#')[6];
	 
				AuthGameObject.inventory[i] = "1";
				AuthGameObject.rentarr[i] = rtime.ToString();
				gameObject.SendMessage("showStatus", "Item Bought!");
				buysuccess = true;
				}
			else
			{
				gameObject.SendMessage("showStatus", "Request Failed!");
			}
		}
		else
		{
			gameObject.SendMessage("showStatus", "Request Failed!");
		}
		
		//for achievement
		UnityScript.Lang.Array inventoryarray = new UnityScript.Lang.Array();
		int he = 0;
		// Counts entries from index 3 on, skipping index 45, whose value is not "false". This runs
		// whether or not the purchase succeeded.
		foreach (string eachinventory in AuthGameObject.inventory)
		{
			if ((he > 2) && eachinventory != "false" && he != 45)
			{
				inventoryarray.Add(autharraytoformat[he]);
			}
			he++;
		}
		if (inventoryarray.length == 48)
		GameObject.Find("/AuthGameObject").SendMessage("gotAch", "All Sold Out");
		isbuying = false;
		gameObject.SendMessage("hideStatus");
		if (buysuccess)
			{
				// Field 3 holds two ids joined by '-'. With field 3 = "5-9" and i = 12, tab 2
				// gives "5-12" and tab 3 gives "12-9".
				int allEquip = i;
				if (oldToolbarInt == 0)
					StartCoroutine(updateEquip(""+allEquip,AuthGameObject.inventory[2].Split('#')[2],AuthGameObject.inventory[2].Split('#')[3],AuthGameObject.inventory[2].Split('#')[4],  AuthGameObject.inventory[2].Split('#')[6]));
				if (oldToolbarInt == 2)
					StartCoroutine(updateEquip(""+AuthGameObject.inventory[2].Split('#')[1],AuthGameObject.inventory[2].Split('#')[2],AuthGameObject.inventory[2].Split('#')[3].Split('-')[0]+"-"+allEquip,AuthGameObject.inventory[2].Split('#')[4],  AuthGameObject.inventory[2].Split('#')[6]));
				if (oldToolbarInt == 3)
					StartCoroutine(updateEquip(""+AuthGameObject.inventory[2].Split('#')[1],AuthGameObject.inventory[2].Split('#')[2],allEquip+"-"+AuthGameObject.inventory[2].Split('#')[3].Split('-')[1],AuthGameObject.inventory[2].Split('#')[4],  AuthGameObject.inventory[2].Split('#')[6]));
				if (oldToolbarInt == 4)
					StartCoroutine(updateEquip(""+AuthGameObject.inventory[2].Split('#')[1],AuthGameObject.inventory[2].Split('#')[2],AuthGameObject.inventory[2].Split('#')[3],AuthGameObject.inventory[2].Split('#')[4],  allEquip+""));
				if (oldToolbarInt == 1)
					StartCoroutine(updateEquip(""+AuthGameObject.inventory[2].Split('#')[1],AuthGameObject.inventory[2].Split('#')[2],AuthGameObject.inventory[2].Split('#')[3],allEquip+"",AuthGameObject.inventory[2].Split('#')[6]));

				StartCoroutine(showEquip(true));
			}
	}	
}
