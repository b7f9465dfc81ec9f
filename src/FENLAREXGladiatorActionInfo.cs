using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gladiator's row in a building's gladiators window: its name, rank and level, and the
/// action button that starts the building's action on it. The subclasses fill in the action, the
/// costs and the state.
/// </summary>
public abstract class FENLAREXGladiatorActionInfo : FENLAREXSlotUI
{
    public CityFighter gladiator;

    public Text nameTxt;
    public Text levelTxt;
    public GameObject levelUpBadge;
    public Image timeAndMoneyBackground;
    /// <summary>
    /// Why the action can't be done now.
    /// </summary>
    public Text disabledTxt;
    public RebornButton actionButton;
    public Thumbnail iconGladiator;
    public Image bgImg;
    public Image infoImage;
    /// <summary>
    /// Greyed while the row can't act.
    /// </summary>
    public Image[] imagesToDisable;
    public Material disabledMat;
    public Material originalThumbnailImageMaterial;
    public Material disabledMatForThumbnails;

    protected Building myBuilding;
    protected FENLAREXGladiatorsActionWindow window;

    /// <summary>
    /// Shows _gladiator's row for the action of _building, in _window.
    /// </summary>
    public FENLAREXGladiatorActionInfo Initialize(CityFighter _gladiator, Building _building, FENLAREXGladiatorsActionWindow _window)
    {
        gladiator = _gladiator;
        myBuilding = _building;
        window = _window;
        nameTxt.text = gladiator.GetGladiatorName();
        SetLevelText();
        actionButton.OnClickEvent += HandleActionButtonClicked;
        InitializeData();
        UpdateStatus();
        return this;
    }

    private void HandleActionButtonClicked(GameObject _source)
    {
        DoAction();
    }

    protected abstract void DoAction();

    protected abstract void InitializeData();

    /// <summary>
    /// Shows the gladiator's current state; the subclasses add their action's.
    /// </summary>
    public virtual void UpdateStatus()
    {
    }

    protected void SetLevelText()
    {
        levelTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(gladiator.Data.GetMetaLevel());
    }

    protected void ToggleImagesToDisable(bool _enabled)
    {
        foreach (Image image in imagesToDisable)
        {
            image.material = _enabled ? null : disabledMat;
        }
    }
}
