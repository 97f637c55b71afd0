using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ScriptInterpreterUpdate is an internal part of the ScriptInterpreter, that calls it`s method to set the order of the skript-lines. (when a timer is finished). You can add additional timers, or use timers for Triggers (should easily be possible if wanted).
/// </summary>
[AddComponentMenu("Main/Global Slaves/SInterpreter Update")]
public class SInterpreterUpdate : MonoBehaviour
{
    private Dictionary<string, float> timerTable = new Dictionary<string, float>();
    private ArrayList keys = new ArrayList();
    /// <summary>
    /// The timing. Whether the speech timer has already been worked out. Use this, to temporary change (-1) the gamestate to game in a cutscene, so only a short part of the scene can be played, before the game is stopped again.
    /// </summary>
    public float timing = -3f;

    /// <summary>
    /// The paused variable of the update. Use it, if wished not to set orders temporary.
    /// </summary>
    bool paused;

    /// <summary>
    /// Start this instance. Needed initialisation.
    /// </summary>
    void Start()
    {
        ScriptInterpreter.SI_Update = this;
        AddTimer("wait", -1f);
        AddTimer("Animation", -2f);
        AddTimer("ExtraAnimation", -1f);
        AddTimer("speech", -1f);
        timing = -1f;
    }

    void Update()
    {
        if (paused) {
            return;
        }

        if (timing != -3f)
        {
            timing = timerTable["speech"];
        }

        foreach (string key in keys)
        {
            if (timerTable[key] >= 0f)
            {
                timerTable[key] -= Time.deltaTime;
            }
        }

        if (timerTable["wait"] > -1f && timerTable["wait"] < 0f)
        {
            timerTable["wait"] = -1f;
            ScriptInterpreter.interpreterWorkWait = true;
            if (Data.videoManager2.videoState == VideoManager_v2.VideoState.WaitingForInterpreter) {
                Data.videoManager2.ResumeToNormal();
            }
            print("wait");
        }

        if (timerTable["Animation"] > -1f && timerTable["Animation"] < 0f)
        {
            timerTable["Animation"] = -2f;
            ScriptInterpreter.interpreterWorkAnimation = true;
            print("Animation");
        }

        if (timerTable["ExtraAnimation"] > -1f && timerTable["ExtraAnimation"] < 0f)
        {
            timerTable["ExtraAnimation"] = -1f;
            ScriptInterpreter.interpreterWorkAnimation = true;
            print("ExtraAnimation");
        }

        if (timerTable["speech"] > -1f && timerTable["speech"] < 0f)
        {
            timerTable["speech"] = -1f;
            ScriptInterpreter.interpreterWorkSpeech = true;
            if (!ScriptInterpreter.cutsceneIsFromAnimation)
            {
                ScriptInterpreter.WantsToChangeGameState(Data.overallGameState);
            }
            ScriptInterpreter.cutsceneIsFromText = false;
        }

        if (ScriptInterpreter.interpreterWork)
        {
            ScriptInterpreter.SetOrder();
        }
    }

    /// <summary>
    /// Starts a certain timer.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="time">Time.</param>
    public void StartTimer(string name, float time)
    {
        timerTable[name] = time;
        print("Start Timer: " + name + "Time: " + time);
    }

    /// <summary>
    /// Adds the timer. (is internally used to automatically add timers such as "wait" and "speech")
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="defaultTime">Default time.</param>
    public void AddTimer(string name, float defaultTime)
    {
        timerTable.Add(name, defaultTime);
        keys.Add(name);
    }

    /// <summary>
    /// Stops the timer hard. If you end it hard, it won`t continue the script. SO, it is not used internally.
    /// </summary>
    /// <param name="name">Name.</param>
    public void StopTimerHard(string name)
    {
        timerTable[name] = -1f;
    }

    /// <summary>
    /// Pause this instance.
    /// </summary>
    public void Pause() {
        paused = true;
    }

    /// <summary>
    /// Resume this instance.
    /// </summary>
    public void Resume() {
        paused = false;
    }

}
