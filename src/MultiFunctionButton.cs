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
			base.gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
	}

	private void OnMouseOver()
	{
		if (parentButton != null)
		{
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
		MultiFunctionButton[] array = childButtons;
		foreach (MultiFunctionButton multiFunctionButton in array)
		{
			multiFunctionButton.gameObject.SetActive(value: true);
		}
	}

	private void HideChilds()
	{
		MultiFunctionButton[] array = childButtons;
		foreach (MultiFunctionButton multiFunctionButton in array)
		{
			multiFunctionButton.gameObject.SetActive(value: false);
		}
	}

	private void Action()
	{
	}
}
