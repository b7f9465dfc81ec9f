using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prints what the screen shows: the time, the sounds that played since the last screen, and the
/// active UI with its texts.
/// </summary>
public class ScreenPrinter
{
    private readonly TextWriter output;
    private readonly List<string> sounds = new List<string>();

    public ScreenPrinter(TextWriter _output)
    {
        output = _output;
        AudioSource.Played += OnSoundPlayed;
    }

    private void OnSoundPlayed(AudioSource _source)
    {
        string clip = _source.clip != null ? _source.clip.name : "(no clip)";
        string group = _source.outputAudioMixerGroup != null ? _source.outputAudioMixerGroup.name : "-";
        sounds.Add(clip + " [" + group + "]");
    }

    public void Print(Scene _scene)
    {
        output.WriteLine("---- time " + Time.time.ToString("0.0") + "s" + (Time.timeScale == 0f ? " (paused)" : string.Empty) + " | language " + _scene.Language + " ----");
        if (sounds.Count > 0)
        {
            output.WriteLine("Sounds: " + string.Join(", ", sounds));
            sounds.Clear();
        }
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
        {
            PrintUI(canvas.transform, 0);
        }
    }

    /// <summary>
    /// Prints an active UI branch: each object that shows a text, a value or takes taps.
    /// </summary>
    private void PrintUI(Transform _node, int _depth)
    {
        if (!_node.gameObject.activeInHierarchy)
        {
            return;
        }
        string line = Describe(_node.gameObject);
        if (line != null)
        {
            output.WriteLine(new string(' ', _depth * 2) + line);
            _depth++;
        }
        for (int i = 0; i < _node.childCount; i++)
        {
            PrintUI(_node.GetChild(i), _depth);
        }
    }

    private static string Describe(GameObject _go)
    {
        Text text = _go.GetComponent<Text>();
        if (text != null && text.enabled)
        {
            return string.IsNullOrEmpty(text.text) ? null : "\"" + text.text.Replace("\n", " / ") + "\"";
        }
        Slider slider = _go.GetComponent<Slider>();
        if (slider != null)
        {
            return _go.name + " [" + slider.normalizedValue.ToString("0%") + "]";
        }
        if (_go.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() != null || _go.GetComponent<Button>() != null)
        {
            return "[" + _go.name + "]";
        }
        return null;
    }
}
