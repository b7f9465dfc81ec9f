/*
 * Adds DOTween pop-in and shrink-out animations on top of Tooltip for panels shown by holding a
 * button. A static field remembers the last panel shown. Show uses it to close any other open
 * panel, and to reset this one, before calling the base Show. The action it passes to the base
 * runs the caller's animation, then scales the panel up from zero and ends in ScaleAnimaitonEnded.
 * Any new touch seen in Update hides the panel with animation, and subclasses fill content in Show
 * and clean up in HideAnimaitonEnded.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class FENLAREXTooltip : Tooltip
{
    public bool animated = true;

    public RectTransform originalAnchor;

    private bool initialized;

    
    /// <summary>
    /// Shared by every subclass, so Show can close whichever panel was shown before, whatever its
    /// type.
    /// </summary>
    static FENLAREXTooltip lastOpenedTooltip;

    protected void Awake()
    {
        // Panels start hidden at load; Show is what turns them on.
        if(!initialized)
        {
            gameObject.SetActive(false);
        }
    }

    

    protected virtual void Update()
    {
        // A new touch on either of the first two fingers closes the panel. A finger already held
        // when the panel opened is past Began and does not close it.
        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            Hide(true);
        }
        else if(Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began)
        {
            Hide(true);
        }
    }

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        

        // If another panel is still recorded as last opened, it shrinks away with animation. If it
        // is this panel, it is hidden at once so the base hide runs before it shows again.
        if(lastOpenedTooltip != null && lastOpenedTooltip != this)
        {
            lastOpenedTooltip.Hide(true);
        }
        else if(lastOpenedTooltip != null && lastOpenedTooltip == this)
        {
            lastOpenedTooltip.Hide(false);
        }

        // Completing rather than dropping a pending shrink makes its hide callbacks run now,
        // before SetActive(true), instead of after the new Show has filled the panel.
        transform.DOKill(true);
        transform.localScale = Vector3.one;

        gameObject.SetActive(true);

        // The wrapped action runs the caller's animation first. When animated is set, it then pops
        // the panel up from zero scale with an overshoot over 0.3 s and calls ScaleAnimaitonEnded
        // at the end. With animated off, ScaleAnimaitonEnded is not called from here.
        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, () => 
        {
            if(_doAnimation != null)
            {
                _doAnimation();
            }

            if(animated)
                transform.DOScale(Vector3.zero, 0.3f).From().SetEase(Ease.OutBack).OnComplete(ScaleAnimaitonEnded);
            
        });

        lastOpenedTooltip = this;

        return toolTip;
    }

    public override void Hide(bool _withAnimation)
    {
        if(_withAnimation)
        {

            // Killing without completing stops a running pop-in so its ScaleAnimaitonEnded does
            // not fire. The shrink then starts from full scale.
            transform.DOKill(false);
            transform.localScale = Vector3.one;

            // Shrinks to 0.1 scale over 0.15 s, then runs the base hide and HideAnimaitonEnded;
            // a panel that does not animate runs them at once.
            if(animated)
                transform.DOScale(Vector3.one * 0.1f, 0.15f).SetEase(Ease.InBack).OnComplete(()=>
                {
                    base.Hide(_withAnimation);
                    HideAnimaitonEnded();
                });
            else
            {
                base.Hide(_withAnimation);
                HideAnimaitonEnded();
            }
        }
        else
        {
            // The immediate path leaves the current scale and any running tween untouched.
            base.Hide(_withAnimation);
        }
    }

    /// <summary>
    /// Hook for subclasses, run when the pop-in finishes.
    /// </summary>
    public virtual void ScaleAnimaitonEnded()
    {

    }

    /// <summary>
    /// Runs after Hide(true) completes, never after Hide(false).
    /// </summary>
    public virtual void HideAnimaitonEnded()
    {

    }
}
