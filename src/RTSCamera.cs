using System;
using UnityEngine;

/// <summary>
/// The city's strategy camera. It looks down at the floor (y = 0) and keeps the floor point at the
/// centre of the view inside its bounds. The player pans it by dragging with the mouse or with the
/// arrow keys, and zooms with R (in) and F (out); GoTo flies it to a floor point.
/// The zoom is the height: 0 at maxHeight (farthest), 1 at minHeight (closest).
/// </summary>
public class RTSCamera : MonoBehaviour
{
    public static event Action<RTSCamera> OnZoom;

    /// <summary>
    /// Pans when the mouse is at a screen border.
    /// </summary>
    public bool followMouse;
    public float minHeight = 15f;
    public float maxHeight = 60f;
    /// <summary>
    /// Floor units moved per pixel of drag.
    /// </summary>
    public float dragSpeed = 0.05f;
    /// <summary>
    /// Floor units per second for keys and borders.
    /// </summary>
    public float panSpeed = 40f;
    public float zoomStep = 0.1f;
    public float borderPixels = 20f;
    /// <summary>
    /// The floor area that the view's centre stays in.
    /// </summary>
    public Rect bounds = new Rect(-100f, -100f, 200f, 200f);

    public bool CanMove { get; private set; }
    public bool CanZoom { get; private set; }
    /// <summary>
    /// True in a frame where a drag, a pan or a GoTo moved the camera.
    /// </summary>
    public bool IsMoving { get; private set; }

    private bool dragging;
    private Vector3 lastMousePosition;
    private Vector3 fromPosition;
    private Vector3 toPosition;
    private float transitionTime;
    private float transitionElapsed;
    private bool inTransition;

    public void Initialize()
    {
        CanMove = true;
        CanZoom = true;
        UpdateAndCacheSegments();
    }

    public void ToggleCamera(bool _canMove, bool _canZoom)
    {
        CanMove = _canMove;
        CanZoom = _canZoom;
        dragging = false;
    }

    public float GetNormalizedZoomProgress()
    {
        return Mathf.InverseLerp(maxHeight, minHeight, transform.position.y);
    }

    /// <summary>
    /// The floor point at the centre of the view.
    /// </summary>
    public Vector3 GetFloorPosition()
    {
        Vector3 forward = transform.forward;
        return transform.position - forward * (transform.position.y / forward.y);
    }

    /// <summary>
    /// Takes the bounds from the DynamicRectCameraBounds on this object, if any, and moves the
    /// view back inside them.
    /// </summary>
    public void UpdateAndCacheSegments()
    {
        DynamicRectCameraBounds dynamicBounds = GetComponent<DynamicRectCameraBounds>();
        if (dynamicBounds != null)
        {
            bounds = dynamicBounds.Bounds;
        }
        Place(GetFloorPosition(), transform.position.y);
    }

    /// <summary>
    /// Flies the view's centre to _target at the normalized _zoom in _transition seconds (0 = at
    /// once).
    /// </summary>
    public void GoTo(Vector3 _target, float _zoom, float _transition)
    {
        fromPosition = transform.position;
        Place(_target, Mathf.Lerp(maxHeight, minHeight, _zoom));
        toPosition = transform.position;
        transform.position = fromPosition;
        transitionTime = _transition;
        transitionElapsed = 0f;
        inTransition = true;
        if (_transition <= 0f)
        {
            Update();
        }
    }

    void Update()
    {
        IsMoving = false;
        if (inTransition)
        {
            transitionElapsed += Time.deltaTime;
            float t = transitionTime <= 0f ? 1f : Mathf.Clamp01(transitionElapsed / transitionTime);
            transform.position = Vector3.Lerp(fromPosition, toPosition, t);
            inTransition = t < 1f;
            IsMoving = true;
            if (OnZoom != null)
            {
                OnZoom(this);
            }
            return;
        }

        float height = transform.position.y;
        float zoomKeys = Axis(KeyCode.R, KeyCode.F);
        if (CanZoom && zoomKeys != 0f)
        {
            height = Mathf.Lerp(maxHeight, minHeight, Mathf.Clamp01(GetNormalizedZoomProgress() + zoomKeys * zoomStep));
        }

        Vector3 pan = Vector3.zero;
        if (CanMove)
        {
            Vector3 mouse = Input.mousePosition;
            if (Input.GetMouseButton(0))
            {
                if (dragging)
                {
                    pan = (lastMousePosition - mouse) * dragSpeed;
                }
                dragging = true;
                lastMousePosition = mouse;
            }
            else
            {
                dragging = false;
                Vector3 direction = new Vector3(Axis(KeyCode.RightArrow, KeyCode.LeftArrow), Axis(KeyCode.UpArrow, KeyCode.DownArrow), 0f);
                if (followMouse)
                {
                    direction.x += (mouse.x > Screen.width - borderPixels ? 1f : 0f) - (mouse.x < borderPixels ? 1f : 0f);
                    direction.y += (mouse.y > Screen.height - borderPixels ? 1f : 0f) - (mouse.y < borderPixels ? 1f : 0f);
                }
                pan = direction * panSpeed * Time.deltaTime;
            }
        }

        if (pan == Vector3.zero && height == transform.position.y)
        {
            return;
        }
        Vector3 right = transform.right;
        Vector3 ahead = transform.forward;
        right.y = 0f;
        ahead.y = 0f;
        bool zoomed = height != transform.position.y;
        Place(GetFloorPosition() + right.normalized * pan.x + ahead.normalized * pan.y, height);
        IsMoving = true;
        if (zoomed && OnZoom != null)
        {
            OnZoom(this);
        }
    }

    private static float Axis(KeyCode _positive, KeyCode _negative)
    {
        return (Input.GetKey(_positive) ? 1f : 0f) - (Input.GetKey(_negative) ? 1f : 0f);
    }

    /// <summary>
    /// Puts the camera at _height looking at the floor point, which is first kept inside the
    /// bounds.
    /// </summary>
    private void Place(Vector3 _floorPoint, float _height)
    {
        _floorPoint.x = Mathf.Clamp(_floorPoint.x, bounds.xMin, bounds.xMax);
        _floorPoint.z = Mathf.Clamp(_floorPoint.z, bounds.yMin, bounds.yMax);
        Vector3 forward = transform.forward;
        transform.position = _floorPoint - forward * (_height / -forward.y);
    }
}
