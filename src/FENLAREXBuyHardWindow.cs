/*
 * Shows which resources are short for an action, lets the player cover them with hard currency,
 * and reports the outcome to the caller. Open takes the shortfalls and rejects the request with an
 * error if a short resource cannot be converted. Otherwise it builds one icon pair per nonzero
 * entry from a hidden template and hands the same list to hardButton. Payment arrives through
 * BuyCallbackWrapper, which credits the shortfalls, closes the window and informs the caller; a
 * close without payment reports false instead. While open with active tasks, the finish of one of
 * them closes the window and reopens it with the stored arguments.
 */
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Reborn.TaskManaging;

public class FENLAREXBuyHardWindow : FENLAREXWindow
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one exposed.
    /// </summary>
    public static FENLAREXBuyHardWindow Instance { get; private set; }
    public Text messageTxt;
    public FENLAREXBuyHardButton hardButton;

    /// <summary>
    /// Raised from Close with the paid flag and then cleared, so each subscriber hears one outcome
    /// per opened window; a rebuild after a finished task does not raise it.
    /// </summary>
    public event System.Action<bool> OnYesNoEvent;

    public FENLAREXResourceIconPair referenceIconQuantityPair;
    /// <summary>
    /// The caller's result handler, kept so the rebuild in HandleOnTaskComplete can reopen the
    /// window with it.
    /// </summary>
    private System.Action<bool> buyCallback;
    /// <summary>
    /// Clones of referenceIconQuantityPair; Close destroys them and starts a new list.
    /// </summary>
    private List<FENLAREXResourceIconPair> createdPairs = new List<FENLAREXResourceIconPair>();
    private List<Task<TaskTypes>> activeTasks;
    /// <summary>
    /// The entries shown in this window; BuyCallbackWrapper credits them on payment and Close
    /// empties the list.
    /// </summary>
    private List<ResourcesCollection<ResourceTypes>> neededResources = new List<ResourcesCollection<ResourceTypes>>();
    /// <summary>
    /// Set by BuyCallbackWrapper. Close reads it to decide whether the caller gets a false callback
    /// and what OnYesNoEvent reports.
    /// </summary>
    private bool paid;
    private string messageKey;
    private bool skipCallingCallback;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    #region Hard Buy Task / Boost Task

    public void Open(string _messageKey, System.Action<bool> _buyCallback, List<Task<TaskTypes>> _activeTasks, params ResourcesCollection<ResourceTypes>[] _neededResources)
    {
        base.Open();
        // Subscribed on each Open of this overload and removed in Close, so a click on the hard
        // button closes the window with animation.
        hardButton.buyHardButton.OnClickEvent += HardButton_buyHardButton_OnClickEvent;
        this.skipCallingCallback = false;
        this.messageKey = _messageKey;
        this.activeTasks = _activeTasks;
        this.buyCallback = _buyCallback;

        messageTxt.text = RebornLocalization.Get(_messageKey);

        for (int i = 0; i < _neededResources.Length; i++)
        {
            ResourcesOptions<ResourceTypes> resourceConvertOptions = FENLAREXResourcesManager.Instance.GetResourceOption(_neededResources[i].type);
            // Only non-convertible types are checked. A negative quantity on such a type is a
            // shortfall that hard currency cannot cover, so the window closes and a localized
            // error names the resource. Its key is "_" plus the type name, upper-cased, e.g. WOOD
            // gives "_WOOD". Because paid was reset, that Close also reports false to the
            // callback.
            if (!resourceConvertOptions.isConvertible)
            {
                if (_neededResources[i].quantity < 0)
                {
                    paid = false;
                    Close(false);
                    string resourceName = RebornLocalization.Get(string.Format("_{0}", resourceConvertOptions.type.ToString()).ToUpper());
                    ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_NOT_ENOUGH_RESOURCES_AND_CANT_CHAGE_FOR_HARD_COINS", new string[] { resourceName }), true);
                    return;
                }
            }
        }

        // Runs before the icon pairs are built and before the same array is given to the hard
        // button.
        ResourcesCollection<ResourceTypes>.CleanPositives(_neededResources);

        // Entries are kept in neededResources until Close, which the task rebuild depends on to
        // recover them.
        foreach (ResourcesCollection<ResourceTypes> resource in _neededResources)
        {
            this.neededResources.Add(resource);
            CreateResourcePair(resource);
        }

        referenceIconQuantityPair.gameObject.SetActive(false);

        // The button receives the same array and works out TotalHardCost, which is read below.
        hardButton.Initialize(
            0f, string.Empty, "Needed Resources Window",
            this.BuyCallbackWrapper, _activeTasks, _neededResources);

        // Task events are hooked only when a task manager exists; completed tasks and manual tasks
        // both lead to HandleOnTaskComplete.
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskComplete;
        }

        // Reset after the button setup. When nothing needs paying (TotalHardCost 0), the purchase
        // completes at once without input, so the window closes during Open.
        paid = false;
        if (hardButton.TotalHardCost == 0)
            this.BuyCallbackWrapper(true);

    }

    private void HardButton_buyHardButton_OnClickEvent(UnityEngine.GameObject _source)
    {
        Close(true);
    }

    /// <summary>
    /// A finished task listed in activeTasks changes what is needed, so the window is rebuilt.
    /// skipCallingCallback keeps this internal Close from reporting a cancel, and Open clears it
    /// again. The needed resources are taken before Close empties them.
    /// </summary>
    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (this.activeTasks != null)
        {
            if (this.activeTasks.Contains(_task))
            {
                ResourcesCollection<ResourceTypes>[] needed = this.neededResources.ToArray();
                this.skipCallingCallback = true;
                this.Close(false);
                this.Open(this.messageKey, this.buyCallback, this.activeTasks, needed);
            }
        }
    }
    /// <summary>
    /// Single-resource overload. Any non-convertible type is rejected whatever its quantity. Task
    /// events are not hooked here, so no rebuild takes place.
    /// </summary>
    public void Open(string _messageKey, System.Action<bool> _buyCallback,  ResourcesCollection<ResourceTypes> _neededResources)
    {
        base.Open();

        messageTxt.text = RebornLocalization.Get(_messageKey);
        this.buyCallback = _buyCallback;


        ResourcesOptions<ResourceTypes> resourceConvertOptions = FENLAREXResourcesManager.Instance.GetResourceOption(_neededResources.type);
        if (!resourceConvertOptions.isConvertible)
        {
            paid = false;
            Close(false);
            string resourceName = RebornLocalization.Get(string.Format("_{0}", resourceConvertOptions.type.ToString()).ToUpper());
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_NOT_ENOUGH_RESOURCES_AND_CANT_CHAGE_FOR_HARD_COINS", new string[] { resourceName }), true);
            return;
        }

        ResourcesCollection<ResourceTypes>.CleanPositives(_neededResources);

        this.neededResources.Add(_neededResources);
        CreateResourcePair(_neededResources);
        referenceIconQuantityPair.gameObject.SetActive(false);

        hardButton.Initialize(string.Empty, "Needed Resources Window", this.BuyCallbackWrapper, new ResourcesCollection<ResourceTypes>[] { _neededResources });
        paid = false;
    }

    #endregion

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        hardButton.buyHardButton.OnClickEvent -= HardButton_buyHardButton_OnClickEvent;
        // Only the clones are destroyed; the template stays hidden for the next Open.
        foreach (var pair in createdPairs) Destroy(pair.gameObject);

        createdPairs = new List<FENLAREXResourceIconPair>();
        neededResources = new List<ResourcesCollection<ResourceTypes>>();

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskComplete;
        }

        // A window closed without payment reports false to the caller, except during a task
        // rebuild.
        if (!paid && !this.skipCallingCallback)
        {
            if (this.buyCallback != null)
                this.buyCallback.Invoke(false);
        }

        // The rebuild's own Close keeps the listeners for the outcome of the reopened window.
        if (this.skipCallingCallback)
            return;

        if (OnYesNoEvent != null)
            OnYesNoEvent(paid);

        OnYesNoEvent = null;
    }

    void CreateResourcePair(ResourcesCollection<ResourceTypes> _resource)
    {
        // A zero-quantity entry gets no icon pair but stays in neededResources.
        if (_resource.quantity != 0)
        {
            FENLAREXResourceIconPair pair = Instantiate(referenceIconQuantityPair);
            // Passing false keeps the template's local layout values, so the clone sits beside it
            // under the same parent.
            pair.transform.SetParent(referenceIconQuantityPair.transform.parent, false);
            pair.SetResource(_resource, FENLAREXResourcesManager.Instance.GetResourceIcon(_resource.type).sprite);
            createdPairs.Add(pair);
        }
    }

    /// <summary>
    /// The hard button's completion path. On payment, the magnitude of each shortfall is added;
    /// e.g. quantity -30 of STONE adds 30 stone. Close then sees paid, sends no false callback and
    /// raises OnYesNoEvent(true), and the caller is told the result last.
    /// </summary>
    private void BuyCallbackWrapper(bool _paid)
    {
        paid = _paid;
        if (paid && neededResources != null)
            foreach (ResourcesCollection<ResourceTypes> needed in neededResources)
                FENLAREXResourcesManager.Instance.TryAdd(needed.type, Math.Abs(needed.quantity), null, false);

        Close();

        this.buyCallback.Invoke(_paid);
    }
}
