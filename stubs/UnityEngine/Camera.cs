// Stand-in for the Unity engine (plain, no renderer): Camera, with a simple pinhole projection and no rendering.

namespace UnityEngine
{
    /// <summary>
    /// Projects with a pinhole model from the camera's position and rotation (its scale is ignored). The viewport is
    /// [0,1] x [0,1]; z is the distance along the view direction. Render does nothing.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// The first enabled camera, active in the hierarchy, whose object is tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.LiveCameras())
                {
                    if (camera.m_enabled && camera.m_gameObject.activeInHierarchy && camera.m_gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        public void Render()
        {
        }

        public Vector3 WorldToViewportPoint(Vector3 _position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (_position - t.position);
            float z = local.z;
            float divisor = z;
            if (divisor > -1e-6f && divisor < 1e-6f)
            {
                divisor = divisor < 0f ? -1e-6f : 1e-6f;
            }
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = local.x / (divisor * tanHalf * aspect);
            float y = local.y / (divisor * tanHalf);
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 _position)
        {
            Transform t = transform;
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = _position.z;
            Vector3 local = new Vector3((_position.x - 0.5f) * 2f * z * tanHalf * aspect, (_position.y - 0.5f) * 2f * z * tanHalf, z);
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 _position)
        {
            Vector3 v = WorldToViewportPoint(_position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _position)
        {
            return ViewportToWorldPoint(new Vector3(_position.x / pixelWidth, _position.y / pixelHeight, _position.z));
        }
    }
}
