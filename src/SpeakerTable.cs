using UnityEngine;

/// <summary> Scene objects of the screenplay by name, also inactive ones (SceneInfos.speakerTable). </summary>
public class SpeakerTable : MonoBehaviour
{
    public GameObject[] objects;

    public GameObject GetObject(string objName)
    {
        foreach (GameObject obj in objects)
        {
            if (obj != null && obj.name == objName.Trim())
            {
                return obj;
            }
        }
        return null;
    }
}
