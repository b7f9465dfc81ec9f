using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The city's UI part of the scene: the cameras, the intro's camera path, and the HUD canvas with
/// its resource bar, error line, tooltip panels and windows. Tappable objects get unique names:
/// the windows' buttons keep the names below, the construction cards are tapped by the building
/// name they show.
/// </summary>
public static class Hud
{
    /// <summary>
    /// The camera's start and the intro's path, from Resources/City/CityIntro.
    /// </summary>
    [Serializable]
    private class IntroPath
    {
        public float duration;
        public Vector3[] points;
    }

    private static readonly ResourceTypes[] BAR_RESOURCES = { ResourceTypes.GOLD, ResourceTypes.WOOD, ResourceTypes.HARD_COIN };

    /// <summary>
    /// Prefabs sit under this inactive object, as assets do: they never wake, and clones of them
    /// start active.
    /// </summary>
    private static Transform prefabs;
    private static GameObject background;

    /// <summary>
    /// Builds the cameras and the HUD once the city's managers are awake. The window stack is
    /// static, so it is emptied first.
    /// </summary>
    public static void Create()
    {
        FENLAREXWindow.Reset();
        ResourcesDefinition resources = Scene.LoadAsset<ResourcesDefinition>("City/ResourcesDefinition");
        FENLAREXResourcesManager.Instance.resourcesDefinition = resources;
        foreach (FENLAREXResourcesIcons icon in resources.icons)
        {
            icon.sprite = Resources.Load<Sprite>("Resources Icons/" + icon.type);
        }
        GameObject prefabRoot = new GameObject("UIPrefabs");
        prefabRoot.SetActive(false);
        prefabs = prefabRoot.transform;
        background = CreateBackground();

        CityManager.Instance.Fsm = new GameObject("CityFSM").AddComponent<CityFSM>();
        Camera hudCamera = CreateCameras();
        GameObject hud = Node("HUD", null);
        hud.SetActive(false);
        hud.AddComponent<Canvas>().worldCamera = hudCamera;
        CityHud cityHud = hud.AddComponent<CityHud>();
        cityHud.hudCamera = hudCamera;
        cityHud.bonusTextColor = Color.green;
        hud.AddComponent<AndroidBackKey>();

        cityHud.resourcesHud = Node("Resources", hud.transform);
        ResourceTooltip resourceTooltip = CreateResourceTooltip(hud.transform);
        cityHud.resourceLabels = new CityHud.ResourceLabel[BAR_RESOURCES.Length];
        for (int i = 0; i < BAR_RESOURCES.Length; i++)
        {
            cityHud.resourceLabels[i] = new CityHud.ResourceLabel();
            cityHud.resourceLabels[i].type = BAR_RESOURCES[i];
            ResourceTooltipButton tooltipButton = TooltipButton<ResourceTooltipButton>(BAR_RESOURCES[i].ToString(), cityHud.resourcesHud.transform, resourceTooltip);
            tooltipButton.type = BAR_RESOURCES[i];
            cityHud.resourceLabels[i].amount = Label("Amount", tooltipButton.transform, string.Empty);
        }
        Label("Vip", hud.transform, "VIP").gameObject.AddComponent<VipPlayerHUDComponent>();
        cityHud.gladiatorThumbnailsParent = Node("TrainingThumbnails", hud.transform).transform;
        cityHud.gladiatorThumbnailPrefab = CreateGladiatorThumbnail();

        GameObject errors = Node("ErrorMessageManager", hud.transform);
        errors.SetActive(false);
        errors.AddComponent<ErrorMessageManager>().errorText = Label("ErrorText", hud.transform, string.Empty);
        errors.SetActive(true);

        CreateShopWindow(hud.transform);
        cityHud.yesNoWindow = CreateYesNoWindow(hud.transform);
        hud.SetActive(true);
    }

    /// <summary>
    /// The main camera (tagged MainCamera, driven by CameraBehaviour and RTSCamera), the preview
    /// camera tagged "RenderToTextureCamera", the intro's path, and the HUD's camera, returned.
    /// </summary>
    private static Camera CreateCameras()
    {
        IntroPath path = JsonUtility.FromJson<IntroPath>(Resources.Load<TextAsset>("City/CityIntro").text);
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.transform.position = path.points[path.points.Length - 1];
        main.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
        main.AddComponent<Camera>();
        main.AddComponent<RTSCamera>();
        main.AddComponent<DynamicRectCameraBounds>();
        main.AddComponent<CameraBehaviour>();

        GameObject preview = new GameObject("RenderToTextureCamera");
        preview.SetActive(false);
        preview.tag = "RenderToTextureCamera";
        preview.AddComponent<Camera>();
        GameObject plane = new GameObject("Plane");
        plane.transform.SetParent(preview.transform, false);
        preview.AddComponent<ObjectRenderer>().plane = plane;
        preview.SetActive(true);

        GameObject intro = new GameObject("CityIntro");
        intro.SetActive(false);
        CameraPathAnimator animator = intro.AddComponent<CameraPathAnimator>();
        animator.duration = path.duration;
        animator.points = new Transform[path.points.Length];
        for (int i = 0; i < path.points.Length; i++)
        {
            animator.points[i] = new GameObject("IntroPoint" + i).transform;
            animator.points[i].SetParent(intro.transform, false);
            animator.points[i].position = path.points[i];
            animator.points[i].rotation = main.transform.rotation;
        }
        intro.AddComponent<CityIntro>().cameraPathAnimator = animator;
        intro.SetActive(true);

        return new GameObject("HudCamera").AddComponent<Camera>();
    }

    /// <summary>
    /// "UI/WindowBackground": the backdrop every window clones; a tap on it closes the windows.
    /// </summary>
    private static GameObject CreateBackground()
    {
        GameObject go = Node("Background", prefabs);
        go.AddComponent<Image>();
        go.AddComponent<RebornButton>();
        go.AddComponent<RenderTextureBackground>().imageRT = Node("Capture", go.transform).AddComponent<RawImage>();
        Resources.Register("UI/WindowBackground", go);
        return go;
    }

    /// <summary>
    /// The prefab of a training gladiator's HUD thumbnail: its picture and name.
    /// </summary>
    private static GladiatorThumbnail CreateGladiatorThumbnail()
    {
        GameObject go = Node("GladiatorThumbnail", prefabs);
        GladiatorThumbnail thumbnail = go.AddComponent<GladiatorThumbnail>();
        thumbnail.thumbnail = go.AddComponent<Thumbnail>();
        thumbnail.thumbnail.rawImg = Node("Picture", go.transform).AddComponent<RawImage>();
        thumbnail.nameTxt = Label("Name", go.transform, string.Empty);
        return thumbnail;
    }

    private static ResourceTooltip CreateResourceTooltip(Transform _parent)
    {
        GameObject go = Node("ResourceTooltip", _parent);
        go.SetActive(false);
        ResourceTooltip panel = go.AddComponent<ResourceTooltip>();
        panel.resourcesPerHourKey = "RESOURCES_PER_HOUR";
        panel.maxCapacityKey = "BASE_CAPACITY";
        panel.bonusCol = Color.green;
        panel.resourceTitleTxt = Label("Title", go.transform, string.Empty);
        panel.resourcesPerHourTxt = Label("PerHour", go.transform, string.Empty);
        panel.resourcesPerHourDetailTxt = Label("PerHourDetail", go.transform, string.Empty);
        panel.maxCapacityTxt = Label("Capacity", go.transform, string.Empty);
        panel.maxCapacityDetailTxt = Label("CapacityDetail", go.transform, string.Empty);
        go.SetActive(true);
        return panel;
    }

    /// <summary>
    /// The hard-coin shop, a pop-up over the windows, with its packs from Resources/UI/GladiatorShop.
    /// </summary>
    private static void CreateShopWindow(Transform _parent)
    {
        GladiatorShopWindows window = Window<GladiatorShopWindows>("ShopWindow", _parent, "ShopCloseButton");
        window.popUpWindow = true;
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("UI/GladiatorShop").text, window);
        Label("Title", window.transform, RebornLocalization.Get("SHOP_TITLE"));
        window.packTemplate = Button("Pack", window.transform, string.Empty);
        window.gameObject.SetActive(true);
    }

    private static YesNoWindow CreateYesNoWindow(Transform _parent)
    {
        YesNoWindow window = Window<YesNoWindow>("YesNoWindow", _parent, null);
        window.title = Label("Title", window.transform, string.Empty);
        window.body = Label("Body", window.transform, string.Empty);
        window.yesButton = Button("YesButton", window.transform, RebornLocalization.Get("_YES"));
        window.noButton = Button("NoButton", window.transform, RebornLocalization.Get("_NO"));
        window.gameObject.SetActive(true);
        return window;
    }

    private static T Window<T>(string _name, Transform _parent) where T : FENLAREXWindow
    {
        return Window<T>(_name, _parent, "CloseButton");
    }

    /// <summary>
    /// A window, inactive until its fields are wired: the common backdrop and a close button of
    /// that name (none for a null name).
    /// </summary>
    private static T Window<T>(string _name, Transform _parent, string _closeName) where T : FENLAREXWindow
    {
        GameObject go = Node(_name, _parent);
        go.SetActive(false);
        T window = go.AddComponent<T>();
        window.background = background;
        if (_closeName != null)
        {
            window.closeButton = Button(_closeName, go.transform, null);
        }
        return window;
    }

    /// <summary>
    /// A press-and-hold tooltip button showing _tooltip. The RebornButton comes first, as the
    /// tooltip button hooks it when it wakes.
    /// </summary>
    private static T TooltipButton<T>(string _name, Transform _parent, Tooltip _tooltip) where T : FENLAREXTooltipButton
    {
        GameObject go = Node(_name, _parent);
        go.AddComponent<RebornButton>();
        T button = go.AddComponent<T>();
        button.tooltip = _tooltip;
        return button;
    }

    private static RebornButton Button(string _name, Transform _parent, string _label)
    {
        GameObject go = Node(_name, _parent);
        go.AddComponent<Image>();
        RebornButton button = go.AddComponent<RebornButton>();
        if (_label != null)
        {
            Label("Label", go.transform, _label);
        }
        return button;
    }

    private static Text Label(string _name, Transform _parent, string _text)
    {
        Text text = Node(_name, _parent).AddComponent<Text>();
        text.text = _text;
        return text;
    }

    private static GameObject Node(string _name, Transform _parent)
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(_parent, false);
        return go;
    }
}
