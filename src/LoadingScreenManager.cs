using UnityEngine;

/// <summary> Shows and hides the loading screen while the SceneLoader loads a scene. </summary>
[AddComponentMenu("Main/Loading Screen Manager")]
public class LoadingScreenManager : MonoBehaviour
{
    /// <summary> Loading screen (GUITexture / GUIText objects) </summary>
    public GameObject loadingScreen;

    void Awake()
    {
        Data.loadScreenManager = this;
    }

    public void Show()
    {
        loadingScreen.SetActive(true);
    }

    public void Hide()
    {
        loadingScreen.SetActive(false);
    }
}
