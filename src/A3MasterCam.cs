using UnityEngine;

/// <summary>
/// The master cam of the player, the "normal" camera handler: while active its root follows the player at height,
/// turned horizontally (by the mouse in the A3 mode) and vertically within limits. Below it hangs the rig
/// straferObject - scroller - adjuster - cam, which A3MCScroll keeps at distance; the active cam setting hangs at cam.
/// </summary>
[AddComponentMenu("Camera/A3 Master Cam")]
public class A3MasterCam : MonoBehaviour
{
    public GameObject straferObject;
    public GameObject scroller;
    public GameObject adjuster;
    public GameObject cam;
    /// <summary> The point the camera looks at; the player's head follows it (CameraUpdate). </summary>
    public GameObject lookAt;
    public GameObject baseSideCollider;
    public GameObject cameraSideCollider;
    public GameObject[] backColliders;
    public GameObject[] cameraColliders;
    public LayerMask collisionLayerMask;

    public float preferredDistance = 4f;
    public float preferredSideDistance = 0.5f;
    public float height = 1.6f;
    public float minVertical = -30f;
    public float maxVertical = 60f;
    public float horizontalSpeed = 1f;
    public float verticalSpeed = 1f;
    public bool isActive;

    private float horizontal;
    private float vertical;
    private float standardDistance, standardSideDistance, standardHeight, standardMinVertical, standardMaxVertical;

    void Awake()
    {
        CameraManager.MasterCam = gameObject;
        standardDistance = preferredDistance;
        standardSideDistance = preferredSideDistance;
        standardHeight = height;
        standardMinVertical = minVertical;
        standardMaxVertical = maxVertical;
    }

    void LateUpdate()
    {
        if (isActive && Data.Player != null)
        {
            Follow();
        }
    }

    public void AdjustHorizontal(float value)
    {
        horizontal -= value * horizontalSpeed;
    }

    public void AdjustVertical(float value)
    {
        vertical = Mathf.Clamp(vertical - value * verticalSpeed, minVertical, maxVertical);
    }

    /// <summary> No horizontal input this frame; the camera keeps its direction. </summary>
    public void NoHorizontal()
    {
    }

    /// <summary> Turns the camera behind the player at once. </summary>
    public void SetBehindPlayer()
    {
        horizontal = Data.Player.transform.eulerAngles.y;
        vertical = Mathf.Clamp(0, minVertical, maxVertical);
        Follow();
    }

    /// <summary> Sets distance, side distance, height and vertical limits; -1 keeps a value. </summary>
    public void Setup(float distance, float sideDistance, float _height, float _minVertical, float _maxVertical)
    {
        if (distance != -1) preferredDistance = distance;
        if (sideDistance != -1) preferredSideDistance = sideDistance;
        if (_height != -1) height = _height;
        if (_minVertical != -1) minVertical = _minVertical;
        if (_maxVertical != -1) maxVertical = _maxVertical;
        vertical = Mathf.Clamp(vertical, minVertical, maxVertical);
    }

    /// <summary> Back to the values set in the inspector. </summary>
    public void SetStandard()
    {
        Setup(standardDistance, standardSideDistance, standardHeight, standardMinVertical, standardMaxVertical);
    }

    private void Follow()
    {
        transform.position = Data.Player.transform.position + Vector3.up * height;
        transform.rotation = Quaternion.Euler(vertical, horizontal, 0);
    }
}
