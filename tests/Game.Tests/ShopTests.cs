/*
 * Logs a test account into the menu, opens the game store, and checks purchases, upgrades, sales,
 * rentals, equipping and reloads. Each result is checked on the backend's user record and, in most
 * tests, in the printed GUI too. Store runs the login and opens the store, then plays any further
 * lines. BuyFlamethrower is a shared input sequence that two tests start from. The expected
 * credits follow the prices noted beside them; for example, 1550 less 1000 leaves 550.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
    // pilot (1550 credits after the daily bonus, 20 premium) logged in, the store open.
    static Play Store(params string[] lines)
    {
        // Clears usernames left by earlier tests so the typed login is the one used.
        AuthGameObject.username = LoginWindow.username = "";
        return new Play("Menu").Run("wait 1", "type 0 pilot", "type 1 secret", "click Login", "wait 4", "click Game Store", "wait 4").Run(lines);
    }

    // The Flamethrower (1000) for good: bought, then equipped as the primary weapon by the code.
    static readonly string[] BuyFlamethrower = { "click Flamethrower", "click Buy Item", "wait 0.5", "click Permanent – any level", "wait 4" };

    [Fact]
    public void Buying_takes_the_price_on_the_backend_and_in_the_gui_and_equips_the_item()
    {
        using (Backend backend = new Backend())
        {
            Play play = Store(BuyFlamethrower);
            GameServer.User pilot = backend.State.FindUser("pilot");
            // 1550 - 1000 = 550.
            Assert.Equal(550, pilot.Credits);
            // The backend keeps item levels as strings, and a fresh buy is level "1".
            Assert.Equal("1", pilot.Items["flamethrower"]);
            // Equip[0] is the primary slot, checked as the string id it holds after the buy.
            Assert.Equal("5", pilot.Equip[0]);
            Assert.Contains("Label \"pilot - 550 credits\"", play.Text);
            Assert.Contains("Label \"Flamethrower\"", play.Text); // the primary weapon slot
        }
    }

    [Fact]
    public void Too_few_credits_shows_the_refusal_and_buys_nothing()
    {
        using (Backend backend = new Backend())
        {
            Play play = Store("click Laser Cannon", "click Buy Item", "wait 0.5", "click Permanent – any level", "wait 1");
            Assert.Contains("Label \"Looks like you don't have enough credits. Complete free offers to get more!\"", play.Text);
            // No storeInterface request in the output means the refusal happened without any
            // purchase call reaching the backend.
            Assert.DoesNotContain("storeInterface", play.Text);
            Assert.Equal(1550, backend.State.FindUser("pilot").Credits);
        }
    }

    [Fact]
    public void Equip_puts_the_selected_item_in_the_loadout()
    {
        using (Backend backend = new Backend())
        {
            Store("click Equip and Upgrade", "wait 1", "clickat 150 190", "clickat 919 117", "wait 2"); // the Minigun's row, then Primary: Equip
            Assert.Equal("6", backend.State.FindUser("pilot").Equip[0]);
            // The client's inventory entry 2 is a '#'-separated record; field 1 must hold the same
            // primary id the backend stored.
            Assert.Equal("6", AuthGameObject.inventory[2].Split('#')[1]);
        }
    }

    [Fact]
    public void Upgrade_raises_the_level_for_its_price_then_selling_needs_the_confirm_and_pays_the_price_rule()
    {
        using (Backend backend = new Backend())
        {
            // Flamethrower: row 1 of the inventory; once upgraded, equip the Minigun (row 2) so it can be sold.
            Play play = Store(BuyFlamethrower).Run("clickat 150 190", "click [+] lvl 1", "wait 2", "clickat 150 240", "clickat 919 117", "wait 2");
            GameServer.User pilot = backend.State.FindUser("pilot");
            Assert.Equal("2", pilot.Items["flamethrower"]);
            // Buying costs 1000, and raising level 1 to 2 costs 2 x 75, so 1550 - 1000 - 150 =
            // 400.
            Assert.Equal(400, pilot.Credits); // 1550 - 1000 - 2 x 75
            play.Run("clickat 432 179", "wait 1");
            // The sell click alone only opens the confirm, so the item is still owned at this
            // point.
            Assert.True(pilot.Items.ContainsKey("flamethrower")); // not before the confirm
            play.Run("click Confirm", "wait 3");
            Assert.False(pilot.Items.ContainsKey("flamethrower"));
            // The Flamethrower counts as 1000 plus one level at 75, which is 1075. Times 0.85 that
            // gives 913.75, credited as 913.
            Assert.Equal(400 + 913, pilot.Credits); // (1000 for good + 1 level x 75) x 0.85
            Assert.Contains("Label \"pilot - 1313 credits\"", play.Text);
        }
    }

    [Fact]
    public void Renewing_a_rented_vehicle_adds_the_days_for_its_price()
    {
        using (Backend backend = new Backend())
        {
            GameServer.User pilot = backend.State.FindUser("pilot");
            // A score of 2000 reaches the 7-day tier. Rental prices are shares of the score: 10%
            // is 200 for one day and 30% is 600 for seven.
            pilot.Score = 2000; // "Amateur": the 7-day tier is open
            string oneDay = "click 1 day – \"Newbie\" (lvl 1) or higher", sevenDays = "click 7 days – \"Amateur\" (lvl 3) or higher";
            Play play = Store("click Vehicles", "click Sprinter", "click Buy Item", "wait 0.5", oneDay, "wait 4", "type 0 Sprinter", "clickat 432 144", "wait 0.5", sevenDays, "wait 3");
            Assert.Equal(1550 - 200 - 600, pilot.Credits); // 10% of 2000, then 30%
            Assert.Contains("Label \"600 credits\"", play.Text); // the 7-day price shown is the one charged
            // One day plus seven days gives a rental ending 8 days after today's UTC date.
            Assert.Equal(DateTime.UtcNow.Date.AddDays(8), pilot.RentedUntil["sprinter"]);
            // The client's rental table must show the same 8 days for this vehicle.
            Assert.Equal("8", AuthGameObject.rentarr[50]);
        }
    }

    [Fact]
    public void An_epic_item_is_bought_with_premium_credits_and_previewed_with_its_paint()
    {
        using (Backend backend = new Backend())
        {
            Play play = Store("click Epic Items", "click Gold Plating", "wait 0.2");
            ShopGUI shop = GameObject.Find("Main Camera").GetComponent<ShopGUI>();
            Assert.True(GameObject.Find("MenuCar/bodykit gold plating").activeSelf);
            Assert.Equal(shop.goldmat, shop.meshes[0].sharedMaterial);
            play.Run("click Buy Item", "wait 4");
            GameServer.User pilot = backend.State.FindUser("pilot");
            // Premium drops from 20 to 5 while ordinary credits stay at 1550, so the epic item is
            // paid only in premium credits.
            Assert.Equal(5, pilot.Premium);
            Assert.Equal(1550, pilot.Credits);
            Assert.Equal("false-19", pilot.Equip[2]);
            Assert.Contains("\"You have 5 prem. credits\"", play.Text);
        }
    }

    [Fact]
    public void Reload_store_reads_the_account_afresh_and_returns_to_the_server_list()
    {
        using (Backend backend = new Backend())
        {
            Play play = Store();
            // Changing the credits on the backend alone shows that Reload Store fetches the
            // account again rather than reusing the shown value.
            backend.State.FindUser("pilot").Credits = 2000;
            play.Run("click Reload Store", "wait 5");
            Assert.Contains("Label \"pilot - 2000 credits\"", play.Text);
            Assert.Equal(2, AdjustCamDistance.camstate);
        }
    }

    [Fact]
    public void Kongregate_signs_in_from_the_setting_and_a_kreds_purchase_stays_unpaid()
    {
        using (Backend backend = new Backend())
        {
            // The variable makes the game sign in as this user; the finally block clears it again
            // even when an assertion fails.
            Environment.SetEnvironmentVariable("KONGREGATE_USER", "pilot");
            try
            {
                Play play = Store();
                Assert.Equal("pilot", KongregateAPI.username);
                Assert.Contains("Result of Shop: false", play.Text);
                Assert.Contains("Kongregate stat Player Rankings submitted: 1200", play.Text); // on the page it is the web player
                // SendMessage calls useItem on the camera's components with the item string, as
                // the page would.
                GameObject.Find("Main Camera").SendMessage("useItem", "7|creds-500"); // as the page does for an item in the list
                play.Run("wait 8");
                Assert.Contains("kredsPost.php", play.Text);
                Assert.Contains("\"Request Failed!\\nTry Again Later\"", play.Text); // the status toast
                // Credits stay at 1550 because the kreds request failed.
                Assert.Equal(1550, backend.State.FindUser("pilot").Credits);
                Assert.Contains("Label \"pilot - 1550 credits\"", play.Text);
            }
            finally { Environment.SetEnvironmentVariable("KONGREGATE_USER", null); }
        }
    }
}
