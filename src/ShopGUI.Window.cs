/*
 * Draws the shop screen with Unity's immediate-mode GUI on each OnGUI pass while
 * AuthGameObject.shop is set. The screen has a category list, an item list with icons, an
 * item-details panel with stat bars and a buy button, a slide-in "Equip and Upgrade" panel listing
 * owned items, and two fading dialogs: one for rental periods and one for too few credits.
 * Position and visibility come from offset, offset2, rentalpha, creditalpha and toolalpha, which
 * this method reads but never writes. No purchase, sale, renewal, equip or upgrade happens here
 * directly: the method stores baseCost, itemIndex and isRenewing and starts coroutines that take
 * those values. Item data comes from '|'-separated category strings, and player state comes from
 * AuthGameObject.inventory and rentarr, with autharraytoformat turning inventory indices into item
 * names.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class ShopGUI : MonoBehaviour {
	/// <summary>
	/// Unity calls this several times per frame, once for each GUI event, so every list and rect is
	/// rebuilt from current state on each call. Only fields such as toolbarInt, itemsInt, inInt,
	/// the scroll positions, searchstring and startsell carry the player's choices from one call to
	/// the next.
	/// </summary>
	public virtual void OnGUI() {
		if ( AuthGameObject.shop ) {
			// GUI.depth orders this script's GUI against other OnGUI scripts, and lower values
			// draw on top.
			GUI.depth = 4;
			GUI.skin = scrollstyle;
			// GUI.enabled stays in force until it is reset. This disables the category grid and
			// item list whenever the equip panel is away from its hidden position of -290 or
			// either dialog has a nonzero alpha.
			if ( offset2 != -290 || rentalpha != 0 || creditalpha != 0 ) GUI.enabled = false;
			// When offset equals -(Screen.height + 5), the whole shop sits just above the screen
			// and nothing is drawn. At a height of 768 that value is -773.
			if ( offset != -1*(Screen.height + 5) ) {
				GUI.BeginGroup (new Rect ( 0, offset, Screen.width, Screen.height ) );
				// The previous category is kept so a change can be detected after the grid returns
				// the new selection.
				var tset = toolbarInt;
				toolbarInt = GUI.SelectionGrid (new Rect(20, 80, 135, 230), toolbarInt, categories, 1, toolbarbuttons);
				GUI.EndGroup ();
				
				GUI.BeginGroup (new Rect ( 0, offset + 25, Screen.width, Screen.height ) );
				// Resetting the item selection on a category change keeps an index from a longer
				// list from being used on a shorter one.
				if ( tset != toolbarInt ) itemsInt = 0;
				// toolbarInt values 0 to 5 pick cat1 to cat6, and any other value leaves an empty
				// list.
				string[] currentcategory = new string[0];
				if ( toolbarInt == 0 ) currentcategory = cat1;
				if ( toolbarInt == 1 ) currentcategory = cat2;
				if ( toolbarInt == 2 ) currentcategory = cat3;
				if ( toolbarInt == 3 ) currentcategory = cat4;
				if ( toolbarInt == 4 ) currentcategory = cat5;
				if ( toolbarInt == 5 ) currentcategory = cat6;
				
				GUI.BeginGroup (new Rect ( 158, 45, Screen.width / 2 - 15 - 135, 250 ));
				GUI.Box(new Rect(0,0, Screen.width / 2 - 15 - 135,250), "Available Items", shopwindow);
				int scrollletter = 0;
				// Each item row is 50 px tall, so 4 items need a scroll content height of 200.
				scrollletter = currentcategory.Length * 50;
				scrollPosition = GUI.BeginScrollView(new Rect(20, 40, Screen.width / 2 - 50 - 135, 190), scrollPosition, new Rect(0, 0, Screen.width / 2 - 80 - 135, scrollletter));
				
				int scrollbarset = 5;
				// When the content is taller than the 190 px view, 25 px is reserved for the
				// vertical scrollbar instead of 5. For example, 5 items give 250 > 190, so 25 is
				// used.
				if ( scrollletter > 190 ) scrollbarset = 25;else scrollbarset = 5;
				
				string[] itemsarray = null;
				int itemicount = 0;
				itemsarray = new string[currentcategory.Length];
				foreach (string i in currentcategory) {
					// Every category entry is a '|'-separated record whose field 0 is the display
					// name and whose last field is an index into itemicons.
					string itemname = i.Split("|"[0])[0];
					itemsarray[itemicount] = itemname;
					itemicount++;
					int itemindexmini = UnityBuiltins.parseInt(i.Split("|"[0])[i.Split("|"[0]).Length-1]);
					// An icon whose width and height both differ from 171 gets drawn on the
					// hasImage backing square, scaled to 42 px wide and centred vertically. For
					// example, a 64x32 icon becomes 42 x 21 and is shifted down by (50-21)/2 =
					// 14.5 px.
					if ( itemicons[itemindexmini].width != 171 && itemicons[itemindexmini].height != 171 ) {
						GUI.DrawTexture(new Rect(0, 4+(itemicount-1)*50, 50, 50), hasImage);
						GUI.DrawTexture(new Rect(4, 4+(itemicount-1)*50 + (50-42f/itemicons[itemindexmini].width*itemicons[itemindexmini].height)/2, 42, 42f/itemicons[itemindexmini].width*itemicons[itemindexmini].height), itemicons[itemindexmini]);
					} else {
						// Any other icon fills the full 50x50 cell.
						GUI.DrawTexture(new Rect(0, 4+(itemicount-1)*50, 50, 50), itemicons[itemindexmini]);
					}
				}
				// The name grid starts 50 px in, to the right of the icons drawn above. Its width
				// subtracts scrollbarset so the text does not run under the scrollbar.
				itemsInt = GUI.SelectionGrid(new Rect(50, 0, Screen.width / 2 - 50 - scrollbarset - 50 - 135, scrollletter), itemsInt, itemsarray, 1, itemsStyle);
				GUI.EndScrollView ();
				GUI.EndGroup();
				
				// The left edge works out to Screen.width/2, so at a width of 1024 the details
				// panel starts at x = 512 and is 497 px wide.
				GUI.BeginGroup (new Rect ( Screen.width-15-(Screen.width / 2 - 15), 45, Screen.width / 2 - 15, 250 ));
				GUI.Box(new Rect(0,0, Screen.width / 2 - 15,250), "Item Details", shopwindow);

				// Field 1 is the description, and categories 1 and 2 get a usage hint appended to
				// it.
				if ( toolbarInt == 1 ) GUI.Label(new Rect(20,35,Screen.width / 2 - 15 - 40,52), currentcategory[itemsInt].Split("|"[0])[1]+" (Press [m] in-game to deploy).", labelstyle );
				else if ( toolbarInt == 2 ) GUI.Label(new Rect(20,35,Screen.width / 2 - 15 - 40,52), currentcategory[itemsInt].Split("|"[0])[1]+" (Can be applied under armor).", labelstyle );
				else GUI.Label(new Rect(20,35,Screen.width / 2 - 15 - 40,52), currentcategory[itemsInt].Split("|"[0])[1], labelstyle );
				// Weapon records (category 0) hold damage, accuracy, area damage and rate of fire
				// in fields 2 to 5, the base cost in field 6, and the inventory index in field 7.
				if ( toolbarInt == 0 ) {
					// This is one quarter of the panel's usable width. At a screen width of 1024
					// it is (512-111)/4 = 100 px, using integer division.
					int labelwidth1 = (Screen.width / 2 - 111)/4;
					
					// Stats are on a 0 to 10 scale and the fill is inset 2 px inside the frame. A
					// damage of 7 with a 100 px frame gives 7/10*100-2 = 68 px.
					var damages =  UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[2])/10*(labelwidth1)-2;
					GUI.Label(new Rect(33, 115, labelwidth1, 25), "Damage", labelstyle2);
					GUI.DrawTexture(new Rect(33, 100, labelwidth1, 17), bars[0]);
					GUI.DrawTexture(new Rect(34, 101, damages, 15), bars[1]);

					var accuracy = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[3])/10*(labelwidth1)-2;
					GUI.Label(new Rect(33+labelwidth1+10, 115, labelwidth1, 25), "Accuracy", labelstyle2);
					GUI.DrawTexture(new Rect(33+labelwidth1+10, 100, labelwidth1, 17), bars[0]);
					GUI.DrawTexture(new Rect(33+labelwidth1+10+1, 101, accuracy, 15), bars[1]);
					
					var aoedamage = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[4])/10*(labelwidth1)-2;
					// A stat of 0 would give a width of -2, so this bar is clamped to 0.
					if ( aoedamage < 0 ) aoedamage = 0;
					GUI.Label(new Rect(33+2*labelwidth1+20, 115, labelwidth1, 25), "Area Damage", labelstyle2);
					GUI.DrawTexture(new Rect(33+2*labelwidth1+20, 100, labelwidth1, 17), bars[0]);
					GUI.DrawTexture(new Rect(33+2*labelwidth1+20+1, 101, aoedamage, 15), bars[1]);
					
					var rateoffire = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[5])/10*(labelwidth1)-2;
					GUI.Label(new Rect(33+3*labelwidth1+30, 115, labelwidth1, 25), "Rate of Fire", labelstyle2);
					GUI.DrawTexture(new Rect(33+3*labelwidth1+30, 100, labelwidth1, 17), bars[0]);
					GUI.DrawTexture(new Rect(33+3*labelwidth1+30+1, 101, rateoffire, 15), bars[1]);
					
					GUI.DrawTexture(new Rect(35, 155, 25, 25), gold[0]);
					// The one-day price shown is 10% of the base cost, rounded. A base cost of 500
					// shows "Costs 50 credits for one day".
					GUI.Label(new Rect(80, 155, 1, 25), "Costs "+ Mathf.Round(UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[6])*.1f).ToString()+ " credits for one day", labelstyle3);
					GUI.DrawTexture(new Rect(35, 190, 33, 25), gold[1]);
					GUI.Label(new Rect(80, 190, 1, 25), "You have "+returnGold()+" credits", labelstyle3);

					string txt = "Buy Item";
					// A base cost of "0" marks an item every player already has, so the button is
					// disabled and relabelled.
					if ( currentcategory[itemsInt].Split("|"[0])[6] == "0" ) { GUI.enabled = false; txt = "(Default Item)"; }
					// The item counts as owned when its inventory slot (the index in field 7)
					// holds anything other than "false".
					if (AuthGameObject.inventory[UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[7])] != "false") { GUI.enabled = false; txt = "(Already Bought)"; }
					// The buy button also stays disabled while the equip panel is out or while a
					// purchase is running (isbuying).
					if ( offset2 != -290 ) GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					// The click buys nothing yet. It stores the cost and inventory index, clears
					// isRenewing so the rental dialog buys rather than renews, and starts
					// fadeInRent to show that dialog.
					if ( GUI.Button(new Rect((Screen.width / 2 - 15) - 100 - 52, 190, 120, 25), txt, buttonstyle)) {
						baseCost = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[6]);
						itemIndex = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[7]);
						isRenewing = false;
						StartCoroutine(fadeInRent());
					}
					// This undoes the button-specific disabling, then disables again while the
					// equip panel is out so the remaining shop controls follow the same rule.
					GUI.enabled = true;
					if ( offset2 != -290 ) GUI.enabled = false;
				}
				// Vehicle records (category 4) use the same field layout as weapons (stats in
				// fields 2 to 5, cost in 6, index in 7) with different stat names, and none of
				// these bars is clamped.
				if ( toolbarInt == 4 ) {
					int labelwidth2 = (Screen.width / 2 - 111)/4;
					
					var maxspeed =  UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[2])/10*(labelwidth2)-2;
					GUI.Label(new Rect(33, 115, labelwidth2, 25), "Top Speed", labelstyle2);
					GUI.DrawTexture(new Rect(33, 100, labelwidth2, 17), bars[0]);
					GUI.DrawTexture(new Rect(34, 101, maxspeed, 15), bars[1]);

					var handling1 = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[3])/10*(labelwidth2)-2;
					GUI.Label(new Rect(33+labelwidth2+10, 115, labelwidth2, 25), "Handling", labelstyle2);
					GUI.DrawTexture(new Rect(33+labelwidth2+10, 100, labelwidth2, 17), bars[0]);
					GUI.DrawTexture(new Rect(33+labelwidth2+10+1, 101, handling1, 15), bars[1]);
					
					var accelerationg = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[4])/10*(labelwidth2)-2;
					GUI.Label(new Rect(33+2*labelwidth2+20, 115, labelwidth2, 25), "Acceleration", labelstyle2);
					GUI.DrawTexture(new Rect(33+2*labelwidth2+20, 100, labelwidth2, 17), bars[0]);
					GUI.DrawTexture(new Rect(33+2*labelwidth2+20+1, 101, accelerationg, 15), bars[1]);
					
					var flyingagility = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[5])/10*(labelwidth2)-2;
					GUI.Label(new Rect(33+3*labelwidth2+30, 115, labelwidth2, 25), "Flying Agil.", labelstyle2);
					GUI.DrawTexture(new Rect(33+3*labelwidth2+30, 100, labelwidth2, 17), bars[0]);
					GUI.DrawTexture(new Rect(33+3*labelwidth2+30+1, 101, flyingagility, 15), bars[1]);
					
					GUI.DrawTexture(new Rect(35, 155, 25, 25), gold[0]);
					GUI.Label(new Rect(80, 155, 1, 25), "Costs "+ Mathf.Round(UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[6])*.1f).ToString()+ " credits for one day", labelstyle3);
					GUI.DrawTexture(new Rect(35, 190, 33, 25), gold[1]);
					GUI.Label(new Rect(80, 190, 1, 25), "You have "+returnGold()+" credits", labelstyle3);
					
					string txt2 = "Buy Item";
					if ( currentcategory[itemsInt].Split("|"[0])[6] == "0" ) { GUI.enabled = false; txt2 = "(Default Item)"; }
					if (AuthGameObject.inventory[UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[7])] != "false") { GUI.enabled = false; txt2 = "(Already Bought)"; }
					if ( offset2 != -290 ) GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					if ( GUI.Button(new Rect((Screen.width / 2 - 15) - 100 - 52, 190, 120, 25), txt2, buttonstyle)) {
						baseCost = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[6]);
						itemIndex = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[7]);
						isRenewing = false;
						StartCoroutine(fadeInRent());
					}
					GUI.enabled = true;
					if ( offset2 != -290 ) GUI.enabled = false;
				}
				
				// Categories 2 and 3 share one full-width bar from field 2 on a 0 to 100 scale.
				// The cost is in field 3 and the inventory index in field 4.
				if ( toolbarInt == 2 || toolbarInt == 3 ) {
					// At a screen width of 1024 the bar area is 512-15-68 = 429 px, so a value of
					// 50 fills 214.5 px.
					float bar1 = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[2])/100*(Screen.width / 2 - 15 - 68);
					string txt3 = "Protection";
					// Names containing "Melee" relabel the single bar from protection to melee
					// damage.
					if ( currentcategory[itemsInt].Split("|"[0])[0].Contains("Melee")) txt3 = "Melee Damage";
					GUI.Label(new Rect(33, 115, Screen.width / 2 - 15 - 66, 25), txt3, labelstyle2);
					GUI.Box(new Rect(33, 100, Screen.width / 2 - 15 - 66, 17), "", bars1);
					GUI.Box(new Rect(34, 101,bar1, 15), "", bars2);
					// Category 2 is priced in premium credits, so it uses the gold[2] and gold[3]
					// icons and the premium balance, while category 3 uses normal credits.
					if ( toolbarInt == 2 ) {
						GUI.DrawTexture(new Rect(35, 155, 25, 25), gold[2]);
						GUI.Label(new Rect(80, 155, 1, 25), "This item costs "+ currentcategory[itemsInt].Split("|"[0])[3]+ " premium credits", labelstyle3p);
						GUI.DrawTexture(new Rect(35, 190, 33, 25), gold[3]);
						GUI.Label(new Rect(80, 190, 1, 25), "You have "+returnGoldPrem()+" prem. credits", labelstyle3p);
					} else {
						GUI.DrawTexture(new Rect(35, 155, 25, 25), gold[0]);
						GUI.Label(new Rect(80, 155, 1, 25), "This item costs "+ currentcategory[itemsInt].Split("|"[0])[3]+ " credits", labelstyle3);
						GUI.DrawTexture(new Rect(35, 190, 33, 25), gold[1]);
						GUI.Label(new Rect(80, 190, 1, 25), "You have "+returnGold()+" credits", labelstyle3);
					}
					
					string txt1 = "Buy Item";
					if ( currentcategory[itemsInt].Split("|"[0])[3] == "0" ) { GUI.enabled = false; txt1 = "(Default Item)"; }
					if (AuthGameObject.inventory[UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[4])] != "false") { GUI.enabled = false; txt1 = "(Already Bought)"; }
					if ( isbuying ) GUI.enabled = false;
					if ( GUI.Button(new Rect((Screen.width / 2 - 15) - 100 - 52, 190, 120, 25), txt1, buttonstyle)) {
					    // Category 3 goes through the rental dialog. Category 2 skips it and buys
					    // outright with 999 days when the premium balance covers the cost,
					    // otherwise the too-expensive dialog opens.
					    if ( toolbarInt != 2 ) {
							baseCost = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[3]);
							itemIndex = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[4]);
							isRenewing = false;
							StartCoroutine(fadeInRent());
						} else {
							baseCost = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[3]);
							itemIndex = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[4]);
							if ( UnityBuiltins.parseInt(returnGoldPrem()) >= UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[3]) ) StartCoroutine(buyItemPrem(itemIndex, baseCost, 999));else StartCoroutine(fadeInCredits());
						}
					}
					GUI.enabled = true;
				}
				// Category 1 records show two half-width bars. Field 2 is on a 0 to 100 scale and
				// field 3 on a 0 to 10 scale, the cost is in field 4 and the inventory index in
				// field 5.
				if ( toolbarInt == 1 ) {
					// Each half bar is (Screen.width/2 - 15)/2 - 42 px. At a width of 1024 that is
					// 248 - 42 = 206 px, so a value of 50 fills 103 px.
					float bar2 = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[2])/100*((Screen.width / 2 - 15)/2 - 42);
					string txt4 = "Damage";
					// Names containing "Item" switch the bar labels to Resiliency and Melee
					// Damage.
					if ( currentcategory[itemsInt].Split("|"[0])[0].Contains("Item")) txt4 = "Resiliency";
					GUI.Label(new Rect(33, 115, (Screen.width / 2 - 15)/2 - 40, 17), txt4, labelstyle2);
					GUI.Box(new Rect(33, 100, (Screen.width / 2 - 15)/2 - 40, 17), "", bars1);
					GUI.Box(new Rect(34, 101, bar2, 15), "", bars2);
					
					var bar3 = UnityBuiltins.parseFloat(currentcategory[itemsInt].Split("|"[0])[3])/10*((Screen.width / 2 - 15)/2 - 42);
					string txt5 = "Area Damage";
					if ( currentcategory[itemsInt].Split("|"[0])[0].Contains("Item")) txt5 = "Melee Damage";
					GUI.Label(new Rect((Screen.width / 2 - 15)/2+10, 115, (Screen.width / 2 - 15)/2 - 40, 17), txt5, labelstyle2);
					GUI.Box(new Rect((Screen.width / 2 - 15)/2+10, 100, (Screen.width / 2 - 15)/2 - 40, 17),"", bars1);
					GUI.Box(new Rect((Screen.width / 2 - 15)/2+11, 101, bar3, 15), "", bars2);
					
					GUI.DrawTexture(new Rect(35, 155, 25, 25), gold[0]);
					GUI.Label(new Rect(80, 155, 1, 25), "This item costs "+ currentcategory[itemsInt].Split("|"[0])[4]+ " credits", labelstyle3);
					GUI.DrawTexture(new Rect(35, 190, 33, 25), gold[1]);
					GUI.Label(new Rect(80, 190, 1, 25), "You have "+returnGold()+" credits", labelstyle3);
					
					string txt6 = "Buy Item";
					if ( currentcategory[itemsInt].Split("|"[0])[4] == "0" ) { GUI.enabled = false; txt6 = "(Default Item)"; }
					if (AuthGameObject.inventory[UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[5])] != "false") { GUI.enabled = false; txt6 = "(Already Bought)"; }
					if ( isbuying ) GUI.enabled = false;
					// As in the other categories, the click only stores cost and index and opens
					// the rental dialog in buy mode.
					if ( GUI.Button(new Rect((Screen.width / 2 - 15) - 100 - 52, 190, 120, 25), txt6, buttonstyle)) {
						baseCost = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[4]);
						itemIndex = UnityBuiltins.parseInt(currentcategory[itemsInt].Split("|"[0])[5]);
						isRenewing = false;
						StartCoroutine(fadeInRent());
					}
					GUI.enabled = true;
				}
				
				// This closes the details group, and GUI.enabled is then reset because the
				// buy-button blocks leave it in different states.
				GUI.EndGroup();
				GUI.enabled = true;
				// Reload Store is disabled while the equip panel is out. SendMessage calls
				// backToMenuReload by name on the main camera's components.
				if ( offset2 != -290 ) GUI.enabled = false;
				if ( GUI.Button(new Rect(20, 295, 150, 30), "Reload Store", buttonstyle) )
					Camera.main.SendMessage ("backToMenuReload");
				GUI.enabled = true;
				
				// offset2 of 0 means the equip panel is fully open, so the same button then closes
				// it.
				string txt7 = "Equip and Upgrade";
				if ( offset2 == 0 ) txt7 = "Close Window";
				if ( GUI.Button(new Rect(Screen.width - 26 - 150, 295, 150, 30), txt7, buttonstyle) ) {
					// While the panel is sliding (offset2 is neither -290 nor 0), clicks on this
					// button do nothing.
					if ( offset2 == -290 ) StartCoroutine(showEquip(true)); 
					if ( offset2 == 0 ) StartCoroutine(showEquip(false)); 
				}
				// This closes the outer shop group that began at offset + 25.
				GUI.EndGroup();

				// The equip panel is drawn whenever it is not at its hidden position, sliding with
				// offset2.
				if ( offset2 != -290 ) {
					GUI.BeginGroup (new Rect ( 30, offset2+30, Screen.width-60, 275 ));
					GUI.Box(new Rect(0,0, Screen.width-60,275), "Equip and Upgrade", equipbackground);

					Rect tmp933339 = new Rect ( 20, 45, Screen.width/2-60/2-25, 220 );
					GUI.BeginGroup (tmp933339);
					GUI.Box(new Rect(0,0, Screen.width/2-60/2-25,220), "Inventory", shopwindow);
					// Naming the field lets the focus test below tell whether the search box has
					// keyboard focus.
					GUI.SetNextControlName("searchfield");
					searchstring = GUI.TextField(new Rect(20, 15, (Screen.width/2-60/2-25)/2 -60, 20), searchstring);
					// "Search..." works as a placeholder. It is cleared when the field gains focus
					// and put back when the field loses focus while holding only spaces.
					if ( GUI.GetNameOfFocusedControl() == "searchfield" && searchstring == "Search..." ) searchstring = "";else if ( GUI.GetNameOfFocusedControl() != "searchfield" && searchstring.Replace(" ","") == "" ) searchstring = "Search...";
					string[] currentcategory2 = null;
					
					// These three lists are filled in lockstep, so index i in each one refers to
					// the same owned item: its name, its days left and its inventory position.
					List<string> iteminventory = new List<string>();
					List<object> itemisRenting = new List<object>();
					List<int> counterindex = new List<int>();
					int itemtotal = 0;
					int counter = 0;
					// The first three inventory entries and entry 45 are skipped here, since entry
					// 2 holds the '#'-separated equip record parsed below. Owned items are the
					// entries that are not "false", and the search match ignores case.
					foreach ( string t in AuthGameObject.inventory ) {
						if ( counter > 2 ) {
							if ( t != "false" && counter != 45 ) {
								if ( searchstring == "Search..." ) {
									iteminventory.Add(autharraytoformat[counter]);
									itemisRenting.Add(AuthGameObject.rentarr[counter]);
									counterindex.Add(counter);
								} else if ( autharraytoformat[counter].ToLower().Contains(searchstring.ToLower())) {
									iteminventory.Add(autharraytoformat[counter]);
									itemisRenting.Add(AuthGameObject.rentarr[counter]);
									counterindex.Add(counter);
								}
							}
						}
						counter++;
					}
					// When a search matches nothing, every owned item is listed instead. The other
					// two lists are already empty at this point because they only ever grow
					// together with iteminventory.
					if ( searchstring != "Search..." && iteminventory.Count == 0 ) {
						iteminventory = new List<string>();
						int counter128923 = 0;
						foreach ( string t2 in AuthGameObject.inventory ) {
							if ( counter128923 > 2 ) {
								if ( t2 != "false" && counter128923 != 45 ) {
									iteminventory.Add(autharraytoformat[counter128923]);
									itemisRenting.Add(AuthGameObject.rentarr[counter128923]);
									counterindex.Add(counter128923);
								}
							}
							counter128923++;
						}
					}
					// This keeps the inventory selection inside the list after items are sold or
					// filtered out. An empty list still leaves inInt at 0.
					if ( inInt > (iteminventory.Count-1) ) inInt = 0;
					currentcategory2 = iteminventory.ToArray();
					
					itemtotal = currentcategory2.Length * 50;
					scrollPosition2 = GUI.BeginScrollView(new Rect(20, 40, Screen.width/2-60/2 -65, 155), scrollPosition2, new Rect(0, 0, Screen.width/2-60/2 -95, itemtotal));
					int scrollbarset2 = 5;
					if ( itemtotal > 190 ) scrollbarset2 = 25;else scrollbarset2 = 5;
					
					List<string> items12 = new List<string>();
					int itemtotal12 = 0;
					foreach (string i12 in currentcategory2) {
						// Three default items always read "(Permanent)", and so does any rental
						// above 365 days (permanent purchases pass 999). Otherwise the line reads,
						// for example, "3 days left" or "1 day left".
						if ( i12 == "Rocket Launcher" || i12 == "Plasma Blaster" || i12 == "Combat Car" ) items12.Add(i12+"\n(Permanent)");else {
							if (UnityBuiltins.parseInt(itemisRenting[itemtotal12].ToString()) > 365) items12.Add(i12+"\n(Permanent)");else items12.Add(i12+"\n"+itemisRenting[itemtotal12]+" day"+(( UnityBuiltins.parseInt(itemisRenting[itemtotal12].ToString()) == 1)?" left":"s left"));
						}
						itemtotal12++;
					}
					inInt = GUI.SelectionGrid(new Rect(50, 0, Screen.width/2-60/2 -65 - 10 -80 -50, itemtotal), inInt, items12.ToArray(), 1, itemsStyle);
					
					// itemicons is indexed by inventory position, so each row finds its icon
					// through counterindex rather than through its row number.
					for(int i22 = 0; i22 < currentcategory2.Length; i22++) {
						if( itemicons[counterindex[i22]].width != 171 && itemicons[counterindex[i22]].height != 171 ) {
							GUI.DrawTexture(new Rect(0, 4+i22*50, 50, 50), hasImage);
							GUI.DrawTexture(new Rect(4, 4+i22*50 + (50-42f/itemicons[counterindex[i22]].width*itemicons[counterindex[i22]].height)/2, 42, 42f/itemicons[counterindex[i22]].width*itemicons[counterindex[i22]].height), itemicons[counterindex[i22]]);
						} else {
							GUI.DrawTexture(new Rect(0, 4+i22*50, 50, 50), itemicons[counterindex[i22]]);
						}
						string sellbutton = "Sell";
						// Default items cannot be sold.
						if ( currentcategory2[i22] == "Rocket Launcher" || currentcategory2[i22] == "Plasma Blaster" || currentcategory2[i22] == "Combat Car" ) {
							sellbutton = "Default"; GUI.enabled = false;
						} else GUI.enabled = true;
						// equipped is only rebuilt further down in this call, so here it still
						// holds the names from the previous call and is empty on the very first
						// one, which the length check allows for. Rows matching the primary, the
						// secondary, either armor half or the item get a disabled "Equipped"
						// button.
						if ( equipped.length > 0 ) {
							if ( currentcategory2[i22] == (string)equipped[0] || currentcategory2[i22] == (string)equipped[1] || currentcategory2[i22] == ((string)equipped[2]).Split("-"[0])[0] || (((string)equipped[2]).Split("-"[0]).Length > 1 && currentcategory2[i22] == ((string)equipped[2]).Split("-"[0])[1]) || currentcategory2[i22] == (string)equipped[3] ) { GUI.enabled = false; sellbutton = "Equipped"; }
						}
						if ( isbuying ) GUI.enabled = false;
						// Buttons are drawn only when their top or bottom edge lies inside the 155
						// px scroll window; for example, row 3 starts at 154 and is drawn at a
						// scroll of 0. Selling takes two clicks: the first arms startsell, records
						// sellindex, labels that row "Confirm" and starts startcountDown, and the
						// second starts sellItem with the clicked row.
						if ((((4+i22*50 > scrollPosition2.y) && (4+i22*50 < scrollPosition2.y+155)) || ((24+i22*50 > scrollPosition2.y) && (24+i22*50 < scrollPosition2.y+155)))) if ( GUI.Button(new Rect(Screen.width/2-60/2 -65 -5 -80, 4+i22*50, 60, 20), (startsell == false) ? sellbutton : (i22 == sellindex) ? "Confirm" : sellbutton, buttonstyle)) {
							if ( startsell ) {
								startsell = false;
								StartCoroutine(sellItem(Mathf.FloorToInt(i22), currentcategory2));
							} else {
								startsell = true;
								sellindex = i22;
								StartCoroutine(startcountDown());
							}
						}
						// Renew is enabled for everything except default items, so equipped items
						// can still be renewed.
						if ( sellbutton == "Default" ) GUI.enabled = false;else GUI.enabled = true;
						if ((((29+i22*50 > scrollPosition2.y) && (29+i22*50 < scrollPosition2.y+155)) || ((53+i22*50 > scrollPosition2.y) && (53+i22*50 < scrollPosition2.y+155)))) if ( GUI.Button(new Rect(Screen.width/2-60/2 -65 -5 -80, 4+i22*50+25, 60, 20), "Renew", buttonstyle)) {
							// Renewal reuses the rental dialog: returnBaseCost finds the price
							// from the inventory index, and isRenewing makes the dialog call
							// renewItem instead of buyItem.
							baseCost = returnBaseCost(counterindex[i22]); 
							itemIndex = counterindex[i22];
							isRenewing = true;
							StartCoroutine(fadeInRent());
						}
					}
					// GUI.enabled is reset before leaving the scroll view so the equipment box is
					// not drawn disabled by the last row.
					GUI.enabled = true;
					GUI.EndScrollView ();
					GUI.EndGroup();

					Rect tmp993948 = new Rect (Screen.width/2-60/2, 45, Screen.width/2-60/2-25, 150 );
					GUI.BeginGroup (tmp993948);
					GUI.Box(new Rect(0,0, Screen.width/2-60/2-25,150), "Equipment", shopwindow2);

					// The grey stripes behind the slot rows are drawn at 70% alpha, then full
					// alpha is restored for the rest of the panel.
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.7f);
					GUI.DrawTexture(new Rect(11, 31, Screen.width/2-60/2-25-22, 21), greybackground);
					GUI.DrawTexture(new Rect(11, 73, Screen.width/2-60/2-25-22, 21), greybackground);
					GUI.DrawTexture(new Rect(11, 115, Screen.width/2-60/2-25-22, 21), greybackground);
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
					equipped = new UnityScript.Lang.Array();
					// The equip record is split on '#', and its first field is dropped. When 6
					// fields remain, the one at position 4 is removed too. A 7-field record
					// therefore yields fields 1, 2, 3, 4 and 6: primary, secondary, the armor
					// "a-b" pair, item and vehicle, which is the same order in which updateEquip
					// is called below.
					List<string> inventory12 = new List<string>(AuthGameObject.inventory[2].Split("#"[0]));
					inventory12.RemoveAt(0);
					if ( inventory12.Count == 6 ) inventory12.RemoveAt(4);
					// When the last entry is a number outside autharraytoformat, the record is
					// rebuilt from its first six fields with 49 as the last field and then parsed
					// again, so the name lookup below stays in range.
					if ( inventory12[inventory12.Count-1] != "false" && UnityBuiltins.parseInt(inventory12[inventory12.Count-1]) > (autharraytoformat.Length-1) ) {
						AuthGameObject.inventory[2] =  AuthGameObject.inventory[2].Split("#"[0])[0]+"#"+AuthGameObject.inventory[2].Split("#"[0])[1]+"#"+AuthGameObject.inventory[2].Split("#"[0])[2]+"#"+AuthGameObject.inventory[2].Split("#"[0])[3]+"#"+AuthGameObject.inventory[2].Split("#"[0])[4]+"#"+AuthGameObject.inventory[2].Split("#"[0])[5]+"#49";
						inventory12 = new List<string>(AuthGameObject.inventory[2].Split("#"[0]));
						inventory12.RemoveAt(0);
						if ( inventory12.Count == 6 ) inventory12.RemoveAt(4);
					}
					// Each index becomes a display name through autharraytoformat and "false"
					// becomes "None". The armor pair is converted one half at a time and keeps
					// "false" in place of an empty half, for example "Heavy Armor-false".
					foreach ( string j in inventory12 ) {
						if ( j == "false" ) equipped.Add("None");else {
							if ( j.Split("-"[0]).Length > 1 ) {
								if ( j.Split("-"[0])[1] != "false" && j.Split("-"[0])[0] != "false" ) {
									equipped.Add(autharraytoformat[UnityBuiltins.parseInt(j.Split("-"[0])[0])]+"-"+autharraytoformat[UnityBuiltins.parseInt(j.Split("-"[0])[1])]);
									continue;
								}
								if ( j.Split("-"[0])[0] != "false" && j.Split("-"[0])[1] == "false" ) {
									equipped.Add(autharraytoformat[UnityBuiltins.parseInt(j.Split("-"[0])[0])]+"-false");
									continue;
								}
								if ( j.Split("-"[0])[0] == "false" && j.Split("-"[0])[1] != "false" ) {
									equipped.Add("false-"+autharraytoformat[UnityBuiltins.parseInt(j.Split("-"[0])[1])]);
									continue;
								}
								if ( j.Split("-"[0])[0] == "false" && j.Split("-"[0])[1] == "false" ) {
									equipped.Add("false-false");
									continue;
								}
							} else {
								equipped.Add(autharraytoformat[UnityBuiltins.parseInt(j)]);
								continue;
							}
						}
					}
				
					// Primary Slot //
					GUI.Label(new Rect(20, 30, 120, 25), "Primary Weapon:", largeblue);
					GUI.Label(new Rect(140, 30, Screen.width/2-60/2-100-135, 25), (string)equipped[0], smallgrey);
					// Primary and secondary equipping are disabled for armor, plating, body kits,
					// mines, items and vehicles, which are matched by name.
					if ( currentcategory2[inInt].Contains("Armor")|| currentcategory2[inInt] == "Liberator"||currentcategory2[inInt] == "UR-12 Concussion Mine"||currentcategory2[inInt] == "Incapacitator"||currentcategory2[inInt] == "EMP1"||currentcategory2[inInt] == "Mini Bar Mine"||currentcategory2[inInt] == "Anti-Tank Bar Mine" || currentcategory2[inInt].Contains("Plating") || currentcategory2[inInt].Contains("Body") || currentcategory2[inInt].Contains("Item") || currentcategory2[inInt].Contains("Mine")|| currentcategory2[inInt] == "Combat Car" || currentcategory2[inInt] == "Sprinter" || currentcategory2[inInt] == "Racer" || currentcategory2[inInt] == "Devastator" ) GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					// The GUIContent tooltip is what the floating tooltip label at the end of this
					// method shows.
					if ( GUI.Button(new Rect(Screen.width/2-60/2-100, 32, 50, 20),  new GUIContent("Equip", "Equip the "+currentcategory2[inInt]+" as your primary weapon."), buttonstyle) ) {
						int count12 = 0;
						int newitemindex = 0;
						// The index is found by scanning names, so the last match wins, and a name
						// that is not found gives 0.
						foreach( string a in autharraytoformat ) {
							if ( a == currentcategory2[inInt] ) newitemindex = count12;
							count12++;
						}
						// Equipping the current secondary as primary swaps the two slots by
						// passing the old primary's index as the new secondary. Otherwise field 2
						// is left unchanged.
						if ( currentcategory2[inInt] == (string)equipped[1] ) {
							int count13 = 0;
							int newitemindex12 = 0;
							foreach( string a2 in autharraytoformat ) {
								if ( a2 == (string)equipped[0] ) newitemindex12 = count13;
								count13++;
							}
							StartCoroutine(updateEquip(newitemindex.ToString(), newitemindex12.ToString(), AuthGameObject.inventory[2].Split("#"[0])[3], AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
						} else StartCoroutine(updateEquip(newitemindex.ToString(), AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3], AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
					}
					GUI.enabled = true;
				
					// Secondary Slot //
					GUI.Label(new Rect(20, 51, 135, 25), "Secondary Weapon:", largeblue);
					GUI.Label(new Rect(160, 51, Screen.width/2-60/2-100-150, 25), (string)equipped[1], smallgrey);
					if ( currentcategory2[inInt].Contains("Armor")||currentcategory2[inInt] == "Liberator"||currentcategory2[inInt] == "UR-12 Concussion Mine"||currentcategory2[inInt] == "Incapacitator"||currentcategory2[inInt] == "EMP1"||currentcategory2[inInt] == "Mini Bar Mine"||currentcategory2[inInt] == "Anti-Tank Bar Mine" || currentcategory2[inInt].Contains("Plating") || currentcategory2[inInt].Contains("Body") || currentcategory2[inInt].Contains("Item") || currentcategory2[inInt].Contains("Mine") || currentcategory2[inInt] == "Combat Car" || currentcategory2[inInt] == "Sprinter" || currentcategory2[inInt] == "Racer" || currentcategory2[inInt] == "Devastator" ) GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					if ( GUI.Button(new Rect(Screen.width/2-60/2-100, 53, 50, 20),   new GUIContent("Equip", "Equip the "+currentcategory2[inInt]+" as your secondary weapon."), buttonstyle) ) {
						int count123 = 0;
						int newitemindex123 = 0;
						foreach( string a3 in autharraytoformat ) {
							if ( a3 == currentcategory2[inInt] ) newitemindex123 = count123;
							count123++;
						}
						// This mirrors the primary case: equipping the current primary as
						// secondary sends the old secondary into the primary slot.
						if ( currentcategory2[inInt] == (string)equipped[0] ) {
							int count1234 = 0;
							int newitemindex1234 = 0;
							foreach( string a4 in autharraytoformat ) {
								if ( a4 == (string)equipped[1] ) newitemindex1234 = count1234;
								count1234++;
							}
							StartCoroutine(updateEquip(newitemindex1234.ToString(), newitemindex123.ToString(), AuthGameObject.inventory[2].Split("#"[0])[3], AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
						} else StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], newitemindex123.ToString(), AuthGameObject.inventory[2].Split("#"[0])[3], AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
					}
					GUI.enabled = true;
					
					// Armor Slot //
					GUI.Label(new Rect(20, 72, 110, 25), "Armor/Body:", largeblue);
					// The armor label shows both halves as "A/B", only the half that is set, or
					// "None" when neither is set or the pair has no '-'.
					if ( ((string)equipped[2]).Split("-"[0]).Length > 1 ) {
						if ( ((string)equipped[2]).Split("-"[0])[0] != "false" && ((string)equipped[2]).Split("-"[0])[1]!= "false" ) GUI.Label(new Rect(115, 72, Screen.width/2-60/2-100-125, 25), ((string)equipped[2]).Split("-"[0])[0]+"/"+((string)equipped[2]).Split("-"[0])[1], smallgrey);
						if ( ((string)equipped[2]).Split("-"[0])[0] != "false" && ((string)equipped[2]).Split("-"[0])[1]== "false" ) GUI.Label(new Rect(115, 72, Screen.width/2-60/2-100-125, 25), ((string)equipped[2]).Split("-"[0])[0], smallgrey);
						if ( ((string)equipped[2]).Split("-"[0])[1] != "false" && ((string)equipped[2]).Split("-"[0])[0]== "false" ) GUI.Label(new Rect(115, 72, Screen.width/2-60/2-100-125, 25), ((string)equipped[2]).Split("-"[0])[1], smallgrey);
						if ( ((string)equipped[2]).Split("-"[0])[0] == "false" && ((string)equipped[2]).Split("-"[0])[1]== "false" ) GUI.Label(new Rect(115, 72, Screen.width/2-60/2-100-125, 25), "None", smallgrey);
					} else GUI.Label(new Rect(115, 72, Screen.width/2-60/2-100-125, 25), "None", smallgrey);
					// Only names containing Armor, Plating or Body enable the armor button.
					if ( currentcategory2[inInt].Contains("Armor")|| currentcategory2[inInt].Contains("Plating") || currentcategory2[inInt].Contains("Body") ) GUI.enabled = true;else GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					string armorbutton = "Equip";
					string armordescri = "Equip the "+currentcategory2[inInt]+" as your armor/bodykit.";
					int armoraddrmv = 0;
					// Armor uses the left half of the pair (armoraddrmv 0), and plating or body
					// kits use the right half (armoraddrmv 1).
					if ( currentcategory2[inInt].Contains("Plating") || currentcategory2[inInt].Contains("Body")) armoraddrmv = 1;
					// When the selected item is already in either half, the button turns into a
					// remove button.
					if ( currentcategory2[inInt] == ((string)equipped[2]).Split("-"[0])[0]) { armorbutton = "Rmv."; armordescri = "Remove the "+currentcategory2[inInt]+" from your equipment."; }
					else if ( ((string)equipped[2]).Split("-"[0]).Length > 1 ) if ( currentcategory2[inInt] == ((string)equipped[2]).Split("-"[0])[1]) { armorbutton = "Rmv."; armordescri = "Remove the "+currentcategory2[inInt]+" from your equipment."; }
					if ( GUI.Button(new Rect(Screen.width/2-60/2-100, 74, 50, 20), new GUIContent(armorbutton, armordescri), buttonstyle)) {
						if ( armorbutton == "Equip" ) {
							int count143 = 0;
							int newitemindex143 = 0;
							foreach( string a5 in autharraytoformat ) {
								if ( a5 == currentcategory2[inInt] ) newitemindex143 = count143;
								count143++;
							}
							// Only one half of record field 3 is replaced. With "12-false",
							// equipping armor index 20 gives "20-false", and equipping plating
							// index 33 gives "12-33".
							if ( armoraddrmv == 0 ) StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], newitemindex143+"-"+((AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0]).Length > 1) ? AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0])[1] : "false"), AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
							else StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0])[0]+"-"+newitemindex143, AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
			
						} else {
							// Removing writes "false" into the matching half and keeps the other
							// half.
							if ( armoraddrmv == 0 ) StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], "false-"+AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
							else StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3].Split("-"[0])[0]+"-false", AuthGameObject.inventory[2].Split("#"[0])[4], AuthGameObject.inventory[2].Split("#"[0])[6]));
						}
					}
					GUI.enabled = true;
					
					// Items Slot //
					GUI.Label(new Rect(20, 93, 50, 25), "Item:", largeblue);
					GUI.Label(new Rect(65, 93, Screen.width/2-60/2-100-65, 25), (string)equipped[3], smallgrey);
					if ( currentcategory2[inInt] == "Liberator"||currentcategory2[inInt] == "UR-12 Concussion Mine"||currentcategory2[inInt] == "Incapacitator"||currentcategory2[inInt] == "EMP1"||currentcategory2[inInt] == "Mini Bar Mine"||currentcategory2[inInt] == "Anti-Tank Bar Mine" || currentcategory2[inInt].Contains("Item") || currentcategory2[inInt].Contains("Mine")) GUI.enabled = true;else GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					string itembutton = "Equip";
					string itemdescri = "Equip the "+currentcategory2[inInt]+" as your item.";
					// The item slot toggles: the selected item equal to the equipped item turns
					// the button into "Rmv.", which writes "false" into field 4.
					if ( currentcategory2[inInt] == (string)equipped[3]) { itembutton = "Rmv."; itemdescri = "Remove the "+currentcategory2[inInt]+" from your equipment."; }
					if ( GUI.Button(new Rect(Screen.width/2-60/2-100, 95, 50, 20),  new GUIContent(itembutton, itemdescri), buttonstyle) ) {
						int count1332 = 0;
						int newitemindex1332 = 0;
						foreach( string a6 in autharraytoformat ) {
							if ( a6 == currentcategory2[inInt] ) newitemindex1332 = count1332;
							count1332++;
						}
						if ( itembutton == "Equip" ) StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3], newitemindex1332.ToString(), AuthGameObject.inventory[2].Split("#"[0])[6]));
						else StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3], "false", AuthGameObject.inventory[2].Split("#"[0])[6]));
					}
					GUI.enabled = true;
					
					// Vehicle //
					GUI.Label(new Rect(20, 114, 65, 25), "Vehicle:", largeblue);
					GUI.Label(new Rect(85, 114, Screen.width/2-60/2-100-65, 25), (string)equipped[4], smallgrey);
					// Only the four named vehicles enable this button, and the vehicle slot has no
					// remove option.
					if ( currentcategory2[inInt] == "Sprinter" || currentcategory2[inInt] == "Combat Car" || currentcategory2[inInt] == "Racer" || currentcategory2[inInt] == "Devastator" ) GUI.enabled = true;else GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					string vehicd = "Equip";
					string vehidesc = "Equip the "+currentcategory2[inInt]+" as your vehicle.";
					if ( GUI.Button(new Rect(Screen.width/2-60/2-100, 116, 50, 20),  new GUIContent(vehicd, vehidesc), buttonstyle)) {
						int count13323 = 0;
						int newitemindex13323 = 0;
						foreach( string a7 in autharraytoformat ) {
							if ( a7 == currentcategory2[inInt] ) newitemindex13323 = count13323;
							count13323++;
						}
						StartCoroutine(updateEquip(AuthGameObject.inventory[2].Split("#"[0])[1], AuthGameObject.inventory[2].Split("#"[0])[2], AuthGameObject.inventory[2].Split("#"[0])[3], AuthGameObject.inventory[2].Split("#"[0])[4], newitemindex13323.ToString()));
					}
					GUI.enabled = true;
					GUI.EndGroup();
					
					Rect tmp12123 = new Rect (Screen.width/2-60/2, 190, Screen.width/2-60/2-25, 75 );
					GUI.BeginGroup(tmp12123);
					// Plating, body kits and vehicles cannot be upgraded, so their box is drawn
					// disabled.
					if ( currentcategory2[inInt].Contains("Plating") || currentcategory2[inInt].Contains("Body") || currentcategory2[inInt] == "Combat Car" || currentcategory2[inInt] == "Sprinter" || currentcategory2[inInt] == "Racer" || currentcategory2[inInt] == "Devastator" ) GUI.enabled = false;
					GUI.Box(new Rect(0,0, Screen.width/2-60/2-25,75), "Upgrade "+currentcategory2[inInt], shopwindow2);
					GUI.Box(new Rect(20, 35, Screen.width/2-60/2-25 -40 -70, 20), "", bars1);
					float upgradebar = 0.05f;
					int count13124 = 0;
					int newitemindex13124 = 0;
					foreach( string a9 in autharraytoformat ) {
						if ( a9 == currentcategory2[inInt] ) newitemindex13124 = count13124;
						count13124++;
					}
					// The inventory value at the item's index is its level, and the bar shows
					// level/20. Level 3 fills 0.15 of the bar.
					upgradebar = UnityBuiltins.parseFloat(AuthGameObject.inventory[newitemindex13124])/20;
					GUI.Box(new Rect(21, 36, (Screen.width/2-60/2-25-42 -70)*upgradebar, 18), "", bars2);
					// Upgrading stops at level 20 and needs at least 75 credits to be enabled.
					if ( UnityBuiltins.parseInt(AuthGameObject.inventory[newitemindex13124]) < 20 ) GUI.enabled = true;else GUI.enabled = false;
					if ( UnityBuiltins.parseInt(returnGold()) < 75 ) GUI.enabled = false;
					if ( isbuying ) GUI.enabled = false;
					if ( currentcategory2[inInt].Contains("Plating") || currentcategory2[inInt].Contains("Body") || currentcategory2[inInt] == "Combat Car" || currentcategory2[inInt] == "Sprinter" || currentcategory2[inInt] == "Racer" || currentcategory2[inInt] == "Devastator" ) GUI.enabled = false;
					// The next level costs (level + 1) * 75 credits, so at level 3 the label reads
					// "[+] lvl 3" with a cost of 300.
					if ( GUI.Button(new Rect(Screen.width/2-60/2-25-20-60, 35, 60, 20), new GUIContent("[+] lvl "+ (upgradebar*20).ToString(), "Upgrade the item's damage or shielding.\nCosts "+ Mathf.Round(((upgradebar*20)+1)*75).ToString()+" credits."), buttonstyle)) {
						// The full cost is checked on click, because the enable rule above only
						// required 75. When the balance is short, the too-expensive dialog opens
						// instead.
						if ( UnityBuiltins.parseInt(returnGold()) < ((upgradebar*20)+1)*75 ) StartCoroutine(fadeInCredits());else StartCoroutine(upgradeItemLevel(dbindex[newitemindex13124], (UnityBuiltins.parseInt(AuthGameObject.inventory[newitemindex13124])+1), newitemindex13124, (int)Mathf.Round(((upgradebar*20)+1)*75)));
					}
					GUI.enabled = true;
					GUI.EndGroup();
					// This closes the equip panel's outer group.
					GUI.EndGroup();
				}

				// Rental gui //
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, rentalpha);
				GUI.enabled = true;
				if ( rentalpha > 0 ) {
					GUILayout.BeginArea(new Rect(Screen.width/2-200,Screen.height/2-180,400,360));
					GUI.Box(new Rect(0,0, 400,360), "Buy Items", credback);
					GUI.Label(new Rect(25,30, 350,60), "All items can be temporarily or permanently bought depending on your current level in the game.", credtxt);
					// Each tier charges a fraction of baseCost for a number of days, calls buyItem
					// or renewItem according to isRenewing, and closes the dialog through
					// fadeOutRent. With a base cost of 500 the tiers are 50, 100, 150, 200, 325,
					// 400 and 500 credits.
					if ( GUI.Button(new Rect(25, 100, 240, 25), "1 day – \"Newbie\" (lvl 1) or higher", buttonstyle)) {
						if ( UnityBuiltins.parseInt(returnGold()) < Mathf.Round(baseCost*.1f) ) StartCoroutine(fadeInCredits());else {
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (int)Mathf.Round(baseCost*.1f), 1));else StartCoroutine(renewItem(itemIndex, (int)Mathf.Round(baseCost*.1f), 1));
							StartCoroutine(fadeOutRent());
						}
					}
					GUI.Label(new Rect(290, 100, 130, 25), Mathf.Round(baseCost*.1f).ToString()+ " credits", labelstyle3);
					// The tiers from 3 to 90 days unlock at mypointsStat of 1000, 2000, 3000, 4000
					// and 5000. The 1-day and permanent tiers are open to all.
					if ( DisplayTopPlayers.mypointsStat >= 1000 ) GUI.enabled = true;else GUI.enabled = false;
					if ( GUI.Button(new Rect(25, 130, 240, 25), "3 days – \"Rookie\" (lvl 2) or higher", buttonstyle)) {
						if ( UnityBuiltins.parseInt(returnGold()) < Mathf.Round(baseCost*.2f) ) StartCoroutine(fadeInCredits());else {
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (int)Mathf.Round(baseCost*.2f), 3));else StartCoroutine(renewItem(itemIndex, (int)Mathf.Round(baseCost*.2f), 3));
							StartCoroutine(fadeOutRent());
						}
					}
					GUI.Label(new Rect(290, 130, 130, 25), Mathf.Round(baseCost*.2f).ToString()+ " credits", labelstyle3);
					if ( DisplayTopPlayers.mypointsStat >= 2000 ) GUI.enabled = true;else GUI.enabled = false;
					if ( GUI.Button(new Rect(25, 160, 240, 25), "7 days – \"Amateur\" (lvl 3) or higher", buttonstyle)) {
						if ( UnityBuiltins.parseInt(returnGold()) < Mathf.Round(baseCost*.3f) ) StartCoroutine(fadeInCredits());else {
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (int)Mathf.Round(baseCost*.3f), 7));else StartCoroutine(renewItem(itemIndex, (int)Mathf.Round(baseCost*.3f), 7));
							StartCoroutine(fadeOutRent());
						}
					}
					GUI.Label(new Rect(290, 160, 130, 25), Mathf.Round(baseCost*.3f).ToString()+ " credits", labelstyle3);
					if ( DisplayTopPlayers.mypointsStat >= 3000 ) GUI.enabled = true;else GUI.enabled = false;
					if ( GUI.Button(new Rect(25, 190, 240, 25), "14 days – \"Skilled\" (lvl 4) or higher", buttonstyle)) {
						// This tier and the 90-day tier cut the price to an integer instead of
						// rounding it, and their labels show the unrounded value. A base cost of
						// 505 charges 202 here.
						if ( UnityBuiltins.parseInt(returnGold()) < baseCost*.4f ) StartCoroutine(fadeInCredits());else {
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (int)(baseCost*.4f), 14));else StartCoroutine(renewItem(itemIndex, (int)(baseCost*.4f), 14));
							StartCoroutine(fadeOutRent());
						}
					}
					GUI.Label(new Rect(290, 190, 130, 25), (baseCost*.4f).ToString()+ " credits", labelstyle3);
					if ( DisplayTopPlayers.mypointsStat >= 4000 ) GUI.enabled = true;else GUI.enabled = false;
					if ( GUI.Button(new Rect(25, 220, 240, 25), "30 days – \"Pro\" (lvl 5) or higher", buttonstyle)) {
						if ( UnityBuiltins.parseInt(returnGold()) < Mathf.Round(baseCost*.65f) ) StartCoroutine(fadeInCredits());else {
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (int)Mathf.Round(baseCost*.65f), 30));else StartCoroutine(renewItem(itemIndex, (int)Mathf.Round(baseCost*.65f), 30));
							StartCoroutine(fadeOutRent());
						}
					}
					GUI.Label(new Rect(290, 220, 130, 25), Mathf.Round(baseCost*.65f).ToString()+ " credits", labelstyle3);
					if ( DisplayTopPlayers.mypointsStat >= 5000 ) GUI.enabled = true;else GUI.enabled = false;
					if ( GUI.Button(new Rect(25, 250, 240, 25), "90 days – \"Expert\" (lvl 6) or higher", buttonstyle)) {
						if ( UnityBuiltins.parseInt(returnGold()) < baseCost*.8f ) StartCoroutine(fadeInCredits());else {
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (int)(baseCost*.8f), 90));else StartCoroutine(renewItem(itemIndex, (int)(baseCost*.8f), 90));
							StartCoroutine(fadeOutRent());
						}
					}
					GUI.Label(new Rect(290, 250, 130, 25), (baseCost*.8f).ToString()+ " credits", labelstyle3);
					GUI.enabled = true;
					// buttonstyle is shared by every button, so its text colour is swapped only
					// for the permanent button and restored right after it.
					Color color1288 = buttonstyle.normal.textColor;
					buttonstyle.normal.textColor = labelstyle3.normal.textColor;
					if ( GUI.Button(new Rect(25, 280, 240, 25), "Permanent – any level", buttonstyle)) {
						if ( UnityBuiltins.parseInt(returnGold()) < (baseCost*1) ) StartCoroutine(fadeInCredits());else {
							// Permanent purchases pass 999 days, which the inventory list shows as
							// "(Permanent)" because it is over 365.
							if ( !isRenewing )	StartCoroutine(buyItem(itemIndex, (baseCost*1), 999));else StartCoroutine(renewItem(itemIndex, (baseCost*1), 999));
							StartCoroutine(fadeOutRent());
						}
					}
					buttonstyle.normal.textColor = color1288;
					GUI.Label(new Rect(290, 280, 130, 25), (baseCost*1).ToString()+ " credits", labelstyle3);
					GUI.enabled = true;
					if ( GUI.Button(new Rect(275, 315, 100, 25), "Close", buttonstyle)) StartCoroutine(fadeOutRent());
					GUILayout.EndArea();
				}
				
				// The too-expensive dialog fades through creditalpha in the same way as the rental
				// dialog.
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, creditalpha);
				GUI.enabled = true;
				if ( creditalpha > 0 ) {
					GUI.BeginGroup(new Rect(Screen.width/2-175,Screen.height/2-110,350,185));
					GUI.Box(new Rect(0,0, 350,185), "Too Expensive", credback);
					// The message depends on the current category, because category 2 is priced in
					// premium credits.
					GUI.Label(new Rect(25,30, 300,60), (toolbarInt == 2) ? "Epic items require premium credits (instead of normal credits). Complete free offers to get more!" : "Looks like you don't have enough credits. Complete free offers to get more!", credtxt);
					Color col = buttonstyle.normal.textColor;
					buttonstyle.normal.textColor = labelstyle3.normal.textColor;
					// Application.ExternalEval runs JavaScript in the page hosting the player. It
					// builds a call such as showCreditsPrem(...) with inventory entry 0 as the
					// argument.
					if ( GUI.Button(new Rect(25, 100, 300, 25), (toolbarInt != 2) ? "Get Free Credits" : "Get Free Premium Credits", buttonstyle)) Application.ExternalEval("showCredits"+( (toolbarInt != 2) ? "" : "Prem")+"("+AuthGameObject.inventory[0]+")");
					buttonstyle.normal.textColor = col;
					if ( GUI.Button(new Rect(25, 135, 300, 25), "Close Window", buttonstyle))StartCoroutine(fadeOutCredits());
					GUI.EndGroup();
				}

				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
				// GUI.tooltip holds the tooltip of whichever GUIContent control is under the mouse
				// during this call, and fadetool records whether there is one.
				if ( GUI.tooltip != "" ) fadetool = true;else fadetool = false;
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, toolalpha);
				// The mouse y is flipped because Input uses a bottom-left origin and GUI uses a
				// top-left one, and Mathf.Min keeps the 324x70 label on screen. With a 1024x768
				// screen and the mouse at (900, 100), the label goes to (700, 683).
				GUI.Label (new Rect (Mathf.Min(Input.mousePosition.x, Screen.width-324), Mathf.Min(Screen.height - Input.mousePosition.y+15, Screen.height-70), 324, 70), GUI.tooltip, tooltipstyle);
			}
		}

	}
}
