using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The city's HUD: the resource bar with the player's amounts, and the windows that the city and
/// the HUD open.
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

    public YesNoWindow yesNoWindow;
    public FENLAREXArmoryWindow armoryWindow;
    public FENLAREXStorehouseWindow storehouseWindow;
    public FENLAREXItemWindow itemWindow;
    public FighterWindow FighterWindow;
    public ClanWindow clanWindow;
    public ClanWarInfoWindow clanWarInfoWindow;

    void Awake()
    {
        Instance = this;
        GameFSM.SceneInitialized += HandleOnSceneInitialized;
        FENLAREXResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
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

    public void ActivateResourcesHud()
    {
        resourcesHud.SetActive(true);
    }

    public void DisableResourcesHud()
    {
        resourcesHud.SetActive(false);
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
