using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir;
    protected readonly StringWriter output = new StringWriter();
    protected Session session;

    protected GameTest()
    {
        Engine.Reset();
        ClearStaticEvents();
        SoundManager.hasBeenDestroyed = false;
        SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
        Application.dataPath = Path.Combine(SaveDir, "Data");
        Directory.CreateDirectory(Application.dataPath);
    }

    /// <summary>
    /// A new process starts with no handler on the game's static events: handlers of objects from
    /// an earlier test (a row whose window was never closed, say) must not run in this one.
    /// </summary>
    private static void ClearStaticEvents()
    {
        BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (Type type in typeof(GameFSM).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            foreach (EventInfo info in type.GetEvents(flags))
            {
                FieldInfo field = type.GetField(info.Name, flags);
                if (field != null)
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Directory.Delete(SaveDir, true);
    }

    /// <summary>
    /// Starts the host's session on a writer and returns it.
    /// </summary>
    protected Session StartSession(StringWriter _output)
    {
        Session session = new Session(_output);
        session.Start();
        return session;
    }

    /// <summary>
    /// The game started again on the same save, as after the app is closed.
    /// </summary>
    protected Session Restart(StringWriter _output)
    {
        Engine.Reset();
        return StartSession(_output);
    }

    /// <summary>
    /// A new user's city once the intro is over.
    /// </summary>
    protected void Begin()
    {
        session = StartSession(output);
        session.Run("wait 3");
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] _commands)
    {
        Screen();
        foreach (string command in _commands)
        {
            session.Run(command);
        }
        return Screen();
    }

    /// <summary>
    /// The output since the last call.
    /// </summary>
    protected string Screen()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static Building Find(string _name)
    {
        return (Building)CityManager.Instance.GetEntity(_name);
    }

    protected static int Resource(ResourceTypes _type)
    {
        return FENLAREXResourcesManager.Instance.GetResource(_type);
    }

    /// <summary>
    /// What the game logged while _run ran.
    /// </summary>
    protected static string Logged(Action _run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            _run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
