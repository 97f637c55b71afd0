/*
 * Menu logic around one shared selection, held in selectionPointer and selected, that MenuButton's
 * mouse-over also drives through Data.menuSystem. Start or GotSwitchedTo makes the menu
 * Data.menuSystem, so it is the one receiving input. Direction input moves the pointer through
 * SetPointer, which deselects the old button's MenuButtonAction and selects the new one's.
 * ActionInput runs the selected action, and AbortInput hands over to abortMenu. Initialize has to
 * run first, because SetPointer and the mouse check both assume each button's index equals its
 * place in Buttons.
 */
using UnityEngine;

/// <summary>
/// General menu: a list of MenuButtons. Directions (keys, pad) or the mouse over a button select a button,
/// ActionInput runs the MenuButtonAction of the selected button, AbortInput switches to the abortMenu.
/// </summary>
[AddComponentMenu("Menu/Menu System")]
public class MenuSystem : MenuSystemInterface
{
	public override void Start()
	{
		// Indices are set before registering, so no mouse-over or direction input can see stale
		// indices.
		Initialize();
		if (isActiveOnStart)
		{
			isActive = true;
			Data.menuSystem = this;
		}
	}

	public override void Update()
	{
	}

	/// <summary> A menu active on start (the main menu's) is the active menu again whenever the main menu gets loaded. </summary>
	void OnLevelWasLoaded()
	{
		if (isActiveOnStart && Data.overallGameState == Data.GameState.MainMenu)
		{
			// Rerunning Start renumbers the buttons and registers this menu again;
			// selectionPointer and selected keep their old values.
			Start();
		}
	}

	public override void GotSwitchedTo(bool infoForNextMenu)
	{
		// Buttons are enabled first because SetPointer, ActionInput and MenuButton's mouse-over
		// all ignore disabled buttons.
		ActivateButtons();
		for (int i = 0; i < Buttons.Length; i++)
		{
			if (Buttons[i].GetComponent<MenuButtonAction>())
			{
				Buttons[i].GetComponent<MenuButtonAction>().UpdateState();
			}
		}
		if (abortButton != null)
		{
			abortButton.gameObject.SetActive(true);
		}
		isActive = true;
		Data.menuSystem = this;
	}

	public override void GotSwitchedFrom()
	{
		// The next GotSwitchedTo then starts with no button highlighted, and the abort button
		// hides with the menu.
		ClearSelection();
		if (abortButton != null)
		{
			abortButton.gameObject.SetActive(false);
		}
	}

	/// <summary> The index of a button is its place in Buttons. </summary>
	public override void Initialize()
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].index = i;
		}
	}

	public override void ResetDelay()
	{
		delay = 0;
	}

	public override void InputDirection(InputInterpreter.Direction direction)
	{
		// This runs on every call, before the delay check, so a held direction moves an option bar
		// each frame while the selection moves only on some calls.
		ActionDirection(direction);

		// Trace with furtherDelay 10: the first call acts and sets delay to 10, the next ten calls
		// count it down to 0, and the twelfth acts again; ResetDelay makes the next press act at
		// once.
		if (delay == 0)
		{
			delay = furtherDelay;
			if (!selected)
			{
				// The first direction input only selects button 0, whatever the direction.
				SetPointer(0);
			}
			else
			{
				switch (direction)
				{
				case InputInterpreter.Direction.left:
					// The option widgets below then get the input from whichever button is
					// selected after the move; without a leftDirection the pointer stays where it
					// is.
					if (Buttons[selectionPointer].forceDirection && Buttons[selectionPointer].leftDirection)
					{
						SetPointer(Buttons[selectionPointer].leftDirection.index);
					}
					if (Buttons[selectionPointer].gameObject.GetComponent<MenuOptionSelection>())
					{
						Buttons[selectionPointer].gameObject.GetComponent<MenuOptionSelection>().InputLeft();
					}
					if (Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
					{
						Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().InputLeft();
					}
					break;
				case InputInterpreter.Direction.right:
					if (Buttons[selectionPointer].forceDirection && Buttons[selectionPointer].rightDirection)
					{
						SetPointer(Buttons[selectionPointer].rightDirection.index);
					}
					if (Buttons[selectionPointer].gameObject.GetComponent<MenuOptionSelection>())
					{
						Buttons[selectionPointer].gameObject.GetComponent<MenuOptionSelection>().InputRight();
					}
					if (Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
					{
						Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().InputRight();
					}
					break;
				case InputInterpreter.Direction.down:
					// With forceDirection but no downDirection, down does nothing; without
					// forceDirection the pointer moves to the next index, which SetPointer wraps.
					if (Buttons[selectionPointer].forceDirection)
					{
						if (Buttons[selectionPointer].downDirection)
						{
							SetPointer(Buttons[selectionPointer].downDirection.index);
						}
					}
					else
					{
						SetPointer(selectionPointer + 1);
					}
					break;
				case InputInterpreter.Direction.up:
					if (Buttons[selectionPointer].forceDirection)
					{
						if (Buttons[selectionPointer].upDirection)
						{
							SetPointer(Buttons[selectionPointer].upDirection.index);
						}
					}
					else
					{
						SetPointer(selectionPointer - 1);
					}
					break;
				}
			}
		}
		else
		{
			delay--;
		}
	}

	/// <summary> Held left/right moves an option bar each frame. </summary>
	public override void ActionDirection(InputInterpreter.Direction direction)
	{
		// The selected check stops option bars reacting before any button has been chosen.
		if (selectionPointer < 0 || !selected)
		{
			return;
		}
		switch (direction)
		{
		case InputInterpreter.Direction.left:
			if (Buttons[selectionPointer].gameObject.GetComponent<MenuOptionBar>())
			{
				Buttons[selectionPointer].gameObject.GetComponent<MenuOptionBar>().InputLeft();
			}
			break;
		case InputInterpreter.Direction.right:
			if (Buttons[selectionPointer].gameObject.GetComponent<MenuOptionBar>())
			{
				Buttons[selectionPointer].gameObject.GetComponent<MenuOptionBar>().InputRight();
			}
			break;
		}
	}

	/// <summary> Selects the button at _index; up from the first goes to the last and down from the last to the first. Inactive or disabled buttons are not selected (nor anything in a menu without buttons). </summary>
	public override void SetPointer(int _index)
	{
		if (Buttons.Length == 0)
			return;
		// With four buttons, -1 becomes 3 and 4 becomes 0.
		if (_index < 0)
			_index = Buttons.Length - 1;
		if (_index >= Buttons.Length)
			_index = 0;

		// An inactive or disabled target leaves the pointer as it was, plays no sound and is not
		// skipped over.
		if (Buttons[_index].gameObject.activeSelf && Buttons[_index].enabled)
		{
			// The old action hears GotDeselected before the pointer moves and the new one hears
			// GotSelected after, so a save slot button can update the preview for its own index.
			if (selectionPointer != -1 && Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
			{
				Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().GotDeselected();
			}
			playSwitchSound();

			if (selectionPointer != -1)
			{
				Buttons[selectionPointer].DeHighlight();
			}
			selectionPointer = _index;
			selected = true;

			Buttons[selectionPointer].Highlight();

			if (Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
			{
				Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().GotSelected();
			}
		}
	}

	public override void ClearSelection()
	{
		// A pointer beyond the current Buttons is only reset, without touching any button.
		if (selectionPointer != -1 && selectionPointer < Buttons.Length)
		{
			Buttons[selectionPointer].DeHighlight();
			if (Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
			{
				Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().GotDeselected();
			}
		}
		selected = false;
		selectionPointer = -1;
	}

	public override void ActionInput()
	{
		// Buttons disabled by DeactivateButtons cannot fire even while they are selected.
		if (selectionPointer >= 0 && selected && Buttons[selectionPointer].enabled && Buttons[selectionPointer].GetComponent<MenuButtonAction>())
		{
			Buttons[selectionPointer].GetComponent<MenuButtonAction>().Action();
		}
	}

	public override void AbortInput()
	{
		ClearSelection();
		// Without an abortMenu, aborting only clears the selection and this menu stays active.
		if (abortMenu != null)
		{
			abortMenu.gameObject.SetActive(true);
			// The abort menu becomes Data.menuSystem before this object is deactivated, so input
			// goes straight to it.
			Data.menuSystem = abortMenu;
			abortMenu.GotSwitchedTo(false);
			this.gameObject.SetActive(false);
			GotSwitchedFrom();
		}
	}

	public override void playSwitchSound()
	{
		if (switchSound != null)
		{
			Data.SoundM.Start2DSound(switchSound);
		}
	}

	public override void DeactivateButtons()
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].enabled = false;
		}
	}

	public override void ActivateButtons()
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].enabled = true;
		}
	}
}
