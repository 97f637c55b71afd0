using UnityEngine;

/// <summary>
/// Zoom of a cam setting (screenplay zoom/zoomHard): the field of view moves to its start value divided by desiredZoomFactor.
/// </summary>
[AddComponentMenu("Camera/ZoomCamera")]
public class ZoomCamera : MonoBehaviour
{
    public float desiredZoomFactor = 1f;
    public float zoomSpeed = 2f;

    private Camera cam;
    private float startFieldOfView;

    void Awake()
    {
        cam = GetComponent<Camera>();
        startFieldOfView = cam.fieldOfView;
    }

    void Update()
    {
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, startFieldOfView / desiredZoomFactor, zoomSpeed * Time.deltaTime);
    }

    public void SetToDesiredZoomFactor()
    {
        cam.fieldOfView = startFieldOfView / desiredZoomFactor;
    }
}
