/*
 * Keeps an orthographic camera's view inside a rectangle given by top, bottom, left and right by
 * clamping the camera position so no edge of the view passes the bounds.
 */
using UnityEngine;

namespace AlriLin.Utilities.Cameras
{
    public class Area
    {
        private readonly float _top;
        private readonly float _bottom;
        private readonly float _left;
        private readonly float _right;
        private readonly float _widthAspect;
        private readonly float _heightAspect;

        public Area(
            float top = 16,
            float bottom = -16,
            float left = -9,
            float right = 9,
            float widthAspect = 9,
            float heightAspect = 16)
        {
            _top = top;
            _bottom = bottom;
            _left = left;
            _right = right;
            _widthAspect = widthAspect;
            _heightAspect = heightAspect;
        }

        /// <summary>
        /// orthgraphic is the view's half-height; the half-width scales it by
        /// widthAspect/heightAspect, and yOrthographic reduces to orthgraphic itself. With the
        /// defaults and size 8, half-width is 9*(8/16)=4.5, so x is held within [-4.5, 4.5] and y
        /// within [-8, 8].
        /// </summary>
        public void ModifyCameraInRange(Transform cameraTransform, float orthgraphic)
        {
            var position = cameraTransform.position;
            var xOrthographic = _widthAspect * (orthgraphic / _heightAspect);
            if (cameraTransform.position.x > _right - xOrthographic)
            {
                position.x = _right - xOrthographic;
            }
            else if (cameraTransform.position.x < xOrthographic + _left)
            {
                position.x = xOrthographic + _left;
            }

            var yOrthographic = _heightAspect * (orthgraphic / _heightAspect);
            if (cameraTransform.position.y > _top - yOrthographic)
            {
                position.y = _top - yOrthographic;
            }
            else if (cameraTransform.position.y < yOrthographic + _bottom)
            {
                position.y = yOrthographic + _bottom;
            }

            cameraTransform.position = position;
        }
    }
}
