using UnityEngine;

/// <summary> Option button of the DialogManager; the object is named after the screenplay row of its option. </summary>
public class MenuDialogButton : MenuButtonAction
{
	public enum ActionType
	{
		/// <summary> Runs the option and shows the dialog again afterwards. </summary>
		DialogButton,
		/// <summary> Stops the answer timer, ends the dialog and runs the option. </summary>
		DialogEndButton
	}
	public ActionType action;

	public override void Action()
	{
		if (!enabled)
		{
			return;
		}
		int row = int.Parse(gameObject.name);
		switch (action)
		{
		case ActionType.DialogButton:
			Data.dialogManager.ButtonOrTimeResult();
			ScriptInterpreter.SetAction(row);
			ScriptInterpreter.PushOrder(0, 0, 0, "displayDialog()", true);
			break;
		case ActionType.DialogEndButton:
			Data.dialogManager.ButtonOrTimeResult();
			Data.dialogManager.EndDialog();
			ScriptInterpreter.SetAction(row);
			break;
		}
	}

	public override void InputLeft(){}

	public override void InputRight(){}

	public override void GotSelected(){}

	public override void GotDeselected(){}

	public override void UpdateState(){}
}
