using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how far a gladiator is trained: its training levels out of the full training.
/// </summary>
public class TrainingProgressSlider : MonoBehaviour
{
    public Slider slider;

    /// <summary>
    /// Sets the slider to the gladiator's training; with _animate it moves there over a second
    /// with _ease, calling _onStart and _onComplete.
    /// </summary>
    public void Initialize(CityFighter _fighter, bool _animate, Ease _ease, TweenCallback _onStart, TweenCallback _onComplete)
    {
        float progress = (float)_fighter.Data.training / FighterManager.Instance.maxTraining;
        if (!_animate)
        {
            slider.value = progress;
            return;
        }
        DOTween.To(() => slider.value, v => slider.value = v, progress, 1f).SetEase(_ease).OnStart(_onStart).OnComplete(_onComplete);
    }
}
