/*
 * Rescales the attached orthographic camera so the visible width designed at 750x1334 is kept on
 * other screen shapes, and gives the camera's object raycaster settings.
 */
using AlriLin.Utilities.Extends;
using UnityEngine;

namespace AlriLin.Utilities.Cameras
{
    [RequireComponent(typeof(Camera))]
    public class AspectFit : MonoBehaviour
    {
        private const float DevelopWidth = 750;
        private const float DevelopHeight = 1334;
        private const float Develop16X9Size = 16;

        private float DevelopAspect => DevelopWidth / DevelopHeight;
        private float DeviceAspect => (float)Screen.width / Screen.height;
        private float Scale => DeviceAspect / DevelopAspect;

        private void Awake()
        {
            Fit();
            gameObject.AddDisallowMultipleComponent<Physics2DRaycasterSettings>();
        }

        public void Fit()
        {
            var camera = GetComponent<Camera>();

            var developOrthographicSize = camera.orthographicSize;

            // Example: a 1080x2340 screen has aspect about 0.462 against 0.562, so Scale is about
            // 0.82 and a size of 16 becomes about 19.5; the camera then moves up by (19.5-16)/2,
            // about 1.75. The starting size is read from the camera each time.
            var ratio = 1f / Scale;
            var orthographicSize = developOrthographicSize * ratio;
            camera.orthographicSize = orthographicSize;

            camera.transform.SetPositionY((orthographicSize - Develop16X9Size) / 2);
        }

        public void DevelopFit()
        {
            Camera.main.orthographicSize = Develop16X9Size;
        }
    }
}
