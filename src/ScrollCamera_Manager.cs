using UnityEngine;

/// <summary>
/// Settings shared by all ScrollCameras (Data.scrollCamManager).
/// </summary>
[AddComponentMenu("Main/Global Slaves/ScrollCamera Manager")]
public class ScrollCamera_Manager : MonoBehaviour
{
    public float zoomSpeed = 0.1f;
    public float scrollSpeed = 0.1f;
    /// <summary> Black bands instead of scrolling beyond the background. </summary>
    public bool blackBands;
    public float mouseScrollFactor = 1f;
    /// <summary> Share (0..1) of the screen at each side in which the player makes the camera scroll. </summary>
    public float scrollAreaInPercent = 0.3f;

    void Awake()
    {
        Data.scrollCamManager = this;
    }
}
