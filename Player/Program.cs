// The program's start: dotnet run --project Player -- [--scene NAME] [--frames N] [--input FILE] [--server]
using System;
using System.IO;
using UnityEngine.Hosting;

public static class Program
{
    /// <summary>
    /// Reads the flags, starts the game on the named scene (or Scenes.Levels[0]), feeds it the
    /// input file's lines if one is given, then runs frames. It returns 2 on any unknown flag,
    /// before a game is made.
    /// </summary>
    public static int Main(string[] args)
    {
        string scene = null, input = null;
        // -1 means no --frames was given. Then the run is 50 frames with --input and 1500 without,
        // so "--input moves.txt" alone plays the lines and then 50 frames.
        int frames = -1;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--scene": scene = args[++i]; break;
                case "--frames": frames = int.Parse(args[++i]); break;
                case "--input": input = args[++i]; break;
                case "--server": HeadlesssDedServer.isServerHost = true; break; // a dedicated (headless) host
                default: Console.Error.WriteLine("usage: Player [--scene NAME] [--frames N] [--input FILE] [--server]"); return 2;
            }
        }
        Game game = new Game(Console.Out);
        game.Start(scene ?? Scenes.Levels[0]);
        // The input lines all go to the game before any of the counted frames run.
        if (input != null) game.Run(File.ReadAllLines(input));
        game.Frames(frames >= 0 ? frames : input != null ? 50 : 1500);
        return 0;
    }
}
