// Stand-in for Unity's UnityEngine.Camera: perspective projection (or a projection matrix that was set),
// world <-> viewport <-> screen points and rays; Camera.main is the first enabled camera tagged MainCamera.
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        Matrix4x4? customProjection;
        float? customAspect;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>
        /// With no viewport rect, the aspect and the screen points always cover the whole screen,
        /// where Unity's camera uses its own rect within it.
        /// </summary>
        public float aspect { get { return customAspect ?? (float)Screen.width / Screen.height; } set { customAspect = value; } }

        public Matrix4x4 projectionMatrix
        {
            // Only a perspective projection is built here; Unity's orthographic mode has no
            // counterpart.
            get { return customProjection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set { customProjection = value; }
        }

        // camera space looks down -z, as Unity's
        Matrix4x4 WorldToCamera { get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.AllGameObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 view = WorldToCamera.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            float w = clip.w == 0 ? 1e-6f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // the points at normalized depth -1 (near) and 1 (far) under a viewport point, in world space
        void Unproject(Vector3 viewport, out Vector3 near, out Vector3 far)
        {
            Matrix4x4 inv = (projectionMatrix * WorldToCamera).inverse;
            float x = viewport.x * 2f - 1f, y = viewport.y * 2f - 1f;
            Vector4 n = inv * new Vector4(x, y, -1f, 1f), f = inv * new Vector4(x, y, 1f, 1f);
            near = new Vector3(n.x, n.y, n.z) / n.w;
            far = new Vector3(f.x, f.y, f.z) / f.w;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Unproject(position, out Vector3 near, out Vector3 far);
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // the point at the given distance in front of the camera, along the viewport point's ray
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Unproject(position, out Vector3 near, out Vector3 far);
            Vector3 forward = transform.forward;
            float nearDepth = Vector3.Dot(near - transform.position, forward), farDepth = Vector3.Dot(far - transform.position, forward);
            float t = farDepth == nearDepth ? 0f : (position.z - nearDepth) / (farDepth - nearDepth);
            return Vector3.LerpUnclamped(near, far, t);
        }
    }
}
