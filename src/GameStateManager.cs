using UnityEngine;

/// <summary> Keeps the active and the overall game state. Data.gameState / Data.overallGameState relay to it. </summary>
[AddComponentMenu("Global/Game State Manager")]
public class GameStateManager : MonoBehaviour
{
    /// <summary> State the input currently works in (e.g. InGameMenu, Loading, Pause over the overall state). </summary>
    private Data.GameState activeGameState = Data.GameState.Loading;
    /// <summary> State the game returns to after a temporary state. </summary>
    private Data.GameState overallGameState = Data.GameState.Loading;

    void Awake()
    {
        Data.gameStateManager = this;
    }

    public Data.GameState ActiveGameState()
    {
        return activeGameState;
    }

    public Data.GameState OverallGameState()
    {
        return overallGameState;
    }

    /// <summary> Changes only the active game state; the overall state stays. The in-game menu and the pause stop the time;
    /// the pause also stops the interpreter, the texts and the sounds and shows the pause panel (InputManager_LH2 resumes them). </summary>
    public void ChangeGameState(Data.GameState newState)
    {
        activeGameState = newState;
        if (newState == Data.GameState.Pause)
        {
            ScriptInterpreter.Pause();
            Data.TM.Pause();
            Data.SoundM.PauseAllSounds();
            Data.interfaceManager.ShowPause();
        }
        if (newState == Data.GameState.Pause || newState == Data.GameState.InGameMenu)
        {
            Time.timeScale = 0f;
        }
    }

    /// <summary> Changes the overall game state and makes it the active one. Back in Normal, a quest that waited shows. </summary>
    public void ChangeOverallGameState(Data.GameState newState)
    {
        overallGameState = newState;
        activeGameState = newState;
        if (newState == Data.GameState.Normal && Data.questManager.waitForQuest)
        {
            Data.questManager.Resume();
        }
    }
}
