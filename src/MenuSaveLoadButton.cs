using UnityEngine;

/// <summary> Slot button of the SaveMenuScript: saves into a slot, saves a new slot or loads a slot (or the auto save). </summary>
public class MenuSaveLoadButton : MenuButtonAction
{
	public enum ActionType
	{
		SaveButton,
		LoadButton,
		NewSave,
		AutoLoad
	}
	public ActionType action;
	/// <summary> Index of the save game in SaveGameManager.saveGames, -1 for a new one. </summary>
	public int index;

	public override void Action()
	{
		SaveMenuScript saveMenu = Data.menuSystem as SaveMenuScript;
		switch (action)
		{
		case ActionType.NewSave:
			SaveGameManager.UpdateSaveGame(-1);
			SaveGameManager.SaveSlot(SaveGameManager.saveGames.Count - 1);
			SaveGameManager.LoadSaveGameInfos();
			saveMenu.GotSwitchedTo(true);
			break;
		case ActionType.SaveButton:
			SaveGameManager.UpdateSaveGame(index);
			SaveGameManager.SaveSlot(index);
			SaveGameManager.LoadSaveGameInfos();
			saveMenu.GotSwitchedTo(true);
			break;
		case ActionType.LoadButton:
			CloseMenu(saveMenu);
			SaveGameManager.LoadFromSlot(index);
			break;
		case ActionType.AutoLoad:
			CloseMenu(saveMenu);
			SaveGameManager.LoadAutoSave();
			break;
		}
	}

	/// <summary> Leaves the menus before a save game is loaded; the loaded game starts in the Normal state. </summary>
	private void CloseMenu(SaveMenuScript saveMenu)
	{
		saveMenu.GotSwitchedFrom();
		saveMenu.gameObject.SetActive(false);
		if (Data.inGameMenu)
		{
			Data.inGameMenu.SetActive(false);
		}
		Data.menuSystem = null;
		Time.timeScale = 1f;
		Data.ChangeOverallGameState(Data.GameState.Normal);
	}

	public override void InputLeft(){}

	public override void InputRight(){}

	/// <summary> Shows picture and date of the slot. </summary>
	public override void GotSelected()
	{
		SaveMenuScript saveMenu = Data.menuSystem as SaveMenuScript;
		if (saveMenu)
		{
			saveMenu.UpdateActiveSlot(index, action.ToString());
		}
	}

	public override void GotDeselected(){}

	public override void UpdateState(){}
}
