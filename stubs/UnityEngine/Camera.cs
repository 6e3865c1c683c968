// Stand-in for UnityEngine.Camera (Unity engine): its projection, computed for real; Render draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in PlayerLoop.FindAll<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        float PixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        float PixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        float HalfHeight
        {
            get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = orthographic ? 1 : view.z;
            float halfHeight = HalfHeight;
            float halfWidth = halfHeight * PixelWidth / PixelHeight;
            return new Vector3((view.x / (depth * halfWidth) + 1) * 0.5f * PixelWidth, (view.y / (depth * halfHeight) + 1) * 0.5f * PixelHeight, view.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = HalfHeight;
            float x = (position.x / PixelWidth * 2 - 1) * halfHeight * PixelWidth / PixelHeight;
            float y = (position.y / PixelHeight * 2 - 1) * halfHeight;
            if (orthographic)
            {
                return new Ray(transform.position + transform.rotation * new Vector3(x, y, 0), transform.forward);
            }
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        /// <summary>
        /// Empty in this stub; Unity renders the camera's view into its target.
        /// </summary>
        public void Render()
        {
        }
    }
}
