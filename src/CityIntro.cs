/*
 * Plays a one-time camera fly-through over the city. Initialize turns off camera control, the HUD
 * camera and the city state machine, hands the main camera to the path animator and starts the
 * intro music. When the path finishes, all three are turned back on, this object is destroyed and
 * the caller's callback runs.
 */
using System;
using UnityEngine;

public class CityIntro : MonoBehaviour
{
    public CameraPathAnimator cameraPathAnimator;
    public AudioClip introSound;

    private CameraBehaviour cameraComponent;
    private Action callback;

    public void Initialize(Action _callback)
    {
        this.callback = _callback;
        this.cameraComponent = Camera.main.GetComponent<CameraBehaviour>();
        this.cameraComponent.ToggleCamera(false);
        CityHud.Instance.hudCamera.enabled = false;
        CityManager.Instance.Fsm.enabled = false;
        Transform camera = Camera.main.transform;
        this.cameraPathAnimator.animationObject = camera;
        this.cameraPathAnimator.AnimationFinishedEvent += this.CameraPathAnimator_AnimationFinishedEvent;
        this.cameraPathAnimator.Play();
        SoundManager.Instance.Play2DSound(introSound, SoundManager.SoundMangerAudiomixers.MUSIC);
    }

    private void CameraPathAnimator_AnimationFinishedEvent()
    {
        this.cameraComponent.ToggleCamera(true);
        CityHud.Instance.hudCamera.enabled = true;
        CityManager.Instance.Fsm.enabled = true;
        // Destroy takes effect at the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        this.callback();
    }   
}
