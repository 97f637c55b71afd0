/*
 * Drives the in-game interface panel and the extra GUI objects around it. Each frame, while active
 * and not in direct control, it shows or hides the panel from where the pointer sits as a fraction
 * of screen height, and can close the inventory the same way. A PanelBehavior decides whether
 * hiding needs force, and two lock buttons switch it. Permanent and named temporary extra objects
 * keep a remembered state, so HideAll can switch everything off and ResumeAll can restore it,
 * together with the player switch displays. Start leaves the manager inactive until Activate or
 * ResumeAll is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InterfaceManager : MonoBehaviour
{
	[Serializable]
	public class InterfaceState
	{
		public GameObject _interface;

		public bool state;

		public string name;
	}

	public enum Option
	{
		Panel,
		MultiButton
	}

	public enum Direction
	{
		Left,
		Right,
		Top,
		Bottom
	}

	public enum PanelState
	{
		Hide,
		Show,
		ToHide,
		ToShow
	}

	/// <summary>
	/// Free panels hide when the pointer leaves; Locked and AlwaysLocked panels hide only through a
	/// forced HidePanel.
	/// </summary>
	public enum PanelBehavior
	{
		Free,
		Locked,
		AlwaysLocked
	}

	public enum PlayerSwitchKind
	{
		Klick,
		Slide
	}

	public bool isActive;

	public bool english;

	public Option optionState;

	public PanelState panelState;

	public PanelBehavior panelBehavior;

	public float screenPercentToShow;

	public float screenPercentToHide;

	public float screenPercentToShowInv;

	public float screenPercentToHideInv;

	public Direction direction;

	public Direction directionInv;

	public GameObject panel;

	public GameObject multiButton;

	public LockInterfaceButton lockedButton;

	public LockInterfaceButton unlockedButton;

	public PlayerSwitchKind switchKind;

	public GameObject[] playerDisplays;

	public Vector3 playerDisplayStart;

	public Vector3 playerDisplayOffset;

	public bool initialized;

	public bool holdActive;

	public GameObject pausePanel;

	public InterfaceState[] permanentAdditionalInterfaceObjects;

	public Dictionary<string, InterfaceState> temporaryAdditionalInterfaceObjects = new Dictionary<string, InterfaceState>();

	/// <summary>
	/// Registers this instance in Data before any Start runs and gives both lock buttons a
	/// reference to it.
	/// </summary>
	private void Awake()
	{
		Data.interfaceManager = this;
		if (lockedButton != null)
		{
			lockedButton.interfaceManager = this;
		}
		if (unlockedButton != null)
		{
			unlockedButton.interfaceManager = this;
		}
		if (pausePanel != null)
		{
			pausePanel.SetActive(false);
		}
	}

	public void ExternClickSoBlock()
	{
		Data.inputManager.BlockClickOnce();
	}

	private void Start()
	{
		// The plain call hides only a Free panel; HideAll then hides it by force through
		// Deactivate and clears isActive.
		HidePanel();
		HideAll();
		initialized = true;
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.B))
		{
			Options.ChangeControl(Options.Controls.Touch);
		}
		if (!isActive || Options.DirectControl)
		{
			return;
		}
		if (Data.overallGameState == Data.GameState.Inventar)
		{
			// Only Top is handled for the inventory; the other directions leave it open.
			switch (directionInv)
			{
			case Direction.Top:
				// Example: with screenPercentToHideInv at 0.6, a pointer at half screen height
				// closes the inventory.
				if (Input.mousePosition.y / Screen.height < screenPercentToHideInv)
				{
					// While an object is being dragged it is taken out instead of closing
					// normally; both branches return to the state saved before the inventory
					// opened.
					if (Data.Inventar.GetComponent<CombinedInventory>().state != CombinedInventory.State.Drag)
					{
						Data.Inventar.GetComponent<CombinedInventory>().Close();
						Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
					}
					else
					{
						Data.Inventar.GetComponent<CombinedInventory>().TakeObjectOut(direct: false);
						Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
					}
					if (Data.Inventar.GetComponent<DragDropInventory>().state != DragDropInventory.State.Closed)
					{
						Data.Inventar.GetComponent<DragDropInventory>().DynamicClose();
					}
				}
				break;
			}
		}
		// The inventory branch does not return, so the panel logic below still runs in the same
		// frame.
		if (panelState == PanelState.Hide && Data.dynInteractManager.hitObject == null)
		{
			switch (direction)
			{
			case Direction.Top:
				// With screenPercentToShow at 0.9 the panel opens once the pointer enters the top
				// tenth; it opens only if there are no sceneInfos or they do not block the
				// interface.
				if (Input.mousePosition.y / Screen.height > screenPercentToShow && ((Data.sceneInfos && !Data.sceneInfos.blockInterface) || !Data.sceneInfos))
				{
					ShowPanel();
				}
				break;
			case Direction.Bottom:
				if (Input.mousePosition.y / Screen.height < screenPercentToShow && ((Data.sceneInfos && !Data.sceneInfos.blockInterface) || !Data.sceneInfos))
				{
					ShowPanel();
				}
				break;
			}
		}
		else
		{
			// Any state other than Hide lands here, and an object under the pointer freezes the
			// panel as it is.
			if (Data.dynInteractManager.hitObject != null)
			{
				return;
			}
			switch (direction)
			{
			case Direction.Top:
				if (Input.mousePosition.y / Screen.height < screenPercentToHide)
				{
					// Non-forced, so a locked panel stays up when the pointer moves away.
					HidePanel();
				}
				break;
			case Direction.Bottom:
				if (Input.mousePosition.y / Screen.height > screenPercentToHide)
				{
					HidePanel();
				}
				break;
			}
		}
	}

	public void ShowPanel()
	{
		panel.SetActive(true);
		panelState = PanelState.Show;
		// Exactly one lock button is shown for Free or Locked and neither for AlwaysLocked; both
		// buttons must be assigned, because they are used here without null checks.
		switch (panelBehavior)
		{
		case PanelBehavior.AlwaysLocked:
			lockedButton.gameObject.SetActive(false);
			unlockedButton.gameObject.SetActive(false);
			break;
		case PanelBehavior.Free:
			lockedButton.gameObject.SetActive(false);
			unlockedButton.gameObject.SetActive(true);
			break;
		case PanelBehavior.Locked:
			lockedButton.gameObject.SetActive(true);
			unlockedButton.gameObject.SetActive(false);
			break;
		}
	}

	public void HidePanel()
	{
		HidePanel(force: false);
	}

	public void HidePanel(bool force)
	{
		// Unless forced, only a Free panel is hidden; hiding also clears UI_MouseOver.
		if (panelBehavior == PanelBehavior.Free || force)
		{
			Data.UI_MouseOver = false;
			panel.SetActive(false);
			panelState = PanelState.Hide;
		}
	}

	public void LockPanel()
	{
		panelBehavior = PanelBehavior.Locked;
		if ((Data.sceneInfos && !Data.sceneInfos.blockInterface) || !Data.sceneInfos)
		{
			ShowPanel();
		}
	}

	public void UnlockPanel()
	{
		// After unlocking the panel shows at once, and Update hides it once the pointer leaves the
		// hide zone.
		panelBehavior = PanelBehavior.Free;
		if ((Data.sceneInfos && !Data.sceneInfos.blockInterface) || !Data.sceneInfos)
		{
			ShowPanel();
		}
	}

	public void Activate()
	{
		holdActive = false;
		isActive = true;
		// Locked panels reappear on activation unless the inventory is selecting or the scene
		// blocks the interface; Free panels wait for the pointer.
		if (panelBehavior == PanelBehavior.AlwaysLocked || panelBehavior == PanelBehavior.Locked)
		{
			if (Data.Inventar.GetComponent<CombinedInventory>().state != CombinedInventory.State.Selection && ((Data.sceneInfos && !Data.sceneInfos.blockInterface) || !Data.sceneInfos))
			{
				ShowPanel();
			}
		}
	}

	public void Deactivate()
	{
		isActive = false;
		HidePanel(force: true);
	}

	/// <summary>
	/// Switches objects off without touching their stored state, which is what lets ResumeAll bring
	/// back the previous layout.
	/// </summary>
	public void HideAll()
	{
		print("HideAll");
		Deactivate();
		for (int i = 0; i < permanentAdditionalInterfaceObjects.Length; i++)
		{
			permanentAdditionalInterfaceObjects[i]._interface.SetActive(false);
		}
		foreach (InterfaceState interfaceState in temporaryAdditionalInterfaceObjects.Values)
		{
			interfaceState._interface.SetActive(false);
		}
		for (int i = 0; i < playerDisplays.Length; i++)
		{
			playerDisplays[i].SetActive(false);
		}
		DeletePlayerSwitchTooltip();
	}

	public void ResumeAll()
	{
		Activate();
		for (int i = 0; i < permanentAdditionalInterfaceObjects.Length; i++)
		{
			InterfaceState interfaceState = permanentAdditionalInterfaceObjects[i];
			if (interfaceState.state)
			{
				interfaceState._interface.SetActive(true);
				print("!!!" + interfaceState._interface.name);
			}
			else
			{
				interfaceState._interface.SetActive(false);
			}
		}
		foreach (InterfaceState current in temporaryAdditionalInterfaceObjects.Values)
		{
			print(current.name);
			AdditionalInterface additionalInterface = current._interface.GetComponent<AdditionalInterface>();
			// A temporary object returns only if its state is on and its AdditionalInterface
			// dependency fits the control mode; Both always fits. The object needs that component.
			if (current.state && (additionalInterface.dependancy == AdditionalInterface.InputDependent.Both || (additionalInterface.dependancy == AdditionalInterface.InputDependent.Direct && Options.DirectControl) || (additionalInterface.dependancy == AdditionalInterface.InputDependent.Indirect && !Options.DirectControl)))
			{
				current._interface.SetActive(true);
			}
			else
			{
				current._interface.SetActive(false);
			}
		}
		print("Check");
		if (!Data.MGS.choosableBetweenPlayers)
		{
			return;
		}
		// playerDisplays is indexed by character index, so it needs an entry for each playable
		// character.
		int slot = 0;
		// In Slide mode the current player's display takes the start position and opens the
		// others, so the rest begin one slot further along and stay hidden until
		// ShowPlayerSwitchButtons.
		if (switchKind == PlayerSwitchKind.Slide)
		{
			playerDisplays[Data.MGS.playerIndex].transform.position = playerDisplayStart;
			playerDisplays[Data.MGS.playerIndex].SetActive(true);
			playerDisplays[Data.MGS.playerIndex].GetComponent<PlayerSwitchButton>().action = PlayerSwitchButton.Action.OpenOthers;
			slot = 1;
		}
		for (int j = 0; j < Data.MGS.PlayableCharacters.Length; j++)
		{
			if (j != Data.MGS.playerIndex && Data.MGS.PlayableCharacters[j].chooseable)
			{
				// Example: three characters with character 1 current; Slide puts 0 at start plus
				// one offset and 2 at start plus two offsets, while Klick puts 0 at start and 2 at
				// start plus one offset and leaves 1 hidden.
				playerDisplays[j].transform.position = playerDisplayStart + playerDisplayOffset * slot;
				playerDisplays[j].GetComponent<PlayerSwitchButton>().action = PlayerSwitchButton.Action.Switch;
				if (switchKind == PlayerSwitchKind.Klick)
				{
					playerDisplays[j].SetActive(true);
				}
				slot++;
			}
		}
	}

	public void ShowPlayerSwitchButtons()
	{
		// Switches the game state to Diary while the buttons are open; HidePlayerSwitchButtons
		// restores the overall state.
		Data.ChangeGameState(Data.GameState.Diary);
		for (int i = 0; i < Data.MGS.PlayableCharacters.Length; i++)
		{
			if (Data.MGS.PlayableCharacters[i].chooseable)
			{
				playerDisplays[i].SetActive(true);
			}
		}
	}

	public void HidePlayerSwitchButtons()
	{
		Data.ChangeOverallGameState(Data.overallGameState);
		for (int i = 0; i < Data.MGS.PlayableCharacters.Length; i++)
		{
			// The current player's display stays on, so in Slide mode the opener remains visible.
			if (i != Data.MGS.playerIndex && Data.MGS.PlayableCharacters[i].chooseable)
			{
				playerDisplays[i].SetActive(false);
			}
		}
	}

	public void SetPermanentAdditionalInterface(int index, bool state)
	{
		// The stored state is what ResumeAll restores after a HideAll.
		permanentAdditionalInterfaceObjects[index].state = state;
		permanentAdditionalInterfaceObjects[index]._interface.SetActive(state);
	}

	public void AddTemporaryAdditionalInterface(string name, GameObject iFace, bool startState)
	{
		InterfaceState interfaceState = new InterfaceState
		{
			_interface = iFace,
			state = startState,
			name = name
		};
		// If the name is already present, the stored object is kept and iFace is discarded; only
		// the state is updated.
		if (!temporaryAdditionalInterfaceObjects.ContainsKey(name))
		{
			temporaryAdditionalInterfaceObjects.Add(name, interfaceState);
		}
		SetTemporaryAdditionalInterface(name, startState);
	}

	public void SetTemporaryAdditionalInterface(string name, bool state)
	{
		// An unknown name throws KeyNotFoundException, here and in
		// DeleteTemporaryAdditionalInterface.
		temporaryAdditionalInterfaceObjects[name].state = state;
		temporaryAdditionalInterfaceObjects[name]._interface.SetActive(state);
	}

	public void DeleteTemporaryAdditionalInterface(string name)
	{
		temporaryAdditionalInterfaceObjects[name]._interface.SetActive(false);
		temporaryAdditionalInterfaceObjects.Remove(name);
	}

	public void DeleteOnSceneSwitch()
	{
		// Names are collected first because removing from the dictionary while its Values are
		// enumerated would throw InvalidOperationException. Objects carrying a NoDestroy component
		// survive.
		List<string> namesToDelete = new List<string>();
		foreach (InterfaceState current in temporaryAdditionalInterfaceObjects.Values)
		{
			if (!current._interface.GetComponent<NoDestroy>())
			{
				namesToDelete.Add(current.name);
			}
		}
		foreach (string interfaceName in namesToDelete)
		{
			DeleteTemporaryAdditionalInterface(interfaceName);
		}
	}

	public void ShowPause()
	{
		if (pausePanel != null)
		{
			pausePanel.SetActive(true);
		}
	}

	public void HidePause()
	{
		if (pausePanel != null)
		{
			pausePanel.SetActive(false);
		}
	}

	public void SetPlayerSwitchTooltip(Vector3 pos)
	{
		if (!english)
		{
			// Both texts share the key "PlayerSwitch", which DeletePlayerSwitchTooltip uses to
			// remove them; the tooltip sits 0.05 above the button.
			Data.tooltipManager.CreateTooltip("PlayerSwitch", "Charakter wechseln", pos + new Vector3(0f, 0.05f, 0f));
		}
		else
		{
			Data.tooltipManager.CreateTooltip("PlayerSwitch", "Switch Character", pos + new Vector3(0f, 0.05f, 0f));
		}
	}

	public void DeletePlayerSwitchTooltip()
	{
		// Null-checked because HideAll calls this from Start, possibly before a tooltip manager
		// exists.
		if (Data.tooltipManager != null)
		{
			Data.tooltipManager.DestroyTooltip("PlayerSwitch");
		}
	}
}
