// Stands in for UnityEngine.Camera: plain perspective/orthographic projection from the transform and Screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 1;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in StandIn.Active<Camera>())
                {
                    if (c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        float aspect
        {
            get
            {
                Rect p = pixelRect;
                return p.height > 0 ? p.width / p.height : 1;
            }
        }

        // Half the view's height at distance d along forward; a perspective view here is 90 degrees high.
        float HalfHeight(float d)
        {
            return orthographic ? orthographicSize : d;
        }

        // Pixels from the bottom-left; z is the distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z), w = h * aspect;
            Rect p = pixelRect;
            return new Vector3(p.x + (local.x / w + 1) * 0.5f * p.width, p.y + (local.y / h + 1) * 0.5f * p.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            float h = HalfHeight(position.z), w = h * aspect;
            Vector3 local = new Vector3(((position.x - p.x) / p.width * 2 - 1) * w, ((position.y - p.y) / p.height * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        // Starts on the near plane; perspective rays leave the camera's position, orthographic ones run along forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }
}
