/*
 * The login tests go through Menu, which clears both username fields before loading the menu
 * scene, so every test starts logged out. They type into fields 0 and 1 and click Login against a
 * running Backend. The checks cover the GUI text, the camera state, the inventory arrays
 * AuthGameObject fills and the backend's user record.
 */
using System;
using UnityEngine;
using Xunit;

public class LoginTests
{
    // The menu as a fresh start finds it: nobody logged in yet.
    static Play Menu(params string[] lines)
    {
        AuthGameObject.username = LoginWindow.username = "";
        return new Play("Menu").Run("wait 1").Run(lines);
    }

    [Fact]
    public void Login_shows_the_server_list_with_the_accounts_credits_and_the_daily_gold_once()
    {
        using (Backend backend = new Backend())
        {
            // Six seconds cover the login request and the camera's move to the server list.
            Play first = Menu("type 0 pilot", "type 1 secret", "click Login", "wait 6");
            Assert.Contains("Daily Login Bonus!", first.Text);
            Assert.Contains("Label \"pilot - 1550 credits\"", first.Text);
            Assert.Contains("servers hosted on Carbon Combat", first.Text);
            Assert.Equal(2, AdjustCamDistance.camstate);
            Transform spot1 = GameObject.Find("Spot1").transform, camera = Camera.main.transform;
            // The camera must rest on Spot2 and lie more than 3 units to the -z side of Spot1.
            Assert.True(Vector3.Distance(camera.position, spot1.Find("Spot2").position) < 0.1f && camera.position.z < spot1.position.z - 3); // back from the title to the server list
            Assert.True(AuthGameObject.shop);
            Assert.Equal(new[] { "2", "14" }, new[] { AuthGameObject.inventory[6], AuthGameObject.rentarr[6] }); // minigun: level 2, 14 days
            Assert.Equal("20", AuthGameObject.inventory[45]);
            // The backend records today's UTC date as the last login; the second login below, on
            // the same day, shows no bonus.
            Assert.Equal(DateTime.UtcNow.Date, backend.State.FindUser("pilot").LastLogin);

            Play again = Menu("type 0 pilot", "type 1 secret", "click Login", "wait 3");
            Assert.DoesNotContain("Daily Login Bonus!", again.Text);
            Assert.Contains("Label \"pilot - 1550 credits\"", again.Text);
        }
    }

    [Fact]
    public void A_guest_plays_without_the_shop()
    {
        using (new Backend())
        {
            Play play = Menu("click Play as Guest", "wait 3");
            Assert.Matches("Label \"guest_[0-9]{5}\"", play.Text);
            Assert.Contains("servers hosted on Carbon Combat", play.Text);
            Assert.False(AuthGameObject.shop);
            Assert.StartsWith("guest_", AuthGameObject.username);
        }
    }

    [Fact]
    public void An_empty_field_or_a_wrong_password_shows_the_error_and_stays()
    {
        using (new Backend())
        {
            // Only field 0 is filled, so the empty-field message shows and no request goes out,
            // which the absent login.php text confirms.
            Play play = Menu("type 0 pilot", "click Login", "wait 0.5");
            Assert.Contains("Label \"Please enter your username and password.\"", play.Text);
            Assert.DoesNotContain("login.php", play.Text);
            play.Run("type 1 wrong", "click Login", "wait 2");
            Assert.Contains("Label \"Wrong username or password.\"", play.Text);
            Assert.Equal("", AuthGameObject.username);
            Assert.Equal(1, AdjustCamDistance.camstate);
            Assert.Equal(1f, LoginWindow.pubalpha); // the panel stays
        }
    }
}
