/*
 * Runs a pick-the-object mini-game over the possibleObjects array and highlights one object at a
 * time by moving it from normalLayer to selectionLayer. With mouse control, Update casts a ray
 * each frame from the active camera through the virtual cursor. With a gamepad, HorizontalInput
 * steps through the array instead. Releasing the action input calls Action(true) on the
 * highlighted object and then CheckObjects, which reports to ScriptInterpreter only when no object
 * is in the Wrong state. StartGame must run first, because Update does nothing until isActive is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CrossRelationGame : MiniGame
{
    public CrossRelatedObject[] possibleObjects;

    public int normalLayer;

    public int selectionLayer;

    private float selectDelayCounter;
    public float selectDelay = 0.4f;
    private bool isActive;
    public LayerMask objectLayers;

    /// <summary>
    /// A value of -1 means nothing is highlighted, so every layer swap checks for it before
    /// indexing possibleObjects.
    /// </summary>
    public int objectPointer = -1;

    // Use this for initialization
    public override void Start()
    {
    }

    // Update is called once per frame
    public override void Update()
    {
        // The counter can drop slightly below zero, and HorizontalInput treats any value at or
        // below zero as ready.
        if (selectDelayCounter > 0)
        {
            selectDelayCounter -= Time.deltaTime;
        }

        // Raycasting is skipped under gamepad control, so the highlight then changes only through
        // HorizontalInput.
        if (isActive && !Options.isGamepadControl())
        {
            Ray ray = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(Data.mouse.cursorPositionRelative);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000, (int) objectLayers))
            {
                if (hit.collider.tag == "IObject_Close" && hit.collider.gameObject.GetComponent<CrossRelatedObject>())
                {
                    // SetObject uses the object's own index field as its array slot, so each
                    // object's index must match its position in possibleObjects.
                    SetObject(hit.collider.gameObject.GetComponent<CrossRelatedObject>().index);
                }
                else
                {
                    // Hitting an untagged collider, or missing every collider, clears the
                    // highlight instead of keeping the last one.
                    if (objectPointer != -1)
                    {
                        possibleObjects[objectPointer].gameObject.layer = normalLayer;
                        objectPointer = -1;
                    }
                }
            }
            else
            {
                if (objectPointer != -1)
                {
                    possibleObjects[objectPointer].gameObject.layer = normalLayer;
                    objectPointer = -1;
                }
            }
        }
    }

    public override void StartGame()
    {
        Data.objectSelectionScript.BlockSelection();
        Data.mouse.mouseModus = VirtualMouse.MouseModus.Cross;
        CheckOptions();
        isActive = true;
        // gameObject.name must parse as an integer, or int.Parse throws here and in CheckObjects.
        ScriptInterpreter.SetAction(int.Parse(gameObject.name), 13);
    }

    public override void ActionInput(bool down)
    {
        if (!down)
        {
            if (objectPointer != -1)
            {
                possibleObjects[objectPointer].Action(true);
                CheckObjects();
            }
        }
    }

    public override void AbortInput()
    { 
		AbortInput (true);
    }

	public override void AbortInput (bool switchGameState)
	{
		CloseHard (switchGameState);
	}

	public override void CloseHard(bool switchGameState){
		// When closeable is false, the call does nothing and the game stays active.
		if (closeable) {
			isActive = false;
			if (switchGameState) {
				Data.ChangeOverallGameState (Data.GameState.Normal);
			}
			// Disabling the component stops Update, so no further raycasts change the highlight.
			enabled = false;
			ScriptInterpreter.SwitchCam ("player,true,1)");
		}
	}

    public void MenuInput(int componentIndex)
    {
    }

	public override void Action2Input ()
	{
		AbortInput ();
	}

	public override void HorizontalInput(float horizontal)
    {
        if (selectDelayCounter <= 0 && horizontal != 0)
        {
            // The step wraps around at both ends. With three objects, moving right from 2 gives 3,
            // which equals Length and wraps to 0. Moving left from -1 (nothing selected) gives -2,
            // which wraps to 2.
            int pointer = objectPointer;
            if (horizontal > 0)
            {
                pointer++;
                if (pointer == possibleObjects.Length)
                {
                    pointer = 0;
                }
            }
            else
            {
                pointer--;
                if (pointer < 0)
                {
                    pointer = possibleObjects.Length - 1;
                }
            }
            SetObject(pointer);
            selectDelayCounter = selectDelay;
        }
    }

public override void VerticalInput(float vertical)
    {
    }

public override void PointInput(Vector3 point, bool down)
	{
		// The clicked point is ignored, because the hover raycast in Update has already chosen the
		// target.
		ActionInput(down);
	}

	public override void Horizontal2Input (float horizontal)
	{
	}

	public override void Vertical2Input (float vertical)
	{
	}

    public void SetObject(int index)
    {
        if (objectPointer != -1)
        {
            possibleObjects[objectPointer].gameObject.layer = normalLayer;
        }
        objectPointer = index;
        possibleObjects[objectPointer].gameObject.layer = selectionLayer;
    }

    public void SelectObject(int index)
    {
    }

    public void DeSelectObject()
    {
    }

    public void CheckObjects()
    {
        // The loop stops at the first Wrong object and prints its name, so only one offender is
        // logged per check.
        bool success = true;
        foreach (CrossRelatedObject _object in possibleObjects)
        {
            if (_object.state == CrossRelatedObject.State.Wrong)
            {
                success = false;
                print(_object.gameObject.name);
                break;
            }
        }
        if (success)
        {
            ScriptInterpreter.SetAction(int.Parse(gameObject.name), 11);
        }
    }

    public void CheckOptions()
    {
        // A gamepad turns off the virtual cursor, and any other control shows it as a cross.
        if (Options.isGamepadControl())
        {
            Data.mouse.mouseModus = VirtualMouse.MouseModus.Disabled;
        }
        else
        {
            Data.mouse.mouseModus = VirtualMouse.MouseModus.Cross;
        }
    }

	/// <summary>
	/// Re-applying the cursor mode lets a control change made mid-game take effect at once.
	/// </summary>
	public override void OptionsGotChanged(){
		CheckOptions ();
	}

    public void setDisplays(bool active)
    {
    }
}
