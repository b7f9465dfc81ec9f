using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The gladiators' part of the scene: the fighter manager with its tables, the gladiator model
/// prefab and the item definition prefabs it equips.
/// </summary>
public static class Gladiators
{
    /// <summary>
    /// The item lists of a new user, which name every item definition shipped.
    /// </summary>
    private class ItemPaths
    {
        public List<string> armory = new List<string>();
        public List<string> consumables = new List<string>();
    }

    /// <summary>
    /// Adds the fighter manager (with its experience table) and the booster manager to the scene's
    /// managers, and registers the prefabs the gladiators are built from.
    /// </summary>
    public static void AddManagers(GameObject _managers)
    {
        RegisterPrefabs();
        FighterManager fighters = _managers.AddComponent<FighterManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/FighterManager").text, fighters);
        TableExperienceModule experience = _managers.AddComponent<TableExperienceModule>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/Experience").text, experience);
        fighters.expModule = experience;
        fighters.expModuleOld = experience;
        _managers.AddComponent<BoosterManager>();
        _managers.AddComponent<QualitySettingsConfigurator>();
    }

    /// <summary>
    /// "Fighters/Gladiator": the model with its animator, stats, city behaviour and sounds;
    /// "Fighters/CityGladiator": the city part added under it; and each item's definition at its
    /// own path, filled from its JSON.
    /// </summary>
    private static void RegisterPrefabs()
    {
        GameObject gladiator = new GameObject("Gladiator");
        gladiator.SetActive(false);
        gladiator.AddComponent<Animator>();
        gladiator.AddComponent<AnimationNotifier>();
        gladiator.AddComponent<FighterStatsMonobehaviourWrapper>();
        gladiator.AddComponent<CityFighter>();
        FXHitContainerCity fx = gladiator.AddComponent<FXHitContainerCity>();
        fx.attackStart = new AudioClip[] { new AudioClip("GladiatorAttack", 0.5f) };
        fx.shouts = new AudioClip[] { new AudioClip("GladiatorShout", 1f) };
        fx.soundFxMetal = new AudioClip[] { new AudioClip("DummyMetal", 0.5f) };
        fx.soundFxGrunt = new AudioClip[] { new AudioClip("GladiatorGrunt", 0.5f) };
        gladiator.AddComponent<FighterCityController>().fxContainer = fx;
        Resources.Register("Fighters/Gladiator", gladiator);
        Resources.Register("Fighters/CityGladiator", new GameObject("CityGladiator"));

        ItemPaths items = JsonUtility.FromJson<ItemPaths>(Resources.Load<TextAsset>("Items/NewUserItems").text);
        foreach (string path in items.armory)
        {
            GameObject go = new GameObject(Path.GetFileName(path));
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(path).text, go.AddComponent<EquipableItemPrefab>());
            Resources.Register(path, go);
        }
        foreach (string path in items.consumables)
        {
            GameObject go = new GameObject(Path.GetFileName(path));
            string json = Resources.Load<TextAsset>(path).text;
            JsonUtility.FromJsonOverwrite(json, json.Contains("\"boosterType\"") ? go.AddComponent<ConsumableBoosterPrefab>() : go.AddComponent<ConsumableItemPrefab>());
            Resources.Register(path, go);
        }
    }
}
