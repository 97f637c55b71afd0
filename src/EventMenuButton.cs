/*
 * Runs whatever handlers are attached to OnClicked when the button is activated, then drops them.
 */
using UnityEngine;

public class EventMenuButton : MenuButtonAction
{
	public event EventMenuMain.ButtonClickAction OnClicked;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void ClearFunction()
	{
		OnClicked = null;
	}

	public override void Action ()
	{
		if (OnClicked != null) {
			OnClicked();
		}
		// Handlers are cleared after the call, so they run on one press only until SetButton
		// attaches new ones.
		OnClicked = null;
	}

	public override void InputLeft()
	{
		
	}

	public override void InputRight()
	{
		
	}

	public override void GotSelected ()
	{
	}

	public override void GotDeselected ()
	{
	}
	public override void UpdateState ()
	{
	}


	}
