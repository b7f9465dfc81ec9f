using UnityEngine;

/// <summary>
/// The camera that renders previews of models (buildings, items, chests) into textures for the
/// windows. It sits on the object tagged "RenderToTextureCamera" and owns the model it shows.
/// </summary>
public class ObjectRenderer : MonoBehaviour
{
    /// <summary>
    /// A placeholder shown while a model loads.
    /// </summary>
    public GameObject plane;
    /// <summary>
    /// Where previewed models stand, away from the city.
    /// </summary>
    public Vector3 stagePosition = new Vector3(0f, -1000f, 0f);

    private Camera renderCamera;
    private GameObject instance;
    private RenderTexture renderTexture;

    public bool ShowPlane
    {
        set { plane.SetActive(value); }
    }

    /// <summary>
    /// Whether the preview camera applies tone mapping.
    /// </summary>
    public bool ToneMapping { get; private set; } = true;

    void Awake()
    {
        renderCamera = GetComponent<Camera>();
        renderCamera.enabled = false;
    }

    /// <summary>
    /// The on-screen size of a UI rect in pixels.
    /// </summary>
    public static Vector2 GetRectTransformSizeInPixels(Camera _camera, RectTransform _rect)
    {
        return Vector2.Scale(_rect.rect.size, _rect.lossyScale);
    }

    /// <summary>
    /// Shows _instance on the stage (moved by _offset) and renders it into a new texture of
    /// _width x _height from the camera placed at _position with the euler _rotation, relative to
    /// the stage. The previous preview is closed first.
    /// </summary>
    public Texture OpenInstantiated(GameObject _instance, Vector3 _position, Vector3 _rotation, int _width, int _height, float _fov, float _near, float _far, Vector3 _offset)
    {
        Close(true);
        instance = _instance;
        instance.transform.position = stagePosition + _offset;
        transform.position = stagePosition + _position;
        transform.rotation = Quaternion.Euler(_rotation);
        renderCamera.fieldOfView = _fov;
        renderCamera.nearClipPlane = _near;
        renderCamera.farClipPlane = _far;
        renderTexture = new RenderTexture(_width, _height, 24);
        renderCamera.targetTexture = renderTexture;
        renderCamera.Render();
        return renderTexture;
    }

    /// <summary>
    /// Renders _instance with the camera a little in front of it at _fov. The set-up name and the
    /// two light levels choose the framing and lights of the game's preview scenes; this stage has
    /// one framing and no lights.
    /// </summary>
    public Texture OpenInstantiated(GameObject _instance, string _config, int _width, int _height, float _keyLight, float _fillLight, float _fov)
    {
        return OpenInstantiated(_instance, new Vector3(0f, 0f, -3f), Vector3.zero, _width, _height, _fov, 0.3f, 1000f, Vector3.zero);
    }

    /// <summary>
    /// The same render, with tone mapping on or off.
    /// </summary>
    public Texture OpenInstantiated(GameObject _instance, string _config, int _width, int _height, float _keyLight, float _fillLight, float _fov, bool _toneMapping)
    {
        ToggleToneMapoping(_toneMapping);
        return OpenInstantiated(_instance, _config, _width, _height, _keyLight, _fillLight, _fov);
    }

    public void ToggleToneMapoping(bool _toggle)
    {
        ToneMapping = _toggle;
    }

    /// <summary>
    /// Ends the preview: frees its texture and, with _destroyInstance, destroys the model shown.
    /// </summary>
    public void Close(bool _destroyInstance)
    {
        if (_destroyInstance && instance != null)
        {
            Destroy(instance);
        }
        instance = null;
        if (renderTexture != null)
        {
            renderCamera.targetTexture = null;
            renderTexture.Release();
            renderTexture = null;
        }
    }
}
