using UnityEngine;

/// <summary> Plays the animated cutscenes of the screenplay command startCutscene(name). The interpreter waits until the cutscene ends. </summary>
public class CutsceneManager : MonoBehaviour
{
    /// <summary> Cutscene objects, each with an Animation (and its own camera). </summary>
    public GameObject[] cutscenes;
    private GameObject activeCutscene;

    void Awake()
    {
        Data.cutsceneManager = this;
    }

    void Update()
    {
        if (activeCutscene != null && !activeCutscene.GetComponent<Animation>().isPlaying)
        {
            EndCutscene();
        }
    }

    public void StartCutscene(string cutsceneName)
    {
        foreach (GameObject cutscene in cutscenes)
        {
            if (cutscene.name == cutsceneName)
            {
                activeCutscene = cutscene;
            }
        }
        activeCutscene.SetActive(true);
        activeCutscene.GetComponent<Animation>().Play(activeCutscene.GetComponent<Animation>().clip.name);
        ScriptInterpreter.interpreterWork = false;
    }

    private void EndCutscene()
    {
        activeCutscene.SetActive(false);
        activeCutscene = null;
        CameraManager.ActiveCamSetting.GetComponent<Camera>().enabled = true;
        ScriptInterpreter.interpreterWork = true;
    }
}
