/*
 * Placeholder grid slot; when locked, the lock image and the unlock-level text show together,
 * otherwise both stay hidden though the text is still set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXEmptySlot : FENLAREXSlotUI
{
    public Image lockImg;
    public Text unlockAtLvlTxt;
    public bool isLocked;

    public void Initialize(bool _isLocked, string _text)
    {
        LockStatus(_isLocked);
        unlockAtLvlTxt.text = _text;
    }

    public void LockStatus(bool _status)
    {
        lockImg.gameObject.SetActive(_status);
        unlockAtLvlTxt.gameObject.SetActive(_status);
    }
}
