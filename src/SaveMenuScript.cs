/*
 * Drives a save/load slot menu: each time it is switched to, it rebuilds the slot buttons from
 * SaveGameManager's save list and floats a title text over each button, and it hides that text
 * again when the menu is left. In save mode the first button can become a new-save slot, and in
 * load mode an extra autosave button is shown. UpdateActiveSlot fills the preview picture and date
 * subtitle for the focused slot. InputDirection, SetPointer and ActionInput share the
 * selectionPointer, selected and delay state to move the highlight and fire button actions.
 */
using UnityEngine;
using System.Collections;

public class SaveMenuScript : MenuSystemInterface
{
	public GameObject autoSaveButton;
	public GUIText title;
	public GUIText subtitle;
	
	public GUIText buttonTextPrefab;

	public GUIText autoSaveButtonTextPrefab;
	
	public GameObject picture;
	public Vector3 buttonTextOffset;
	public Texture2D freeSlot;
	/// <summary>
	/// Text objects created in GotSwitchedTo, kept so they can be destroyed on the next switch or
	/// when the menu is left.
	/// </summary>
	ArrayList texts; 
	/// <summary>
	/// True while abortButton is appended to the end of Buttons, so the next GotSwitchedTo removes
	/// it before rebuilding.
	/// </summary>
	bool abortAdded = false;
	public bool showAutoSave = true;
	public GUIText autoSaveButtonTextHeaderPrefab;
	
	public string newSaveGameText = "Neuer Spielstand!";
	
	// Use this for initialization
	public override void Start () 
	{
		if (isActiveOnStart)
		{
			// A menu that starts active registers itself at once; inactive ones check their
			// indexes and hide until switched to.
			Data.menuSystem = this;
		}
		else
		{
			Initialize();
			this.gameObject.SetActive(false);
			title.gameObject.SetActive(false);
			subtitle.gameObject.SetActive(false);
			autoSaveButtonTextHeaderPrefab.gameObject.SetActive(false);
			buttonTextPrefab.gameObject.SetActive(false);
			if (autoSaveButtonTextPrefab)
			{
				autoSaveButtonTextPrefab.gameObject.SetActive(false);
			}
			picture.SetActive(false);
		}
	}
	
	// Update is called once per frame
	public override void Update () 
	{
	
	}
	
	public override void GotSwitchedTo(bool infoForNextMenu)
	{
		// Clears text from the previous visit so labels don't stack up across repeated switches.
		if (texts!=null && texts.Count>0)
		{
			foreach (GUIText guiT in texts)
			{
				if (guiT!=null)
				{
					GameObject.Destroy(guiT.gameObject);
				}
			}
		}
		
		
		// Removes the abort button appended last time, so the slot buttons are back at the front
		// and the abort button can be appended again at the end.
		if (abortAdded)
		{
			definedButtons = Buttons;
			int buttonCount = Buttons.Length-1;
			Buttons = new MenuButton[buttonCount];
			
			for (int i = 0; i < buttonCount; i++)
			{
				Buttons[i] = definedButtons[i];
			}
			
			abortAdded = false;
		}
		ActivateButtons();
		autoSaveButtonTextHeaderPrefab.gameObject.SetActive(false);
		// neues Spiel Funktion; 
		texts = new ArrayList();
		
		int stackCount = SaveGameManager.saveGames.Count;
		int j=0;
		int alreadyOne = 0;
		
		// infoForNextMenu true means save mode; false means load mode.
		if (infoForNextMenu)
		{
			// The last entry is skipped because it is expected to be a non-slot button.
			for (int i = 0; i < (Buttons.Length-1); i++)
			{
				print(i);
				MenuSaveLoadButton button = Buttons[i].gameObject.GetComponent<MenuSaveLoadButton>();
				button.action = MenuSaveLoadButton.ActionType.SaveButton;
			}
			
			// A free slot exists, so button 0 becomes the new-save entry and the save-game buttons
			// start one position later.
			if (stackCount<SaveGameManager.slotCount)
			{
				
				MenuButton tempButton = Buttons[j];
				
				tempButton.gameObject.SetActive(true);
				
				GUIText buttonText = Instantiate(buttonTextPrefab, tempButton.gameObject.transform.position + buttonTextOffset, Quaternion.identity); 
				
				 if (tempButton.GetComponent<GUI_SaP_ObjRelative>())
				{	
					
					
					if (!tempButton.GetComponent<GUI_SaP_ObjRelative>().adjusted)
					{
						tempButton.GetComponent<GUI_SaP_ObjRelative>().AdjustGUI();
					}
					buttonText.GetComponent<GUI_SaP_Text>().referenceObject = tempButton.gameObject.GetComponent<GUI_SaP_ObjRelative>();
					buttonText.GetComponent<GUI_SaP_Text>().Adjust();
				}
				
				buttonText.gameObject.SetActive(true);
				
				buttonText.text = newSaveGameText;
				
				tempButton.GetComponent<MenuSaveLoadButton>().index = SaveGameManager.saveGameCount;
				tempButton.gameObject.GetComponent<MenuSaveLoadButton>().action = MenuSaveLoadButton.ActionType.NewSave;
				
				// The final index for the new-save button is -1, which UpdateActiveSlot treats as
				// the empty slot.
				tempButton.gameObject.GetComponent<MenuSaveLoadButton>().index = -1;
				
				texts.Add(buttonText);
				j++;
				
				alreadyOne = 1;
			}
		}
		else
		{
			for (int i = 0; i<stackCount; i++)
			{
				Buttons[i].gameObject.GetComponent<MenuSaveLoadButton>().action = MenuSaveLoadButton.ActionType.LoadButton;
			}
		}
		
		// j continues from the new-save offset; with 2 saves and a free slot in save mode, buttons
		// 1 and 2 show saves 0 and 1. Buttons must hold at least that many entries.
		if (stackCount>0)
		{		
			for (int i = 0; i<stackCount; i++)
			{
				MenuButton tempButton = Buttons[j];
				tempButton.gameObject.SetActive(true);
				
				GUIText buttonText = Instantiate(buttonTextPrefab, tempButton.gameObject.transform.position + buttonTextOffset, Quaternion.identity); 
				
				 if (tempButton.GetComponent<GUI_SaP_ObjRelative>())
				{	
					
					
					if (!tempButton.GetComponent<GUI_SaP_ObjRelative>().adjusted)
					{
						tempButton.GetComponent<GUI_SaP_ObjRelative>().AdjustGUI();
					}
					buttonText.GetComponent<GUI_SaP_Text>().referenceObject = tempButton.gameObject.GetComponent<GUI_SaP_ObjRelative>();
					buttonText.GetComponent<GUI_SaP_Text>().Adjust();
				}
				
				buttonText.gameObject.SetActive(true);
				
				buttonText.text = SaveGameManager.saveGames[i].title;
				subtitle.text = SaveGameManager.saveGames[i].date;
				
				// The button's index points into SaveGameManager.saveGames, not into Buttons.
				Buttons[j].GetComponent<MenuSaveLoadButton>().index = i;
				
				texts.Add(buttonText);
				j++;
			}
		}
		
		
		// Hides unused slot buttons; SetPointer refuses inactive buttons, so navigation never
		// lands on them.
		for (int i = j; i < Buttons.Length; i++)
		{
			Buttons[i].gameObject.SetActive(false);
		}
		
		// The autosave button appears only in load mode and only when autosave info exists.
		if ((!infoForNextMenu)&&showAutoSave&&(SaveGameManager.autoSaveGameInfos != null))
		{
			autoSaveButton.SetActive(true);
			GUIText buttonText = Instantiate(autoSaveButtonTextPrefab, autoSaveButton.gameObject.transform.localPosition + buttonTextOffset, Quaternion.identity); 
			
			if (autoSaveButton.GetComponent<GUI_SaP_ObjRelative>())
			{	
				if (!autoSaveButton.GetComponent<GUI_SaP_ObjRelative>().adjusted)
				{
					autoSaveButton.GetComponent<GUI_SaP_ObjRelative>().AdjustGUI();
				}
				buttonText.GetComponent<GUI_SaP_Text>().referenceObject = autoSaveButton.gameObject.GetComponent<GUI_SaP_ObjRelative>();
				buttonText.GetComponent<GUI_SaP_Text>().Adjust();
			}
			
			buttonText.gameObject.SetActive(true);
			
			buttonText.text = SaveGameManager.autoSaveGameInfos.title;
			subtitle.text = SaveGameManager.autoSaveGameInfos.date;
			
			texts.Add(buttonText);
			
			if(autoSaveButtonTextHeaderPrefab){
			
				autoSaveButtonTextHeaderPrefab.gameObject.SetActive(true);
				autoSaveButtonTextHeaderPrefab.GetComponent<GUI_SaP_Text>().Adjust();
				
			}
			
		}
		
		// Appends the abort button as the last entry and gives it that position as its index,
		// since navigation uses index as the array position.
		if (abortButton != null)
		{
			definedButtons = Buttons;
			int buttonCount = Buttons.Length + 1;
			Buttons = new MenuButton[buttonCount];
			for (int i = 0; i < (buttonCount-1); i++)
			{
				Buttons[i] = definedButtons[i];
			}
			
			Buttons[buttonCount-1] = abortButton;
			abortButton.index = buttonCount-1;
			abortButton.gameObject.SetActive(true);
			
			abortAdded = true;
		}
		
		Data.menuSystem = this;
	}
	
	public override void GotSwitchedFrom()
	{
		// Assumes GotSwitchedTo has already created texts.
		foreach (GUIText guiT in texts)
		{
			GameObject.Destroy(guiT.gameObject);
		}
		if (abortButton != null)
		{
			abortButton.gameObject.SetActive(false);
		}
	}
	
	public void UpdateActiveSlot (int index, string btnInfo)
	{
		if (index >= 0)
		{
			// Sets the thread culture to match the active text language, so the date formats below
			// follow it.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			if (LocalizationOptionsManager.GetAliasOfActiveContent("text")=="ge")
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			
			// The autosave preview uses the second-to-last picture; the last one is kept for an
			// empty slot.
			if (btnInfo=="AutoLoad")
			{
				
				picture.GetComponent<GUITexture>().texture = SaveGameManager.pictures[SaveGameManager.pictures.Length-2];
				
				subtitle.text = SaveGameManager.autoSaveGameInfos.dateReal.ToShortDateString()+"-" + SaveGameManager.autoSaveGameInfos.dateReal.ToLongTimeString();
				
				// Puts the date and the time on separate lines.
				subtitle.text = subtitle.text.Replace("-", "\n");
				
			}
			else
			{
				
				picture.GetComponent<GUITexture>().texture = SaveGameManager.pictures[index];
				
				subtitle.text = SaveGameManager.saveGames[index].dateReal.ToShortDateString()+"-" + SaveGameManager.saveGames[index].dateReal.ToLongTimeString();
				
				subtitle.text = subtitle.text.Replace("-", "\n");
				
			}
			
			// Resets to the invariant culture so that later formatting elsewhere doesn't inherit
			// the menu's language.
			System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			
			subtitle.gameObject.SetActive(true);
			
			
		}
		else
		{
			// A negative index, such as the new-save button's -1, shows a placeholder date and the
			// last picture.
			subtitle.text = "--/--/----";
			picture.GetComponent<GUITexture>().texture = SaveGameManager.pictures[SaveGameManager.pictures.Length-1];
			subtitle.gameObject.SetActive(true);
		}
		subtitle.GetComponent<GUI_SaP_Text>().Adjust();
		
		picture.SetActive(true);
	}
	
	public override void Initialize ()
	{
		ArrayList numbers = new ArrayList();
		
		foreach (MenuButton menuB in Buttons)
		{
			// Duplicate indexes are rejected because SetPointer and forced directions use index as
			// the position in Buttons.
			if (numbers.Contains(menuB.index)) throw new System.Exception("Der Index \"" + menuB.index+ "\" wurde doppelt verwendet!");
			numbers.Add(menuB.index);
		}
	}
	
	public override void ResetDelay()
	{
		delay =0;
	}
	
	
	public override void InputDirection(InputInterpreter.Direction direction)
	{
		// Option-bar input runs on every call, without the delay throttle that applies to
		// navigation below.
		ActionDirection(direction);
		
		// delay counts down once per call; with furtherDelay 5, one move happens, the next 5 calls
		// only count down, and the 6th moves again.
		if (delay == 0)
		{
			// Falls der Anwender nach einen Neustart gleich nach unten gehen sollte scheint es nötig zu sein, die Bedingung "selected" einzuführen.
			// So erkennt das Spiel nach einem Restart, dass noch nichts ausgewählt wurde.
			// Für mehr Sicherheit gibt es eine Methode ResetAll(), in der die Variable selected und selectionPointer genullt werden, die automatisch nach dem Laden einer neuen Szene aufgerufen wird.
			delay = furtherDelay;
			// The first input after a reset only selects button 0 and doesn't move.
			if (!selected)
			{
				selected = true;
				SetPointer(0);
			}
			else
			{
				switch (direction)
				{	
				case InputInterpreter.Direction.left:
					// A forced left/right target is followed, and an option selection on the
					// current button receives the input as well.
					if (Buttons[selectionPointer].forceDirection && Buttons[selectionPointer].leftDirection)
					{
						SetPointer(Buttons[selectionPointer].leftDirection.index);
					}
					if (Buttons[selectionPointer].gameObject.GetComponent<MenuOptionSelection>())
					{
						Buttons[selectionPointer].gameObject.GetComponent<MenuOptionSelection>().InputLeft();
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
					break;
	
				case InputInterpreter.Direction.down:
					// With forceDirection set, only an explicit down target moves the pointer;
					// otherwise it steps to the next array entry.
					if (Buttons[selectionPointer].forceDirection)
					{
						if (Buttons[selectionPointer].downDirection)
						{
							SetPointer(Buttons[selectionPointer].downDirection.index);
						}
					}
					else
					{
						// SetPointer ignores positions out of range or on hidden buttons, so the
						// pointer stays where it is.
						SetPointer(selectionPointer+1);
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
						SetPointer(selectionPointer-1);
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
	
	public override void ActionDirection(InputInterpreter.Direction direction)
	{
		// -1 means nothing is selected, so there is no button to forward the input to.
		if (selectionPointer < 0)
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
	
	public override void SetPointer(int _index)
	{
		// Only existing, active buttons are accepted; anything else leaves the selection
		// unchanged.
		if (_index>=0 && (_index<Buttons.Length) && Buttons[_index].gameObject.activeSelf)
		{
			
			// The old button is told it lost selection before the highlight moves.
			if (selectionPointer!=-1 && Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
			{
				
				Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().GotDeselected();}
			playSwitchSound();
			
			if ( _index < 0 )
				_index = Buttons.Length -1;
			if ( _index == Buttons.Length )
				_index = 0;
			
			
			if (selectionPointer!=-1)
			{
				Buttons[selectionPointer].DeHighlight();
			}
			selectionPointer = _index;
			selected = true;
			
			// Highlight and GotSelected happen after selectionPointer is updated, so they refer to
			// the new button.
			Buttons[selectionPointer].Highlight();
			
			if (Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>())
			{
				
				Buttons[selectionPointer].gameObject.GetComponent<MenuButtonAction>().GotSelected();
			}
		}
	}
	public override void ClearSelection()
	{
		if (selectionPointer!=-1)
		{
			Buttons[selectionPointer].DeHighlight();
		}
		selected = false;
		// -1 marks no selection, and SetPointer, ActionDirection and ActionInput all check for it.
		selectionPointer=-1;
		//Deactivated, because animation
		title.gameObject.SetActive(false);
		// Slot previews are hidden until UpdateActiveSlot shows them again.
		subtitle.gameObject.SetActive(false);
		picture.SetActive(false);
	}
	
	public override void ActionInput()
	{
		// An action fires only after a real selection, not on the first input that merely selects
		// button 0.
		if (selectionPointer >= 0 && Buttons[selectionPointer].GetComponent<MenuButtonAction>() && selected)
		{
			
			Buttons[selectionPointer].GetComponent<MenuButtonAction>().Action();
		}
	}
	
	public override void AbortInput()
	{
		// Selection is cleared even when no abortMenu exists, so abort still drops the highlight.
		ClearSelection();
		if(abortMenu!=null){
			abortMenu.gameObject.SetActive(true);
			// Control passes to abortMenu before this menu deactivates and destroys its texts.
			Data.menuSystem = abortMenu.GetComponent<MenuSystem>();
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
			// Disables the MenuButton components only; the GameObjects stay active.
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
