/*
 * Keeps an orthographic camera following a target inside a box of world limits. A horizontal
 * offset and the camera size both ease toward values that callers set through CorrectX, ZoomIn and
 * ZoomOut, and Update moves them part way there each frame before placing the camera.
 */
using UnityEngine;
using DorvoTec;

namespace DorvoTec
{
    public class CameraMove : MonoBehaviour
    {
        [SerializeField]
        private Transform target;
        
        [SerializeField]
        private float minX;
        [SerializeField]
        private float maxX;
        [SerializeField]
        private float minY;
        [SerializeField]
        private float maxY;

        public float correct_z = -74;
        [SerializeField]
        private float correct_x = 0;
        private float needCorrectX = 0;
        public float correct_y = 0;

        private Vector3 current_speed;

        private float standardZoom;
        private float needZoom;

        [SerializeField]
        private bool doNotChangeInspectorParamsX = false;


        private void Start()
        {
            Vector3 pos = target.position;
            standardZoom = Camera.main.orthographicSize;
            needZoom = standardZoom;



            // The horizontal limits shrink inward by 5 units per unit of aspect above 1: at 16:9
            // that is about 3.9 each side, so minX 0 and maxX 100 become roughly 3.9 and 96.1.
            float aspect = ((float)Screen.width) / ((float)Screen.height);
            aspect = aspect - 1;
            if (!doNotChangeInspectorParamsX)
            {
                maxX = maxX - 5 * aspect;
                minX = minX + 5 * aspect;
            }



            pos.z = correct_z;

            if (pos.x > maxX)
                pos.x = maxX;
            else if (pos.x < minX)
                pos.x = minX;

            if (pos.y < minY)
                pos.y = minY;
            else if (pos.y > maxY)
                pos.y = maxY;

            pos.x += correct_x;
            pos.y += correct_y;

            transform.position = pos;
            needCorrectX = correct_x;
        }

        public void CorrectX(float correctX)
        {
            needCorrectX = correctX;
        }

        private void Update()
        {
            if (!Mathf.Approximately(correct_x, needCorrectX))
            {
                // Lerping with twice deltaTime closes about 3 percent of the gap per frame at 60
                // fps, so the offset settles over a few seconds rather than jumping.
                correct_x = Mathf.Lerp(correct_x, needCorrectX, (Time.deltaTime)*2);
            }

            // This resizes whichever camera is tagged main, not necessarily the one this component
            // sits on.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, needZoom, (Time.deltaTime)*2);

            Vector3 pos = target.position;
            pos.z = correct_z;
            pos.x += correct_x;
            pos.y += correct_y;

            // Offsets are added before clamping here, so the camera never leaves the limits while
            // following.
            if (pos.x > maxX)
                pos.x = maxX;
            else if (pos.x < minX)
                pos.x = minX;

            if (pos.y < minY)
                pos.y = minY;
            else if (pos.y > maxY)
                pos.y = maxY;

            transform.position = pos;
        }

        public void ZoomIn(float zoom)
        {
            needZoom = zoom;
        }

        public void ZoomOut()
        {
            needZoom = standardZoom;
        }
    }
}
