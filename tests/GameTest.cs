using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir;

    protected GameTest()
    {
        Engine.Reset();
        SoundManager.hasBeenDestroyed = false;
        SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
        Application.dataPath = Path.Combine(SaveDir, "Data");
        Directory.CreateDirectory(Application.dataPath);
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
}
