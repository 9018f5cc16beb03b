/*
 * Runs the Preloader from a fresh Play, answers its fullscreen and music prompts, and checks the
 * splash screen and the menu load. The second test accepts the music with a Backend running and
 * checks every clip and the menu's music source.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void The_preloader_answers_its_prompts_then_the_splash_loads_the_menu()
    {
        Play play = new Play("Preloader").Run("wait 1", "click No thanks; I'll pass", "wait 0.5", "click No thanks; I'll pass", "wait 12");
        Assert.Contains("Box \"Fullscreen?\"", play.Text);
        Assert.Contains("Box \"Load Game Music?\"", play.Text);
        Assert.Contains("LoadLevel SplashScreen", play.Text);
        Assert.Contains("Label \"v2.9.3 Beta\"", play.Text);
        Assert.Contains("LoadLevel Menu", play.Text);
    }

    [Fact]
    public void Loading_the_music_fetches_its_five_clips_and_the_menu_takes_its_own()
    {
        using (new Backend())
        {
            new Play("Preloader").Run("wait 1", "click No thanks; I'll pass", "wait 0.5", "click Sure, I can wait a bit!", "wait 12");
            Assert.Equal("Menu", Application.loadedLevelName);
            // Assert.All fails if any clip in audioArray is still null, that is, not loaded.
            Assert.All(LoadMusicDynamically.audioArray, Assert.NotNull);
            // Assert.Same checks identity: the menu's Music source must use the first loaded clip
            // itself, not another clip.
            Assert.Same(LoadMusicDynamically.audioArray[0], GameObject.Find("Music").GetComponent<AudioSource>().clip);
        }
    }
}
