/*
 * Runs the shop's equip, upgrade, renew and premium-buy actions as coroutines against a remote
 * store, plus a sell countdown and a base-price lookup. Each action sets isbuying and shows a
 * status, fetches a key from keyGen using the hashed username, then sends a storeInterface request
 * signed with Md5Sum.chq of that key. Local AuthGameObject.inventory and rentarr entries change
 * only when the reply has no error and contains "updated". Slot 2 of inventory is a '#'-separated
 * record whose leading field holds gold and whose later fields hold equip values and the day.
 * buyItemPrem chains into updateEquip and showEquip after a successful purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class ShopGUI : MonoBehaviour {

	/// <summary>
	/// Counts sellcounter down from 5 by frame time and stops early once startsell turns false;
	/// either way it ends with startsell false and sellcounter back at 5.
	/// </summary>
	public virtual IEnumerator startcountDown() {
		sellcounter = 5.0f;
		while (startsell && sellcounter > 0) {
			sellcounter -= Time.deltaTime;
			yield return null;
		}
		startsell = false;
		sellcounter = 5.0f;
	}

	/// <summary>
	/// Scans cat1 to cat5 in order for an entry whose last '|' field parses to i and returns the
	/// field before it, so the first match wins and 0 means no match. For example, "Knife|120|7"
	/// with i=7 returns 120. int.Parse throws if any scanned entry has a non-numeric last field.
	/// </summary>
	public virtual int returnBaseCost(int i) {
		foreach (string d in cat1) {
			string[] spl = d.Split("|"[0]);
			if (int.Parse(spl[spl.Length - 1]) == i) {
				return int.Parse(spl[spl.Length - 2]);
			}
		}
		foreach (string d in cat2) {
			string[] spl = d.Split("|"[0]);
			if (int.Parse(spl[spl.Length - 1]) == i) {
				return int.Parse(spl[spl.Length - 2]);
			}
		}
		foreach (string d in cat3) {
			string[] spl = d.Split("|"[0]);
			if (int.Parse(spl[spl.Length - 1]) == i) {
				return int.Parse(spl[spl.Length - 2]);
			}
		}
		foreach (string d in cat4) {
			string[] spl = d.Split("|"[0]);
			if (int.Parse(spl[spl.Length - 1]) == i) {
				return int.Parse(spl[spl.Length - 2]);
			}
		}
		foreach (string d in cat5) {
			string[] spl = d.Split("|"[0]);
			if (int.Parse(spl[spl.Length - 1]) == i) {
				return int.Parse(spl[spl.Length - 2]);
			}
		}
		return 0;
	}

  /// <summary>
  /// p, s, a, i and v become fields 1 to 4 and 6 of the slot-2 record, and LoginWindow.curday
  /// becomes field 5.
  /// </summary>
  public virtual IEnumerator updateEquip(string p, string s, string a, string i, string v) {

	// The achievement is sent only for this exact pair of a and i values.
	if (a == "false-37" && i == "36")
		GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Need For Speed");

	isbuying = true;
	gameObject.SendMessage("showStatus", "Equipping Item...");

	// Every request here takes two round trips: the key fetch must finish first, because serverkey
	// is derived from getKey.text.
	string postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	WWW getKey = new WWW(keyGen + postdata);
	yield return getKey;

	// The record is URL-escaped because '#' in a raw query would begin a URL fragment and cut off
	// the value.
	string themy = "#"+p+"#"+s+"#"+a+"#"+i+"#"+LoginWindow.curday+"#"+v;
	string escaped = WWW.EscapeURL(themy);

	postdata = "username="+AuthGameObject.username+"&request=changeequip&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&changeto="+escaped;
	WWW bitem = new WWW(storeInterface + postdata);
	yield return bitem;
	// The first else pairs with the "updated" check and the second with the error check. Both
	// report failure and leave inventory untouched.
	if (string.IsNullOrEmpty(bitem.error))
      if (bitem.text.Contains("updated")) {
		// The record is written twice, first led by returnGold() and then by
		// returnGoldEncrypted(), and the second write is the one that remains.
		AuthGameObject.inventory[2] = returnGold() + "#"+p+"#"+s+"#"+a+"#"+i+"#"+LoginWindow.curday+"#"+v;
		AuthGameObject.inventory[2] = returnGoldEncrypted() + "#"+p+"#"+s+"#"+a+"#"+i+"#"+LoginWindow.curday+"#"+v;
		gameObject.SendMessage("showStatus", "Item Equipped!");
	} else
		gameObject.SendMessage("showStatus", "Request Failed!");
	else
		gameObject.SendMessage("showStatus", "Request Failed!");

	isbuying = false;
	// The one-second pause keeps "Item Equipped!" visible before hiding it.
	yield return new WaitForSeconds(1);
	gameObject.SendMessage("hideStatus");
  }

  /// <summary>
  /// s names the server field, i is its new value, index is the local slot that mirrors it, and c
  /// is the credit cost. The value change and the credit deduction are separate requests.
  /// </summary>
  public virtual IEnumerator upgradeItemLevel(string s, int i, int index, int c) {
	isbuying = true;
	gameObject.SendMessage("showStatus", "Upgrading Item...");

	string postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	WWW getKey = new WWW(keyGen + postdata);
	yield return getKey;

	postdata = "username="+AuthGameObject.username+"&request=changevalue&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&field="+s+"&changeto="+i.ToString();
	WWW item = new WWW(storeInterface + postdata);
	yield return item;
	// The slot updates only on success. No failure message is shown here, and the charge below is
	// sent either way.
	if (string.IsNullOrEmpty(item.error))
      if (item.text.Contains("updated"))
		AuthGameObject.inventory[index] = i.ToString();

	postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	getKey = new WWW(keyGen + postdata);
	yield return getKey;

	// The cost is sent negated as a delta, so c=50 sends changeto=-50.
	postdata = "username="+AuthGameObject.username+"&request=addcreds&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&changeto="+(c * -1).ToString();
	WWW bitem = new WWW(storeInterface + postdata);
	yield return bitem;
	if (string.IsNullOrEmpty(bitem.error))
      if (bitem.text.Contains("updated")) {
		// If returnGold() gives 300 and c=50, the record "300#a#b#c#d#x#v" becomes
		// "250#a#b#c#d#<curday>#v". The record needs at least seven fields for index 6.
		AuthGameObject.inventory[2] = ((int.Parse(returnGold()) - c).ToString()) + "#"+AuthGameObject.inventory[2].Split("#"[0])[1] + "#"+AuthGameObject.inventory[2].Split("#"[0])[2] + "#"+AuthGameObject.inventory[2].Split("#"[0])[3] + "#"+AuthGameObject.inventory[2].Split("#"[0])[4] + "#"+LoginWindow.curday+"#"+AuthGameObject.inventory[2].Split("#"[0])[6];
		AuthGameObject.inventory[2] = returnGoldEncrypted() + "#"+AuthGameObject.inventory[2].Split("#"[0])[1] + "#"+AuthGameObject.inventory[2].Split("#"[0])[2] + "#"+AuthGameObject.inventory[2].Split("#"[0])[3] + "#"+AuthGameObject.inventory[2].Split("#"[0])[4] + "#"+LoginWindow.curday+"#"+AuthGameObject.inventory[2].Split("#"[0])[6];
		gameObject.SendMessage("showStatus", "Item Upgraded!");
	} else
		gameObject.SendMessage("showStatus", "Request Failed!");
	else
		gameObject.SendMessage("showStatus", "Request Failed!");

	isbuying = false;
	gameObject.SendMessage("hideStatus");
  }

  /// <summary>
  /// i is the item slot, c the cost and rtime the rental time added to rentarr[i].
  /// </summary>
  public virtual IEnumerator renewItem(int i, int c, int rtime) {
	int itemType = toolbarInt;
	bool canEquip = false;

	isbuying = true;
	gameObject.SendMessage("showStatus", "Renewing Item...");

	string postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	WWW getKey = new WWW(keyGen + postdata);
	yield return getKey;

	postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	getKey = new WWW(keyGen + postdata);
	yield return getKey;

	// getFieldFor(i) supplies the server field name for the slot, and ex carries rtime.
	WWW bitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=renewitem"+"&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&field="+getFieldFor(i)+"&ex="+rtime.ToString());
	yield return bitem;
	// Only a successful renew reaches the charge. The local gold and rent updates follow the
	// charge request whatever its reply.
	if (string.IsNullOrEmpty(bitem.error))
      if (bitem.text.Contains("updated")) {

	postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	getKey = new WWW(keyGen + postdata);
	yield return getKey;

	postdata = "username="+AuthGameObject.username+"&request=addcreds&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&changeto="+(-1 * c).ToString();
	bitem = new WWW(storeInterface + postdata);
	yield return bitem;

		AuthGameObject.inventory[2] = ((int.Parse(returnGold()) - c).ToString()) + "#"+AuthGameObject.inventory[2].Split("#"[0])[1] + "#"+AuthGameObject.inventory[2].Split("#"[0])[2] + "#"+AuthGameObject.inventory[2].Split("#"[0])[3] + "#"+AuthGameObject.inventory[2].Split("#"[0])[4] + "#"+LoginWindow.curday+"#"+AuthGameObject.inventory[2].Split("#"[0])[6];
		AuthGameObject.inventory[2] = returnGoldEncrypted() + "#"+AuthGameObject.inventory[2].Split("#"[0])[1] + "#"+AuthGameObject.inventory[2].Split("#"[0])[2] + "#"+AuthGameObject.inventory[2].Split("#"[0])[3] + "#"+AuthGameObject.inventory[2].Split("#"[0])[4] + "#"+LoginWindow.curday+"#"+AuthGameObject.inventory[2].Split("#"[0])[6];
		// Rent is extended rather than replaced: rentarr "10" with rtime 5 becomes "15".
		AuthGameObject.rentarr[i] = ((rtime + int.Parse(AuthGameObject.rentarr[i])).ToString());
      	gameObject.SendMessage("showStatus", "Item Renewed!");
      	canEquip = true;

	} else
		gameObject.SendMessage("showStatus", "Request Failed!");
	else
		gameObject.SendMessage("showStatus", "Request Failed!");

	isbuying = false;
	gameObject.SendMessage("hideStatus");
  }

  /// <summary>
  /// Sets the item's field to 1 with expiry rtime, then writes back the reduced premium balance. On
  /// success it equips the item in the slot matching the tab that was open at the start.
  /// </summary>
  public virtual IEnumerator buyItemPrem(int i, int c, int rtime) {
	int itemType = toolbarInt;
	bool canEquip = false;

	isbuying = true;
	gameObject.SendMessage("showStatus", "Buying Item...");

	string postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	WWW getKey = new WWW(keyGen + postdata);
	yield return getKey;

	string escaped = WWW.EscapeURL("#"+AuthGameObject.inventory[2].Split("#"[0])[1]+"#"+AuthGameObject.inventory[2].Split("#"[0])[2] + "#"+AuthGameObject.inventory[2].Split("#"[0])[3] + "#"+AuthGameObject.inventory[2].Split("#"[0])[4] + "#"+LoginWindow.curday);

	postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	getKey = new WWW(keyGen + postdata);
	yield return getKey;

	WWW bitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=changevalue"+"&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&field="+getFieldFor(i)+"&changeto=1"+"&ex="+rtime.ToString());
	yield return bitem;
	if (string.IsNullOrEmpty(bitem.error))
      if (bitem.text.Contains("updated")) {

	postdata = "username="+Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider);
	getKey = new WWW(keyGen + postdata);
	yield return getKey;

	// Unlike addcreds, this sends the new absolute premium balance: returnGoldPrem() of 100 with
	// c=30 sends changeto=70.
	bitem = new WWW(storeInterface+"username=" + AuthGameObject.username + "&request=changevalue"+"&serverkey="+Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)+"&field=premiumcredits"+"&changeto="+(int.Parse(returnGoldPrem()) - c).ToString());
	yield return bitem;

		// Slot 45 mirrors the premium balance locally. The item slot is marked owned and its rent
		// is set, not added.
		AuthGameObject.inventory[45] = ((int.Parse(returnGoldPrem()) - c).ToString());
		AuthGameObject.inventory[i] = "1";
		AuthGameObject.rentarr[i] = rtime.ToString();
      	gameObject.SendMessage("showStatus", "Item Bought!");
      	canEquip = true;
	} else
		gameObject.SendMessage("showStatus", "Request Failed!");
	else
		gameObject.SendMessage("showStatus", "Request Failed!");

	// Counts owned items: slots after 2, except 45, whose value is not "false". autharraytoformat
	// is indexed in step with inventory, so it must be at least as long.
	UnityScript.Lang.Array inventoryarr = new UnityScript.Lang.Array();
	int icounter = 0;
	foreach (string inventoryitem in AuthGameObject.inventory) {
		if (icounter>2 && inventoryitem != "false" && icounter != 45) {
				inventoryarr.Add(autharraytoformat[icounter]);
		}
		icounter++;
	}

	int inventorySize = inventoryarr.length;
	// Only a count of exactly 43 sends the achievement.
	if (inventorySize == 43)
		GameObject.Find("/AuthGameObject").SendMessage("gotAch", "All Sold Out");

	isbuying = false;
	gameObject.SendMessage("hideStatus");

	// itemType was captured from toolbarInt at the start, so switching tabs during the requests
	// does not change which slot is equipped.
	if (canEquip) {
		int themainindex = i;
		// Tab 0 replaces field 1, tab 1 field 4, tab 2 the part of field 3 after '-', and tab 3
		// the part before it. For example, field 3 "4-9" with tab 2 and i=12 becomes "4-12". Field
		// 3 needs a '-' for tabs 2 and 3.
		if (itemType == 0)
			StartCoroutine(updateEquip(themainindex.ToString(), AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3],AuthGameObject.inventory[2].Split("#"[0])[4],AuthGameObject.inventory[2].Split("#"[0])[6]));
		else if (itemType == 2)
			StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1],AuthGameObject.inventory[2].Split("#"[0])[2],AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0])[0]+"-"+themainindex.ToString(),AuthGameObject.inventory[2].Split("#"[0])[4],AuthGameObject.inventory[2].Split("#"[0])[6]));
		else if (itemType == 3)
			StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1],AuthGameObject.inventory[2].Split("#"[0])[2],themainindex.ToString()+"-"+AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0])[1],AuthGameObject.inventory[2].Split("#"[0])[4],AuthGameObject.inventory[2].Split("#"[0])[6]));
		else if (itemType == 1)
			StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1],AuthGameObject.inventory[2].Split("#"[0])[2],AuthGameObject.inventory[2].Split("#"[0])[3],themainindex.ToString(),AuthGameObject.inventory[2].Split("#"[0])[6]));

		// showEquip starts in the same frame as updateEquip and does not wait for it.
		StartCoroutine(showEquip(true));
	}
  }
}
