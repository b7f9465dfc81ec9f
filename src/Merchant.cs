/*
 * Switches named child objects of the merchant's mesh between locked and unlocked states and plays
 * an unlock animation on one of them. ToggleObjectsToEnableWhenLocked must run before
 * TordoAnimation, because it is what finds and stores the object the animation plays on.
 */
using UnityEngine;

public class Merchant : Building
{
    public string[] objectsToEnableWhenLocked;
    public string[] objectsToDisableWhenLocked;
    public string tordoName;
    public string tordoAnimationName;
    private GameObject tordoGameObject = null;

    public void ToggleObjectsToEnableWhenLocked(bool _toggle)
    {
        // Hide or Show Unlock objects
        for (int i = 0; i < objectsToEnableWhenLocked.Length; i++)
        {
            string objectName = objectsToEnableWhenLocked[i];
            Transform objectTransform = meshTransform.Find(objectName);
            if (objectTransform != null)
            {
                // The matching object is cached whenever it is found in the enable list, even when
                // it is being hidden.
                if (objectName == tordoName)
                {
                    tordoGameObject = objectTransform.gameObject;
                }
                objectTransform.gameObject.SetActive(_toggle);
            }
        }

        // Hide or Show Lock objects
        for (int i = 0; i < objectsToDisableWhenLocked.Length; i++)
        {
            string objectName = objectsToDisableWhenLocked[i];
            Transform objectTransform = meshTransform.Find(objectName);
            if (objectTransform != null)
            {
                objectTransform.gameObject.SetActive(!_toggle);
            }
        }
    }

    public void TordoAnimation()
    {
        // If the toggle never found the object, neither the animation nor the sound plays.
        if (tordoGameObject != null)
        {
            tordoGameObject.SetActive(true);
            Animation anim = tordoGameObject.GetComponent<Animation>();
            anim.Play(tordoAnimationName);
            SoundManager.Instance.Play2DSound(unlockBuildingSound, SoundManager.SoundMangerAudiomixers.UI_GENERAL);
        }
    }
}
