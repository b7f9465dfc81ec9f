/*
 * Confirmation window for buying or selling a cost through one resource button; it closes and then
 * passes the player's choice and a hard-coin count to the caller.
 */
using UnityEngine.UI;
using System;

public class FENLAREXBuySellWindow : FENLAREXWindow
{
    public FENLAREXSingleResourceButton resourcesButton;
    public Text title;
    public Text message;
    private Action<bool, int> callback;

    public static FENLAREXBuySellWindow Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        // Background clicks do not dismiss it, so the result comes through the button.
        closeIfBackgroundIsClicked = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public void Open(string _title, string _message, string _context, FENLAREXResourcesCollection _cost, Action<bool, int> _callback, bool _isBuying)
    {
        base.Open();

        title.text = _title;
        message.text = _message;

        callback = _callback;

        resourcesButton.Initialize(_cost, _context, CallbackWrapper, _isBuying);
    }

    /// <summary>
    /// Closes first, then forwards both values unchanged to the stored callback.
    /// </summary>
    private void CallbackWrapper(bool _bought, int _hardCoins)
    {
        Close();
        callback(_bought, _hardCoins);
    }
}
