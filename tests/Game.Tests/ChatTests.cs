/*
 * Xunit tests that enter a map through InMap, script keystrokes and typed text with Play.Run, then
 * read the chat list held by the scene's ChatScript, the drawn GUI text and ChatScript's static
 * flags. Every assertion runs after Run returns, so the scripted waits must cover delivery of the
 * line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChatTests
{
    static ChatScript Chat { get { return (ChatScript)Object.FindObjectOfType(typeof(ChatScript)); } }
    /// <summary>
    /// Copies chatlist into a new array on every read, so Last() is the newest line at the moment
    /// of the call.
    /// </summary>
    static string[] Lines { get { return Chat.chatlist.Cast<string>().ToArray(); } }

    [Fact]
    public void The_chat_key_opens_the_field_and_the_line_shows_in_the_list_with_the_players_name()
    {
        // The first Return opens the field, type 0 fills the first text field, and the second
        // Return sends the line and ends chatting.
        Play play = InMap.Enter().Run("key Return", "type 0 hello everyone", "key Return");
        Assert.Equal(AuthGameObject.username + ": hello everyone", Lines.Last());
        Assert.Contains("Label \"" + AuthGameObject.username + ": hello everyone\"", play.Text);
        Assert.Contains("TextField \"(Press enter to chat)\"", Game.Screen());
        Assert.False(ChatScript.chatting);
    }

    [Fact]
    public void A_team_line_goes_to_the_players_team()
    {
        InMap.Enter(team: "Blue Team").Run("key Return", "type 0 /t cover me", "key Return");
        Assert.Equal(AuthGameObject.username + ": cover me", Lines.Last());
        // secchatlist is indexed alongside chatlist, so its last entry belongs to the line checked
        // just above.
        Assert.Equal("0", (string)Chat.secchatlist[Chat.secchatlist.length - 1]); // blue
    }

    [Fact]
    public void An_empty_line_is_not_sent()
    {
        // A line made only of spaces counts as empty and must not reach the list.
        InMap.Enter().Run("key Return", "type 0    ", "key Return");
        Assert.DoesNotContain(Lines, l => l.StartsWith(AuthGameObject.username + ":"));
        Assert.False(ChatScript.chatting);
    }

    [Fact]
    public void A_kill_shows_as_a_system_line()
    {
        Play play = InMap.Enter().Run("send /CarPrefab(Clone)/Colliders/MainBoxCol explosionHit KillerDrone|500", "wait 0.5");
        Assert.Contains("Label \"KillerDrone fragged " + AuthGameObject.username + "!\"", play.Text);
    }

    [Fact]
    public void A_moderators_mute_reaches_the_named_player_whose_lines_then_stay_unsent()
    {
        using (new Backend())
        {
            InMap.Enter(login: new[] { "ModAlpha", "overseer" })
                .Run("key Return", "type 0 /mute ModAlpha", "key Return", "key Return", "type 0 anyone there", "key Return");
            Assert.Contains("ModAlpha was muted by a moderator.", Lines);
            Assert.DoesNotContain("ModAlpha: anyone there", Lines);
        }
    }

    [Fact]
    public void A_moderator_command_from_a_player_is_no_moderation_and_swearing_is_starred()
    {
        InMap.Enter().Run("key Return", "type 0 /ban " + AuthGameObject.username, "key Return", "wait 0.5", "key Return", "type 0 you bastard", "key Return");
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Equal(AuthGameObject.username + ": you *******", Lines.Last());
    }
}
