// Small replacement for DOTween: the callback type of tweens and sequences.

namespace DG.Tweening
{
    public delegate void TweenCallback();
}
