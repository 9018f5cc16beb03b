using System;
using System.IO;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A Player game in this process with its printed output, started afresh for each test.</summary>
public sealed class Play
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Game Game;

    // The same random numbers whatever ran before, so a test repeats alone or in the suite.
    public Play(string scene, int seed = 1)
    {
        UnityEngine.Random.seed = seed;
        UnityEngine.Screen.SetResolution(1024, 768, false);
        Host.Reset();
        PhotonLoopback.Reset();
        HostInput.Reset();
        UnityEngine.Time.timeScale = 1f;
        SpawningScript.team2 = string.Empty; // no team, achievements or cloak yet, as in a fresh process
        AuthGameObject.achGot.Clear();
        CloakPickup.iscloakedstat = false;
        DamageDisplay.uiArr.Clear(); // no damage numbers left over from an earlier game
        LoadMusicDynamically.gotconfirm = false; LoadMusicDynamically.isloading = true; // the music not chosen yet
        Environment.SetEnvironmentVariable("UNITY_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".txt"));
        UnityEngine.PlayerPrefs.DeleteAll();
        Game = new Game(Output);
        Game.Start(scene);
    }

    public Play Run(params string[] lines) { Game.Run(lines); return this; }
    public string Text { get { return Output.ToString(); } }
}
