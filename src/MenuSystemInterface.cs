using UnityEngine;

/// <summary> Base of the menus (MenuSystem, SaveMenuScript). The active menu is Data.menuSystem; InputManager passes the menu input to it. </summary>
public abstract class MenuSystemInterface : MonoBehaviour
{
	/// <summary> Menu registers itself as Data.menuSystem on start. </summary>
	public bool isActiveOnStart = false;
	public bool isActive = false;
	/// <summary> True if a button is selected; false until the first direction input or mouse over. </summary>
	public bool selected = false;
	/// <summary> Frames of a held direction until the selection moves on. </summary>
	public int delay = 0;
	public int furtherDelay = 10;
	public int selectionPointer = -1;

	public MenuButton[] Buttons;
	public MenuButton[] definedButtons;
	/// <summary> Button added to the buttons which aborts the menu. </summary>
	public MenuButton abortButton;
	/// <summary> Menu shown on abort. </summary>
	public MenuSystemInterface abortMenu;
	public AudioClip switchSound;

	public abstract void Start();
	public abstract void Update();
	/// <summary> Called when the menu gets shown. </summary>
	public abstract void GotSwitchedTo(bool infoForNextMenu);
	/// <summary> Called when the menu gets left. </summary>
	public abstract void GotSwitchedFrom();
	public abstract void Initialize();
	public abstract void ResetDelay();
	public abstract void InputDirection(InputInterpreter.Direction direction);
	public abstract void ActionDirection(InputInterpreter.Direction direction);
	public abstract void SetPointer(int _index);
	public abstract void ClearSelection();
	public abstract void ActionInput();
	public abstract void AbortInput();
	public abstract void playSwitchSound();
	public abstract void DeactivateButtons();
	public abstract void ActivateButtons();
}
