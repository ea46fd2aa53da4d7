// Stand-in for the Unity engine: Camera (orthographic/perspective world <-> screen mapping; nothing is drawn).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// A new Unity camera is perspective; this stub starts orthographic.
        /// </summary>
        public bool orthographic = true;
        /// <summary>
        /// Unity's default orthographicSize is 5, not 400.
        /// </summary>
        public float orthographicSize = 400f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.components)
                    if (c is Camera cam && cam.m_On && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        // Half extents of the view at distance z from the camera.
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            var h = Half(l.z);
            return new Vector3((l.x / h.x + 1f) * 0.5f * Screen.width, (l.y / h.y + 1f) * 0.5f * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var h = Half(s.z);
            var l = new Vector3((s.x / Screen.width * 2f - 1f) * h.x, (s.y / Screen.height * 2f - 1f) * h.y, s.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
            var p = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
            // Unity starts this ray on the near clip plane, not at the camera.
            return new Ray(transform.position, p - transform.position);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }
}
