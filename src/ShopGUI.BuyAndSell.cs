/*
 * Runs shop purchases and sales against a remote store service and mirrors each result in the
 * local inventory, plus a few small UI animations. Every server write first fetches a key from
 * keyGen, then sends a request whose serverkey is Md5Sum.chq of that key plus a shared suffix;
 * only a reply containing "updated" counts as success. Gold is field 0 of the '#'-separated record
 * in AuthGameObject.inventory[2], stored with each digit swapped for a letter, and returnGold and
 * returnGoldEncrypted convert between the two forms. isbuying stays true while a transaction runs,
 * and showStatus/hideStatus messages frame it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class ShopGUI : MonoBehaviour
{
	/// <summary>
	/// Buys slot i for c credits with rental value rtime, which is sent as ex and stored in
	/// rentarr. The tab is read from toolbarInt before any yield, so the equip step at the end uses
	/// the tab that was active when the purchase started.
	/// </summary>
	public virtual IEnumerator buyItem(int i, int c, int rtime)
	{
		int itemType = toolbarInt;
		bool canEquip = false;
		isbuying = true;
		gameObject.SendMessage("showStatus", "Buying Item...");
		WWW getKey = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(keyGen, "username="), Md5Sum.chq(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
		yield return getKey;
		// Only this second key response is used for the serverkey below.
		getKey = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(keyGen, "username="), Md5Sum.chq(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
		yield return getKey;
		// Sets the item's database field, found through getFieldFor, to 1.
		WWW bitem = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(storeInterface, "username="), AuthGameObject.username), "&request=changevalue"), "&serverkey="), Md5Sum.chq(RuntimeServices.op_Addition(getKey.text, global::DontDestroyOnLoad.hitcollider))), "&field="), getFieldFor(i)), "&changeto=1&ex="), rtime.ToString()));
		yield return bitem;
		if (string.IsNullOrEmpty(bitem.error))
		{
			if (bitem.text.Contains("updated"))
			{
				getKey = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(keyGen, "username="), Md5Sum.chq(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
				yield return getKey;
				// Credits are taken by sending a negative change, so c = 250 sends changeto=-250.
				bitem = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(storeInterface, "username="), AuthGameObject.username), "&request=addcreds"), "&serverkey="), Md5Sum.chq(RuntimeServices.op_Addition(getKey.text, global::DontDestroyOnLoad.hitcollider))), "&changeto="), (-1 * c).ToString()));
				yield return bitem;
				// Rebuilds the record with field 0 as plain decimal gold minus the price and field
				// 5 set to LoginWindow.curday, keeping fields 1–4 and 6. The record needs at least
				// seven fields or the Split indexing throws. For example, field 0 "bcd" reads as
				// 123 and a price of 20 writes "103".
				AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((UnityBuiltins.parseInt(returnGold()) - c).ToString(), "#"), AuthGameObject.inventory[2].Split('#')[1]), "#"), AuthGameObject.inventory[2].Split('#')[2]), "#"), AuthGameObject.inventory[2].Split('#')[3]), "#"), AuthGameObject.inventory[2].Split('#')[4]), "#"), LoginWindow.curday), "#"), AuthGameObject.inventory[2].Split('#')[6]);
				// Re-encodes the value just written, so "103" becomes "bad". The order matters
				// because returnGoldEncrypted reads field 0 of the current record.
				AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(returnGoldEncrypted(), "#"), AuthGameObject.inventory[2].Split('#')[1]), "#"), AuthGameObject.inventory[2].Split('#')[2]), "#"), AuthGameObject.inventory[2].Split('#')[3]), "#"), AuthGameObject.inventory[2].Split('#')[4]), "#"), LoginWindow.curday), "#"), AuthGameObject.inventory[2].Split('#')[6]);
				AuthGameObject.inventory[i] = "1";
				AuthGameObject.rentarr[i] = rtime.ToString();
				gameObject.SendMessage("showStatus", "Item Bought!");
				canEquip = true;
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
		// Counts owned items, skipping indices 0–2, index 45 (the slot returnGoldPrem reads) and
		// any slot holding "false". icounter and index always stay equal, so autharraytoformat is
		// read at the same index as the inventory.
		UnityScript.Lang.Array inventoryarr = new UnityScript.Lang.Array();
		int icounter = 0;
		int index = 0;
		string[] items = AuthGameObject.inventory;
		int count = items.Length;
		for (; index < count; icounter++, index++)
		{
			if (icounter > 2 && items[index] != "false" && icounter != 45)
			{
				inventoryarr.Add(autharraytoformat[icounter]);
			}
		}
		int inventorySize = inventoryarr.length;
		// The achievement fires only when exactly 48 items are counted.
		if (inventorySize == 48)
		{
			GameObject.Find("/AuthGameObject").SendMessage("gotAch", "All Sold Out");
		}
		isbuying = false;
		gameObject.SendMessage("hideStatus");
		// Equips the new item by writing i into the record field for the starting tab: tab 0 sets
		// field 1, tab 1 field 4, tab 4 field 6, and tabs 2 and 3 replace the second or first half
		// of the "x-y" pair in field 3. For example, field 3 "7-12" on tab 2 with i = 30 becomes
		// "7-30". Field 5 is never passed to updateEquip.
		if (canEquip)
		{
			int themainindex = i;
			if (itemType == 0)
			{
				StartCoroutine_Auto(updateEquip(themainindex.ToString(), AuthGameObject.inventory[2].Split('#')[2], AuthGameObject.inventory[2].Split('#')[3], AuthGameObject.inventory[2].Split('#')[4], AuthGameObject.inventory[2].Split('#')[6]));
			}
			if (itemType == 2)
			{
				StartCoroutine_Auto(updateEquip(AuthGameObject.inventory[2].Split('#')[1], AuthGameObject.inventory[2].Split('#')[2], RuntimeServices.op_Addition(RuntimeServices.op_Addition(AuthGameObject.inventory[2].Split('#')[3].Split('-')[0], "-"), themainindex.ToString()), AuthGameObject.inventory[2].Split('#')[4], AuthGameObject.inventory[2].Split('#')[6]));
			}
			if (itemType == 3)
			{
				StartCoroutine_Auto(updateEquip(AuthGameObject.inventory[2].Split('#')[1], AuthGameObject.inventory[2].Split('#')[2], RuntimeServices.op_Addition(RuntimeServices.op_Addition(themainindex.ToString(), "-"), AuthGameObject.inventory[2].Split('#')[3].Split('-')[1]), AuthGameObject.inventory[2].Split('#')[4], AuthGameObject.inventory[2].Split('#')[6]));
			}
			if (itemType == 4)
			{
				StartCoroutine_Auto(updateEquip(AuthGameObject.inventory[2].Split('#')[1], AuthGameObject.inventory[2].Split('#')[2], AuthGameObject.inventory[2].Split('#')[3], AuthGameObject.inventory[2].Split('#')[4], themainindex.ToString()));
			}
			if (itemType == 1)
			{
				StartCoroutine_Auto(updateEquip(AuthGameObject.inventory[2].Split('#')[1], AuthGameObject.inventory[2].Split('#')[2], AuthGameObject.inventory[2].Split('#')[3], themainindex.ToString(), AuthGameObject.inventory[2].Split('#')[6]));
			}
			StartCoroutine_Auto(showEquip(true));
		}
	}

	/// <summary>
	/// Finds the item index by matching inventory[i] against autharraytoformat. If several entries
	/// match, the last one wins; if none match, the index stays 0.
	/// </summary>
	public virtual IEnumerator sellItem(int i, string[] inventory)
	{
		isbuying = true;
		gameObject.SendMessage("showStatus", "Selling Item...");
		int itemIndex = 0;
		int counter = 0;
		foreach (string entry in autharraytoformat)
		{
			if (entry == inventory[i])
			{
				itemIndex = counter;
			}
			counter++;
		}
		int price = 0;
		string[][] categories = new string[][] { cat1, cat2, cat3, cat4, cat5 };
		// Each category entry is '|'-separated: its last field is the item index and the one
		// before it is the base price. A later match overwrites an earlier one.
		foreach (string[] category in categories)
		{
			foreach (string entry in category)
			{
				string[] fields = entry.Split('|');
				if (fields[fields.Length - 1] == itemIndex.ToString())
				{
					Debug.Log(fields[fields.Length - 2] + "       " + AuthGameObject.rentarr[itemIndex] + "      " + AuthGameObject.inventory[itemIndex]);
					// The price is round(base × clamp(rent / 14, 0.2, 1)) plus (stored value − 1)
					// × 75, then × 0.85 and truncated. For example, base 1000, rent 7 and value
					// "2" give 500 + 75 = 575, then 488.
					price = (int)((Mathf.Round(UnityBuiltins.parseInt(fields[fields.Length - 2]) * Mathf.Clamp(UnityBuiltins.parseInt(AuthGameObject.rentarr[itemIndex]) / 14f, 0.2f, 1f)) + (UnityBuiltins.parseInt(AuthGameObject.inventory[itemIndex]) - 1) * 75) * 0.85f);
				}
			}
		}
		Debug.Log("Selling item with price: " + price);
		WWW getKey = new WWW(keyGen + "username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return getKey;
		// An empty changeto clears the item's database field.
		WWW sitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=changevalue" + "&serverkey=" + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider) + "&field=" + dbindex[itemIndex] + "&changeto=");
		yield return sitem;
		if (string.IsNullOrEmpty(sitem.error) && sitem.text.Contains("updated"))
		{
			AuthGameObject.inventory[itemIndex] = "false";
		}
		else
		{
			gameObject.SendMessage("showStatus", "Request Failed!");
			isbuying = false;
			gameObject.SendMessage("hideStatus");
			// A failed removal ends the sale before credits are requested, and isbuying and the
			// status are reset first.
			yield break;
		}
		getKey = new WWW(keyGen + "username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return getKey;
		// Adds the sale price as a positive change.
		WWW credits = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=addcreds" + "&serverkey=" + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider) + "&changeto=" + price.ToString());
		yield return credits;
		if (string.IsNullOrEmpty(credits.error))
		{
			if (credits.text.Contains("updated"))
			{
				// Same two-step gold rewrite as in buyItem, with the price added: decimal first,
				// then re-encoded on the next line.
				AuthGameObject.inventory[2] = (UnityBuiltins.parseInt(returnGold()) + price).ToString() + "#" + AuthGameObject.inventory[2].Split('#')[1] + "#" + AuthGameObject.inventory[2].Split('#')[2] + "#" + AuthGameObject.inventory[2].Split('#')[3] + "#" + AuthGameObject.inventory[2].Split('#')[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split('#')[6];
				AuthGameObject.inventory[2] = returnGoldEncrypted() + "#" + AuthGameObject.inventory[2].Split('#')[1] + "#" + AuthGameObject.inventory[2].Split('#')[2] + "#" + AuthGameObject.inventory[2].Split('#')[3] + "#" + AuthGameObject.inventory[2].Split('#')[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split('#')[6];
				gameObject.SendMessage("showStatus", "Item Sold!");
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
		isbuying = false;
		gameObject.SendMessage("hideStatus");
	}

	/// <summary>
	/// Maps an inventory slot to its store field name through dbindex. An index outside the array
	/// throws.
	/// </summary>
	public virtual string getFieldFor(int i)
	{
		return dbindex[i];
	}

	/// <summary>
	/// Returns slot 45 unchanged, with no letter decoding.
	/// </summary>
	public virtual string returnGoldPrem()
	{
		return AuthGameObject.inventory[45];
	}

	/// <summary>
	/// Maps letters a–j to digits 0–9 and drops any other character, so "bad" gives "103" and an
	/// empty field gives an empty string.
	/// </summary>
	public virtual string returnGold()
	{
		string text = AuthGameObject.inventory[2].Split('#')[0];
		string text2 = string.Empty;
		for (int i = 0; i < text.Length; i++)
		{
			if (text.Substring(i, 1) == "a")
			{
				text2 = RuntimeServices.op_Addition(text2, "0");
			}
			if (text.Substring(i, 1) == "b")
			{
				text2 = RuntimeServices.op_Addition(text2, "1");
			}
			if (text.Substring(i, 1) == "c")
			{
				text2 = RuntimeServices.op_Addition(text2, "2");
			}
			if (text.Substring(i, 1) == "d")
			{
				text2 = RuntimeServices.op_Addition(text2, "3");
			}
			if (text.Substring(i, 1) == "e")
			{
				text2 = RuntimeServices.op_Addition(text2, "4");
			}
			if (text.Substring(i, 1) == "f")
			{
				text2 = RuntimeServices.op_Addition(text2, "5");
			}
			if (text.Substring(i, 1) == "g")
			{
				text2 = RuntimeServices.op_Addition(text2, "6");
			}
			if (text.Substring(i, 1) == "h")
			{
				text2 = RuntimeServices.op_Addition(text2, "7");
			}
			if (text.Substring(i, 1) == "i")
			{
				text2 = RuntimeServices.op_Addition(text2, "8");
			}
			if (text.Substring(i, 1) == "j")
			{
				text2 = RuntimeServices.op_Addition(text2, "9");
			}
		}
		return text2;
	}

	/// <summary>
	/// Maps digits to letters, the inverse of returnGold. Because the result starts as null, a
	/// field 0 with no digits returns null rather than an empty string.
	/// </summary>
	public virtual string returnGoldEncrypted()
	{
		string[] array = AuthGameObject.inventory[2].Split('#');
		string text = null;
		for (int i = 0; i < array[0].Length; i++)
		{
			if (array[0].Substring(i, 1) == "0")
			{
				text = RuntimeServices.op_Addition(text, "a");
			}
			if (array[0].Substring(i, 1) == "1")
			{
				text = RuntimeServices.op_Addition(text, "b");
			}
			if (array[0].Substring(i, 1) == "2")
			{
				text = RuntimeServices.op_Addition(text, "c");
			}
			if (array[0].Substring(i, 1) == "3")
			{
				text = RuntimeServices.op_Addition(text, "d");
			}
			if (array[0].Substring(i, 1) == "4")
			{
				text = RuntimeServices.op_Addition(text, "e");
			}
			if (array[0].Substring(i, 1) == "5")
			{
				text = RuntimeServices.op_Addition(text, "f");
			}
			if (array[0].Substring(i, 1) == "6")
			{
				text = RuntimeServices.op_Addition(text, "g");
			}
			if (array[0].Substring(i, 1) == "7")
			{
				text = RuntimeServices.op_Addition(text, "h");
			}
			if (array[0].Substring(i, 1) == "8")
			{
				text = RuntimeServices.op_Addition(text, "i");
			}
			if (array[0].Substring(i, 1) == "9")
			{
				text = RuntimeServices.op_Addition(text, "j");
			}
		}
		return text;
	}

	public virtual IEnumerator showEquip(bool t)
	{
		if (t)
		{
			// Runs while offset2 is below 0 and offset is 0. The lerp aims past 0, at 1, so
			// offset2 reaches 0 in finite frames instead of only nearing it. offset2 snaps to 0
			// even when a nonzero offset stopped the loop early.
			while (!((!(offset2 < 0)) | offset != 0))
			{
				offset2 = Mathf.Lerp(offset2, 1f, 6f * Time.deltaTime);
				yield return null;
			}
			offset2 = 0f;
		}
		else
		{
			// Mirror of the case above: the lerp aims at -291 so that -290 is actually crossed,
			// then offset2 snaps to -290.
			while (!((!(offset2 > -290f)) | offset != 0))
			{
				offset2 = Mathf.Lerp(offset2, -291f, 6f * Time.deltaTime);
				yield return null;
			}
			offset2 = -290f;
		}
	}

	/// <summary>
	/// Raises rentalpha at 4 per second, capped at 1, so a fade from 0 takes about a quarter
	/// second. fadeOutRent lowers it the same way with a floor of 0.
	/// </summary>
	public virtual IEnumerator fadeInRent()
	{
		while (rentalpha < 1f)
		{
			rentalpha = Mathf.Min(1f, rentalpha + 4f * Time.deltaTime);
			yield return null;
		}
	}

	public virtual IEnumerator fadeOutRent()
	{
		while (rentalpha > 0f)
		{
			rentalpha = Mathf.Max(0f, rentalpha - 4f * Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Same timing as the rent fades, applied to creditalpha.
	/// </summary>
	public virtual IEnumerator fadeInCredits()
	{
		while (creditalpha < 1f)
		{
			creditalpha = Mathf.Min(1f, creditalpha + 4f * Time.deltaTime);
			yield return null;
		}
	}

	public virtual IEnumerator fadeOutCredits()
	{
		while (creditalpha > 0f)
		{
			creditalpha = Mathf.Max(0f, creditalpha - 4f * Time.deltaTime);
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
