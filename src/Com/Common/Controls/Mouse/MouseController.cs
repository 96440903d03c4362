/*
 * Gives the mouse position in world space through the main camera.
 */
using UnityEngine;

namespace Com.Common.Controls.Mouse
{
    public class MouseController : MonoBehaviour
    {
        static public Vector3 Position
        {
            get
            {
                Vector3 position = Input.mousePosition;
                // Setting depth to the camera's distance from z = 0 places the point on that
                // plane. For example, a camera at z = -10 gives depth 10 and a point at z = 0,
                // assuming the camera faces along +z.
                position.z = -Camera.main.transform.position.z;
                position = Camera.main.ScreenToWorldPoint(position);
                return position;
            }
        }
    } 
}
