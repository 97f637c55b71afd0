using UnityEngine;

/// <summary>
/// A background picture (a quad) that fills the view of the active camera: createBackground places it
/// at distance in front of the camera, facing it, and scales it to the size of the view there.
/// </summary>
[AddComponentMenu("Normal/Background")]
public class Background : MonoBehaviour
{
    public float distance = 50f;

    public void createBackground()
    {
        Camera cam = CameraManager.ActiveCamSetting.GetComponent<Camera>();
        float height = 2.0f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float width = height * cam.aspect;
        transform.position = cam.transform.position + cam.transform.forward * distance;
        transform.rotation = cam.transform.rotation;
        transform.localScale = new Vector3(width, height, 1);
    }
}
