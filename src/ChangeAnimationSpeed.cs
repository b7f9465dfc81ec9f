/*
 * Finds the first Animation in this object or its children once, then every frame sets the
 * playback speed of its default clip's state to Speed.
 */
using UnityEngine;

public class ChangeAnimationSpeed : MonoBehaviour
{
    [Tooltip("Normal values between 0 (stop) and 1.")]
    public float Speed = 0.25f;
    private Animation anim;

    void Start()
    {
        anim = this.GetComponentInChildren<Animation>();
        if (anim == null)
        {
            return;
        }
    }

    void Update()
    {
        if (this.anim != null)
        {
            this.anim[this.anim.clip.name].speed = Speed;
        }
    }
}
