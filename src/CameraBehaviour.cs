/*
 * Keeps the scene's main city camera reachable through a static Instance that is set in Awake and
 * cleared in OnDestroy, and wraps the RTSCamera that Initialize fetches and sets up. Initialize
 * must run before GoTo, GetNormalizedZoom, GetFloorCenteredPosition or FollowOnBorders, which use
 * RtsCamera without a null check. Until then, Update and the toggles do nothing. Each frame,
 * Update passes the inverted zoom progress to DynamicRectCameraBounds so the pan limits follow the
 * zoom. A tutorial lock freezes drag toggling and hides drags. MoveToSpinPosition and
 * ResetPosition swap the camera to a spin anchor and back.
 */
using UnityEngine;

/// <summary>
/// Main city camera behaviour
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
    public static CameraBehaviour Instance { get; private set; }
    public RTSCamera RtsCamera { get; private set; }
    public Transform spinCameraPositon;
    bool tutorialLocked = false;
    Transform myTransform;
    Vector3 originalRotation;
    Vector3 lastPosition;
    Vector3 lastMousePosition;
    DynamicRectCameraBounds dynamicBounds;
    float oldZoomProgress = 0;

    public bool FollowOnBorders
    {
        get { return RtsCamera.followMouse; }
        set { RtsCamera.followMouse = value; }
    }

    void Awake()
    {
        Instance = this;

        // Unity then raises mouse events for touches, so the mouse-based camera input also works
        // on touch devices.
        Input.simulateMouseWithTouches = true;

        myTransform = transform;
        // Captured once here, so ResetPosition always restores the Awake rotation, not the
        // rotation the camera had before MoveToSpinPosition.
        originalRotation = myTransform.localEulerAngles;

        dynamicBounds = GetComponent<DynamicRectCameraBounds>();
        RTSCamera.OnZoom += HandleOnZoom;
    }

    void Start()
    {
        this.HandleOnZoom(this.RtsCamera);
    }

    void OnDestroy()
    {
        RTSCamera.OnZoom -= HandleOnZoom;
        Instance = null;
    }

    void Update()
    {
        if(this.dynamicBounds != null && this.RtsCamera != null)
        {
            // Inverts the normalized zoom. A normalized zoom of 0.25 sends progress 0.75 to the
            // bounds.
            float progress = 1f - this.RtsCamera.GetNormalizedZoomProgress();
            // Bounds and cached segments are rebuilt only on frames where the value changed, not
            // on every frame.
            if (progress != this.oldZoomProgress)
            {
                this.dynamicBounds.SetProgress(progress);

                // Force camera to cache the new bounds
                this.RtsCamera.UpdateAndCacheSegments();
            }
            this.oldZoomProgress = progress;
        }
        
    }

    public void Initialize(Vector3 _initialPosition)
    {
        // Vector3.zero means keep the current scene position, so the exact origin cannot be
        // requested as a start point.
        if (_initialPosition != Vector3.zero)
        {
            myTransform.position = _initialPosition;
        }

        // RtsCamera is assigned here rather than in Awake, so it stays null until Initialize is
        // called.
        RtsCamera = GetComponent<RTSCamera>();
        RtsCamera.Initialize();
    }

    public Vector3 GetFloorCenteredPosition()
    {
        return RtsCamera.GetFloorPosition();
    }

    #region Public methods 

    /// <summary>
    /// The lock is cleared first so that a lock left over from an earlier call cannot block this
    /// ToggleDrag. Then drag is set to the opposite of _toggle and the lock is stored. Passing true
    /// disables drag and locks it, and false re-enables drag and unlocks it.
    /// </summary>
    public void TutorialLockDrag(bool _toggle)
    {
		this.tutorialLocked = false;
		this.ToggleDrag(!_toggle);
		this.tutorialLocked = _toggle;
    }

    public void ToggleDrag(bool _toggle)
    {
        if (!tutorialLocked && RtsCamera != null)
        {
            // Passes the current CanZoom so that only movement changes.
            this.RtsCamera.ToggleCamera(_toggle, RtsCamera.CanZoom);
        }
    }

    public void ToggleZoom(bool _toggle)
    {
        if (RtsCamera != null)
        {
            this.RtsCamera.ToggleCamera(RtsCamera.CanMove, _toggle);
        }
    }

    public void ToggleCamera(bool _toggle)
    {
        // While tutorial-locked, the drag half is skipped but zoom is still applied.
        ToggleDrag(_toggle);
        ToggleZoom(_toggle);
    }

    public bool ThereWasADrag()
    {
        // Under the tutorial lock, callers are told that no drag happened, even if the camera is
        // moving.
        if(tutorialLocked || RtsCamera == null)
        {
            return false;
        }

        return RtsCamera.IsMoving;
    }

    public void GoTo(Vector3 _target, float _zoom, bool _smooth, float _transitionSmooth = 1)
    {
        if (!_smooth)
        {
            // A zero transition value makes the move immediate.
            this.RtsCamera.GoTo(_target, _zoom, 0);
        }
        else
        {
            this.RtsCamera.GoTo(_target, _zoom, _transitionSmooth);
        }
    }

    public float GetNormalizedZoom(Vector3 _position)
    {
        return this.RtsCamera.GetNormalizedZoomProgress();
    }

    #endregion

    private void HandleOnZoom(RTSCamera _camera)
    {
    }

    public void MoveToSpinPosition()
    {
        // The position is saved even when no spin anchor is set, so ResetPosition then returns to
        // the same place. Each call overwrites the previously saved position.
        this.lastPosition = this.myTransform.position;

        if(this.spinCameraPositon != null)
        {
            this.transform.position = spinCameraPositon.position;
            this.transform.rotation = spinCameraPositon.rotation;
        }
    }

    public void ResetPosition()
    {
        // If MoveToSpinPosition was never called, lastPosition still holds its default
        // Vector3.zero.
        this.transform.rotation = Quaternion.Euler(this.originalRotation);
        this.transform.position = this.lastPosition;
    }
}
