using UnityEngine;

/// <summary>
/// Turns a previewed model on itself, around the world's up axis through its centre or around its
/// own up axis (its pivot). It holds still while the player drags its picture.
/// </summary>
public class OrbitalObject : MonoBehaviour
{
    public bool autoRotation;
    /// <summary>
    /// Degrees a second.
    /// </summary>
    public float speed = 30f;

    public DragButton Btn { private get; set; }

    private bool aroundPivot;

    void Update()
    {
        if (!autoRotation || (Btn != null && Btn.IsDragging))
        {
            return;
        }
        if (aroundPivot)
        {
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
        else
        {
            transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
        }
    }

    public void ToggleRotateAroundCenter()
    {
        aroundPivot = false;
    }

    public void ToggleRotateAroundPivot()
    {
        aroundPivot = true;
    }
}
