// Small replacement for DOTween: makes tweens and sequences and plays them on the stand-in engine's frames.

using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Makes tweens and plays them. Each frame of UnityEngine.Engine moves every playing tween on by
    /// the scaled frame time.
    /// </summary>
    public static class DOTween
    {
        /// <summary>The tweens and sequences that are not inside a sequence.</summary>
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Register(sequence);
            return sequence;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> _getter, DOSetter<float> _setter, float _endValue, float _duration)
        {
            return Create<float, FloatOptions>(_getter, _setter, _endValue, _duration,
                (a, b, t) => a * (1f - t) + b * t,
                (a, b) => a + b);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> _getter, DOSetter<Vector3> _setter, Vector3 _endValue, float _duration)
        {
            return Create<Vector3, VectorOptions>(_getter, _setter, _endValue, _duration,
                (a, b, t) => new Vector3(a.x * (1f - t) + b.x * t, a.y * (1f - t) + b.y * t, a.z * (1f - t) + b.z * t),
                (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z));
        }

        /// <summary>
        /// Tweens only the alpha of a colour; the other channels keep whatever the getter gives.
        /// </summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> _getter, DOSetter<Color> _setter, float _endValue, float _duration)
        {
            TweenerCore<Color, Color, ColorOptions> tween = Create<Color, ColorOptions>(_getter, _setter, new Color(0f, 0f, 0f, _endValue), _duration, LerpColor, AddColor);
            tween.write = v =>
            {
                Color current = _getter();
                current.a = v.a;
                return current;
            };
            return tween;
        }

        /// <summary>
        /// Adds a new tween to the ones played each frame.
        /// </summary>
        internal static void Register(Tween _tween)
        {
            // Subscribing again each time keeps exactly one subscription.
            Engine.TweenUpdate -= Update;
            Engine.TweenUpdate += Update;
            Engine.Resetting -= Clear;
            Engine.Resetting += Clear;
            tweens.Add(_tween);
        }

        /// <summary>
        /// On Engine.Reset: every tween is dropped, without callbacks.
        /// </summary>
        private static void Clear()
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].active = false;
                tweens[i].isPlaying = false;
            }
            tweens.Clear();
        }

        /// <summary>
        /// Kills the live tweens (not inside a sequence) whose target is one of the given objects.
        /// Returns how many.
        /// </summary>
        internal static int KillTargets(object _target, object _otherTarget, bool _complete)
        {
            List<Tween> snapshot = new List<Tween>(tweens);
            int killed = 0;
            for (int i = 0; i < snapshot.Count; i++)
            {
                Tween tween = snapshot[i];
                if (!tween.active || tween.sequenceParent != null || tween.target == null)
                {
                    continue;
                }
                if (ReferenceEquals(tween.target, _target) || ReferenceEquals(tween.target, _otherTarget))
                {
                    tween.DoKill(_complete);
                    killed++;
                }
            }
            return killed;
        }

        private static TweenerCore<T, T, TOptions> Create<T, TOptions>(DOGetter<T> _getter, DOSetter<T> _setter, T _endValue, float _duration, System.Func<T, T, float, T> _lerp, System.Func<T, T, T> _add) where TOptions : struct, IPlugOptions
        {
            TweenerCore<T, T, TOptions> tween = new TweenerCore<T, T, TOptions>();
            tween.getter = _getter;
            tween.setter = _setter;
            tween.endValue = _endValue;
            tween.duration = _duration > 0f ? _duration : 0f;
            tween.read = v => v;
            tween.write = v => v;
            tween.lerp = _lerp;
            tween.add = _add;
            Register(tween);
            return tween;
        }

        private static Color LerpColor(Color _a, Color _b, float _t)
        {
            float s = 1f - _t;
            return new Color(_a.r * s + _b.r * _t, _a.g * s + _b.g * _t, _a.b * s + _b.b * _t, _a.a * s + _b.a * _t);
        }

        private static Color AddColor(Color _a, Color _b)
        {
            return new Color(_a.r + _b.r, _a.g + _b.g, _a.b + _b.b, _a.a + _b.a);
        }

        /// <summary>
        /// One frame: every live, playing tween not inside a sequence moves on. Tweens whose target
        /// was destroyed are killed without callbacks; killed ones are dropped.
        /// </summary>
        private static void Update(float _deltaTime)
        {
            List<Tween> snapshot = new List<Tween>(tweens);
            for (int i = 0; i < snapshot.Count; i++)
            {
                Tween tween = snapshot[i];
                if (!tween.active || tween.sequenceParent != null)
                {
                    continue;
                }
                if (tween.TargetDestroyed())
                {
                    tween.active = false;
                    tween.isPlaying = false;
                    continue;
                }
                if (!tween.isPlaying || tween.isComplete)
                {
                    continue;
                }
                tween.Advance(_deltaTime);
            }
            for (int i = tweens.Count - 1; i >= 0; i--)
            {
                if (!tweens[i].active || tweens[i].sequenceParent != null)
                {
                    tweens.RemoveAt(i);
                }
            }
        }
    }
}
