/*
 * Shows or hides its own GameObject when the VIP subscription changes, and listens only while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class VipPlayerHUDComponent : MonoBehaviour
{

    void OnEnable()
    {
        GameData.OnVIPSuscriptionChange += GameData_OnVIPSuscriptionChange;
    }

    void OnDisable()
    {
        GameData.OnVIPSuscriptionChange -= GameData_OnVIPSuscriptionChange;
    }

    void GameData_OnVIPSuscriptionChange(bool isSubscribed)
    {
        this.gameObject.SetActive(isSubscribed);
    }
}
