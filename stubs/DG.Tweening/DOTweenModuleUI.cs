// Small replacement for DOTween's UI module: fades of CanvasGroup, Image and Text.

using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Fades, with the faded component as their target.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup _target, float _endValue, float _duration)
        {
            return DOTween.To(() => _target.alpha, x => _target.alpha = x, _endValue, _duration).SetTarget(_target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image _target, float _endValue, float _duration)
        {
            return DOTween.ToAlpha(() => _target.color, x => _target.color = x, _endValue, _duration).SetTarget(_target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text _target, float _endValue, float _duration)
        {
            return DOTween.ToAlpha(() => _target.color, x => _target.color = x, _endValue, _duration).SetTarget(_target);
        }
    }
}
