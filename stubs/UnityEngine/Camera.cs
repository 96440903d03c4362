// Stand-in for the Unity engine (not the real thing): a perspective camera (nothing is drawn), looking along
// its transform's +z, with screen pixels from (0,0) at the bottom-left to (Screen.width, Screen.height).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Camera, this one has no orthographic mode and no viewport rect: every
    /// projection uses the field of view over the full screen.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f, m_NearClipPlane = 0.3f;
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        /// <summary>
        /// Read-only here, unlike Unity's aspect, which can be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.LiveObjects())
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // Camera space ignores the transform's scale, as Unity's view matrix does.
        Vector3 CameraDirection(Vector3 screen)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = 2f * screen.x / Screen.width - 1f, ny = 2f * screen.y / Screen.height - 1f;
            return new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (CameraDirection(position) * position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = local.x / (local.z * tanHalf * aspect), ny = local.y / (local.z * tanHalf);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = CameraDirection(position);
            return new Ray(transform.position + transform.rotation * (d * nearClipPlane), transform.rotation * d);
        }
    }
}
