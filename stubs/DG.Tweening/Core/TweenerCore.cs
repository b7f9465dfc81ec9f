// Small replacement for DOTween: the tween of one value, read and written through a getter and a setter.

using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Tweens a value of type T2 and writes it through a setter of type T1. The start value is
    /// read when the tween starts (after its delay); with SetRelative the end value is an offset
    /// from it. Each frame the eased value is written; when done the exact end value is.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 startValue;
        internal T2 endValue;
        /// <summary>Converts the getter's value to the tweened value.</summary>
        internal System.Func<T1, T2> read;
        /// <summary>Converts the tweened value to the setter's value.</summary>
        internal System.Func<T2, T1> write;
        /// <summary>Unclamped interpolation: start at 0, end at 1, further on past 1.</summary>
        internal System.Func<T2, T2, float, T2> lerp;
        internal System.Func<T2, T2, T2> add;
        internal bool isFrom;

        internal TweenerCore()
        {
        }

        internal override void Startup()
        {
            if (isFrom)
            {
                return;
            }
            startValue = read(getter());
            if (isRelative)
            {
                endValue = add(startValue, endValue);
            }
        }

        internal override void ApplyFrom()
        {
            if (started || isFrom)
            {
                return;
            }
            T2 current = read(getter());
            T2 from = isRelative ? add(current, endValue) : endValue;
            isFrom = true;
            startValue = from;
            endValue = current;
            setter(write(from));
        }

        /// <summary>
        /// Writes the eased value. Yoyo plays odd loops backwards; Incremental shifts each loop by
        /// the whole change.
        /// </summary>
        internal override void ApplyCycle(float _cyclePosition, int _cycleIndex, bool _silent)
        {
            float progress = duration > 0f ? _cyclePosition / duration : 1f;
            float offset = 0f;
            if (loopType == LoopType.Yoyo && _cycleIndex % 2 == 1)
            {
                progress = 1f - progress;
            }
            else if (loopType == LoopType.Incremental)
            {
                offset = _cycleIndex;
            }
            float eased = Evaluate(ease, progress);
            setter(write(lerp(startValue, endValue, offset + eased)));
        }
    }
}
