/*
 * Shows a display panel while the player directly controls an object, and hides it again on abort.
 * If Options.DirectControl is off, StartGame only switches the state to CloseUp and never shows
 * the panel. Releasing the action input sends code 13 to ScriptInterpreter under this object's
 * numeric name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleControllerMiniGame : MiniGame
{
    public GameObject display;

    // Use this for initialization
    public override void Start()
    {
    }

    // Update is called once per frame
    public override void Update()
    {
    }

    public override void StartGame()
    {
        if (!Options.DirectControl)
        {
            Data.ChangeOverallGameState(Data.GameState.CloseUp);
            return;
        }
        display.SetActive(true);
        print("StartMiniGame");
        Data.objectSelectionScript.BlockSelection();
        Data.mouse.mouseModus = VirtualMouse.MouseModus.Menu;
    }

    public override void ActionInput(bool down)
    {
        if (!down)
        {
            // int.Parse requires the GameObject's name to be an integer.
            ScriptInterpreter.SetAction(int.Parse(gameObject.name), 13);
        }
    }

    /// <summary>
    /// Unlike the bool overload and CloseHard, this overload always returns to CloseUp and also
    /// sends code 11.
    /// </summary>
    public override void AbortInput()
    {
        display.SetActive(false);
        Data.ChangeOverallGameState(Data.GameState.CloseUp);
        ScriptInterpreter.SetAction(int.Parse(gameObject.name), 11);
    }

	public override void AbortInput (bool switchGameState)
	{
		display.SetActive(false);
		if (switchGameState) {
			Data.ChangeOverallGameState(Data.GameState.CloseUp);
		}
	}

	public override void CloseHard(bool switchGameState){
		display.SetActive(false);
		if (switchGameState) {
			Data.ChangeOverallGameState(Data.GameState.CloseUp);
		}
	}

	/// <summary>
	/// A second action press counts as a full abort, including the report to ScriptInterpreter.
	/// </summary>
	public override void Action2Input ()
	{
		AbortInput ();
	}

	public override void HorizontalInput(float horizontal)
    {
		
    }

	public override void VerticalInput(float vertical)
    {
    }

	public override void PointInput(Vector3 point, bool down)
	{
	}

	public override void Horizontal2Input (float horizontal)
	{
	}

	public override void Vertical2Input (float vertical)
	{
		
	}

	public override void OptionsGotChanged(){
	}

}
