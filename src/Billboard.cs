using UnityEngine;

/// <summary> Turns the object to face the active camera while update is set. </summary>
public class Billboard : MonoBehaviour
{
    public bool update = false;

    void LateUpdate()
    {
        if (update && CameraManager.ActiveCamSetting != null)
        {
            transform.rotation = CameraManager.ActiveCamSetting.transform.rotation;
        }
    }
}
