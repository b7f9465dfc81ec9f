// Small replacement for DOTween: the Transform shortcuts and DOKill.

using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens of a Transform, with the transform as their target.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform _target, Vector3 _endValue, float _duration)
        {
            return DOTween.To(() => _target.localScale, x => _target.localScale = x, _endValue, _duration).SetTarget(_target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform _target, float _endValue, float _duration)
        {
            return DOScale(_target, new Vector3(_endValue, _endValue, _endValue), _duration);
        }

        /// <summary>
        /// Moves the world position. Snapping is ignored.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform _target, Vector3 _endValue, float _duration, bool _snapping = false)
        {
            return DOTween.To(() => _target.position, x => _target.position = x, _endValue, _duration).SetTarget(_target);
        }

        /// <summary>
        /// Kills the tweens whose target is this component or its transform (with _complete they
        /// first jump to their end). Returns how many were killed.
        /// </summary>
        public static int DOKill(this Component _target, bool _complete = false)
        {
            if (ReferenceEquals(_target, null))
            {
                return 0;
            }
            return DOTween.KillTargets(_target, _target.transform, _complete);
        }
    }
}
