using UnityEngine;

/// <summary>
/// The CameraUpdate is used to update the cameraManager, and also allows a camera to save a png-screenshot of the current frame.
/// </summary>
[AddComponentMenu("Main/Global Slaves/CameraUpdate")]
public class CameraUpdate : MonoBehaviour
{
    private float camFadeTimer = -1f;
    private Vector3 fadeRootPos;
    private Quaternion fadeRootRot;
    private float setFadeTime;
    /// <summary>
    /// a camera can let go anything, if there is any effect running (for storing the screenshot), this lets go the effect-script-show.
    /// </summary>
    public bool letGo;
    /// <summary>
    /// Whether the cameraupdate currently affects the camera with a fading effect
    /// </summary>
    public bool fading;
    /// <summary>
    /// Sets the path for the wished-stored screenshot.
    /// </summary>
    public string pathForScreenshot;
    /// <summary>
    /// Sets the temporary camera handler object, if wished.
    /// </summary>
    public GameObject tempCamHandler;

    /// <summary>
    /// Awake this instance. Needed initialisation.
    /// </summary>
    public void Awake()
    {
        CameraManager.tempCamHandler = tempCamHandler;
    }

    /// <summary>
    /// Start this instance. Needed initialisation.
    /// </summary>
    public void Start()
    {
        try
        {
            print("CamUpdate initialisiert");
            CameraManager.camUpdate = (CameraUpdate) gameObject.GetComponent("CameraUpdate");
        }
        catch (System.NullReferenceException)
        {
            throw new System.Exception("Es wurde kein CameraManager initialisiert! Er muss in der GameInitialize erstellt werden!");
        }
    }

    /// <summary>
    /// Initialize this instance. Another needed initialisation.
    /// </summary>
    public void Initialize()
    {
        CameraManager.camUpdate = (CameraUpdate)gameObject.GetComponent("CameraUpdate");
    }

    /// <summary>
    /// Fixeds the update and regulates the fading effect (if done), as well as the looking-direction of the main character on cameras, which demand this.
    /// </summary>
    void FixedUpdate()
    {
        if (fading && camFadeTimer > 0f)
        {
            camFadeTimer -= Time.deltaTime;
            if (camFadeTimer < 0f)
            {
                camFadeTimer = 0f;
            }
            CameraManager.ActiveCamSetting.transform.localPosition = Vector3.Slerp(fadeRootPos, Vector3.zero, 1f - camFadeTimer / setFadeTime);
            CameraManager.ActiveCamSetting.transform.localRotation = Quaternion.Slerp(fadeRootRot, Quaternion.identity, 1f - camFadeTimer / setFadeTime);
            if (camFadeTimer == 0f)
            {
                camFadeTimer = -1f;
                fading = false;
            }
        }

        if (CameraManager.MasterCam != null && CameraManager.MasterCam.GetComponent<A3MasterCam>().isActive) {
            Data.Player.GetComponent<CharacterSetup>().HeadBone.transform.LookAt(CameraManager.MasterCam.GetComponent<A3MasterCam>().lookAt.transform, Vector3.up);
        }
    }

    /// <summary>
    /// Lates the update, and sets the letGo, so the currently in use effect, can be ended (for example the fading, or the camera change)
    /// </summary>
    void LateUpdate()
    {
        if (letGo)
        {
            letGo = false;
        }
        if (pathForScreenshot != string.Empty)
        {
			ScreenCapture.CaptureScreenshot (pathForScreenshot);
            pathForScreenshot = string.Empty;
            letGo = true;
        }
    }

    /// <summary>
    /// Starts the fade in of the camera.
    /// </summary>
    /// <param name="time">Time.</param>
    public void StartFade(float time)
    {
        fading = true;
        camFadeTimer = time;
        setFadeTime = time;
        fadeRootPos = CameraManager.ActiveCamSetting.transform.localPosition;
        fadeRootRot = CameraManager.ActiveCamSetting.transform.localRotation;
    }

    /// <summary>
    /// Stops the fade.
    /// </summary>
    public void StopFade()
    {
        fading = false;
    }
}
