/*
 * Small GUI button behaviours that share one click path. InterfaceButton swaps between normal and
 * highlight textures on hover, keeps Data.UI_MouseOver in step, and on mouse release plays an
 * optional sound, blocks the next world click through the input manager and calls the virtual
 * Action. The derived buttons override Action to open the diary, highlight objects, open the menu
 * or inventory, lock or unlock the panel, run a numbered script action or show the active quest.
 * PlayerSwitchButton polls mouse release in Update instead, so that closing its button group
 * happens a frame after the click.
 */
using UnityEngine;

public class DiaryButton : InterfaceButton
{
	public override void Action()
	{
		Data.inputManager.BlockClickOnce();
		Data.Inventar.GetComponent<CombinedInventory>().Close();
		Data.diaryModule.Show();
		// Resets the texture and the hover flags as if the pointer had left.
		OnMouseExit();
	}
}
public class HighlightButton : InterfaceButton
{
	public override void Action()
	{
		Data.inputManager.BlockClickOnce();
		print("HighlightButton!!");
		Data.objectSelectionScript.HighlightObjects();
		OnMouseExit();
	}
}
public class InputDisplay : MonoBehaviour
{
	private void Start()
	{
		// Checked once in Start; a later change of control scheme does not toggle this object.
		if (Options.DirectControl)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}
}
public class InterfaceButton : MonoBehaviour
{
	public bool over;

	public AudioClip clickSound;

	public Texture2D normalTexture;

	public Texture2D highlightTexture;

	private void Start()
	{
		// Overwrites any normalTexture set in the inspector with whatever the GUITexture shows at
		// start; OnMouseExit restores that value.
		normalTexture = (Texture2D)GetComponent<GUITexture>().texture;
	}

	private void Update()
	{
	}

	public void OnMouseOver()
	{
		if (highlightTexture != null)
		{
			GetComponent<GUITexture>().texture = highlightTexture;
		}
		over = true;
		Data.UI_MouseOver = true;
	}

	public void OnMouseExit()
	{
		over = false;
		Data.UI_MouseOver = false;
		GetComponent<GUITexture>().texture = normalTexture;
	}

	private void OnMouseUp()
	{
		print("KLIK!!!");
		if (clickSound != null)
		{
			Data.SoundM.Start2DSound(clickSound);
		}
		Data.UI_MouseOver = false;
		// Blocking here, before Action runs, stops the same release from also counting as a click
		// in the scene.
		Data.inputManager.BlockClickOnce();
		Action();
	}

	public virtual void Action()
	{
	}
}
public class InterfaceMenuButton : InterfaceButton
{
	public override void Action()
	{
		Data.inputManager.BlockClickOnce();
		Data.Inventar.GetComponent<CombinedInventory>().Close();
		// Clears queued scripted orders and stops walking so nothing keeps running behind the
		// in-game menu.
		ScriptInterpreter.ClearOrders();
		if (Data.Player)
		{
			Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
		}
		// Leaves the inventory state first, so the menu opens from the Normal state.
		if (Data.overallGameState == Data.GameState.Inventar)
		{
			Data.ChangeOverallGameState(Data.GameState.Normal);
		}
		Data.OpenGeneralInGameMenu();
		OnMouseExit();
	}
}
public class InventarButton : InterfaceButton
{
	public override void Action()
	{
		print("InventarButton!!");
		// Compares Data.gameState, while the state it sets is the overall one; nothing happens if
		// the first already reads Inventar.
		if (Data.gameState != Data.GameState.Inventar)
		{
			if (Options.isTouchControl())
			{
				Data.Inventar.GetComponent<DragDropInventory>().Open();
			}
			else
			{
				Data.Inventar.GetComponent<CombinedInventory>().Open();
			}
			Data.ChangeOverallGameState(Data.GameState.Inventar);
			// Forced hide is needed because a non-forced HidePanel leaves Locked and AlwaysLocked
			// panels visible.
			Data.interfaceManager.HidePanel(force: true);
		}
	}
}
public class LockInterfaceButton : InterfaceButton
{
	public enum ButtonAction
	{
		Lock,
		Unlock
	}

	public InterfaceManager interfaceManager;

	public ButtonAction action;

	public override void Action()
	{
		// Goes through Data.interfaceManager, not the interfaceManager field that
		// InterfaceManager.Awake assigns.
		if (action == ButtonAction.Lock)
		{
			Data.interfaceManager.LockPanel();
		}
		else
		{
			Data.interfaceManager.UnlockPanel();
		}
	}
}
public class PlayerSwitchButton : MonoBehaviour
{
	public enum Action
	{
		Switch,
		OpenOthers,
		SwitchKlick
	}

	public Action action;

	public int playerIndex;

	private bool waitToClose;

	public bool over;

	private void Start()
	{
	}

	private void Update()
	{
		// Hides the group one frame after the release that set waitToClose, because this check
		// runs before the release check below.
		if (waitToClose)
		{
			Data.interfaceManager.HidePlayerSwitchButtons();
			waitToClose = false;
			Data.UI_MouseOver = false;
		}
		if (Input.GetMouseButtonUp(0) && over)
		{
			// An OpenOthers button opens the group on mouse down and only schedules the close on
			// release; SwitchKlick has no handling here.
			if (action == Action.OpenOthers)
			{
				waitToClose = true;
			}
			else if (action == Action.Switch && over)
			{
				// Builds a script argument from the index, for example index 2 gives "2,now)".
				ScriptInterpreter.SwitchPlayer(playerIndex + ",now)");
				over = false;
				Data.UI_MouseOver = false;
			}
		}
	}

	private void OnMouseDown()
	{
		if (action == Action.OpenOthers)
		{
			Data.interfaceManager.ShowPlayerSwitchButtons();
		}
	}

	private void OnMouseOver()
	{
		Data.UI_MouseOver = true;
		print("OVER");
		over = true;
		Data.interfaceManager.SetPlayerSwitchTooltip(transform.position);
	}

	private void OnMouseExit()
	{
		Data.UI_MouseOver = false;
		print("OVER");
		over = false;
		Data.interfaceManager.DeletePlayerSwitchTooltip();
	}
}
public class ScriptButton : InterfaceButton
{
	public override void Action()
	{
		// The GameObject's name must be an integer string such as "3", which becomes SetAction(3);
		// any other name makes int.Parse throw a FormatException.
		ScriptInterpreter.SetAction(int.Parse(gameObject.name));
	}
}
public class TaskHelpButton : InterfaceButton
{
	public override void Action()
	{
		Data.questManager.ShowActiveQuest();
	}
}
public class TestButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnMouseOver()
	{
		print("YEAH");
	}
}
