/*
 * Shows on-screen input hints for named tutorials and tracks which ones have been seen. Awake
 * registers the instance in Data and builds a name-keyed lookup from the inspector array.
 * ShowTutorial clears any hints already on screen, then spawns one icon and one text object per
 * display row, with GetTexture choosing each icon by the active control scheme. A forced tutorial
 * name is kept so Resume can show it again until DeleteForced clears it, and GetSaveString encodes
 * the seen flags in array order.
 */
using UnityEngine;
using System.Collections.Generic;


public class TutorialManager : MonoBehaviour {
	Data.GameState lastGameState;
	float lastTimeScale;
	/// <summary>
	/// Built in Awake from entrys and keyed by entry name, so ShowTutorial throws
	/// KeyNotFoundException for a name that is not in the array.
	/// </summary>
	Dictionary<string,TutorialEntry> internEntrys;
	public GameObject display;
	public GUITexture displayPrefab;
	public GUIText displayTextPrefab;
	public Vector3 firstDisplayPosition;
	public Vector3 firstDisplayTextPosition;
	public Vector3 displayPositionOffset;
	string activeTut;
	int activePointer;
	/// <summary>
	/// Name of the tutorial that Resume shows again; an empty string means none is pending.
	/// </summary>
	string forcedOpen = string.Empty;
	/// <summary>
	/// Objects spawned by the current ShowTutorial call, which Hide destroys; index i in this list
	/// and in the text list belong to the same display row.
	/// </summary>
	List<GUITexture> activeTutPartsTexture = new List<GUITexture>();
	List<GUIText> activeTutPartsText = new List<GUIText>();
	public enum ChooseInputTypeGamePad{LeftAnalogHorizontal,LeftAnalogVertical,LeftAnalogFull,RightAnalogHorizontal,RightAnalogVertical,RightAnalogFull,A,B,X,Y,Back,InvLook,InvUse,InvComb,CrossDown,LB};
	public enum ChooseInputTypeKeyboard{AD,WS,WASD,MouseHorizontal,MouseVertical,MouseFull,LeftMouse,RightMouse,E,Q,Shift,Space,Highlight,InvLook,InvUse,InvComb,F,Tab,W,S,Move}

	public TutorialEntry[] entrys;
	/// <summary>
	/// seen is hidden in the inspector and set at runtime; it decides whether ShowTutorial displays
	/// the entry, and it is what GetSaveString writes out.
	/// </summary>
	[System.Serializable]public class TutorialEntry{
		public string name;
		[HideInInspector]
		public bool seen;
		public InputType[] displays;
	}

	[System.Serializable]public class InputPossibilities{
		public Texture2D leftAnalogHorizontal;
		public Texture2D leftAnalogVertical;
		public Texture2D leftAnalogFull;
		public Texture2D rightAnalogHorizontal;
		public Texture2D rightAnalogVertical;
		public Texture2D rightAnalogFull;
		public Texture2D gamePadA;
		public Texture2D gamePadB;
		public Texture2D gamePadX;
		public Texture2D gamePadY;
		public Texture2D gamePadBack;
		public Texture2D crossDown;
		public Texture2D LeftBumper;
		public Texture2D invButtonLook;
		public Texture2D invButtonUse;
		public Texture2D invButtonComb;
		public Texture2D keyboardAD;
		public Texture2D keyboardWS;
		public Texture2D keyboardWASD;
		public Texture2D keyboardMouseHorizontal;
		public Texture2D keyboardMouseVertical;
		public Texture2D keyboardMouseFull;
		public Texture2D keyboardE;
		public Texture2D keyboardAction;
		public Texture2D keyboardAbort;
		public Texture2D keyboardSpace;
		public Texture2D keyboardF;
		public Texture2D keyboardQ;
		public Texture2D keyboardW;
		public Texture2D keyboardS;
		public Texture2D keyboardTab;
		public Texture2D keyboardMove;
	}
	public InputPossibilities inputPossibilities;
	
	/// <summary>
	/// One hint row: its text plus an icon choice for each control scheme, of which GetTexture uses
	/// only the one matching the active scheme.
	/// </summary>
	[System.Serializable]public class InputType{
		public string text;
		public ChooseInputTypeGamePad gamePadDisplay;
		public ChooseInputTypeKeyboard keyboardDisplay;
	}

	void Awake(){
		Data.tutManager = this;

		internEntrys = new Dictionary<string, TutorialEntry>();

		foreach(TutorialEntry _entry in entrys){
			// Add throws ArgumentException on a duplicate name, so every entry name in the array
			// must be unique.
			internEntrys.Add(_entry.name,_entry);
		}
	}

	void Start(){
		display.SetActive(false);
	}
	
	void Update () {

	}

	public void ShowTutorial(string name){
		ShowTutorial(name,false);
	}
	
	public void ShowTutorial(string name, bool forced){
		// The name is recorded before the seen check, so Resume retries it even if this call shows
		// nothing; Resume then passes forced as false, so a seen entry reappears only while the
		// Tutorial option is on.
		if(forced){
			forcedOpen = name;
		}
		TutorialEntry entry = internEntrys[name];

		// An entry is shown the first time it is requested, and again on every request while the
		// Tutorial option's bool state is true; otherwise the current hints are only hidden.
		if(!entry.seen || (Options.optionTable["Tutorial"] as Options.Option).StateIfBool){
			// Destroys the previous tutorial's objects first so the rows of two tutorials do not
			// stack on screen.
			Hide();
			display.SetActive(true);
			for(int i=0;i<entry.displays.Length;i++){
				GUITexture iconDisplay = Instantiate(displayPrefab);
				iconDisplay.texture = GetTexture(entry,i);
				GUIText textDisplay = Instantiate(displayTextPrefab);
				textDisplay.text = entry.displays[i].text;
				iconDisplay.transform.parent = gameObject.transform;
				textDisplay.transform.parent = gameObject.transform;
				// Rows step down by the offset times their index; for example, with an offset of
				// (0,-0.1,0) the third row (i=2) sits 0.2 below the first one.
				iconDisplay.transform.position = firstDisplayPosition + displayPositionOffset*i;
				textDisplay.transform.position = firstDisplayTextPosition + displayPositionOffset*i;
				activeTutPartsTexture.Add(iconDisplay);
				activeTutPartsText.Add(textDisplay);
			}
			entry.seen = true;
			lastGameState = Data.overallGameState;
		}
		else{
			Hide();
		}
	}

	public void ActionInput(){
	}

	public void Resume(){
		// Does nothing unless a forced tutorial is pending.
		if(forcedOpen != string.Empty){
			ShowTutorial(forcedOpen);
		}
	}

	public void DeleteForced(){
		forcedOpen = string.Empty;
	}

	public void Hide(){
		display.SetActive(false);
		// The guard relies on ShowTutorial filling both lists together, so an empty texture list
		// also means the text list is empty.
		if(activeTutPartsTexture.Count>0){
			foreach(GUITexture gt in activeTutPartsTexture){
				// Unity's bool conversion is false for objects already destroyed elsewhere, so
				// those are skipped.
				if(gt){
					Destroy(gt.gameObject);
				}
			}
			foreach(GUIText gt in activeTutPartsText){
				if(gt){
					Destroy(gt.gameObject);
				}
			}
			// New lists replace the old ones so that references to the destroyed objects are
			// dropped.
			activeTutPartsTexture = new List<GUITexture>();
			activeTutPartsText = new List<GUIText>();
		}
	}

	/// <summary>
	/// Writes one digit per entry in inspector order, 1 for seen and 0 for unseen, joined by '+';
	/// for example, entries seen, unseen, seen give "1+0+1", and an empty array gives an empty
	/// string.
	/// </summary>
	public string GetSaveString(){
		string returnString = string.Empty;

		foreach(TutorialEntry t in entrys){
			if(t.seen){
				returnString+="1+";
			}
			else{
				returnString+="0+";
			}
		}
	
		if(returnString.Length == 0){
			return returnString;
		}
		return returnString.Substring(0,returnString.Length-1); //remove last +
	}

	/// <summary>
	/// Looks up display row inputType of the entry and maps its enum choice to a texture for the
	/// active scheme; values not matched fall back to gamePadB on gamepad or keyboardE on keyboard,
	/// and gamePadB is also returned when neither scheme is active.
	/// </summary>
	public Texture2D GetTexture(TutorialEntry entry, int inputType){
		ChooseInputTypeGamePad gamePad = entry.displays[inputType].gamePadDisplay;
		ChooseInputTypeKeyboard keyboard = entry.displays[inputType].keyboardDisplay;
		if(Options.isGamepadControl()){
			switch(gamePad){
				case ChooseInputTypeGamePad.A:
					return inputPossibilities.gamePadA;
				case ChooseInputTypeGamePad.B:
					return inputPossibilities.gamePadB;
				case ChooseInputTypeGamePad.LeftAnalogFull:
					return inputPossibilities.leftAnalogFull;
				case ChooseInputTypeGamePad.LeftAnalogHorizontal:
					return inputPossibilities.leftAnalogHorizontal;
				case ChooseInputTypeGamePad.LeftAnalogVertical:
					return inputPossibilities.leftAnalogVertical;
				case ChooseInputTypeGamePad.RightAnalogFull:
					return inputPossibilities.rightAnalogFull;
				case ChooseInputTypeGamePad.RightAnalogHorizontal:
					return inputPossibilities.rightAnalogHorizontal;
				case ChooseInputTypeGamePad.RightAnalogVertical:
					return inputPossibilities.rightAnalogVertical;
				case ChooseInputTypeGamePad.X:
					return inputPossibilities.gamePadX;
				case ChooseInputTypeGamePad.Y:
					return inputPossibilities.gamePadY;
				case ChooseInputTypeGamePad.Back:
					return inputPossibilities.gamePadBack;
				case ChooseInputTypeGamePad.InvLook:
					return inputPossibilities.invButtonLook;
				case ChooseInputTypeGamePad.InvUse:
					return inputPossibilities.invButtonUse;
				case ChooseInputTypeGamePad.InvComb:
					return inputPossibilities.invButtonComb;
				case ChooseInputTypeGamePad.CrossDown:
					return inputPossibilities.crossDown;
				default:
					return inputPossibilities.gamePadB;
			}
		}
		else if(Options.isKeyboardControl()){
			switch(keyboard){
				case ChooseInputTypeKeyboard.AD:
					return inputPossibilities.keyboardAD;
				case ChooseInputTypeKeyboard.Tab:
					return inputPossibilities.keyboardTab;
				case ChooseInputTypeKeyboard.WS:
					return inputPossibilities.keyboardWS;
				case ChooseInputTypeKeyboard.W:
					return inputPossibilities.keyboardW;
				case ChooseInputTypeKeyboard.S:
					return inputPossibilities.keyboardS;
				case ChooseInputTypeKeyboard.E:
					return inputPossibilities.keyboardE;
				case ChooseInputTypeKeyboard.LeftMouse:
					return inputPossibilities.keyboardAction;
				case ChooseInputTypeKeyboard.MouseFull:
					return inputPossibilities.keyboardMouseFull;
				case ChooseInputTypeKeyboard.MouseHorizontal:
					return inputPossibilities.keyboardMouseHorizontal;
				case ChooseInputTypeKeyboard.MouseVertical:
					return inputPossibilities.keyboardMouseVertical;
				case ChooseInputTypeKeyboard.Q:
					return inputPossibilities.keyboardE;
				case ChooseInputTypeKeyboard.RightMouse:
					return inputPossibilities.keyboardAbort;
				case ChooseInputTypeKeyboard.Shift:
					return inputPossibilities.keyboardSpace;
				case ChooseInputTypeKeyboard.F:
					return inputPossibilities.keyboardF;
				case ChooseInputTypeKeyboard.Space:
					return inputPossibilities.keyboardSpace;
				case ChooseInputTypeKeyboard.WASD:
					return inputPossibilities.keyboardWASD;
				case ChooseInputTypeKeyboard.InvLook:
					return inputPossibilities.invButtonLook;
				case ChooseInputTypeKeyboard.InvUse:
					return inputPossibilities.invButtonUse;
				case ChooseInputTypeKeyboard.InvComb:
					return inputPossibilities.invButtonComb;
				case ChooseInputTypeKeyboard.Move:
					return inputPossibilities.keyboardMove;
				default:
					return inputPossibilities.keyboardE;
			}
		}
		return inputPossibilities.gamePadB;
	}
}
