/*
 * Builds one fighter's end-of-match panel. It places the panel horizontally over the fighter's
 * on-screen position, then returns a DOTween sequence that plays an XP block, a health block and a
 * summary block one after another. Each block's texts and tweens are built from the stored fighter
 * and result at construction time, so those fields must be set before any animation method runs.
 * The XP and health blocks fade out and hide when their own sequence completes, while the summary
 * stays up. Feedback sounds are suppressed when the end-game window is skipped, and a level-up
 * raises a static event.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EndGameFighterInfo : MonoBehaviour
{
    public Camera hudCamera;
    public Text fighterName;
    public Color negativeColor;
    public AudioClip positiveSound;
    public AudioClip negativeSound;
    public AudioClip appearSound;
    public AudioClip levelUp;
    public ParticleSystem positiveParticles;
    public ParticleSystem negativeParticles;
    public Color boosterColor;

    [Header("XP")]
    public GameObject xpParent;
    public Slider xpSlider;
    public Text xpText;
    public GameObject levelUpParent;
    public GameObject xpBoosterArrow;
    public Color specialXPColor = Color.white;

    [Header("HEALTH")]
    public GameObject healthParent;
    public Slider healthSlider;
    public Text healthText;
    public GameObject hpBoosterArrow;

    [Header("SUMMARY")]
    public GameObject summaryParent;
    public Text summaryXP;
    public Text summaryHealth;
    public Text trainingRefreshed;
    public GameObject summaryXPArrow;
    public GameObject summaryHPArrow;

    private FighterData fighter;
    private MatchResult.FighterResult result;

    /// <summary>
    /// Static, so it is shared by every panel. It receives the id of the fighter that levelled up.
    /// </summary>
    public static event Action<string> OnLevelUp;

    private static readonly float DELAY_BETWEEN_PARTS = 1.2f;
    private static readonly float INTERVAL_TO_WATCH_BAR = 0.1f;

    private void OnDestroy()
    {
        // Destroying any one panel drops every subscriber, including those added for other panels.
        OnLevelUp = null;
    }

    public Sequence Initialize(FighterData _fighter, MatchResult.FighterResult _fighterResult, Vector3 _position, int _index)
    {
        fighter = _fighter;
        result = _fighterResult;

        // Each parent starts hidden, and Appear re-enables it while the sequences below are built.
        xpParent.gameObject.SetActive(false);
        healthParent.gameObject.SetActive(false);
        summaryParent.gameObject.SetActive(false);

        // The fighter's world position goes through the combat camera into 0..1 viewport space and
        // then into HUD space. Only x is used, so the panel keeps its layout height.
        Vector3 viewportPoint = CombatManager.Instance.CombatCamera.GetComponent<Camera>().WorldToViewportPoint(_position);
        Vector3 screenPoint = ViewportToScreenPoint(viewportPoint);

        Vector3 pos = GetComponent<RectTransform>().position;
        GetComponent<RectTransform>().position = new Vector3(screenPoint.x, pos.y, pos.z);

        // Lifts the panel by the tooltip bottom margin. The replay variant does not apply this
        // offset.
        GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, Tooltip.BottomhMargin);

        fighterName.text = _fighter.name;

        Sequence finalSequence = DOTween.Sequence();
        Sequence xpSequence = DOTween.Sequence();
        Appear(xpParent, xpSequence);
        XpAnimation(xpSequence);

        Sequence healthSequence = DOTween.Sequence();
        Appear(healthParent, healthSequence);
        HealthAnimation(healthSequence);

        Sequence summarySequence = DOTween.Sequence();
        Appear(summaryParent, summarySequence, false);
        SummaryAnimation(summarySequence);

        // Appending rather than joining makes the blocks play strictly in turn: XP, then health,
        // then summary.
        finalSequence.Append(xpSequence);
        finalSequence.Append(healthSequence);
        finalSequence.Append(summarySequence);

        return finalSequence;
    }

    /// <summary>
    /// Sets the same state, name and horizontal position as Initialize but builds no blocks. It
    /// returns an empty sequence, so all three parents stay hidden.
    /// </summary>
    public Sequence InitializeForReplay(FighterData _fighter, MatchResult.FighterResult _fighterResult, Vector3 _position, int _index)
    {
        fighter = _fighter;
        result = _fighterResult;

        xpParent.gameObject.SetActive(false);
        healthParent.gameObject.SetActive(false);
        summaryParent.gameObject.SetActive(false);

        Vector3 viewportPoint = CombatManager.Instance.CombatCamera.GetComponent<Camera>().WorldToViewportPoint(_position);
        Vector3 screenPoint = ViewportToScreenPoint(viewportPoint);

        Vector3 pos = GetComponent<RectTransform>().position;
        GetComponent<RectTransform>().position = new Vector3(screenPoint.x, pos.y, pos.z);

        fighterName.text = _fighter.name;

        return DOTween.Sequence();
    }

    /// <summary>
    /// Picks one of four cases. Example: stored progress 0.4, result 1.2. The bar tweens from 0.4
    /// to 1 (clamped), the text punches, and because 1.2 ≥ 1 the level-up badge, sound and event
    /// fire when the punch ends. If stored progress is already 1 or more, or did not rise, the
    /// reason checks below run; if none matches, xpText keeps whatever it already showed.
    /// </summary>
    public void XpAnimation(Sequence _sequence)
    {
        float fighterXpNormalized = fighter.GetExpProgress();
        float resultNormalizedValue = result.currentLevelProgress;

        if (fighterXpNormalized < 1f && resultNormalizedValue > fighterXpNormalized)
        {
            xpText.text = "+" + result.xp;
            Tween initialTween = AnimateSlider(xpSlider, fighterXpNormalized, Mathf.Clamp01(resultNormalizedValue), 0.3f);
            Tween punchTween = PunchText(xpText, 0.2f);
            _sequence.Append(initialTween);
            _sequence.AppendInterval(INTERVAL_TO_WATCH_BAR);
            _sequence.Append(punchTween);

            if (resultNormalizedValue >= 1f)
            {
                punchTween.OnComplete(() =>
                {
                    levelUpParent.gameObject.SetActive(true);
                    if (!EndGameWindow.Skipped) SoundManager.Instance.Play2DSound(levelUp, SoundManager.SoundMangerAudiomixers.SFX);
                    if (OnLevelUp != null) OnLevelUp(fighter.id);
                });
                _sequence.AppendInterval(0.2f);
            }
        }
        else if(result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelClamped)
        {
            // Waits 0.6s, the same length as the boss and zero-XP cases.
            xpText.text = RebornLocalization.Get("_MAX"); //Max
            _sequence.AppendInterval(0.5f + INTERVAL_TO_WATCH_BAR);
        }
        else if (result.xpGainReason == MatchResult.FighterResult.XpGainReason.Boss)
        {
            xpText.text = "+" + result.xp;
            _sequence.AppendInterval(0.5f + INTERVAL_TO_WATCH_BAR);
        }
        else if (result.xp == 0)
        {
            xpText.text = "0";
            // Sets the bar directly with no tween, since nothing changed.
            xpSlider.value = fighterXpNormalized;
            _sequence.AppendInterval(0.5f + INTERVAL_TO_WATCH_BAR);
        }

        // Runs after the text is chosen, so the booster colour overrides it in every case.
        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP))
        {
            xpText.color = boosterColor;
            xpBoosterArrow.SetActive(true);
        }

        // Every path ends with this pause, so the health block starts 1.2s after the XP feedback.
        _sequence.AppendInterval(DELAY_BETWEEN_PARTS);
    }

    public void HealthAnimation(Sequence _sequence)
    {
        // The diff is a fraction. For example, -0.25 shows "-25%" in negativeColor with the
        // negative sound and particles, and 0.1 shows "+10%".
        if (result.healthProgressDiff != 0)
        {
            string text = Mathf.Round(result.healthProgressDiff * 100).ToString() + "%";
            healthText.text = result.healthProgressDiff > 0 ? "+" + text : text;
            healthText.color = result.healthProgressDiff < 0 ? negativeColor : healthText.color;

            Tween initialTween = AnimateSlider(healthSlider, fighter.normalizedHealth, result.normalizedHealth, 0.3f);
            Tween punchTween = PunchText(healthText, 0.2f, result.healthProgressDiff > 0);

            _sequence.Append(initialTween);
            _sequence.AppendInterval(INTERVAL_TO_WATCH_BAR);
            _sequence.Append(punchTween);
            _sequence.AppendInterval(DELAY_BETWEEN_PARTS);
        }
        else
        {
            // Health is unchanged, so the bar is set directly and the text is capped at 100%.
            healthSlider.normalizedValue = result.normalizedHealth;
            float formattedValue = result.normalizedHealth * 100 > 100 ? 100 : result.normalizedHealth * 100;
            healthText.text = Mathf.Round(formattedValue).ToString() + "%";
            // Matches the tweened path's length (0.3 slide + 0.1 + 0.2 punch + 1.2 = 1.8s), so
            // both paths take equally long.
            _sequence.AppendInterval(0.3f + INTERVAL_TO_WATCH_BAR + 0.2f + DELAY_BETWEEN_PARTS);
        }

        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.HEALING))
        {
            healthText.color = boosterColor;
            hpBoosterArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Reads xpText.text and healthText.color, so it must run after XpAnimation and
    /// HealthAnimation, as Initialize does.
    /// </summary>
    public void SummaryAnimation(Sequence _sequence)
    {
        string xpToShow = string.Empty;
        Color xpColor = Color.white;

        if(result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelClamped)
        {
            xpToShow = RebornLocalization.Get("_MAX");
            xpColor = specialXPColor;
        }else
        {
            xpToShow = xpText.text;
        }

        summaryXP.text = xpToShow;
        summaryXP.color = xpColor;

        // Shows absolute health without the 100% cap used above, so 1.05 reads "105%".
        string healthToShow = Mathf.Round(result.normalizedHealth * 100).ToString() + "%";
        summaryHealth.text = healthToShow;
        summaryHealth.color = healthText.color;

        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.HEALING))
        {
            summaryHealth.color = boosterColor;
            summaryHPArrow.SetActive(true);
        }

        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP))
        {
            summaryXP.color = boosterColor;
            summaryXPArrow.SetActive(true);
        }

        if (result.trainingLossRefreshedFeedback)
            trainingRefreshed.gameObject.SetActive(true);
        else
            trainingRefreshed.gameObject.SetActive(false);
    }

    private void Appear(GameObject _parent, Sequence _sequence, bool _autoDisable = true)
    {
        _parent.gameObject.SetActive(true);
        float moveTime = 0.3f;
        // From() swaps start and end: the parent jumps 2 units down and slides back up to its
        // current position over 0.3s.
        Tween fromDownTween = DOTween.To(() => _parent.transform.position,
            (Vector3 x) => { _parent.transform.position = x; },
            _parent.transform.position + (Vector3.down * 2), moveTime).From().OnComplete(() => { if (!EndGameWindow.Skipped) SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.SFX); });

        _sequence.Append(fromDownTween);
        _sequence.AppendInterval(INTERVAL_TO_WATCH_BAR);

        // Replaces the block sequence's completion callback with a 0.2s fade and deactivation. The
        // parent must have a CanvasGroup.
        if (_autoDisable)
        {
            _sequence.OnComplete(() => 
            {
                _parent.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() =>
                {
                    _parent.gameObject.SetActive(false);
                });
            });
        }
    }

    private Tween AnimateSlider(Slider _slider, float _from, float _to, float _time)
    {
        // Snaps the slider to the old value at once, so the bar shows it before the tween plays.
        _slider.value = _from;
        return DOTween.To(() => _slider.value, (float x) => { _slider.value = x; }, _to, _time);
    }

    private Tween PunchText(Text _text, float _time, bool _positive = true)
    {
        // The text stays hidden until the punch actually starts in the sequence.
        _text.gameObject.SetActive(false);
        // Two Yoyo loops of half the time each scale the text up to 1.5x and back. For example,
        // 0.2s gives 0.1s up and 0.1s down.
        Tween punchTween = DOTween.To(() => _text.transform.localScale,
       (Vector3 x) => { _text.transform.localScale = x; },
       Vector3.one * 1.5f, _time / 2).SetLoops(2, LoopType.Yoyo);
        punchTween.OnStart(() => { _text.gameObject.SetActive(true); });
        punchTween.OnStepComplete(() =>
        {
            // A completed-loop count of 1 means the peak was just reached, so the sound and
            // particles fire once, there.
            if (punchTween.CompletedLoops() == 1 && !EndGameWindow.Skipped)
            {
                if (_positive)
                {
                    SoundManager.Instance.Play2DSound(positiveSound, SoundManager.SoundMangerAudiomixers.SFX);
                    ParticleSystemManager.Instance.Emit(positiveParticles.gameObject, _text.transform.position);
                }
                else
                {
                    SoundManager.Instance.Play2DSound(negativeSound, SoundManager.SoundMangerAudiomixers.SFX);
                    ParticleSystemManager.Instance.Emit(negativeParticles.gameObject, _text.transform.position);
                }
            }
        });

        return punchTween;
    }

    private Vector3 ViewportToScreenPoint(Vector3 _viewport)
    {
        if (hudCamera == null)
        {
            // Looks the HUD camera up through the canvas tagged "HudCamera" only once, then caches
            // it in the field.
            hudCamera = GameObject.FindGameObjectWithTag("HudCamera").GetComponent<Canvas>().worldCamera;

        }

        if (hudCamera != null)
        {
            Vector3 worldPos = hudCamera.ViewportToWorldPoint(_viewport);
            // Pushes z just in front of the HUD camera, at twice its near clip distance, so the
            // panel stays visible.
            worldPos.z = hudCamera.transform.position.z + (hudCamera.nearClipPlane * 2);
            return worldPos;
        }

        // With no HUD camera, falls back to pixels. For example, viewport x 0.5 on a 1920-wide
        // screen gives 960.
        return new Vector3(_viewport.x * Screen.width, _viewport.y * Screen.height, 0f);
    }
}
