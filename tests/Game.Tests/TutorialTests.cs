/*
 * Plays the first-connect tutorial from login, through its reward, back to the menu, then checks
 * that the next connect skips it. A second test checks that the control tips show for a new player
 * but not once "tutorial" is set to 0. Step asserts the current index and on-screen text before
 * running the inputs that move on. Hit sends a bot the message a rocket strike would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial a player without PlayerPrefs "tutorialKey" is taken into on Connect, and its reward.</summary>
public class TutorialTests
{
    static TutorialManager Tutorial { get { return (TutorialManager)Object.FindObjectOfType(typeof(TutorialManager)); } }

    // What the player's rocket does to the bot it strikes.
    static void Hit(GameObject bot) { bot.transform.Find("Colliders/MainBoxCol").SendMessage("rockethit", AuthGameObject.username + "|10"); }

    static void Step(Play play, int step, string text, params string[] actions)
    {
        // The index is checked before the actions run, so an action that fails to advance shows up
        // as a wrong index at the next Step.
        Assert.Equal(step, TutorialManager.curTutIndex);
        Assert.Contains("Label \"" + text, Game.Screen());
        play.Run(actions);
    }

    [Fact]
    public void A_first_connect_runs_the_tutorial_step_by_step_pays_its_reward_and_the_next_connect_skips_it()
    {
        using (Backend b = new Backend())
        {
            // Same one-time Preloader run as in the lobby tests, to fill the input table.
            if (ConduitInputReciever.ht.Count == 0) new Play("Preloader").Run("wait 0.1");
            AuthGameObject.username = LoginWindow.username = "";
            System.IO.StringWriter log = new System.IO.StringWriter();
            // The server's log is captured so the reward request can be matched later.
            b.Server.Log = log;
            Play play = new Play("Menu").Run("wait 1", "type 0 pilot", "type 1 secret", "click Login", "wait 6", "click Connect", "wait 20");
            Assert.Contains("LoadLevel ChokePoint", play.Text);
            Assert.DoesNotContain("Failed to call function setskybox", play.Text); // its sunny sky
            Assert.True(AuthGameObject.showTutorial);
            Step(play, 0, "Welcome to the Carbon Combat tutorial!", "clickat 512 400", "wait 1");
            Step(play, 1, "Use WASD to move to that enemy car.", "axis Vertical 1 15", "key LeftControl 2");
            Step(play, 2, "Use your mouse to aim and click to fire");
            Hit(TutorialManager.bots[1]);
            play.Run("wait 1");
            Step(play, 3, "Now press and hold shift to scope");
            Hit(TutorialManager.bots[1]);
            play.Run("wait 1");
            Step(play, 4, "Press and hold space to fly up (whee).", "key space 1.2", "wait 3");
            Step(play, 5, "Try and fly through these hoops.", "wait 12");
            Assert.Equal(3, Tutorial.hoopCounter);
            Step(play, 6, "Press 2 or [e] to switch to your Plasma Blaster", "key e", "wait 1");
            Hit(TutorialManager.bots[1]);
            play.Run("wait 1");
            Step(play, 7, "Good! Looks like you're ready to take on some real bots.");
            // Waits one second at a time, up to 60, and leaves as soon as the bots' fire moves the
            // tutorial past step 7.
            for (int i = 0; i < 60 && TutorialManager.curTutIndex == 7; i++) play.Run("wait 1"); // until the bots' fire hurts
            Step(play, 8, "Oh no, you took damage.");
            // The log length and the credits are recorded here, so the reward is looked for only
            // in later requests and measured from this balance.
            int mark = log.ToString().Length, credits = b.State.Users["pilot"].Credits;
            // Every half second, up to 40 times, hits the first active bot after bots[0] until
            // step 8 ends.
            for (int i = 0; i < 40 && TutorialManager.curTutIndex == 8; i++, play.Run("wait 0.5"))
                Hit(TutorialManager.bots.Skip(1).First(bot => bot.activeSelf));
            Assert.Equal(2, Tutorial.botsDestroyed);
            Step(play, 9, "Good job! You earned 50 credits", "clickat 512 400", "wait 1");
            // The pattern accepts any word as serverkey but requires changeto=50 and a 200
            // response.
            Assert.Matches("storeInterface.php\\?username=pilot&request=addcreds&serverkey=\\w+&changeto=50 -> 200", log.ToString().Substring(mark));
            // At least 50 more than the recorded balance is required, not exactly 50.
            Assert.True(b.State.Users["pilot"].Credits >= credits + 50);
            Step(play, 10, "Credits can be used", "clickat 512 400", "wait 1");
            Step(play, 11, "Oh, before I forget", "clickat 512 400", "wait 1");
            Step(play, 12, "That's it!", "clickat 512 400", "wait 5");
            // The last LoadLevel line in the output must be the return to Menu.
            Assert.EndsWith("LoadLevel Menu", play.Text.Split('\n').Last(l => l.StartsWith("LoadLevel")));
            // Later checks read only the output after this point, that is, the second connect.
            int back = play.Text.Length;
            play.Run("wait 3", "type 0 Chokepoint", "wait 0.5", "click Connect", "wait 20"); // the tutorial's map again
            Assert.Contains("Successfully connected! Joining the game...", play.Text.Substring(back));
            Assert.DoesNotContain("Welcome to the Carbon Combat tutorial!", play.Text.Substring(back));
            Assert.False(AuthGameObject.showTutorial);
            Assert.DoesNotContain("at TutorialManager", play.Text.Substring(back)); // nothing left over from the last tutorial sets it going
        }
    }
    [Fact]
    public void A_new_players_first_game_shows_the_control_tips_once()
    {
        Play play = InMap.Enter().Run("wait 4");
        Assert.Contains("Label \"" + Scenes.Tips[0], play.Text);
        // The first game stores the "tutorial" key once the tips have shown.
        Assert.True(PlayerPrefs.HasKey("tutorial"));
        play = InMap.Enter();
        // Setting the key before the waiting starts makes this second game skip the tips.
        PlayerPrefs.SetInt("tutorial", 0); // a player who has seen them
        play.Run("wait 4");
        Assert.DoesNotContain(Scenes.Tips[0], play.Text);
    }
}
