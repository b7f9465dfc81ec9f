/*
 * Raises OnComplete when AnimationCompleted is invoked and does nothing if no handler is
 * subscribed.
 */
using UnityEngine;

public class StatueAnimNotification : MonoBehaviour
{
    public delegate void OnAnimationComplete();
    public event OnAnimationComplete OnComplete;

    private void AnimationCompleted()
    {
        if (OnComplete != null)
        {
            OnComplete();
        }
    }
}
