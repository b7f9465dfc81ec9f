using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does Unity's part and no more. It builds the scene, runs frames, takes the player's
/// commands from standard input, one a line, and prints what the screen shows after each.
/// </summary>
public static class Program
{
    public static int Main(string[] _args)
    {
        string saveDir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        Application.persistentDataPath = string.IsNullOrEmpty(saveDir) ? Path.Combine(Environment.CurrentDirectory, "save") : saveDir;
        Application.dataPath = Path.Combine(Application.persistentDataPath, "Data");
        Directory.CreateDirectory(Application.dataPath);

        Session session = new Session(Console.Out);
        session.Start();
        string line;
        while (!session.Quit && (line = Console.ReadLine()) != null)
        {
            session.Run(line);
        }
        if (!session.Quit)
        {
            session.End();
        }
        return 0;
    }
}
