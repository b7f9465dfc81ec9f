/*
 * Open and Close only toggle the GameObject, and the isOpened flag pairs each OnEnable
 * subscription to the parent with one OnDisable removal. SetparentWindow must run before the
 * object is enabled, because OnEnable subscribes only when a parent is already set.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sub-window parented under a FENLAREXWindow. While enabled it closes itself when the parent raises
/// OnClose.
/// </summary>
public class FENLAREXContainedWindow : MonoBehaviour
{
    private FENLAREXWindow parentWindow;
    protected bool isOpened = false;

    public void SetparentWindow(FENLAREXWindow _parent)
    {
        this.parentWindow = _parent;
        this.transform.SetParent(_parent.transform, false);
    }

    #region overrided

    public virtual void Open()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Either value of _withAnimation deactivates the object at once; the resulting OnDisable
    /// removes the parent subscription.
    /// </summary>
    public virtual void Close(bool _withAnimation = true)
    {
        if (_withAnimation)
        {
            CloseTweenFinished();
        }
        else
        {
            CloseTweenFinished();
        }
    }

    private void CloseTweenFinished()
    {
        this.gameObject.SetActive(false);
    }

    protected virtual void OnEnable()
    {
        if (!isOpened)
        {
            isOpened = true;
            if (parentWindow != null)
            {
                parentWindow.OnClose += HandleParentOnClose;
            }
        }
    }

    protected virtual void OnDisable()
    {
        if (isOpened)
        {
            isOpened = false;
            if (parentWindow != null)
            {
                parentWindow.OnClose -= HandleParentOnClose;
            }
        }
    }

    #endregion

    void HandleParentOnClose()
    {
        Close(false);
    }
}
