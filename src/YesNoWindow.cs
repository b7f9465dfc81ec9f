/*
 * Modal yes/no dialog that pauses the game while it is open. Open stores the callback, sets any
 * given title and body keys and sets the time scale to 0. A button click passes true or false to
 * the callback, detaches both button handlers so no second answer is sent, then closes, and
 * closing restores the time scale to 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class YesNoWindow : FENLAREXWindow
{
    public Text title;
    public Text body;
    public RebornButton yesButton;
    public RebornButton noButton;

    protected Action<bool> buyCallback;

    protected override void Awake()
    {
        base.Awake();
        instancedBackground.GetComponent<RebornButton>().useDefaultAudioClipIfNull = false;
        // Only the buttons can answer; a background click does not close it.
        closeIfBackgroundIsClicked = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (yesButton != null)
            yesButton.OnClickEvent += OnClickYes;

        if (noButton != null)
            noButton.OnClickEvent += OnClickNo;
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        if (yesButton != null)
            yesButton.OnClickEvent -= OnClickYes;

        if (noButton != null)
            noButton.OnClickEvent -= OnClickNo;
    }

    public void Open(Action<bool> _buyCallback, string _titleKey = null, string _bodyKey = null)
    {
        base.Open();
        buyCallback = _buyCallback;
        if (_titleKey != null)
            title.text = RebornLocalization.Get(_titleKey);

        if (_bodyKey != null)
            body.text = RebornLocalization.Get(_bodyKey);

        // Close sets the time scale back to 1, not to any earlier value.
        Time.timeScale = 0f;
    }

    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);
        Time.timeScale = 1f;
    }

    protected virtual void BuyCallbackWrapper(bool _accepted)
    {
        if (buyCallback != null)
            buyCallback(_accepted);

        if (yesButton != null)
            yesButton.OnClickEvent -= OnClickYes;

        if (noButton != null)
            noButton.OnClickEvent -= OnClickNo;

        Close(true);
    }

    void OnClickYes(GameObject _source)
    {
        BuyCallbackWrapper(true);
    }

    void OnClickNo(GameObject _source)
    {
        BuyCallbackWrapper(false);
    }
}
