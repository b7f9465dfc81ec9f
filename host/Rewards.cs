using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewards' part of the scene: the chained-match strip (Match/ChainedMatch). The city's HUD
/// already stands.
/// </summary>
public static class Rewards
{
    /// <summary>
    /// A chained match and how far the player got in it.
    /// </summary>
    [Serializable]
    private class ChainedMatchProgress
    {
        public SerializableChainedMatch match;
        public int stage;
        public int round;
    }

    public static void Create()
    {
        GameObject windows = Canvas("RewardsWindows");
        CreateChainedMatch(windows);
        windows.SetActive(true);
    }

    /// <summary>
    /// The strip of the chained match in Match/ChainedMatch, which a button shows at the
    /// headquarters' level, as the match windows would.
    /// </summary>
    private static void CreateChainedMatch(GameObject _canvas)
    {
        GameObject panel = UI("ChainedMatchPanel", _canvas);
        GameObject viewport = UI("ChainedMatchViewport", panel);
        GameObject strip = UI("ChainedMatchStrip", viewport);
        ChainedModule module = strip.AddComponent<ChainedModule>();
        module.startBar = ArrowBar("ChainedStart", strip, "start");
        module.stageTemplate = Stage("ChainedStage", strip, "");
        module.checkpointTemplate = Stage("ChainedCheckpoint", strip, "checkpoint ");
        module.roundTemplate = ScrollBar("ChainedRound", strip, "round");
        module.barTemplate = ScrollBar("ChainedBar", strip, "->");
        module.finalBar = ArrowBar("ChainedEnd", strip, "end");
        Button("CloseChainedMatchButton", panel).OnClickEvent += (_source) => panel.SetActive(false);
        panel.SetActive(false);

        ChainedMatchProgress progress = JsonUtility.FromJson<ChainedMatchProgress>(Resources.Load<TextAsset>("Match/ChainedMatch").text);
        Button("ChainedMatchButton", _canvas).OnClickEvent += (_source) =>
        {
            panel.SetActive(true);
            module.Initialize(progress.match, progress.stage, progress.round, true, CityManager.Instance.FindBuilding(UniqueBuildingTypes.HEADQUARTERS).GetLevel());
        };
    }

    /// <summary>
    /// A marker: its text, and its blue part, which reads "played".
    /// </summary>
    private static Image Blue(GameObject _parent)
    {
        Image blue = Picture(_parent.name + "Played", _parent);
        Label(_parent.name + "PlayedText", blue.gameObject, "played");
        return blue;
    }

    private static ChainedModuleScrollStage Stage(string _name, GameObject _parent, string _prefix)
    {
        GameObject go = UI(_name, _parent);
        ChainedModuleScrollStage stage = go.AddComponent<ChainedModuleScrollStage>();
        Label(_name + "Kind", go, _prefix + "stage");
        stage.stageNumber = Label(_name + "Number", go, "");
        stage.blueImg = Blue(go);
        return stage;
    }

    private static ChainedModuleScrollBar ScrollBar(string _name, GameObject _parent, string _text)
    {
        GameObject go = UI(_name, _parent);
        ChainedModuleScrollBar bar = go.AddComponent<ChainedModuleScrollBar>();
        Label(_name + "Text", go, _text);
        bar.blueBgprev = Blue(go);
        bar.arrow = Picture(_name + "Arrow", go);
        return bar;
    }

    private static ChainedModuleArrowBar ArrowBar(string _name, GameObject _parent, string _text)
    {
        GameObject go = UI(_name, _parent);
        ChainedModuleArrowBar bar = go.AddComponent<ChainedModuleArrowBar>();
        Label(_name + "Text", go, _text);
        bar.blueImg = Blue(go);
        return bar;
    }

    private static GameObject Canvas(string _name)
    {
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        go.AddComponent<Canvas>();
        return go;
    }

    /// <summary>
    /// An active UI object under _parent.
    /// </summary>
    private static GameObject UI(string _name, GameObject _parent)
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(_parent.transform, false);
        return go;
    }

    private static Text Label(string _name, GameObject _parent, string _text)
    {
        Text text = UI(_name, _parent).AddComponent<Text>();
        text.text = _text;
        return text;
    }

    private static Image Picture(string _name, GameObject _parent)
    {
        return UI(_name, _parent).AddComponent<Image>();
    }

    private static RebornButton Button(string _name, GameObject _parent)
    {
        GameObject go = UI(_name, _parent);
        go.AddComponent<Image>();
        return go.AddComponent<RebornButton>();
    }
}
