using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The city's HUD: the resource bar with the player's amounts, the construction button, and the
/// windows that the city and the HUD open.
/// </summary>
public class CityHud : MonoBehaviour
{
    /// <summary>
    /// The resource bar's text for one resource.
    /// </summary>
    [Serializable]
    public class ResourceLabel
    {
        public ResourceTypes type;
        public Text amount;
    }

    public static CityHud Instance { get; private set; }

    public Camera hudCamera;
    public Color bonusTextColor = Color.green;
    public GameObject resourcesHud;
    public ResourceLabel[] resourceLabels;

    /// <summary>
    /// Training gladiators beyond the city's model limit show as these thumbnails.
    /// </summary>
    public GladiatorThumbnail gladiatorThumbnailPrefab;
    public Transform gladiatorThumbnailsParent;

    public RebornButton buildButton;

    public YesNoWindow yesNoWindow;
    public FENLAREXBuildingsWindow buildingsWindow;
    public FENLAREXBuildingSelectedWindow buildingSelectedWindow;
    public FENLAREXHeadquarterSelectedWindow headquarterSelectedWindow;
    public FENLAREXSculptorStatueSelectedWindow statueSelectedWindow;
    /// <summary>
    /// In the statue's window: the built statue is given back for its orb.
    /// </summary>
    public RebornButton claimStatueButton;
    public FENLAREXSculptorWindow sculptorWindow;
    public MerchantWindow merchantWindow;
    public MerchantRewardPreviewWindow merchantPreviewWindow;
    /// <summary>
    /// Show a chest just bought, a pending reward and a gift.
    /// </summary>
    public RewardsWindow merchantRewardsWindow;
    public RewardsWindow pendingRewardsWindow;
    public RewardsWindow giftRewardsWindow;
    public FENLAREXArmoryWindow armoryWindow;
    public FENLAREXStorehouseWindow storehouseWindow;
    public FENLAREXItemWindow itemWindow;
    public FighterWindow FighterWindow;
    public FENLAREXInfirmaryWindow infirmaryWindow;
    public FENLAREXTrainingWindow trainingWindow;
    public FENLAREXUserFightersWindow userFightersWindow;
    public ClanWindow clanWindow;
    public ClanWarInfoWindow clanWarInfoWindow;

    private SculptorStatue openedStatue;

    void Awake()
    {
        Instance = this;
        GameFSM.SceneInitialized += HandleOnSceneInitialized;
        FENLAREXResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
        buildButton.OnClickEvent += OpenBuildingsWindow;
        claimStatueButton.OnClickEvent += ClaimStatue;
    }

    /// <summary>
    /// The windows close before the scene goes, so none reopens the one beneath it.
    /// </summary>
    void OnApplicationQuit()
    {
        FENLAREXWindow.CloseAll();
    }

    void OnDestroy()
    {
        GameFSM.SceneInitialized -= HandleOnSceneInitialized;
        if (FENLAREXResourcesManager.Instance != null)
        {
            FENLAREXResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        }
    }

    /// <summary>
    /// A HUD thumbnail of _model (destroyed once pictured) named _name, over _building on the
    /// screen.
    /// </summary>
    public GladiatorThumbnail CreateGladiatorThumbnail(Building _building, string _thumbId, string _name, GameObject _model, string _context)
    {
        GladiatorThumbnail thumbnail = Instantiate(gladiatorThumbnailPrefab, gladiatorThumbnailsParent, false);
        thumbnail.transform.position = Camera.main.WorldToScreenPoint(_building.transform.position);
        thumbnail.Initialize(_thumbId, _name, _model, _context);
        return thumbnail;
    }

    /// <summary>
    /// The promotion: the gladiator levels up, or is promoted, at that training building.
    /// </summary>
    public void OpenPromoteFighter(CityFighter _fighter, bool _fromNotification, TrainingBuilding _building, string _fromWhere)
    {
        _building.DoAction(_fighter, "PROMOTE_WINDOW");
    }

    public void ActivateResourcesHud()
    {
        resourcesHud.SetActive(true);
    }

    public void OpenMerchantsRewardsWindow(RewardsRegistry _reward, string _chestModelPath)
    {
        merchantRewardsWindow.Open(_reward, _chestModelPath);
    }

    public void OpenPendingRewardsWindow(RewardsRegistry _reward)
    {
        pendingRewardsWindow.Open(_reward, _reward.chestPath);
    }

    public void OpenPendingGiftsRewardsWindow(RewardsRegistry _reward)
    {
        giftRewardsWindow.Open(_reward, _reward.chestPath);
    }

    public void DisableResourcesHud()
    {
        resourcesHud.SetActive(false);
    }

    /// <summary>
    /// A building's own window: the statue's, the headquarters' or the common one.
    /// </summary>
    public void OpenBuildingWindow(Building _building)
    {
        if (_building is SculptorStatue)
        {
            openedStatue = (SculptorStatue)_building;
            claimStatueButton.gameObject.SetActive(openedStatue.GetLevel() > 0);
            statueSelectedWindow.Open(_building);
        }
        else if (_building.uniqueType == UniqueBuildingTypes.HEADQUARTERS)
        {
            headquarterSelectedWindow.Open(_building);
        }
        else
        {
            buildingSelectedWindow.Open(_building);
        }
    }

    private void OpenBuildingsWindow(GameObject _source)
    {
        buildingsWindow.Open();
    }

    private void ClaimStatue(GameObject _source)
    {
        statueSelectedWindow.Close();
        openedStatue.ClaimStatue();
    }

    private void HandleOnSceneInitialized(UserInfo _user)
    {
        foreach (ResourceLabel label in resourceLabels)
        {
            ShowAmount(label, FENLAREXResourcesManager.Instance.GetResource(label.type));
        }
    }

    private void HandleOnResourcesModified(ResourceTypes _type, int _oldQuantity, int _newQuantity, Transform _source)
    {
        foreach (ResourceLabel label in resourceLabels)
        {
            if (label.type == _type)
            {
                ShowAmount(label, _newQuantity);
            }
        }
    }

    private static void ShowAmount(ResourceLabel _label, int _quantity)
    {
        _label.amount.text = RebornLocalization.Get("_" + _label.type) + " " + _quantity;
    }
}
