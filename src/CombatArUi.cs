/*
 * Drives the buttons and tutorial panels of the AR combat screen as the AR flow moves through its
 * states. Each state handler and tutorial method shows one set of controls and hides the rest.
 * Pressing the combat button starts the fight, relabels back as surrender and hides it until
 * CombatManager reports the combat has started; back then surrenders while in the combat state,
 * and otherwise falls back to the base behaviour and discards any recording in progress.
 */
using UnityEngine;

/// <summary>
/// AR UI for combat AR scene 
/// </summary>
public class CombatArUi : ArUi
{
    /// <summary>
    /// Localization key given to the back button once combat is launched from this screen.
    /// </summary>
    public const string SURRENDER_KEY = "_SURRENDER";

    #region PUBLIC_VARIABLES

    public RebornButton recordCombatButton;

    public RebornButton toCombatButton;

    public GameObject arPositionTutorialParent;

    public GameObject arScaleTutorialParent;

    public CustomLocalization backButtonLocalization;

    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES

    /// <summary>
    /// Read once in Awake; RunningState uses it to decide whether the record button may appear.
    /// </summary>
    private bool recordVideoIsAvailable;

    #endregion PRIVATE_VARIABLES

    #region CONSTRUCTORS

    public CombatArUi() : base() { }

    #endregion CONSTRUCTORS

    #region MONO_BEHAVIOUR_METHODS


    protected override void Awake()
    {
        base.Awake();

        recordVideoIsAvailable = RecordVideoManager.Instance.IsRecordVideoAvilable();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed on each enable and removed in OnDisable, so handlers do not pile up across
        // re-enables.
        toCombatButton.OnClickEvent += ToCombatButton_OnClickEvent;
        recordCombatButton.OnClickEvent += RecordCombatButton_OnClickEvent;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        toCombatButton.OnClickEvent -= ToCombatButton_OnClickEvent;
        recordCombatButton.OnClickEvent -= RecordCombatButton_OnClickEvent;
    }
    #endregion MONO_BEHAVIOUR_METHODS

    #region PUBLIC_METHODS

    protected override void BackButton_OnClickEvent(GameObject _source)
    {
        if (CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.combatState)
        {
            CombatManager.Instance.Surrender();
        }
        else
        {
            base.BackButton_OnClickEvent(_source);
            if (RecordVideoManager.Instance.IsRecording())
            {
                RecordVideoManager.Instance.Discard();
            }
        }

    }

    private void ToCombatButton_OnClickEvent(GameObject _source)
    {
        var combatHud = FindObjectOfType<NewCombatHud>();
        combatHud.StartCombat(true);
        (arFsm.customSceneOperations as ARCombatCustomSceneOperations).StartCombat();
        toCombatButton.gameObject.SetActive(false);
        backButtonLocalization.SetKey(SURRENDER_KEY);
        backButton.gameObject.SetActive(false);
        // Subscribes to the static start event only now; the handler unsubscribes itself on its
        // first call, so it runs once per click.
        CombatManager.OnCombatStarted += CombatManager_OnCombatStarted;
    }

    /// <summary>
    /// Brings back the back button, now labelled surrender, and hides the record button so a
    /// recording can no longer be started from this screen.
    /// </summary>
    private void CombatManager_OnCombatStarted(CombatManager _combatManager)
    {
        CombatManager.OnCombatStarted -= CombatManager_OnCombatStarted;
        backButton.gameObject.SetActive(true);
        recordCombatButton.gameObject.SetActive(false);
    }

    private void RecordCombatButton_OnClickEvent(GameObject _source)
    {
        // Hides the clicked button itself, so recording can only be started once per display of
        // the button.
        _source.SetActive(false);
        RecordVideoManager.Instance.StartRecord();
    }

    public override void InitState()
    {
        base.InitState();
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
        arPositionTutorialParent.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public override void CreatingPlanesState()
    {
        base.CreatingPlanesState();
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
        arPositionTutorialParent.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public override void RunningState()
    {
        base.RunningState();
        toCombatButton.gameObject.SetActive(true);
        // While a recording is already running, the record button keeps its current state instead
        // of being shown again.
        if (!RecordVideoManager.Instance.IsRecording())
        {
            recordCombatButton.gameObject.SetActive(recordVideoIsAvailable);
        }
        arPositionTutorialParent.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public void ShowPositionTutorial()
    {
        arPositionTutorialParent.gameObject.SetActive(true);
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
        arScaleTutorialParent.gameObject.SetActive(false);
    }

    public void ShowScaleTutorial()
    {
        arScaleTutorialParent.gameObject.SetActive(true);
        arPositionTutorialParent.gameObject.SetActive(false);
        toCombatButton.gameObject.SetActive(false);
        recordCombatButton.gameObject.SetActive(false);
    }
    #endregion PUBLIC_METHODS
}
