/*
 * Shows this menu with a callback bound to one button and parks the previously current menu in
 * holdMenu. Reset restores that parked menu, so SetButton must run first.
 */
using UnityEngine;

public class EventMenuMain : MonoBehaviour {
	public delegate void ButtonClickAction();
	public EventMenuButton[] buttons;
	private MenuSystemInterface holdMenu;
	public enum MenuActions{
		Hide,
		Disable
	}
	public MenuActions previousMenuAction;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetButton(int index,ButtonClickAction function)
	{
		print("SetButton");
		print(index);
		// Clearing first stops handlers from an earlier call from firing alongside the new one.
		buttons [index].ClearFunction ();
		buttons[index].OnClicked+=function;

		// If this menu is already current, holdMenu keeps whatever value it had before.
		if (Data.menuSystem != gameObject.GetComponent<MenuSystemInterface>()) {
			this.holdMenu = Data.menuSystem;
			if (previousMenuAction == MenuActions.Hide) {
				this.holdMenu.gameObject.SetActive (false);
			} else {
				this.holdMenu.DeactivateButtons ();
			}
			print ("HoldMenu");
		} 
		gameObject.GetComponent<MenuSystem>().GotSwitchedTo(true);

		Data.menuSystem = gameObject.GetComponent<MenuSystemInterface>();
			gameObject.SetActive(true);

	}
	public void Reset(bool infoForNextMenu = true)
	{
		gameObject.GetComponent<MenuSystem>().GotSwitchedFrom();
		Data.menuSystem = holdMenu;
		holdMenu.GotSwitchedTo (infoForNextMenu);
		this.holdMenu.gameObject.SetActive (true);
		this.holdMenu.ActivateButtons();
		gameObject.SetActive (false);
	}


}
