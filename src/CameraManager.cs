using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps and switches the cameras. A cam setting is an object holding a Camera (found by its name, "normal" is the
/// standard one); only the active one is enabled. It hangs at a camera handler, an object that places it: the
/// "normal" handler is the cam of the master cam (A3MasterCam), the others are scene objects found by their name
/// (explicit cams, fix cams). Switching with blend lets CameraUpdate fade the setting to its new handler.
/// </summary>
public static class CameraManager
{
    /// <summary> Camera system (option "CamSystem"): A3 the master cam turned by the mouse (its collision handling
    /// by A3MCScroll, hence COLLISION), Normal the master cam behind the player, Fix fix cams, CentreShot
    /// selection in the centre of the view. </summary>
    public enum DynamicMode { A3, COLLISION = A3, Normal, Fix, CentreShot }

    /// <summary> Normal: the normal handler; Explicit: a handler switched to by name (screenplay, fix cam). </summary>
    public enum CamState { Normal, Explicit }

    public static DynamicMode dynamicMode = DynamicMode.A3;
    public static CamState state = CamState.Normal;

    public static GameObject ActiveCamSetting;
    public static GameObject ActiveCamhandler;
    public static GameObject MasterCam;
    public static GameObject Gui2DCam;
    public static GameObject Gui3DCam;
    /// <summary> The explicit cam in use (saved with the game), null with the normal one. </summary>
    public static GameObject currentExplicitCam;
    /// <summary> Name of the explicit cam a loaded game switches to. </summary>
    public static string nextExplicitCam = string.Empty;
    public static GameObject currentFixCam;
    /// <summary> Handler that holds the camera where it is (HoldCam, scene loads); made if none is given. </summary>
    public static GameObject tempCamHandler;
    public static CameraUpdate camUpdate;

    /// <summary> The setting active before the last SwitchCamSetting. </summary>
    private static GameObject oldCamSetting;
    private static bool storedSetting;
    private static Vector3 storedPosition;
    private static Quaternion storedRotation;

    /// <summary> Where each setting hung before it got active, so that ReInitializeOldCamSetting can put it back. </summary>
    private class CamOrigin
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;
    }
    private static Dictionary<GameObject, CamOrigin> origins = new Dictionary<GameObject, CamOrigin>();

    #region find
    /// <summary> Finds the GUI cams and, if none is active, the cam setting ("normal" or the enabled camera). </summary>
    public static void FindCams()
    {
        Gui2DCam = GameObject.Find("Gui2DCam");
        Gui3DCam = GameObject.Find("Gui3DCam");
        if (ActiveCamSetting == null)
        {
            GameObject setting = FindCamSetting("normal");
            if (setting == null)
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject != Gui2DCam && c.gameObject != Gui3DCam)
                    {
                        setting = c.gameObject;
                        break;
                    }
                }
            }
            if (setting != null)
            {
                ActivateSetting(setting);
            }
        }
        if (ActiveCamSetting != null && ActiveCamhandler == null && ActiveCamSetting.transform.parent != null)
        {
            ActiveCamhandler = ActiveCamSetting.transform.parent.gameObject;
        }
    }

    private static GameObject FindCamSetting(string name)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.gameObject.name == name && t.GetComponent<Camera>() && t.gameObject != Gui2DCam && t.gameObject != Gui3DCam)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private static GameObject FindCamHandler(string name)
    {
        if (name == "normal" && MasterCam != null)
        {
            GameObject cam = MasterCam.GetComponent<A3MasterCam>().cam;
            return cam != null ? cam : MasterCam;
        }
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.gameObject.name == name && !t.GetComponent<Camera>())
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private static GameObject TempCamHandler()
    {
        if (tempCamHandler == null)
        {
            tempCamHandler = new GameObject("TempCamHandler");
            Object.DontDestroyOnLoad(tempCamHandler);
        }
        return tempCamHandler;
    }
    #endregion

    #region handler
    /// <summary> Switches to the camera handler of that name; "normal" is the master cam. </summary>
    public static void SwitchCam(string cam, bool blend = false, float time = 0, string animation = "")
    {
        GameObject handler = FindCamHandler(cam);
        if (handler == null)
        {
            Debug.Log("Kamera " + cam + " nicht gefunden!");
            return;
        }
        if (cam == "normal")
        {
            state = CamState.Normal;
            currentExplicitCam = null;
            currentFixCam = null;
        }
        else
        {
            state = CamState.Explicit;
            currentExplicitCam = handler;
        }
        SwitchCam(handler, blend, time, animation);
    }

    /// <summary> Hangs the active cam setting at the handler; with blend it fades there in time, otherwise at once.
    /// animation "play" plays the handler's animation, another name that animation of the handler. </summary>
    public static void SwitchCam(GameObject handler, bool blend = false, float time = 0, string animation = "")
    {
        ActiveCamhandler = handler;
        ActiveCamSetting.transform.parent = handler.transform;
        if (blend && time > 0 && camUpdate != null)
        {
            camUpdate.StartFade(time);
        }
        else
        {
            if (camUpdate != null)
            {
                camUpdate.StopFade();
            }
            ActiveCamSetting.transform.localPosition = Vector3.zero;
            ActiveCamSetting.transform.localRotation = Quaternion.identity;
        }
        if (animation == "play")
        {
            Animation ani = handler.GetComponent<Animation>();
            ani.Play(ani.clip.name);
        }
        else if (animation != string.Empty)
        {
            handler.GetComponent<Animation>().Play(animation);
        }
    }

    /// <summary> Switches to a fix cam (FixCamTrigger); it is saved as the explicit cam. </summary>
    public static void SwitchFixCam(GameObject cam)
    {
        currentFixCam = cam;
        currentExplicitCam = cam;
        state = CamState.Explicit;
        SwitchCam(cam, false, 0);
    }

    /// <summary> Switches to the explicit cam of a loaded game (nextExplicitCam). </summary>
    public static void SwitchToSavedFixCam()
    {
        GameObject cam = FindCamHandler(nextExplicitCam);
        if (cam != null)
        {
            SwitchFixCam(cam);
        }
    }

    /// <summary> Holds the camera where it is, on the temporary handler. </summary>
    public static void HoldCam()
    {
        GameObject handler = TempCamHandler();
        handler.transform.position = ActiveCamSetting.transform.position;
        handler.transform.rotation = ActiveCamSetting.transform.rotation;
        SwitchCam(handler, false, 0);
    }

    /// <summary> Before a scene is unloaded: the camera stays where it is on the temporary handler, which is not unloaded. </summary>
    public static void StoreCamHandler()
    {
        if (ActiveCamSetting != null)
        {
            HoldCam();
        }
    }
    #endregion

    #region setting
    /// <summary> Enables the cam setting of that name at the active handler and disables the active one. </summary>
    public static void SwitchCamSetting(string name)
    {
        GameObject setting = FindCamSetting(name);
        if (setting == null)
        {
            Debug.Log("Kameraeinstellung " + name + " nicht gefunden!");
            return;
        }
        if (setting != ActiveCamSetting)
        {
            oldCamSetting = ActiveCamSetting;
            if (oldCamSetting != null)
            {
                oldCamSetting.GetComponent<Camera>().enabled = false;
            }
            ActivateSetting(setting);
            if (ActiveCamhandler != null)
            {
                setting.transform.parent = ActiveCamhandler.transform;
                setting.transform.localPosition = Vector3.zero;
                setting.transform.localRotation = Quaternion.identity;
            }
        }
        else
        {
            ActivateSetting(setting);
        }
        if (storedSetting)
        {
            storedSetting = false;
            setting.transform.position = storedPosition;
            setting.transform.rotation = storedRotation;
        }
    }

    private static void ActivateSetting(GameObject setting)
    {
        if (!origins.ContainsKey(setting))
        {
            CamOrigin origin = new CamOrigin();
            origin.parent = setting.transform.parent;
            origin.localPosition = setting.transform.localPosition;
            origin.localRotation = setting.transform.localRotation;
            origins.Add(setting, origin);
        }
        ActiveCamSetting = setting;
        setting.GetComponent<Camera>().enabled = true;
    }

    /// <summary> Puts the setting active before the last SwitchCamSetting back where it hung before it got active. </summary>
    public static void ReInitializeOldCamSetting()
    {
        if (oldCamSetting == null || oldCamSetting == ActiveCamSetting || !origins.ContainsKey(oldCamSetting))
        {
            return;
        }
        CamOrigin origin = origins[oldCamSetting];
        // not where its parent went with a scene
        if (origin.parent != null || ReferenceEquals(origin.parent, null))
        {
            oldCamSetting.transform.parent = origin.parent;
            oldCamSetting.transform.localPosition = origin.localPosition;
            oldCamSetting.transform.localRotation = origin.localRotation;
        }
        origins.Remove(oldCamSetting);
        oldCamSetting = null;
    }

    /// <summary> Stores the view of the active setting; the next SwitchCamSetting shows the new setting from there. </summary>
    public static void StoreCamSetting()
    {
        storedSetting = true;
        storedPosition = ActiveCamSetting.transform.position;
        storedRotation = ActiveCamSetting.transform.rotation;
    }

    /// <summary> Before a scene is unloaded: the settings not in use are forgotten (those of the scene go with it). </summary>
    public static void DestroyUnusedCamSettings()
    {
        List<GameObject> unused = new List<GameObject>();
        foreach (GameObject setting in origins.Keys)
        {
            if (setting != ActiveCamSetting)
            {
                unused.Add(setting);
            }
        }
        foreach (GameObject setting in unused)
        {
            origins.Remove(setting);
        }
        oldCamSetting = null;
        storedSetting = false;
    }

    /// <summary> After a scene was loaded: a setting of the old scene is destroyed, the camera goes back to the normal setting and handler. </summary>
    public static void DestroyCamSettingSwitchToNormal()
    {
        GameObject normal = FindCamSetting("normal");
        if (normal != null && normal != ActiveCamSetting)
        {
            GameObject old = ActiveCamSetting;
            SwitchCamSetting("normal");
            CamOrigin origin;
            if (old != null && origins.TryGetValue(old, out origin))
            {
                // its first parent went with the old scene, so it belonged to the old scene
                if (!ReferenceEquals(origin.parent, null) && origin.parent == null)
                {
                    Object.Destroy(old);
                }
                origins.Remove(old);
            }
            oldCamSetting = null;
        }
        if (ActiveCamSetting != null && FindCamHandler("normal") != null)
        {
            SwitchCam("normal", false, 0);
        }
    }
    #endregion

    #region master cam
    /// <summary> Activates the master cam (behind the player) or deactivates it (before the player goes). </summary>
    public static void SetMasterCam(bool active)
    {
        if (MasterCam == null)
        {
            return;
        }
        A3MasterCam master = MasterCam.GetComponent<A3MasterCam>();
        master.isActive = active && Data.Player != null;
        if (master.isActive)
        {
            master.SetBehindPlayer();
        }
    }

    public static void SetMasterCam()
    {
        SetMasterCam(true);
    }

    /// <summary> The master cam with the values of its inspector and the camera system of the options. </summary>
    public static void SetStandardMasterCam()
    {
        if (MasterCam != null)
        {
            MasterCam.GetComponent<A3MasterCam>().SetStandard();
        }
        OptionsGotChanged();
    }

    /// <summary> Sets the master cam: distance, camera system (DynamicMode), side distance, height, vertical limits; -1 keeps a value. </summary>
    public static void SetupMasterCam(float distance, int mode, float sideDistance, float height, float minVertical, float maxVertical)
    {
        if (mode != -1)
        {
            dynamicMode = (DynamicMode)mode;
        }
        if (MasterCam != null)
        {
            MasterCam.GetComponent<A3MasterCam>().Setup(distance, sideDistance, height, minVertical, maxVertical);
        }
    }
    #endregion

    /// <summary> Takes the camera system from the option "CamSystem". </summary>
    public static void OptionsGotChanged()
    {
        dynamicMode = (DynamicMode)(int)(Options.optionTable["CamSystem"] as Options.Option).Value;
    }

    /// <summary> The active camera's CameraUpdate stores a PNG of the frame at path. </summary>
    public static void TakeScreenShot(string path)
    {
        camUpdate.pathForScreenshot = path;
    }
}
