/*
 * Drives a city fighter's idle training and its sounds. StartTraining runs a coroutine chain that
 * waits two to seven seconds, fires the attack trigger and sometimes plays a sound. The chain
 * continues until StopTraining or a manual training or level-up task for this fighter ends it.
 * AnimationNotifier events play attack, shout, block and taunt sounds from the FX container, and
 * OnAnimatorIK fades a head look-at toward a target while in Idle. Initialize must run before
 * training or IK, since it fetches the Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Reborn.TaskManaging;

public class FighterCityController : MonoBehaviour
{
    public FXHitContainerCity fxContainer;

    private Animator myAnimator;
    /// <summary>
    /// Blocks a second chain from starting; the coroutine also checks it to decide whether to
    /// schedule itself again.
    /// </summary>
    private bool alreadyTraining = false;
    private Transform lookAtTarget = null;
    private float currentWeight;
    /// <summary>
    /// Handle of the latest coroutine in the chain; each pass replaces it, so StopTraining stops
    /// the pending one.
    /// </summary>
    private Coroutine trainingCoroutine;
    private const string ATTACK_PARAMETER = "attack";
    //! Needed for all animation events
    private AnimationNotifier animationNotifier;
    private CityFighter myCityFighter;

    //! Attack
    [Tooltip("Most of the sounds will be modified by this pitch. Must in in sync qith the combat one")]
    public float defaultPitchMultiplier = 1f;

    //! IK Look At
    private Vector4 ikWeights = new Vector4(0.1f, 0.5f, 0.8f, 0.8f);


    #region INITIALIZATION_MANAGEMENT

    void Awake()
    {
        myCityFighter = GetComponent<CityFighter>();
    }

    public void Initialize()
    {
        myAnimator = GetComponent<Animator>();
    }

    #endregion // INITIALIZATION_MANAGEMENT

    #region EVENT_MANAGEMENT

    void OnEnable()
    {
        // Looked up on every enable, so each subscription below pairs with a removal in OnDisable.
        animationNotifier = GetComponent<AnimationNotifier>();
        if (animationNotifier != null)
        {
            animationNotifier.OnAttackStart += HandleOnAttackStart;
            animationNotifier.OnTaunt += HandleOnTaunt;
            animationNotifier.OnDummyBlock += HandleOnDummyBlock;
            animationNotifier.OnShout += HandleOnShout;
        }

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnManualTask;
        }
    }

    /// <summary>
    /// Sounds related to any actions , like attacking animations.
    /// </summary>
    void HandleOnAttackStart(float _value)
    {
        // A random pitch between 0.8 and 1.2 makes repeated attacks sound different.
        SoundManager.Instance.Play3DSound(fxContainer.GetSoundClip(fxContainer.attackStart), transform.position, Random.Range(0.8f, 1.2f), SoundManager.SoundMangerAudiomixers.BACKGROUND);
    }

    void HandleOnShout(UnityEngine.Object _parameter)
    {

        // An animation event may pass its own clip; anything else falls back to a random shout.
        AudioClip clip = _parameter as AudioClip;
        if(clip == null)
        {
            clip = fxContainer.GetSoundClip(fxContainer.shouts);

        }
        SoundManager.Instance.Play2DSound(clip, defaultPitchMultiplier, SoundManager.SoundMangerAudiomixers.FOREGROUND);

    }

    void HandleOnDummyBlock()
    {
        SoundManager.Instance.Play2DSound(fxContainer.GetSoundClip(fxContainer.soundFxMetal), defaultPitchMultiplier, SoundManager.SoundMangerAudiomixers.FOREGROUND);
    }

    void HandleOnTaunt()
    {
        SoundManager.Instance.Play2DSound(fxContainer.GetSoundClip(fxContainer.shouts), defaultPitchMultiplier, SoundManager.SoundMangerAudiomixers.FOREGROUND);
    }

    void OnDisable()
    {
        // A disabled object's coroutines stop, so the next StartTraining starts the loop again.
        alreadyTraining = false;
        if (animationNotifier != null)
        {
            animationNotifier.OnAttackStart -= HandleOnAttackStart;
            animationNotifier.OnTaunt -= HandleOnTaunt;
            animationNotifier.OnDummyBlock -= HandleOnDummyBlock;
            animationNotifier.OnShout -= HandleOnShout;
        }

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnManualTask;
        }
    }
    #endregion // EVENT_MANAGEMENT

    #region ANIMATIONS
    public void StartTraining()
    {
        if (!alreadyTraining)
        {
            myAnimator.Play("Idle");
            trainingCoroutine = StartCoroutine(Training());
            alreadyTraining = true;
        }
    }

    public void StopTraining()
    {
        if (trainingCoroutine != null)
        {
            StopCoroutine(trainingCoroutine);
            trainingCoroutine = null;
        }
        alreadyTraining = false;
        myAnimator.Play("Idle");
    }

    public void ToogleLookAt(Transform _lookAtTarget)
    {
        lookAtTarget = _lookAtTarget;
    }

    #endregion // ANIMATIONS

    #region TRAINING_MANAGEMENT
    IEnumerator Training()
    {
        yield return new WaitForSeconds(Random.Range(2.0f, 7.0f));
        myAnimator.SetTrigger(ATTACK_PARAMETER);

        // The float overload of Random.Range is inclusive, so a value above 0.7 plays a sound on
        // roughly 30% of attacks.
        if (Random.Range(0.0f, 1.0f) > 0.7f)
        {
            SoundManager.Instance.Play3DSound(fxContainer.GetSoundClip(fxContainer.attackStart), transform.position, Random.Range(0.8f, 1.15f), SoundManager.SoundMangerAudiomixers.BACKGROUND);
        }

        // Checked after the wait, so clearing alreadyTraining ends the chain. Each pass starts a
        // fresh coroutine instead of looping inside one.
        if (alreadyTraining)
        {
            trainingCoroutine = StartCoroutine("Training");
        }
    }
    #endregion //TRAINING_MANAGEMENT

    void OnAnimatorIK(int layerIndex)
    {
        if (lookAtTarget != null && myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            myAnimator.SetLookAtWeight(currentWeight, ikWeights.x, ikWeights.y, ikWeights.z, ikWeights.w);
            myAnimator.SetLookAtPosition(lookAtTarget.position);

            // Eases the weight toward 1. At 60 fps each frame closes about 0.55% of the gap
            // (0.0167 × 0.33), so about three seconds reach roughly two thirds of full strength.
            currentWeight = Mathf.Lerp(currentWeight, 1, Time.deltaTime * 0.33f);
        }
        else
        {
            // Leaving Idle or losing the target resets the weight, so the next look-at fades in
            // from zero.
            currentWeight = 0;
        }
    }

    #region TASK

    void HandleOnManualTask(Task<TaskTypes> _task)
    {
        // Only training and level-up tasks stop the loop. The task target is cast to CityFighter
        // and matched by data id, so each controller stops only its own fighter.
        if (_task.type != TaskTypes.TRAINING && _task.type != TaskTypes.LEVELING_UP) return;
        CityFighter taskCityFighter = _task.GetTarget() as CityFighter;
        if (taskCityFighter.Data.id == myCityFighter.Data.id)
        {
            StopTraining();
        }
    }

    #endregion
}
