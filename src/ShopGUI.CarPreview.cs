/*
 * Drives the shop's car preview every frame. It counts affordable and owned items from the six
 * priced category lists, handles arrow-key browsing, and shows either the equipped loadout or the
 * highlighted shop item on the preview car. offset and offset2 choose the mode. offset2 other than
 * -290 shows the equipment; offset2 at -290 with offset at or above -50 shows the browsing
 * category; anything else hides every category object and resets the car. Paint is changed by
 * rebuilding each renderer's sharedMaterials and swapping the slots whose material name contains
 * the default car texture name. toolbarInt, itemsInt and lastitemInt link the key handling to the
 * preview, so a changed selection triggers a re-render.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class ShopGUI : MonoBehaviour
{
	/// <summary>
	/// Unity calls this once per frame. Its sections run in a fixed order: shop counters, key
	/// navigation, preview update, then the toolbar fade.
	/// </summary>
	public virtual void Update()
	{
		// This starts a new showEquip(false) coroutine on each frame that offset is non-zero and
		// offset2 is zero.
		if (offset != 0 && offset2 == 0)
		StartCoroutine( showEquip (false)  );
		
		// Shop counters are rebuilt from zero each frame in the menu scene. Each catN entry is
		// split on '|': its second-to-last field is the price and its last field is an inventory
		// index. For example, "x|150|12" is affordable when returnGold() parses to at least 150,
		// and counts as unowned while inventory[12] is the string "false".
		if (Application.loadedLevelName == "Menu" && AuthGameObject.shop)
		{
			itemsBuy = 0;
			itemsBought = 0;
			for (int i = 0; i < cat1.Length; i++)
			{
				// itemsBuy counts items that are both affordable and unowned, while itemsBought so
				// far counts only unowned items. int.Parse throws if the price, the index or the
				// gold text is not an integer.
				if (int.Parse(cat1[i].Split("|"[0])[cat1[i].Split("|"[0]).Length-2]) <= int.Parse(returnGold()) && AuthGameObject.inventory[int.Parse(cat1[i].Split("|"[0])[cat1[i].Split("|"[0]).Length-1])] == "false")
				itemsBuy++;
				if (AuthGameObject.inventory[int.Parse(cat1[i].Split("|"[0])[cat1[i].Split("|"[0]).Length-1])] == "false")
				itemsBought++;
			}
			for (int i = 0; i < cat2.Length; i++)
			{
				if (int.Parse(cat2[i].Split("|"[0])[cat2[i].Split("|"[0]).Length-2]) <= int.Parse(returnGold()) && AuthGameObject.inventory[int.Parse(cat2[i].Split("|"[0])[cat2[i].Split("|"[0]).Length-1])] == "false")
				itemsBuy++;
				if (AuthGameObject.inventory[int.Parse(cat2[i].Split("|"[0])[cat2[i].Split("|"[0]).Length-1])] == "false")
				itemsBought++;
			}
			for (int i = 0; i < cat3.Length; i++)
			{
				if (int.Parse(cat3[i].Split("|"[0])[cat3[i].Split("|"[0]).Length-2]) <= int.Parse(returnGold()) && AuthGameObject.inventory[int.Parse(cat3[i].Split("|"[0])[cat3[i].Split("|"[0]).Length-1])] == "false")
				itemsBuy++;
				if (AuthGameObject.inventory[int.Parse(cat3[i].Split("|"[0])[cat3[i].Split("|"[0]).Length-1])] == "false")
				itemsBought++;
			}
			for (int i = 0; i < cat4.Length; i++)
			{
				if (int.Parse(cat4[i].Split("|"[0])[cat4[i].Split("|"[0]).Length-2]) <= int.Parse(returnGold()) && AuthGameObject.inventory[int.Parse(cat4[i].Split("|"[0])[cat4[i].Split("|"[0]).Length-1])] == "false")
				itemsBuy++;
				if (AuthGameObject.inventory[int.Parse(cat4[i].Split("|"[0])[cat4[i].Split("|"[0]).Length-1])] == "false")
				itemsBought++;
			}
			for (int i = 0; i < cat5.Length; i++)
			{
				if (int.Parse(cat5[i].Split("|"[0])[cat5[i].Split("|"[0]).Length-2]) <= int.Parse(returnGold()) && AuthGameObject.inventory[int.Parse(cat5[i].Split("|"[0])[cat5[i].Split("|"[0]).Length-1])] == "false")
				itemsBuy++;
				if (AuthGameObject.inventory[int.Parse(cat5[i].Split("|"[0])[cat5[i].Split("|"[0]).Length-1])] == "false")
				itemsBought++;
			}
			for (int i = 0; i < cat6.Length; i++)
			{
				if (int.Parse(cat6[i].Split("|"[0])[cat6[i].Split("|"[0]).Length-2]) <= int.Parse(returnGold()) && AuthGameObject.inventory[int.Parse(cat6[i].Split("|"[0])[cat6[i].Split("|"[0]).Length-1])] == "false")
				itemsBuy++;
				if (AuthGameObject.inventory[int.Parse(cat6[i].Split("|"[0])[cat6[i].Split("|"[0]).Length-1])] == "false")
				itemsBought++;
			}
			// Turns the unowned count into an owned count, leaving three inventory entries out of
			// the total. With 40 inventory entries and 25 unowned, itemsBought becomes 40 - 3 - 25
			// = 12.
			itemsBought = AuthGameObject.inventory.Length - 3 - itemsBought;
		}
		
		// Keys act only in browsing mode. Left and Right wrap around the category list and move
		// the item cursor back to the first item.
		if (offset2 == -290 && offset >= -50)
		{
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				if (toolbarInt < categories.Length-1) 
				toolbarInt += 1;
				else
				toolbarInt = 0;
				itemsInt = 0;
			}
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				if (toolbarInt > 0) 
				toolbarInt-=1;
				else
				toolbarInt = categories.Length-1;
								
				itemsInt = 0;
			}
			if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				// i3 is the item count of the current category, and Up and Down wrap within it.
				// With 4 items, Down from 3 goes to 0 and Up from 0 goes to 3. A toolbarInt
				// outside 0..5 leaves i3 at 0, so Down sets itemsInt to 0 and Up from 0 sets it to
				// -1.
				var i3 = 0;
				if (toolbarInt == 0)
				i3 = cat1obj.Length;
				if (toolbarInt == 1)
				i3 = cat2obj.Length;
				if (toolbarInt == 2)
				i3 = cat3obj.Length;
				if (toolbarInt == 3)
				i3 = cat4obj.Length;
				if (toolbarInt == 4)
				i3 = cat5obj.Length;
				if (toolbarInt == 5)
				i3 = cat6obj.Length;
			
				if (itemsInt < i3-1)
				itemsInt += 1;
				else
				itemsInt = 0;
			}
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				var i3 = 0;
				if (toolbarInt == 0)
				i3 = cat1obj.Length;
				if (toolbarInt == 1)
				i3 = cat2obj.Length;
				if (toolbarInt == 2)
				i3 = cat3obj.Length;
				if (toolbarInt == 3)
				i3 = cat4obj.Length;
				if (toolbarInt == 4)
				i3 = cat5obj.Length;
				if (toolbarInt == 5)
				i3 = cat6obj.Length;
				
				if (itemsInt > 0)
				itemsInt -= 1;
				else
				itemsInt = i3-1;
			}
		}
		
		// Only the browsing branch assigns this, to the current category's objects. If toolbarInt
		// is outside 0..5 it stays empty and the item loop shows nothing.
		GameObject[] shownObjects = new GameObject[0];
		
		// Equipped-loadout preview. Setting lastitemInt to -1 forces the browsing branch to
		// re-render the highlighted item the next time that mode runs.
		if (offset2 != -290)
		{		
			bool gtrinv = false;
			
			lastitemInt = -1;
			
			List<int> equippedIndices = new List<int>();
			
			// Walks equipped slots 0, 2, 3 and 4, skipping slot 1. Slot 2 also sets the car paint.
			for (int i2 = 0; i2 < 5; i2++)
			{
			if (i2 != 1)
			{
			if (i2 == 2)
			{
				// Each default-texture slot gets the paint named in the slot-2 string. Every
				// matching keyword replaces the entry added last, so the last matching check wins:
				// a string containing both "Gold" and "Rust" ends with rustmat.
				for (int i = 0; i < meshes.Length; i++)
				{
					List<Material> materials = new List<Material>();
					
					for (int i9 = 0; i9 < meshes[i].sharedMaterials.Length; i9++)
					{
						if (meshes[i].sharedMaterials[i9].name.Contains("porsche-textured-default"))
						{
						// The existing slot material goes in first, so that each keyword check
						// below has an entry to remove and replace.
						materials.Add(meshes[i].sharedMaterials[i9]);
						if (((string)equipped[i2]).Contains("Gold"))
						{materials.RemoveAt(materials.Count-1);materials.Add(goldmat);}
						if (((string)equipped[i2]).Contains("Platinum"))
						{materials.RemoveAt(materials.Count-1);materials.Add(platinummat);}
						if (((string)equipped[i2]).Contains("Carbon"))
						{materials.RemoveAt(materials.Count-1);materials.Add(carbonfibermat);}
						if (((string)equipped[i2]).Contains("Crystal"))
						{materials.RemoveAt(materials.Count-1);materials.Add(crystalmat);}
						if (((string)equipped[i2]).Contains("Camouflage"))
						{materials.RemoveAt(materials.Count-1);materials.Add(camomat);}
						if (((string)equipped[i2]).Contains("Rust"))
						{materials.RemoveAt(materials.Count-1);materials.Add(rustmat);}
						if (((string)equipped[i2]).Contains("Neon"))
						{materials.RemoveAt(materials.Count-1);materials.Add(neonmat);}
						if (((string)equipped[i2]).Contains("Aqua"))
						{materials.RemoveAt(materials.Count-1);materials.Add(aquamat);}
						if (((string)equipped[i2]).Contains("Melee Ramming Blade Body"))
						{materials.RemoveAt(materials.Count-1);materials.Add(defaultblack);}
						// When the slot-2 string has no second field, or that field contains "false",
						// the paint is forced to defaultblack whatever keyword matched above.
						if (((string)equipped[i2]).Split("-"[0]).Length < 2 || ((string)equipped[i2]).Split("-"[0])[1].Contains("false"))
						{materials.RemoveAt(materials.Count-1);materials.Add(defaultblack);}
						}
						else
						materials.Add(meshes[i].sharedMaterials[i9]);
					}
					
					// The renderer changes only when a new array is assigned, because the array
					// read from sharedMaterials is a copy.
					meshes[i].sharedMaterials = materials.ToArray();
				}
			} // end 2
			
			// A string containing '-' names two items: the text before the first '-' and the text
			// after it. Each name is looked up in autharraytoformat, and its position is used as
			// the index into equippedarray. Matched positions are added to equippedIndices so that
			// the sweep below leaves them active.
			if (((string)equipped[i2]).Contains("-"))
			{
				int index = 0;
			
				foreach (string authItem in autharraytoformat)
				{
					if (authItem == ((string)equipped[i2]).Split("-"[0])[0])
					{
						equippedIndices.Add(index);
						
						if (!equippedarray[index].gameObject.active)
						equippedarray[index].gameObject.SetActiveRecursively(true);
					}
					
					if (authItem == ((string)equipped[i2]).Split("-"[0])[1])
					{
						equippedIndices.Add(index);
						
						if (!equippedarray[index].gameObject.active)
						equippedarray[index].gameObject.SetActiveRecursively(true);
					}
					
					index++;
				}
			}
			else
			{
				// A single name is matched whole against autharraytoformat, again using its
				// position as the equippedarray index.
				int index = 0;
				
				foreach (string authItem in autharraytoformat)
				{
						if (authItem == (string)equipped[i2])
						{
							equippedIndices.Add(index);
						
							if (!equippedarray[index].gameObject.active)
							equippedarray[index].gameObject.SetActiveRecursively(true);
							
							// What happens to the invincibility item depends on whether cat3obj[9]
							// is active. If it is, the equipped invincibility object is
							// deactivated and cat3obj[9]'s renderer is turned off. If not, the
							// base car object meshes[0] is hidden and the invincibility object is
							// shown instead. Either way gtrinv keeps meshes[0] from being reshown
							// below.
							if (cat3obj[9].active)
							{
								if (equippedarray[index].gameObject.name.Contains("Invincibilityitem"))
								{
									gtrinv = true;
									if (cat3obj[9].renderer.enabled)
									cat3obj[9].renderer.enabled = false;
									if (equippedarray[index].gameObject.active)
									equippedarray[index].gameObject.active = false;
								}
							}
							else
							{
								if (equippedarray[index].gameObject.name.Contains("Invincibilityitem"))
								{
									gtrinv = true;
									if (meshes[0].gameObject.active)
									meshes[0].gameObject.active = false;
						
									if (!equippedarray[index].gameObject.active)
									equippedarray[index].gameObject.active = true;
								}
							}
						}
						index++;
				}
			}
			}
			}
			
			// Deactivates every non-null equippedarray entry whose index was not matched this
			// frame. If only indices 2 and 5 matched, every other active entry is switched off. An
			// index matched twice is still kept.
			int equippedSlot = 0;
			foreach (GameObject equippedObject in equippedarray)
			{
				bool unused = true;
				
				foreach (int equippedIndex in equippedIndices)
				{
					if (equippedIndex == equippedSlot)
					unused = false;
				}
				
				if (equippedObject != null)
				{
					if (unused && equippedObject.active)
					equippedObject.SetActiveRecursively(false);
				}
				
				equippedSlot++;
			}
			
			// meshes[0] is reshown only when no invincibility item was matched in this pass.
			if (!gtrinv && !meshes[0].gameObject.active)
			meshes[0].gameObject.active = true;
		}
		else if (offset >= -50)
		{//not preview				
				// Browsing mode, reached when offset2 is -290 and offset is at or above -50. Each
				// category branch hides the other five categories and points shownObjects at its
				// own. Categories 1 to 5 also make sure maingun is active, and categories 0 to 3
				// move the preview car and its direct children back to showLayer.
				if (toolbarInt == 0)
				{
				shownObjects = cat1obj;
				foreach (GameObject obj in cat2obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat3obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat4obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat5obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat6obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
					
				if (previewCarMesh.layer != showLayer)
				{
				previewCarMesh.layer = showLayer;
				foreach (Transform child in previewCarMesh.transform)
				{
				child.gameObject.layer = showLayer;
				}
				}
				}
				if (toolbarInt == 1)
				{
				shownObjects = cat2obj;
				foreach (GameObject obj in cat1obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat3obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat4obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat5obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat6obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				
				if (!maingun.active)
				maingun.SetActiveRecursively(true);
				
				if (previewCarMesh.layer != showLayer)
				{
				previewCarMesh.layer = showLayer;
				foreach (Transform child in previewCarMesh.transform)
				{
				child.gameObject.layer = showLayer;
				}
				}
				}
				if (toolbarInt == 2)
				{
				shownObjects = cat3obj;
				foreach (GameObject obj in cat1obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat2obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat4obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat5obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat6obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				
				if (!maingun.active)
				maingun.SetActiveRecursively(true);
				
				if (previewCarMesh.layer != showLayer)
				{
				previewCarMesh.layer = showLayer;
				foreach (Transform child in previewCarMesh.transform)
				{
				child.gameObject.layer = showLayer;
				}
				}
				}
				if (toolbarInt == 3)
				{
				shownObjects = cat4obj;
				foreach (GameObject obj in cat1obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat2obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat3obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat5obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat6obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				
				if (!maingun.active)
				maingun.SetActiveRecursively(true);
				
				if (previewCarMesh.layer != showLayer)
				{
				previewCarMesh.layer = showLayer;
				foreach (Transform child in previewCarMesh.transform)
				{
				child.gameObject.layer = showLayer;
				}
				}
				}
				if (toolbarInt == 4)
				{
				shownObjects = cat5obj;
				foreach (GameObject obj in cat1obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat2obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat3obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat4obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat6obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
			
				if (!maingun.active)
				maingun.SetActiveRecursively(true);
				}
				if (toolbarInt == 5)
				{
				shownObjects = cat6obj;
				foreach (GameObject obj in cat1obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat2obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat3obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat4obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				foreach (GameObject obj in cat5obj)
				{
				if (obj.active)
				obj.SetActiveRecursively(false);
				}
				
				if (!maingun.active)
				maingun.SetActiveRecursively(true);
				}
				
				// gtrinvinc is kept hidden throughout browsing.
				if (gtrinvinc.active)
				gtrinvinc.active = false;
			
				// The item re-render runs only when itemsInt differs from lastitemInt or
				// toolbarInt differs from lastToolbarInt. This method updates only lastitemInt, so
				// an unchanged cursor in the same category skips the work on later frames.
				int itemIndex = 0;
				if (itemsInt != lastitemInt || toolbarInt != lastToolbarInt)
				{
				lastitemInt = itemsInt;
				
				// Hides every item except the one at position itemsInt. itemIndex counts positions
				// in shownObjects.
				foreach (GameObject item in shownObjects)
				{
				if (itemIndex != itemsInt)
				{
					if (item.active)
					item.SetActiveRecursively(false);
				}
				else
				{
				
				// Bodykit items repaint the default-texture slots from lowercase keywords in the
				// item's name. Each matching keyword appends one material, and paintStart lets the
				// code add defaultblack when none matched. A name containing "neon" gets neonmat;
				// a name with no keyword gets defaultblack.
				if (item.gameObject.name.Contains("bodykit"))
				{
				for (int i = 0; i < meshes.Length; i++)
				{
					List<Material> materials = new List<Material>();
					
					for (int i1 = 0; i1 < meshes[i].sharedMaterials.Length; i1++)
					{
						if (meshes[i].sharedMaterials[i1].name.Contains("porsche-textured-default"))
						{
							int paintStart = materials.Count;
							if (item.gameObject.name.Contains("gold"))
							materials.Add(goldmat);
							if (item.gameObject.name.Contains("platinum"))
							materials.Add(platinummat);
							if (item.gameObject.name.Contains("carbon"))
							materials.Add(carbonfibermat);
							if (item.gameObject.name.Contains("crystal"))
							materials.Add(crystalmat);
							if (item.gameObject.name.Contains("camo"))
							materials.Add(camomat);
							if (item.gameObject.name.Contains("rust"))
							materials.Add(rustmat);
							if (item.gameObject.name.Contains("neon"))
							materials.Add(neonmat);
							if (item.gameObject.name.Contains("aqua"))
							materials.Add(aquamat);
							if (materials.Count == paintStart)
							materials.Add(defaultblack);
							
							
							// A "melee" name blackens the default-texture slots on every mesh. The
							// current mesh i is still assigned its own list when the outer loop
							// reaches its end.
							if (item.gameObject.name.Contains("melee"))
							{
								for (int i13 = 0; i13 < meshes.Length; i13++)
								{
									List<Material> blackMaterials = new List<Material>();
					
									for (int i11 = 0; i11 < meshes[i13].sharedMaterials.Length; i11++)
									{
										if (meshes[i13].sharedMaterials[i11].name.Contains("porsche-textured-default"))
											blackMaterials.Add(defaultblack);
										else
											blackMaterials.Add(meshes[i13].sharedMaterials[i11]);
									}
					
									meshes[i13].sharedMaterials = blackMaterials.ToArray();
								}
							}
						}
						else
						materials.Add(meshes[i].sharedMaterials[i1]);
					}
					
					meshes[i].sharedMaterials = materials.ToArray();
				}
				}
				else
				{
				// Any non-bodykit item resets the default-texture slots on every mesh to
				// defaultblack.
				for (int i = 0; i < meshes.Length; i++)
				{
					List<Material> materials = new List<Material>();
					
					for (int i1 = 0; i1 < meshes[i].sharedMaterials.Length; i1++)
					{
						if (meshes[i].sharedMaterials[i1].name.Contains("porsche-textured-default"))
						materials.Add(defaultblack);
						else
						materials.Add(meshes[i].sharedMaterials[i1]);
					}
					
					meshes[i].sharedMaterials = materials.ToArray();
				}
				}
															
				// The loadout preview may have deactivated meshes[0]'s object for the
				// invincibility item, so it is reactivated here.
				if (!meshes[0].gameObject.active)
				meshes[0].gameObject.active = true;
					
				// Which renderers show depends on the selected item. "_GTRCarPrefab" hides meshes
				// 0 and 24 to 27. "Invincibilityitem" hides mesh 0 and shows 24 to 27. Any other
				// item shows all five. meshes must therefore hold at least 28 entries.
				if (item.gameObject.name == "_GTRCarPrefab")
				{
					if (meshes[0].enabled)
					meshes[0].enabled = false;
									
					if (meshes[24].enabled)
					meshes[24].enabled = false;
				
					if (meshes[25].enabled)
					meshes[25].enabled = false;
				
					if (meshes[26].enabled)
					meshes[26].enabled = false;
				
					if (meshes[27].enabled)
					meshes[27].enabled = false;
				}
				else if (item.gameObject.name == "Invincibilityitem")
				{
					if (meshes[0].enabled)
					meshes[0].enabled = false;
									
					if (!meshes[24].enabled)
					meshes[24].enabled = true;
				
					if (!meshes[25].enabled)
					meshes[25].enabled = true;
				
					if (!meshes[26].enabled)
					meshes[26].enabled = true;
				
					if (!meshes[27].enabled)
					meshes[27].enabled = true;
				}
				else
				{
					if (!meshes[0].enabled)
					meshes[0].enabled = true;
									
					if (!meshes[24].enabled)
					meshes[24].enabled = true;
				
					if (!meshes[25].enabled)
					meshes[25].enabled = true;
				
					if (!meshes[26].enabled)
					meshes[26].enabled = true;
				
					if (!meshes[27].enabled)
					meshes[27].enabled = true;
				}

				// Only the item's own layer is set to 9. SetActiveRecursively activates its
				// children but leaves their layers unchanged.
				if (item.gameObject.active != true) 
				{
					item.gameObject.SetActiveRecursively(true);
					item.layer = 9;
				}
				// Turns the renderer back on in case the loadout preview turned it off, as it does
				// for cat3obj[9].
				if (item.GetComponent<Renderer>() != null && item.gameObject.renderer.enabled == false)
					item.gameObject.renderer.enabled = true; 
				}
				
				itemIndex+=1;
				}
				}
		} // end else preview
		else
		{
		// Reached when offset2 is -290 and offset is below -50. All category objects are hidden
		// and the car gets its plain look: showLayer, default-texture slots set to defaultblack,
		// meshes[0] renderer on and maingun active.
		foreach (GameObject obj in cat1obj)
		{
		if (obj.active)
		obj.SetActiveRecursively(false);
		}
		foreach (GameObject obj in cat2obj)
		{
		if (obj.active)
		obj.SetActiveRecursively(false);
		}
		foreach (GameObject obj in cat3obj)
		{
		if (obj.active)
		obj.SetActiveRecursively(false);
		}
		foreach (GameObject obj in cat4obj)
		{
		if (obj.active)
		obj.SetActiveRecursively(false);
		}
		foreach (GameObject obj in cat5obj)
		{
		if (obj.active)
		obj.SetActiveRecursively(false);
		}
		foreach (GameObject obj in cat6obj)
		{
		if (obj.active)
		obj.SetActiveRecursively(false);
		}
		
		if (previewCarMesh.layer != showLayer)
		{
		previewCarMesh.layer = showLayer;
		foreach (Transform child in previewCarMesh.transform)
		{
		child.gameObject.layer = showLayer;
		}
		}
		
		for (int i = 0; i < meshes.Length; i++)
				{
					List<Material> materials = new List<Material>();
					
					for (int i1 = 0; i1 < meshes[i].sharedMaterials.Length; i1++)
					{
						if (meshes[i].sharedMaterials[i1].name.Contains("porsche-textured-default"))
						materials.Add(defaultblack);
						else
						materials.Add(meshes[i].sharedMaterials[i1]);
					}
					
					meshes[i].sharedMaterials = materials.ToArray();
				}
		
		if (!meshes[0].enabled)
		meshes[0].enabled = true;
		if (!maingun.active)
		maingun.SetActiveRecursively(true);
		}
		
		
		// toolalpha moves toward 1 while fadetool is set and toward 0 otherwise, at 4 per second,
		// so a full fade takes about 0.25 s. The clamp applies on the frame after the limit is
		// passed, so the value can overshoot briefly. At 60 fps a step is about 0.067, so 0.98
		// becomes about 1.047 and is set to 1 on the next frame.
		if (fadetool)
		{
			if (toolalpha < 1f)
			toolalpha+=4*Time.deltaTime;
			else
			toolalpha = 1f;
		}
		else
		{
			if (toolalpha > 0)
			toolalpha-=4*Time.deltaTime;
			else
			toolalpha = 0;
		}
	}
}
