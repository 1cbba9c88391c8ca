// Stand-in for Unity's Camera, Renderer and Canvas components: they keep their settings and draw nothing;
// Camera maps points for an orthographic view of Screen.width x Screen.height pixels.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private bool m_Orthographic;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        // The first enabled live camera named "MainCamera", else the first enabled live camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in EngineHost.Objects)
                {
                    if (!go.Live) continue;
                    var camera = go.GetComponent<Camera>();
                    if (camera == null || !camera.enabled) continue;
                    if (go.name == "MainCamera") return camera;
                    first = first ?? camera;
                }
                return first;
            }
        }

        private float UnitsPerPixel => 2f * m_OrthographicSize / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - eye.y) / UnitsPerPixel + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel, eye.z + position.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
