// Stands in for the Unity engine's API (UnityEngine.Camera, Screen). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>A perspective camera looking along its Transform's forward axis (local +Z). It renders nothing.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Distance of the near clip plane, where screen rays start.</summary>
        private const float NearClipPlane = 0.3f;

        /// <summary>Vertical field of view in degrees.</summary>
        [SerializeField]
        private float fieldOfViewValue = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var gameObject in EngineHost.Objects())
                {
                    if (gameObject.tag != "MainCamera" || !gameObject.activeInHierarchy)
                    {
                        continue;
                    }

                    foreach (var component in gameObject.components)
                    {
                        if (component is Camera camera && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>The ray from the camera through a screen pixel ((0, 0) bottom left, z ignored), starting on the
        /// near plane.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tanHalf = this.TanHalfFieldOfView();
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3(
                ((2f * position.x / Screen.width) - 1f) * tanHalf * aspect,
                ((2f * position.y / Screen.height) - 1f) * tanHalf,
                1f);
            var transform = this.transform;
            return new Ray(transform.position + (transform.rotation * (local * NearClipPlane)), transform.rotation * local);
        }

        /// <summary>The screen pixel of a world point; z is its depth in front of the camera in world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var transform = this.transform;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = this.TanHalfFieldOfView();
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(
                ((local.x / (local.z * tanHalf * aspect)) + 1f) * 0.5f * Screen.width,
                ((local.y / (local.z * tanHalf)) + 1f) * 0.5f * Screen.height,
                local.z);
        }

        /// <summary>Tangent of half the vertical field of view.</summary>
        private float TanHalfFieldOfView()
        {
            return (float)System.Math.Tan(this.fieldOfViewValue * 0.5f * Mathf.Deg2Rad);
        }
    }

    /// <summary>The screen size in pixels (set by the host through EngineHost).</summary>
    public static class Screen
    {
        /// <summary>Width in pixels.</summary>
        public static int width
        {
            get { return EngineHost.ScreenWidth; }
        }

        /// <summary>Height in pixels.</summary>
        public static int height
        {
            get { return EngineHost.ScreenHeight; }
        }
    }
}
