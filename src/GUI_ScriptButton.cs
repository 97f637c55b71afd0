/*
 * On mouse release, restores normal game state, blocks one click, and runs the script action
 * numbered by this object's name.
 */
using UnityEngine;

[AddComponentMenu("Normal/Menu/GUI_ScriptButton")]
public class GUI_ScriptButton : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnMouseUp()
    {
        Data.ChangeOverallGameState(Data.GameState.Normal);
        Data.inputManager.BlockClickOnce();
        ScriptInterpreter.SetAction(int.Parse(name));
    }
}
