using UnityEngine;

/// <summary>
/// Button of the in-game menu (Data.inGameMenu): continues the game, opens a sub menu (the save menu to save or to load,
/// the options menu) or asks through the requester (EventMenuMain) whether to go back to the main menu.
/// </summary>
public class InGameMenuButton : MenuButtonAction
{
	public enum ActionType
	{
		Continue,
		Save,
		Load,
		Options,
		MainMenu
	}
	public ActionType action;
	/// <summary> Menu opened by Save, Load and Options (with the save games and their pictures listed anew); its abortMenu leads back to the in-game menu. </summary>
	public MenuSystemInterface subMenu;
	/// <summary> Requester with the buttons yes (0) and no (1) </summary>
	public EventMenuMain requester;

	public override void Action()
	{
		switch (action)
		{
		case ActionType.Continue:
			CloseMenu();
			Data.ChangeOverallGameState(Data.overallGameState);
			break;
		case ActionType.Save:
		case ActionType.Load:
		case ActionType.Options:
			Data.menuSystem.ClearSelection();
			Data.inGameMenu.SetActive(false);
			SaveGameManager.LoadSaveGameInfos();
			subMenu.gameObject.SetActive(true);
			subMenu.GotSwitchedTo(action == ActionType.Save);
			break;
		case ActionType.MainMenu:
			requester.SetButton(0, BackToMainMenu);
			requester.SetButton(1, StayInGame);
			break;
		}
	}

	private void CloseMenu()
	{
		Data.inGameMenu.SetActive(false);
		Data.menuSystem = null;
		Time.timeScale = 1f;
	}

	private void BackToMainMenu()
	{
		requester.gameObject.SetActive(false);
		CloseMenu();
		Data.ChangeOverallGameState(Data.GameState.Cutscene);
		ScriptInterpreter.BackToMenuScript();
	}

	private void StayInGame()
	{
		requester.Reset();
	}

	public override void InputLeft(){}

	public override void InputRight(){}

	public override void GotSelected(){}

	public override void GotDeselected(){}

	public override void UpdateState(){}
}
