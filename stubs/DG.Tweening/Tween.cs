// Small replacement for DOTween: the base of tweens and sequences, with their timing, loops and callbacks.

namespace DG.Tweening
{
    /// <summary>
    /// A tween or a sequence. It plays by itself from the next frame on (DOTween's autoplay), over
    /// the scaled frame time. When it ends it calls its callbacks and, outside a sequence, is
    /// killed. A killed tween does nothing more.
    /// Inside a sequence it plays on the sequence's timeline instead.
    /// </summary>
    public abstract class Tween
    {
        /// <summary>
        /// Times this close to an end count as reached, so that frames whose float times add up
        /// to a hair less than a duration still finish the tween.
        /// </summary>
        internal const float TimeEpsilon = 0.0001f;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative;

        internal TweenCallback onStart;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;

        /// <summary>False once killed.</summary>
        internal bool active = true;
        /// <summary>False while paused.</summary>
        internal bool isPlaying = true;
        internal bool isComplete;
        /// <summary>Set when the delay has passed and the start values were read.</summary>
        internal bool started;
        internal float elapsedDelay;
        /// <summary>Time played since the start, over all loops, without the delay.</summary>
        internal float position;
        internal int completedLoops;

        internal Sequence sequenceParent;
        internal float sequencedPosition;
        /// <summary>The local time the parent sequence last put this at; -1 while not reached.</summary>
        internal float lastLocal = -1f;

        internal Tween()
        {
        }

        /// <summary>
        /// Reads the start values; called once, when the tween first plays.
        /// </summary>
        internal virtual void Startup()
        {
        }

        /// <summary>
        /// Applies the state at a time within one loop. Silent moves call no callbacks.
        /// </summary>
        internal abstract void ApplyCycle(float _cyclePosition, int _cycleIndex, bool _silent);

        /// <summary>
        /// Called when a new loop begins (after the first).
        /// </summary>
        internal virtual void StartCycle(int _cycleIndex)
        {
        }

        /// <summary>
        /// Length over all loops; infinite for infinite loops.
        /// </summary>
        internal float FullDuration()
        {
            if (loops < 0)
            {
                return float.PositiveInfinity;
            }
            return duration * loops;
        }

        /// <summary>
        /// True when the target is a Unity object that has been destroyed.
        /// </summary>
        internal bool TargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            if (ReferenceEquals(unityObject, null))
            {
                return false;
            }
            return unityObject == null;
        }

        /// <summary>
        /// One frame of a tween that is not in a sequence: the delay first, then the play time.
        /// </summary>
        internal void Advance(float _deltaTime)
        {
            if (!started && elapsedDelay < delay)
            {
                elapsedDelay += _deltaTime;
                if (elapsedDelay < delay - TimeEpsilon)
                {
                    return;
                }
                _deltaTime = elapsedDelay > delay ? elapsedDelay - delay : 0f;
                elapsedDelay = delay;
            }
            GotoPosition(position + _deltaTime);
        }

        /// <summary>
        /// Plays forward to the given time since the start, calling the callbacks on the way:
        /// OnStart first, then per loop OnStepComplete, at the end OnComplete, then the auto-kill.
        /// </summary>
        internal void GotoPosition(float _to)
        {
            if (!active || isComplete)
            {
                return;
            }
            if (duration <= 0f && loops < 0)
            {
                loops = 1;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null)
                {
                    onStart();
                }
                if (!active)
                {
                    return;
                }
            }
            while (true)
            {
                float cycleStart = completedLoops * duration;
                float cycleEnd = cycleStart + duration;
                if (_to < cycleEnd - TimeEpsilon)
                {
                    position = _to;
                    ApplyCycle(_to - cycleStart, completedLoops, false);
                    return;
                }
                ApplyCycle(duration, completedLoops, false);
                if (!active)
                {
                    return;
                }
                completedLoops++;
                position = cycleEnd;
                if (loops >= 0 && completedLoops >= loops)
                {
                    isComplete = true;
                    Call(onStepComplete);
                    Call(onComplete);
                    if (active && sequenceParent == null)
                    {
                        Die();
                    }
                    return;
                }
                Call(onStepComplete);
                if (!active)
                {
                    return;
                }
                StartCycle(completedLoops);
            }
        }

        /// <summary>
        /// Puts the tween at the given time since the start without any callback. Used when a
        /// sequence plays backwards or rewinds.
        /// </summary>
        internal void SetPositionSilently(float _to)
        {
            if (!active)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = FullDuration();
            int index;
            float cyclePosition;
            if (_to >= full - TimeEpsilon)
            {
                index = loops > 0 ? loops - 1 : 0;
                cyclePosition = duration;
                completedLoops = loops > 0 ? loops : 1;
                isComplete = true;
            }
            else
            {
                index = duration > 0f ? (int)(_to / duration) : 0;
                cyclePosition = _to - index * duration;
                completedLoops = index;
                isComplete = false;
            }
            position = _to;
            ApplyCycle(cyclePosition, index, true);
        }

        /// <summary>
        /// Back to the start state, without callbacks, so the tween can play again.
        /// </summary>
        internal virtual void Rewind()
        {
            if (!active || !started)
            {
                return;
            }
            completedLoops = 0;
            isComplete = false;
            position = 0f;
            ApplyCycle(0f, 0, true);
        }

        /// <summary>
        /// Jumps to the end, with the callbacks. Tweens with infinite loops and tweens inside a
        /// sequence are left alone, as in DOTween.
        /// </summary>
        internal void DoComplete()
        {
            if (!active || isComplete || sequenceParent != null || loops < 0)
            {
                return;
            }
            elapsedDelay = delay;
            GotoPosition(FullDuration());
        }

        /// <summary>
        /// Kills the tween (completing it first when asked). Tweens inside a sequence go with it.
        /// </summary>
        internal void DoKill(bool _complete)
        {
            if (!active || sequenceParent != null)
            {
                return;
            }
            if (_complete)
            {
                DoComplete();
            }
            if (active)
            {
                Die();
            }
        }

        /// <summary>
        /// Marks the tween killed.
        /// </summary>
        internal virtual void Die()
        {
            active = false;
            isPlaying = false;
        }

        private void Call(TweenCallback _callback)
        {
            if (active && _callback != null)
            {
                _callback();
            }
        }

        /// <summary>
        /// The eased progress (0..1 in, 0 at 0 and 1 at 1 out; Back and Bounce overshoot between).
        /// </summary>
        internal static float Evaluate(Ease _ease, float _t)
        {
            if (_t <= 0f)
            {
                return 0f;
            }
            if (_t >= 1f)
            {
                return 1f;
            }
            const float back = 1.70158f;
            float u;
            switch (_ease)
            {
                case Ease.Linear:
                    return _t;
                case Ease.InOutQuad:
                    if (_t < 0.5f)
                    {
                        return 2f * _t * _t;
                    }
                    u = -2f * _t + 2f;
                    return 1f - u * u / 2f;
                case Ease.InCubic:
                    return _t * _t * _t;
                case Ease.OutCubic:
                    u = 1f - _t;
                    return 1f - u * u * u;
                case Ease.OutQuart:
                    u = 1f - _t;
                    return 1f - u * u * u * u;
                case Ease.OutQuint:
                    u = 1f - _t;
                    return 1f - u * u * u * u * u;
                case Ease.InExpo:
                    return (float)System.Math.Pow(2.0, 10.0 * (_t - 1.0));
                case Ease.InBack:
                    return _t * _t * ((back + 1f) * _t - back);
                case Ease.OutBack:
                    u = _t - 1f;
                    return u * u * ((back + 1f) * u + back) + 1f;
                case Ease.OutBounce:
                    if (_t < 1f / 2.75f)
                    {
                        return 7.5625f * _t * _t;
                    }
                    if (_t < 2f / 2.75f)
                    {
                        u = _t - 1.5f / 2.75f;
                        return 7.5625f * u * u + 0.75f;
                    }
                    if (_t < 2.5f / 2.75f)
                    {
                        u = _t - 2.25f / 2.75f;
                        return 7.5625f * u * u + 0.9375f;
                    }
                    u = _t - 2.625f / 2.75f;
                    return 7.5625f * u * u + 0.984375f;
                default:
                    // OutQuad, and any ease not written here.
                    return _t * (2f - _t);
            }
        }
    }
}
