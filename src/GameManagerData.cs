using UnityEngine;

/// <summary> Gameplay infos of the game (Resources "GamePrefs/GMData"). </summary>
public class GameManagerData : ScriptableObject
{
    public enum VersionState { Alpha, Beta, Release }

    public string gameName;
    public string versionNumber;
    public VersionState versionState = VersionState.Release;
    /// <summary> URL of the screenplay download </summary>
    public string screenplayPath;
    /// <summary> URL of the loca download </summary>
    public string locaPath;
    /// <summary> Unity scene name of the main menu (without language suffix) </summary>
    public string mainMenuScene;
}
