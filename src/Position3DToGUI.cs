using UnityEngine;

/// <summary> Converts viewport coordinates (x, y in 0..1, z = distance) into the world position of a 3D GUI object in front of the GUI camera. </summary>
public class Position3DToGUI : MonoBehaviour
{
    /// <summary> Viewport position of the object </summary>
    public Vector3 viewportCoordinates = new Vector3(0.5f, 0.5f, 0f);
    /// <summary> Camera of the GUI; the 2D GUI camera if not set </summary>
    public Camera cam;

    public Vector3 GetPosition()
    {
        return GetPosition(viewportCoordinates);
    }

    public Vector3 GetPosition(Vector3 viewport)
    {
        if (cam == null)
        {
            cam = CameraManager.Gui2DCam.GetComponent<Camera>();
        }
        return cam.ViewportToWorldPoint(viewport);
    }
}
