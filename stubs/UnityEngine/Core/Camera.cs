// Stand-in for UnityEngine (Unity engine): Camera with real screen/viewport/world math, Ray.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Direction;
        public Vector3 origin;
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + origin + ", Dir: " + m_Direction; }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, depth;

        internal override void OnSceneEnter() { s_Cameras.Add(this); }
        internal override void OnSceneLeave() { s_Cameras.Remove(this); }
        internal static void Reset() { s_Cameras.Clear(); }

        public static Camera[] allCameras { get { return s_Cameras.Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray(); } }
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        /// <summary>
        /// This is always the whole screen here, since this stub has no viewport rect. In Unity a
        /// camera's rect can make its pixel size smaller than the screen.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Transform t = transform;
            float h = HalfHeight(v.z);
            return t.position + t.right * ((v.x - 0.5f) * 2 * h * aspect) + t.up * ((v.y - 0.5f) * 2 * h) + t.forward * v.z;
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
            // Perspective rays start at the camera's position here. Unity starts them on the near
            // clip plane, along the same line.
            return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1)) - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
    }
}
