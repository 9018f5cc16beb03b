/*
 * Drives the pause menu, the volume button and the quality controls through scripted input. It
 * then checks both the PlayerPrefs they save and the engine state they change. Each test enters a
 * map through InMap.Enter, feeds input lines to Play.Run, and reads HostGUI.Controls, PlayerPrefs
 * and static game fields.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// Compares each control's whole text, so the same label with another value, such as "(30
    /// meters)", doesn't match.
    /// </summary>
    static bool Shows(string text) { return HostGUI.Controls.Any(c => c.text == text); }

    [Fact]
    public void The_pause_menu_saves_camera_distance_sensitivity_and_the_fly_key_and_a_new_run_reads_them_back()
    {
        Play play = InMap.Enter();
        // Camera distance to 20 m, mouse sensitivity to 10; the Fly field, then the key J.
        play.Run("key p", "wait 1", "clickat 480 319", "clickat 597 389", "click Edit Controls", "wait 0.5",
            "clickat 577 299", "key j", "click Close Window", "wait 0.5", "key p", "wait 1");
        // Rounding accepts a slider click that lands a fraction away from 20 or 10.
        Assert.Equal(20, Mathf.Round(PlayerPrefs.GetFloat("camerafd")));
        Assert.Equal(10, Mathf.Round(PlayerPrefs.GetFloat("fpssens")));
        Assert.Equal("J", PlayerPrefs.GetString("alt_fly"));

        // A new run starts from the defaults; the menu reads the saved values back.
        PauseObject.camerafd = 30f;
        PauseObject.fpssens = 5f;
        PauseObject.alt_fly = "";
        play.Run("key p", "wait 1");
        Assert.True(Shows("Cam Follow Dist.\n(20 meters)"));
        Assert.Equal(10, Mathf.Round(PauseObject.fpssens));
        play.Run("key p", "wait 1");
        float y = SpawningScript.playertrans.position.y;
        // Holding J for two seconds has to lift the car more than five units, which shows J really
        // was bound to fly.
        play.Run("key j 2");
        Assert.True(SpawningScript.playertrans.position.y > y + 5);
    }

    [Fact]
    public void The_volume_button_steps_the_volume_down_and_turns_back_up_at_silence()
    {
        // The volume starts at step 3. The first click takes it to 2, read as 0.66. Three more
        // clicks go to 1, then 0, then wrap back to 1, read as 0.33.
        AudioController.curvol = 3;
        Play play = InMap.Enter();
        play.Run("clickat 15 753", "wait 0.1");
        Assert.Equal(0.66f, AudioListener.volume);
        play.Run("clickat 15 753", "clickat 15 753", "clickat 15 753", "wait 0.1");
        Assert.Equal(0.33f, AudioListener.volume); // 3, 2, 1, 0, then back up to 1
    }

    [Fact]
    public void Quality_switches_to_manual_and_its_level_goes_down_with_the_flares_following()
    {
        Play play = InMap.Enter();
        LensFlare flare = GameObject.Find("LightSources/Sun").GetComponent<LensFlare>();
        // Quality starts at level 3 on automatic, with << disabled until the setting is switched
        // to manual.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(HostGUI.Controls.Single(c => c.text == "<<").enabled);
        play.Run("click Quality Setting (Auto)", "click <<", "wait 0.1");
        Assert.Equal("manual", PlayerPrefs.GetString("qualadjust"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // Two steps up from 2 reach level 4, where the sun's flare is on; one step back down to 3
        // turns it off.
        play.Run("click >>", "click >>", "wait 0.1");
        Assert.True(flare.enabled);
        play.Run("click <<", "wait 0.1");
        Assert.False(flare.enabled);
    }
}
