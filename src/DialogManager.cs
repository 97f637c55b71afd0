/*
 * Builds and runs a dialog choice menu. StartDialog reads the current scene's comma-separated row
 * list from Data.aObj and fills up to dialogOptions.Length buttons with the visible Dialog and
 * DialogEnd rows that follow the start row. It then links the buttons' directional navigation and
 * moves the panel on screen. An answer time above zero starts a countdown that Update decrements
 * each frame; when it runs out, TimeRanOut hides the panel and passes the start row to
 * ScriptInterpreter.SetAction. ButtonOrTimeResult lets a later UpdateDialog rebuild the same
 * dialog, while EndDialog keeps it closed and returns the game to the normal state.
 */
using UnityEngine;
using System;

public class DialogManager : MonoBehaviour {

	public MenuSystem activeMenuSystem;
    public bool isActive;

	/// <summary>
	/// The panel is shown and hidden by moving its transform between destinationPosition and
	/// hidePosition rather than deactivating it, so the GameObject stays active and its Update
	/// keeps running.
	/// </summary>
	public Vector3 hidePosition = new Vector3(0, 1, 0);
	public Vector3 destinationPosition = Vector3.zero;
	
	private int startIndex;
	
	/// <summary>
	/// Number of option slots; stays 0 until Initialize copies dialogOptions.Length, and caps how
	/// many rows StartDialog fills.
	/// </summary>
	private int maxOptionCount = 0;
	public GameObject[] dialogOptions = new GameObject[3];
	public GameObject[] dialogText = new GameObject[3];
	
	public Texture2D normalTexture;
	public Texture2D disabledTexture;
	
	public GameObject background;
	public GUIText dialogPartnerName;
	public GUIText questionLabel;

	public GameObject timerBG;

	public GameObject timerDisplay;
	public TimeDirection TimeDisplayDirection = TimeDirection.EmptyToFull;

	/// <summary>
	/// Count of options filled by the last StartDialog; -1 until the first one runs.
	/// </summary>
	public int optionCount = -1; 
	
	/// <summary>
	/// True once a dialog is built; ButtonOrTimeResult clears it so UpdateDialog will rebuild, and
	/// EndDialog sets it so UpdateDialog does nothing.
	/// </summary>
	private bool newDialogStarted = false;
	
	private float timeToAnswer = -1f;
	/// <summary>
	/// Seconds left to answer; any value at or below zero means no countdown is running.
	/// </summary>
	private float timer = -1f;
	/// <summary>
	/// Start row of the timed dialog, passed to ScriptInterpreter.SetAction when the time runs out.
	/// </summary>
	private int failedDialogIndex = 0;
	private bool timerActive = false;

    private bool initialized = false;

    #region GameObject States

    void Start()
	{
		// Registers this instance as the shared dialog manager reached through Data.
		Data.dialogManager = this;
	}

    private void Initialize()
    {
        maxOptionCount = dialogOptions.Length;
        // Places the timer display at the GUI camera's x and z with a fixed height, then shifts it
        // 5 units down along the camera's up axis.
        timerDisplay.transform.position = new Vector3(CameraManager.Gui2DCam.transform.position.x, -1.43f, CameraManager.Gui2DCam.transform.position.z);
        timerDisplay.transform.Translate(CameraManager.Gui2DCam.transform.up * -5.0f);
        initialized = true;
    }

    // Update is called once per frame
    void Update()
	{

		// Zeitfunktion wird auf 0 gesetzt & "autoaction" wird nun aktiviert
		if(timer > 0) 
		{
			// Example: timer 0.05 with a 0.1 s frame becomes -0.05, so TimeRanOut fires once and
			// timer is set to -1, which fails the > 0 check from then on.
			timer -= Time.deltaTime;
			if(timer < 0f) {
				TimeRanOut();
				timer = -1;
			}
		}
	}

    #endregion

    #region DialogManager Control Functions

    public void TimeRanOut()
	{
		// Resets the countdown and hides the panel before the timeout action runs for the stored
		// start row.
		ButtonOrTimeResult();
		ScriptInterpreter.SetAction(failedDialogIndex, 11);
		
		if(timerActive) {
            Data.timerDisplay.Hide();
		}
        timerActive = false;
	}
	public void UpdateDialog()
	{
		// Rebuilds only after ButtonOrTimeResult; reload true keeps rows marked "hide" hidden, and
		// time 0 starts no new countdown.
		if(!newDialogStarted) {
			if(dialogPartnerName != null) {
				StartDialog(startIndex, dialogPartnerName.text, 0f, true);
			}else{
				StartDialog(startIndex, string.Empty, 0f, true);
			}
		}
	}

    /// <summary>
    /// Untimed entry point with no partner name; reload false lets rows marked "hide" be revealed.
    /// </summary>
    public void StartDialog(int _startIndex)
    {
        if (!initialized)
        {
            Initialize();
        }

        StartDialog(_startIndex, string.Empty, 0f, false);
    }

    public void StartDialog(int _startIndex, string partnerName, float time, bool reload)
    {
        if (!initialized)
        {
            Initialize();
        }
		// A time of zero or less leaves any running countdown and the timer display as they are.
		if(time > 0)
		{
			timer = time;
			timeToAnswer = time;
			failedDialogIndex = _startIndex;
			timerActive = true;

            Data.timerDisplay.StartDisplay(time, new Vector3(0.5f, 0.15f, 10));
		}

        if (dialogPartnerName)
        {
            dialogPartnerName.text = partnerName;
        }
        if (questionLabel)
        {
            questionLabel.text = Data.TM.lastText;
        }
        // Resets the menu's selection and makes it the global Data.menuSystem; selectionPointer is
        // set to 0 and the menu activated only at the end, after the buttons are linked.
        activeMenuSystem.gameObject.SetActive(true);
		activeMenuSystem.selectionPointer = -1;
		activeMenuSystem.selected = false;
		Data.menuSystem = activeMenuSystem;
		
		startIndex = _startIndex;
		optionCount = 0;
		
		int txtBoxIndex = 0;
		// Clears every text field, including slots this dialog will not fill; txtBoxIndex is the
		// next slot to fill.
		foreach(GameObject txtField in dialogText)
		{
			txtField.GetComponent<GUIText>().text = string.Empty;
		}
		
		//RICHTIGEN START SUCHEN WENN CHOICES IN CHOICE NOCH ENTHALTEN
		int firstIndex = -1;
		// Column 14 of the scene's row holds a comma-separated list of row indices, and the scan
		// starts at the position of startIndex in it. Example: list "4,5,6,9" with startIndex 5
		// gives firstIndex 1, so rows 5, 6 and 9 are read in order.
		string[] sceneRows = Data.aObj[Data.currentSceneIndex, 14].Split(',');
		for(int i = 0; i < sceneRows.Length; i++)
		{
			if(startIndex == int.Parse(sceneRows[i])) {
				firstIndex = i;
				break;
			}
		}
		// Rows are taken in list order until a non-dialog row, a visible DialogEnd row or a full
		// set of slots ends the scan.
		for(int i = firstIndex; i < sceneRows.Length; i++)
		{
			int index = int.Parse(sceneRows[i]);
			int action = int.Parse(Data.aObj[index, 0]);
			MonoBehaviour.print(index + " - " + Data.aObj[index, 3]);
			
			if(action == (int)Data.ObjTypes.Dialog || action == (int)Data.ObjTypes.DialogEnd)
			{
				// On a fresh start a row marked "hide" in column 3 is rewritten to "true" in
				// Data.aObj itself, so the change persists for later rebuilds; rows with any other
				// value than "true" are skipped without using a slot.
				if(!reload && Data.aObj[index, 3] == "hide")
					Data.aObj[index, 3] = "true";
				if(Data.aObj[index, 3] == "true")
				{
					optionCount++;
					dialogOptions[txtBoxIndex].SetActive(true);
					// The button's GameObject name is set to the row index as a string.
					dialogOptions[txtBoxIndex].name = index.ToString();
					dialogOptions[txtBoxIndex].GetComponent<MenuButton>().enabled = true;

					string txtValue = Data.aObj[index, 6];
					int txtId = 0;
					// Column 6 is either a numeric id into Data.aText or the literal option text.
					if(int.TryParse(txtValue, out txtId))
					{
						dialogText[txtBoxIndex].GetComponent<GUIText>().text = Data.aText[txtId];
					}else{
						dialogText[txtBoxIndex].GetComponent<GUIText>().text = Data.aObj[index, 6];
					}
					
					if(action == (int)Data.ObjTypes.Dialog) {
						dialogOptions[txtBoxIndex].GetComponent<MenuDialogButton>().action = MenuDialogButton.ActionType.DialogButton;
					}else{
						dialogOptions[txtBoxIndex].GetComponent<MenuDialogButton>().action = MenuDialogButton.ActionType.DialogEndButton;
					}
					
					txtBoxIndex++;
					
					// A DialogEnd row closes the list only when it is visible; a hidden one is
					// skipped and scanning goes on.
					if(int.Parse(Data.aObj[index, 0]) == (int)Data.ObjTypes.DialogEnd) {
						break;
					}
					
					if(txtBoxIndex == maxOptionCount) {
						break;
					}
				}
			}else{
				break;
			}
		}
		
		MonoBehaviour.print("OPtionen: " + optionCount);	
		
		
		// Marks the dialog as built, then enables and links the filled buttons before moving the
		// panel on screen and handing selection to the first option.
		newDialogStarted = true;
		CalculateConnections(optionCount);
		ShowDialog();
		
		Data.menuSystem.selectionPointer = 0;
		Data.menuSystem.isActive = true;
	}

	#endregion
	
	#region Statemachine for calculating options
	/// <summary>
	/// Every one of the maxOptionCount slots stays active; slots at or past length get both button
	/// components disabled and the disabled texture.
	/// </summary>
	public void CalculateConnections(int length)
	{
		MonoBehaviour.print("Calculate " + maxOptionCount);
		for(int i = 0; i < maxOptionCount; i++) {
			MonoBehaviour.print("BUM");
			if(i >= length) {
				MonoBehaviour.print("Option " + i + " AUSgeschalten");
				dialogOptions[i].GetComponent<MenuButton>().enabled = false;
				dialogOptions[i].GetComponent<MenuDialogButton>().enabled = false;
				dialogOptions[i].SetActive(true);
				dialogOptions[i].GetComponent<GUITexture>().texture = disabledTexture;
			}else{
				MonoBehaviour.print("Option " + i + " ANgeschalten");
				dialogOptions[i].GetComponent<MenuButton>().enabled = true;
				dialogOptions[i].GetComponent<MenuDialogButton>().enabled = true;
				dialogOptions[i].SetActive(true);
				dialogOptions[i].GetComponent<GUITexture>().texture = normalTexture;
			}
		}
		
		// Links neighbours for layouts of one to five options; other lengths, including 0, leave
		// the links unchanged, and any direction a case does not assign keeps its previous value.
		switch(length)
		{
			case 1:
				dialogOptions[0].GetComponent<MenuButton>().leftDirection = dialogOptions[0].GetComponent<MenuButton>().rightDirection =
				dialogOptions[0].GetComponent<MenuButton>().upDirection = 
				dialogOptions[0].GetComponent<MenuButton>().downDirection = null;
			break;
			
			// Two options side by side: 0 goes right to 1, and 1 goes up to 0.
			case 2:
				dialogOptions[0].GetComponent<MenuButton>().leftDirection = dialogOptions[0].GetComponent<MenuButton>().downDirection = null;
				dialogOptions[0].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>();
				dialogOptions[0].GetComponent<MenuButton>().upDirection = null;
				
				dialogOptions[1].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>().downDirection = null;
				dialogOptions[1].GetComponent<MenuButton>().upDirection = dialogOptions[0].GetComponent<MenuButton>();
			break;
			
			// Three options: 0 and 1 on top, 2 below and reached down from both; 2 goes up or left
			// to 0 and right to 1.
			case 3:
				dialogOptions[0].GetComponent<MenuButton>().leftDirection = null;
				dialogOptions[0].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>();
				dialogOptions[0].GetComponent<MenuButton>().downDirection = dialogOptions[2].GetComponent<MenuButton>();
				dialogOptions[0].GetComponent<MenuButton>().upDirection = null;

				dialogOptions[1].GetComponent<MenuButton>().rightDirection = null;
				dialogOptions[1].GetComponent<MenuButton>().downDirection = dialogOptions[2].GetComponent<MenuButton>();
				dialogOptions[1].GetComponent<MenuButton>().upDirection = null;

			    dialogOptions[2].GetComponent<MenuButton>().downDirection = null;
			    dialogOptions[2].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>();
			    dialogOptions[2].GetComponent<MenuButton>().upDirection = dialogOptions[2].GetComponent<MenuButton>().leftDirection = dialogOptions[0].GetComponent<MenuButton>();
			    break;

		    // Four options as a 2x2 grid: 0 top left, 1 top right, 2 bottom left, 3 bottom right.
		    case 4:
				dialogOptions[0].GetComponent<MenuButton>().leftDirection = dialogOptions[0].GetComponent<MenuButton>().upDirection = null;
				dialogOptions[0].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>();
				dialogOptions[0].GetComponent<MenuButton>().downDirection = dialogOptions[2].GetComponent<MenuButton>();
				dialogOptions[1].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>().upDirection = null;
		        dialogOptions[1].GetComponent<MenuButton>().downDirection = dialogOptions[3].GetComponent<MenuButton>();
		        dialogOptions[2].GetComponent<MenuButton>().downDirection = dialogOptions[2].GetComponent<MenuButton>().leftDirection = null;
				dialogOptions[2].GetComponent<MenuButton>().rightDirection = dialogOptions[3].GetComponent<MenuButton>();
				dialogOptions[2].GetComponent<MenuButton>().upDirection = dialogOptions[0].GetComponent<MenuButton>();
				dialogOptions[3].GetComponent<MenuButton>().rightDirection = dialogOptions[3].GetComponent<MenuButton>().downDirection = null;
				dialogOptions[3].GetComponent<MenuButton>().upDirection = dialogOptions[1].GetComponent<MenuButton>();
		        dialogOptions[3].GetComponent<MenuButton>().leftDirection = dialogOptions[2].GetComponent<MenuButton>();
                break;

            // Five options: the 2x2 grid plus 4 below it, reached down from 2 and 3; from 3, right
            // and up both go to 1.
            case 5:
				dialogOptions[0].GetComponent<MenuButton>().leftDirection = dialogOptions[0].GetComponent<MenuButton>().upDirection = null;
				dialogOptions[0].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>();
				dialogOptions[0].GetComponent<MenuButton>().downDirection = dialogOptions[2].GetComponent<MenuButton>();
				dialogOptions[1].GetComponent<MenuButton>().rightDirection = dialogOptions[1].GetComponent<MenuButton>().upDirection = null;
                dialogOptions[1].GetComponent<MenuButton>().downDirection = dialogOptions[3].GetComponent<MenuButton>();
                dialogOptions[2].GetComponent<MenuButton>().downDirection = dialogOptions[4].GetComponent<MenuButton>();
                dialogOptions[2].GetComponent<MenuButton>().rightDirection = dialogOptions[3].GetComponent<MenuButton>();
                dialogOptions[2].GetComponent<MenuButton>().upDirection = dialogOptions[2].GetComponent<MenuButton>().leftDirection = dialogOptions[0].GetComponent<MenuButton>();
                dialogOptions[3].GetComponent<MenuButton>().downDirection = dialogOptions[4].GetComponent<MenuButton>();
                dialogOptions[3].GetComponent<MenuButton>().rightDirection = dialogOptions[3].GetComponent<MenuButton>().upDirection = dialogOptions[1].GetComponent<MenuButton>();
                dialogOptions[3].GetComponent<MenuButton>().leftDirection = dialogOptions[2].GetComponent<MenuButton>();
                break;
        }
    }
	#endregion
	
	public void ShowDialog()
	{
		gameObject.transform.position = destinationPosition;
		isActive = true;
	}
	public void HideDialog()
	{
		gameObject.transform.position = hidePosition;
		isActive = false;
		// Only hides the countdown visuals; the timer value itself is reset by ButtonOrTimeResult,
		// not here.
		timerBG.SetActive(false);
		if(timerActive) {
            Data.timerDisplay.Hide(); 
        }
        timerActive = false;
    }
	
	public void EndDialog() // to close the Dialog immediately
	{
		// Setting newDialogStarted keeps UpdateDialog from rebuilding the dialog after it is
		// closed.
		newDialogStarted = true;
		
		HideDialog();
		
		// Unlike CalculateConnections, which keeps all slots active, this deactivates every option
		// button.
		foreach(GameObject btn in dialogOptions) {
			btn.SetActive(false);
		}
		
		Data.ChangeOverallGameState(Data.GameState.Normal);
	}
	
	public void ButtonOrTimeResult()
	{
		// Clearing newDialogStarted lets the next UpdateDialog rebuild from the stored startIndex;
		// timer -1 stops Update's countdown before TimeRanOut could fire.
		newDialogStarted = false;
		timer = -1;
		timeToAnswer = -1;
		timerBG.SetActive(false);
		HideDialog();
	}

	public enum TimeDirection {
		EmptyToFull,
		FullToEmpty
	}
}
