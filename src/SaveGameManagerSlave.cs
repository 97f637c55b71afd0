using UnityEngine;
using System.Collections;

/// <summary> Coroutine host of the static SaveGameManager: loads the save game screenshots. </summary>
public class SaveGameManagerSlave : MonoBehaviour
{
    void Awake()
    {
        SaveGameManager.slave = this;
    }

    /// <summary> Loads "path.png" into SaveGameManager.pictures[slot]. </summary>
    public void LoadPicture(int slot, string path)
    {
        StartCoroutine(LoadPictureRoutine(slot, path));
    }

    private IEnumerator LoadPictureRoutine(int slot, string path)
    {
        // If SaveGameManager.pictures is replaced during the load, the check below drops the
        // texture rather than storing it. A failed load leaves the slot unchanged.
        Texture2D[] pictures = SaveGameManager.pictures;
        WWW www = new WWW("file://" + path + ".png");
        yield return www;
        if (string.IsNullOrEmpty(www.error) && pictures == SaveGameManager.pictures)
        {
            pictures[slot] = www.texture;
        }
        www.Dispose();
    }
}
