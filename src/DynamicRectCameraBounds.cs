using UnityEngine;

/// <summary>
/// The floor area that the city camera's centre may reach, between one rect for the closest zoom
/// and one for the farthest.
/// </summary>
public class DynamicRectCameraBounds : MonoBehaviour
{
    public Rect zoomedInBounds = new Rect(-100f, -100f, 200f, 200f);
    public Rect zoomedOutBounds = new Rect(-50f, -50f, 100f, 100f);

    /// <summary>
    /// The current area, x and z of the floor.
    /// </summary>
    public Rect Bounds { get; private set; }

    void Awake()
    {
        SetProgress(0f);
    }

    /// <summary>
    /// 0 gives the zoomed-in bounds, 1 the zoomed-out bounds, and values between blend them.
    /// </summary>
    public void SetProgress(float _progress)
    {
        Vector2 min = Vector2.Lerp(zoomedInBounds.min, zoomedOutBounds.min, _progress);
        Vector2 max = Vector2.Lerp(zoomedInBounds.max, zoomedOutBounds.max, _progress);
        Bounds = new Rect(min, max - min);
    }
}
