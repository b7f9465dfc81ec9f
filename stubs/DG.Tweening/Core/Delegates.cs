// Small replacement for DOTween: the getter and setter that DOTween.To tweens through.

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T _newValue);
}
