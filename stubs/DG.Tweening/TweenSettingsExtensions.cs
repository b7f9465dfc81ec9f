// Small replacement for DOTween: the chained settings of tweens and the building of sequences.

namespace DG.Tweening
{
    /// <summary>
    /// Settings, chained after the tween is made: tween.SetEase(...).SetDelay(...).OnComplete(...).
    /// Killed tweens ignore them.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T _tween, Ease _ease) where T : Tween
        {
            if (_tween != null && _tween.active)
            {
                _tween.ease = _ease;
            }
            return _tween;
        }

        /// <summary>
        /// Swaps the ends: the target jumps to the given value now and tweens back to the value it
        /// has now.
        /// </summary>
        public static T From<T>(this T _tween) where T : Tweener
        {
            if (_tween != null && _tween.active)
            {
                _tween.ApplyFrom();
            }
            return _tween;
        }

        /// <summary>
        /// Waits this long before starting. Inside a sequence, it moves the tween later when it is
        /// added; after that it has no effect.
        /// </summary>
        public static T SetDelay<T>(this T _tween, float _delay) where T : Tween
        {
            if (_tween != null && _tween.active && _tween.sequenceParent == null && !_tween.started)
            {
                _tween.delay = _delay > 0f ? _delay : 0f;
            }
            return _tween;
        }

        /// <summary>
        /// Plays the tween this many times; -1 repeats forever (a sequence's parts loop once at
        /// most, as in DOTween).
        /// </summary>
        public static T SetLoops<T>(this T _tween, int _loops, LoopType _loopType = LoopType.Restart) where T : Tween
        {
            if (_tween != null && _tween.active && _tween.sequenceParent == null)
            {
                if (_loops < 0)
                {
                    _loops = -1;
                }
                else if (_loops == 0)
                {
                    _loops = 1;
                }
                _tween.loops = _loops;
                _tween.loopType = _loopType;
            }
            return _tween;
        }

        /// <summary>
        /// The end value becomes an offset from the start value.
        /// </summary>
        public static T SetRelative<T>(this T _tween) where T : Tween
        {
            if (_tween != null && _tween.active && !_tween.started)
            {
                _tween.isRelative = true;
            }
            return _tween;
        }

        /// <summary>
        /// The object that DOKill looks tweens up by.
        /// </summary>
        public static T SetTarget<T>(this T _tween, object _target) where T : Tween
        {
            if (_tween != null && _tween.active)
            {
                _tween.target = _target;
            }
            return _tween;
        }

        /// <summary>
        /// Called once, when the tween starts playing (after its delay).
        /// </summary>
        public static T OnStart<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            if (_tween != null && _tween.active)
            {
                _tween.onStart = _action;
            }
            return _tween;
        }

        /// <summary>
        /// Called at the end of each loop.
        /// </summary>
        public static T OnStepComplete<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            if (_tween != null && _tween.active)
            {
                _tween.onStepComplete = _action;
            }
            return _tween;
        }

        /// <summary>
        /// Called when the tween has played all its loops.
        /// </summary>
        public static T OnComplete<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            if (_tween != null && _tween.active)
            {
                _tween.onComplete = _action;
            }
            return _tween;
        }

        /// <summary>
        /// Puts the tween at the sequence's current end.
        /// </summary>
        public static Sequence Append(this Sequence _sequence, Tween _tween)
        {
            if (_sequence != null && _sequence.active)
            {
                _sequence.InsertTween(_sequence.duration, _tween);
            }
            return _sequence;
        }

        /// <summary>
        /// Puts the tween where the last placed one starts.
        /// </summary>
        public static Sequence Join(this Sequence _sequence, Tween _tween)
        {
            if (_sequence != null && _sequence.active)
            {
                _sequence.InsertTween(_sequence.lastInsertTime, _tween);
            }
            return _sequence;
        }

        /// <summary>
        /// Puts the tween at the given time of the sequence.
        /// </summary>
        public static Sequence Insert(this Sequence _sequence, float _atPosition, Tween _tween)
        {
            if (_sequence != null && _sequence.active)
            {
                _sequence.InsertTween(_atPosition, _tween);
            }
            return _sequence;
        }

        /// <summary>
        /// Adds a pause of this length at the end.
        /// </summary>
        public static Sequence AppendInterval(this Sequence _sequence, float _interval)
        {
            if (_sequence != null && _sequence.active && _interval > 0f)
            {
                _sequence.duration += _interval;
            }
            return _sequence;
        }
    }
}
