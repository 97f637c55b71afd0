/*
 * Nested pop-out buttons: every button with a parent hides itself at start and appears only when
 * its parent opens. A Direct parent shows its children on hover or press, depending on
 * directFunction, and hides them on exit or release. A hovered child sets its parent's
 * keepParentOpen, so moving the pointer from parent to child does not close the group. Action
 * buttons call Action, which has an empty body.
 */
using UnityEngine;

public class MultiFunctionButton : MonoBehaviour
{
	public enum Function
	{
		Action,
		Direct,
		None
	}

	public enum DirectFunction
	{
		Over,
		Press
	}

	public MultiFunctionButton[] childButtons;

	public DirectFunction directFunction;

	public Function function;

	public bool keepParentOpen;

	public MultiFunctionButton parentButton;

	private void Start()
	{
		if (parentButton != null)
		{
			gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	private void OnMouseOver()
	{
		if (parentButton != null)
		{
			// Keeps the parent's children up while this child is hovered; OnMouseExit on the child
			// clears it again.
			parentButton.keepParentOpen = true;
		}
		if (function == Function.Direct && directFunction == DirectFunction.Over)
		{
			ShowChilds();
		}
	}

	private void OnMouseDown()
	{
		if (function == Function.Direct && directFunction == DirectFunction.Press)
		{
			ShowChilds();
		}
	}

	private void OnMouseUp()
	{
		if (function == Function.Action)
		{
			Action();
		}
		else if (function == Function.Direct && directFunction == DirectFunction.Press)
		{
			HideChilds();
		}
	}

	private void OnMouseExit()
	{
		// A Direct button closes its children only when none of them holds it open, and then
		// releases its own parent as well.
		if (function == Function.Direct && !keepParentOpen)
		{
			HideChilds();
			if (parentButton != null)
			{
				parentButton.keepParentOpen = false;
			}
		}
		else if (function != Function.Direct && parentButton != null)
		{
			parentButton.keepParentOpen = false;
		}
	}

	private void ShowChilds()
	{
		foreach (MultiFunctionButton childButton in childButtons)
		{
			childButton.gameObject.SetActive(true);
		}
	}

	private void HideChilds()
	{
		foreach (MultiFunctionButton childButton in childButtons)
		{
			childButton.gameObject.SetActive(false);
		}
	}

	private void Action()
	{
	}
}
