/*
 * Writes a text snapshot of the running game to the given writer on each Print call. The
 * constructor subscribes to AudioSource.Played, so the names of sounds played between two prints
 * pile up in a list that Print writes once and then empties. Print then walks each canvas's
 * hierarchy recursively, letting Describe choose at most one line per object, and ends with the
 * city state when a CityManager exists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

/// <summary>
/// Prints what the screen shows: the time, the sounds that played since the last screen, the
/// active UI with its texts, and the city: its buildings, resources, orbs, camera and running
/// tasks.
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
        // A source with no last clip still counts as a played sound, shown as "(no clip)"; a
        // missing mixer group is shown as "-".
        string clip = _source.lastPlayedClip != null ? _source.lastPlayedClip.name : "(no clip)";
        string group = _source.outputAudioMixerGroup != null ? _source.outputAudioMixerGroup.name : "-";
        sounds.Add(clip + " [" + group + "]");
    }

    public void Print(Scene _scene)
    {
        // The header shows game time to one decimal and adds "(paused)" only when the time scale
        // is exactly zero.
        output.WriteLine("---- time " + Time.time.ToString("0.0") + "s" + (Time.timeScale == 0f ? " (paused)" : string.Empty) + " | language " + _scene.Language + " ----");
        if (sounds.Count > 0)
        {
            output.WriteLine("Sounds: " + string.Join(", ", sounds));
            // The list is emptied after writing, so every sound appears on only one screen;
            // nothing is written when no sound played.
            sounds.Clear();
        }
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
        {
            PrintUI(canvas.transform, 0);
        }
        // The city section comes after all canvases, so the UI lines always come first.
        PrintCity();
    }

    /// <summary>
    /// The city's buildings (tap them by the name in brackets) with their levels, the resources
    /// (stored/capacity), the orbs, the camera's position, and the running tasks with the time left.
    /// </summary>
    private void PrintCity()
    {
        // Without a CityManager instance the whole city section is skipped, not printed empty.
        if (CityManager.Instance == null)
        {
            return;
        }
        output.WriteLine("City of " + GameFSM.userSaveGame.user.Username + ":");
        foreach (AbstractEntity entity in CityManager.Instance.entities)
        {
            Building building = entity as Building;
            if (building != null)
            {
                ProductionBuilding production = building as ProductionBuilding;
                // Only production buildings get the ", stores N resource" suffix; other buildings
                // print just their name, localized title and level.
                string stored = production != null ? ", stores " + production.GetStoredResources() + " " + production.resource : string.Empty;
                output.WriteLine("  [" + building.name + "] " + RebornLocalization.Get(building.nameKey) + ", level " + building.GetLevel() + stored);
            }
        }
        foreach (CityFighter fighter in CityManager.Instance.fighterEntities)
        {
            // Health is floored to a whole percent: a progress of 0.456 prints as 45%.
            output.WriteLine("  Gladiator " + fighter.name + ": level " + fighter.GetLevel(true) + ", rank " + fighter.GetRank(true) + ", health " + Mathf.FloorToInt(fighter.GetHealthProgress() * 100f) + "%, training " + fighter.Data.training + ", power " + fighter.Data.power + ", " + (fighter.IsIdle() ? "idle" : fighter.GetCurrentAction().ToString()));
        }
        List<string> resources = new List<string>();
        foreach (FENLAREXResourcesCollection resource in GameFSM.gameData.resources)
        {
            int capacity = FENLAREXResourcesManager.Instance.GetCapacity(resource.type);
            // A capacity of int.MaxValue counts as unbounded and prints only the quantity;
            // otherwise it prints, for example, "Gold 120/500".
            resources.Add(resource.type + " " + resource.quantity + (capacity < int.MaxValue ? "/" + capacity : string.Empty));
        }
        output.WriteLine("Resources: " + string.Join(", ", resources));
        List<string> orbs = new List<string>();
        foreach (OrbCollection orb in GameFSM.gameData.orbs)
        {
            orbs.Add(OrbManager.GetKey(orb.orbColor, orb.orbSize) + " " + orb.quantity);
        }
        output.WriteLine("Orbs: " + string.Join(", ", orbs));
        List<string> campaigns = new List<string>();
        foreach (CampaignData campaign in GameFSM.gameData.campaigns)
        {
            if (campaign.IsActive)
            {
                campaigns.Add(campaign.CampaignName + " [" + campaign.GroupName + "]");
            }
        }
        // Only active campaigns are listed, and "none" is written when no campaign is active.
        output.WriteLine("Campaigns: " + (campaigns.Count > 0 ? string.Join(", ", campaigns) : "none"));
        output.WriteLine("Camera: " + Camera.main.transform.position);
        foreach (Task<TaskTypes> task in GameFSM.gameData.tasks)
        {
            output.WriteLine("Task: " + task.type + " " + task.GetTarget().name + ", " + Task<TaskTypes>.GetFormatedDate(task.GetRemainingSeconds()) + " left" + (task.status == Status.PAUSED ? " (paused)" : string.Empty));
        }
    }

    /// <summary>
    /// Prints an active UI branch: each object that shows a text, a value or takes taps.
    /// </summary>
    private void PrintUI(Transform _node, int _depth)
    {
        // An inactive object ends the walk for its whole subtree, so hidden panels print nothing.
        if (!_node.gameObject.activeInHierarchy)
        {
            return;
        }
        string line = Describe(_node.gameObject);
        if (line != null)
        {
            output.WriteLine(new string(' ', _depth * 2) + line);
            // Depth grows only when this object printed a line, so containers without a line add
            // no indentation. For example, an unprinted panel holding a button holding a label
            // prints "[Button]" and then the label two spaces deeper.
            _depth++;
        }
        for (int i = 0; i < _node.childCount; i++)
        {
            PrintUI(_node.GetChild(i), _depth);
        }
    }

    /// <summary>
    /// The first match wins, in this order: an enabled Text, a Slider, a clickable object, then an
    /// Image with a named sprite. An enabled Text with an empty string returns null without trying
    /// the later checks.
    /// </summary>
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
            // The slider's normalized value is printed as a whole percent: 0.25 prints as "[25%]".
            return _go.name + " [" + slider.normalizedValue.ToString("0%") + "]";
        }
        if (_go.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() != null || _go.GetComponent<Button>() != null)
        {
            return "[" + _go.name + "]";
        }
        Image image = _go.GetComponent<Image>();
        if (image != null && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name))
        {
            return "(icon " + image.sprite.name + ")";
        }
        return null;
    }
}
