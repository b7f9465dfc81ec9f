using UnityEngine;

/// <summary>
/// Moves animationObject along the path points over duration seconds once Play is called, then
/// raises AnimationFinishedEvent.
/// </summary>
public class CameraPathAnimator : MonoBehaviour
{
    public delegate void AnimationFinishedEventHandler();
    public event AnimationFinishedEventHandler AnimationFinishedEvent;

    public Transform animationObject;
    /// <summary>
    /// At least two points; the object passes them in order at an even pace.
    /// </summary>
    public Transform[] points;
    public float duration = 10f;

    private bool playing;
    private float elapsed;

    public void Play()
    {
        playing = true;
        elapsed = 0f;
        Apply(0f);
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float progress = Mathf.Clamp01(elapsed / duration);
        Apply(progress);
        if (progress >= 1f)
        {
            playing = false;
            if (AnimationFinishedEvent != null)
            {
                AnimationFinishedEvent();
            }
        }
    }

    private void Apply(float _progress)
    {
        float scaled = _progress * (points.Length - 1);
        int i = Mathf.Min((int)scaled, points.Length - 2);
        float t = scaled - i;
        animationObject.position = Vector3.Lerp(points[i].position, points[i + 1].position, t);
        animationObject.rotation = Quaternion.Slerp(points[i].rotation, points[i + 1].rotation, t);
    }
}
