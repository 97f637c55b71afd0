using UnityEngine;

/// <summary> Settings of one scene, on the scene object "_SCENEINFOS". Registers itself as Data.sceneInfos. </summary>
[AddComponentMenu("Main/Scene Infos")]
public class SceneInfos : MonoBehaviour
{
    public enum ShadowSetting { Default, Override }
    /// <summary> Default keeps the player's walk style </summary>
    public enum WalkSetting { Default, NormalDynamic, Walk, Sneak, Run, SneakRun }
    public enum RunDistance { Default, Override }
    public enum KindOfScene { Normal, CloseUp_2D }

    public KindOfScene kindOfScene = KindOfScene.Normal;
    /// <summary> Pause and in-game menu are blocked in this scene. </summary>
    public bool blockPause = false;
    /// <summary> Interface panel does not show in this scene. </summary>
    public bool blockInterface = false;

    public ShadowSetting shadowSetting = ShadowSetting.Default;
    public float shadowDistance = 50;

    public WalkSetting walkSetting = WalkSetting.Default;
    public RunDistance runDistanceSetting = RunDistance.Default;
    public float runDistance = 5;
    public float characterScale = 1;

    /// <summary> Waypoint of the player if the scene is entered without one. </summary>
    public GameObject defaultWayPoint;
    public GameObject defaultCamSetting;
    public GameObject defaultCameraHandler;
    /// <summary> Objects of the screenplay that GameObject.Find can not find. </summary>
    public SpeakerTable speakerTable;

    void Awake()
    {
        Data.sceneInfos = this;
    }
}
