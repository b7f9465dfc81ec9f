using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One run of the game: the scene, the frames and the player's commands. The tests drive it the
/// same way as the console does.
/// </summary>
public class Session
{
    /// <summary>
    /// Game seconds in one frame.
    /// </summary>
    public const float FrameStep = 0.1f;

    public bool Quit { get; private set; }
    public Scene Scene { get; private set; }

    private readonly TextWriter output;
    private readonly ScreenPrinter printer;

    public Session(TextWriter _output)
    {
        output = _output;
        printer = new ScreenPrinter(_output);
    }

    /// <summary>
    /// Loads the scene and shows the first screen.
    /// </summary>
    public void Start()
    {
        Scene = Scene.Load();
        Engine.Frame(FrameStep);
        printer.Print(Scene);
    }

    /// <summary>
    /// The application quits, as Unity tells the game: it keeps its save.
    /// </summary>
    public void End()
    {
        Quit = true;
        Engine.Quit();
    }

    /// <summary>
    /// Runs one command and prints the screen. Commands: tap NAME, hold NAME, release NAME, key
    /// KEYCODE, back, wait SECONDS, quit, help. The game quitting (Application.Quit) ends it.
    /// </summary>
    public void Run(string _line)
    {
        string[] parts = _line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return;
        }
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        output.WriteLine("> " + _line.Trim());
        Scene.NoteShownWindows();

        switch (parts[0].ToLowerInvariant())
        {
            case "tap":
                GameObject target = Scene.FindOnScreen(arg);
                if (target == null || !EventSystem.Click(target))
                {
                    output.WriteLine("Nothing to tap named '" + arg + "'.");
                    return;
                }
                Engine.Frame(FrameStep);
                break;
            case "hold":
            case "release":
                GameObject pressed = Scene.FindOnScreen(arg);
                bool hold = parts[0].ToLowerInvariant() == "hold";
                if (pressed == null || !(hold ? EventSystem.Press(pressed) : EventSystem.Release(pressed)))
                {
                    output.WriteLine("Nothing to " + parts[0].ToLowerInvariant() + " named '" + arg + "'.");
                    return;
                }
                if (hold)
                {
                    Engine.Advance(0.3f, FrameStep);
                }
                else
                {
                    Engine.Frame(FrameStep);
                }
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key))
                {
                    output.WriteLine("Unknown key '" + arg + "'.");
                    return;
                }
                Input.PressKey(key);
                Engine.Frame(FrameStep);
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                Engine.Frame(FrameStep);
                break;
            case "wait":
                float seconds;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds <= 0f)
                {
                    output.WriteLine("wait takes a number of seconds.");
                    return;
                }
                Engine.Advance(seconds, FrameStep);
                break;
            case "quit":
                End();
                return;
            case "help":
                output.WriteLine("Commands: tap NAME | hold NAME | release NAME | key KEYCODE (Escape, Alpha1, Alpha2, ...) | back | wait SECONDS | quit");
                return;
            default:
                output.WriteLine("Unknown command '" + parts[0] + "'. Type help.");
                return;
        }
        printer.Print(Scene);
        if (Application.quitRequested)
        {
            End();
        }
    }
}
