using System;
using UnityEngine;

/// <summary>
/// Sits beside a fighter's Animator and turns the animation events of its clips into events.
/// </summary>
public class AnimationNotifier : MonoBehaviour
{
    public event Action<float> OnAttackStart;
    public event Action OnDummyBlock;
    public event Action OnHit;
    public event Action<UnityEngine.Object> OnShout;
    public event Action OnTaunt;

    /// <summary>
    /// Animation event of the attack clips.
    /// </summary>
    public void AttackStart(float _value)
    {
        if (OnAttackStart != null) OnAttackStart(_value);
    }

    /// <summary>
    /// Animation event of the training dummy's block.
    /// </summary>
    public void DummyBlock()
    {
        if (OnDummyBlock != null) OnDummyBlock();
    }

    /// <summary>
    /// Animation event where a blow lands.
    /// </summary>
    public void Hit()
    {
        if (OnHit != null) OnHit();
    }

    /// <summary>
    /// Animation event of a shout; the event may carry its own clip.
    /// </summary>
    public void Shout(UnityEngine.Object _clip)
    {
        if (OnShout != null) OnShout(_clip);
    }

    public void Taunt()
    {
        if (OnTaunt != null) OnTaunt();
    }
}
