// Small replacement for DOTween: the base of the tweens that animate one value.

namespace DG.Tweening
{
    /// <summary>
    /// A tween of one value from a start to an end.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }

        /// <summary>
        /// Makes this a From tween: the target jumps to the given value now and tweens back to the
        /// value it has now.
        /// </summary>
        internal abstract void ApplyFrom();
    }
}
