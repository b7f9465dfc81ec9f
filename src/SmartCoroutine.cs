using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine handed out before it runs: its owner starts it when asked and it can be killed at
/// any time, before or while it runs.
/// </summary>
public class SmartCoroutine
{
    private MonoBehaviour owner;
    private IEnumerator routine;
    private Coroutine coroutine;
    private bool killed;

    public SmartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
    {
        owner = _owner;
        routine = _routine;
    }

    /// <summary>
    /// Runs it on its owner; a killed or already started one does nothing.
    /// </summary>
    public void Start()
    {
        if (killed || coroutine != null)
        {
            return;
        }
        coroutine = owner.StartCoroutine(routine);
    }

    /// <summary>
    /// Stops it, so it never calls back.
    /// </summary>
    public void Kill()
    {
        killed = true;
        if (coroutine != null && owner != null)
        {
            owner.StopCoroutine(coroutine);
        }
    }
}
