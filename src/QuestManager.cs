/*
 * Shows the current quest as a panel with a title, a word-wrapped message and optional symbols
 * flanking the title. SetNewQuest parses "title$message" text, or an index into Data.aText, and
 * shows it at once only in the Normal, CloseUp or Click game states when the help option or
 * forceShow allows; otherwise the display waits for Resume. Update runs a timed state machine:
 * Show waits showTime, Fade lowers alpha over fadeTime, then the quest hides, while Stay lasts
 * until HideFromScript. Pause and Resume hide and restore the display, and SaveQuest and LoadQuest
 * round-trip the quest as a "$"-separated string.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour 
{
	public GUITexture			panel;
	/// <summary>
	/// Mirrors state on every transition and keeps the pre-pause state while paused; Resume and
	/// SaveQuest read it.
	/// </summary>
	public State				lastState;
	
	[HideInInspector]
	private Style				lastStyle;
	[HideInInspector]
	private bool				lastForceShow;
	
	public State				state = State.Hidden;
	public AudioClip			newQuestClip;
	[HideInInspector]
	public bool					showWhenChanged;
	[HideInInspector]
	private Quest				quest;
	
	public GUIText				titleText;
	public GUIText				messageText;
	
	private Style				loadedStyle;
	/// <summary>
	/// Set when a quest arrives in a game state that must not be disturbed; Resume consumes it.
	/// </summary>
	public bool					waitForQuest;
	public Style				waitForStyle;
	
	[HideInInspector]
	public float				timer = -1.0f;
	public float				showTime = 1.0f;
	public float				fadeTime = 1.0f;
	public float				maxTextWidth = 0.5f;

	[System.Serializable]
	public class Quest
	{
		public string name;
		public string message;
		public string voiceMessage;
		
		public Quest()
		{
			name = string.Empty;
			message = string.Empty;
			voiceMessage = string.Empty;
		}
	}
	
	public enum State { Hidden, Show, Fade, Stay, Pause}
	public enum Style { FadeOut, Stay }
	
	private Color titleColor;
	private Color messageColor;
	
	public GUITexture titleSymbolLeft;
	public GUITexture titleSymbolRight;
	/// <summary>
	/// Cached null checks for the optional symbols, set once in Start.
	/// </summary>
	private bool _titleSymbolLeft;
	private bool _titleSymbolRight;

	void Start () 
	{
		Data.questManager = this;
		
		// Original colours are kept so fading can scale their alpha and ShowActiveQuest can
		// restore them.
		titleColor = titleText.color;
		messageColor = messageText.color;
		
		if(titleSymbolLeft != null)
			_titleSymbolLeft = true;
		
		if(titleSymbolRight != null)
			_titleSymbolRight = true;
		
		
		HideQuest();
	}
	
	void Update () 
	{
		// Hidden, Stay and Pause need no per-frame work, so they are not handled.
		switch(state)
		{
		case State.Show:
			timer += Time.deltaTime;
			
			if(timer > showTime)
			{
				timer = 0;
				lastState = state = State.Fade;
			}
			break;
		case State.Fade:
			timer += Time.deltaTime;
			
			// The factor (fadeTime − timer)/fadeTime falls from 1 to 0; with fadeTime 1 and timer
			// 0.25 the panel alpha is 0.5 × 0.75 = 0.375.
			panel.color = new Color(0.5f,0.5f,0.5f, 0.5f*(fadeTime-timer)/fadeTime);
			titleText.color = new Color(titleColor.r,titleColor.g,titleColor.b, titleColor.a*(fadeTime-timer)/fadeTime);
			messageText.color = new Color(messageColor.r,messageColor.g,messageColor.b, messageColor.a*(fadeTime-timer)/fadeTime);
			
			
			if(_titleSymbolLeft)
				titleSymbolLeft.color = new Color(0.5f,0.5f,0.5f, 0.5f*(fadeTime-timer)/fadeTime);
			if(_titleSymbolRight)
				titleSymbolRight.color = new Color(0.5f,0.5f,0.5f, 0.5f*(fadeTime-timer)/fadeTime);
			
			if(timer > fadeTime)
			{
				timer = 0;
				HideQuest();
			}
			break;
		}
	}

	public void SetNewQuest(string text, bool forceShow)
	{
		SetNewQuest(text, forceShow, Style.FadeOut);
	}

	public void SetNewQuest(string text, bool forceShow, Style showStyle)
	{
		print("QUESTMANAGER - NEW - State: "+state.ToString());
		
		lastForceShow = forceShow;
		lastStyle = showStyle;
		
		int number = 0;
		// Numeric text is treated as an index, so "12" displays Data.aText[12].
		if(int.TryParse(text, out number))
		{
			text = Data.aText[number];
		}
		print(text);
		
		quest = new Quest();
		// The text needs at least one '$', or parts[1] throws IndexOutOfRangeException; "+" in
		// either part is shown as a comma.
		string[] parts = text.Split("$"[0]);
		titleText.text = quest.name = parts[0].Replace("+", ",");
		quest.message = parts[1].Replace("+", ",");
		SetTextRight(messageText, quest.message, maxTextWidth*Screen.width);
		
		// if overall state is normal, show quest. Otherwise let it print when complete!
		if(Data.overallGameState == Data.GameState.Normal ||	// only hide and show if needed, if at Task it should not disturb but still remain pause
		   Data.overallGameState == Data.GameState.CloseUp ||
		   Data.overallGameState == Data.GameState.Click)
		{
			// showWhenChanged follows the RiddleHelp option, set in OptionsGotChanged.
			if(showWhenChanged || forceShow)
			{
				ShowActiveQuest(showStyle);
			}
		}
		else
		{
			waitForQuest = true;
			waitForStyle = showStyle;
		}
	}
	public void PlayActiveVoiceMessage()
	{
		ScriptInterpreter.SetText(quest.voiceMessage+")");
	}

	/// <summary>
	/// Only Stay is affected; because Stay never advances timer, the fade starts from the 0 set in
	/// ShowActiveQuest.
	/// </summary>
	public void HideFromScript()
	{
		if(state == State.Stay)
		{
			lastState = state = State.Fade;
		}
	}

	public void HideFromScriptHard()
	{
		panel.gameObject.SetActive(false);
		titleText.gameObject.SetActive(false);
		messageText.gameObject.SetActive(false);
		if(_titleSymbolRight)
			titleSymbolRight.gameObject.SetActive(false);
		if(_titleSymbolLeft)
			titleSymbolLeft.gameObject.SetActive(false);
		lastState = state = State.Hidden;
		
	}
	public void ShowActiveQuest()
	{
		// Uses the style from LoadQuest, which is FadeOut until a load sets Stay.
		ShowActiveQuest(loadedStyle);
	}

	
	public void ShowActiveQuest(Style showStyle)
	{
		panel.gameObject.SetActive(true);
		
		switch(showStyle)
		{
		case Style.FadeOut:
				lastState = state = State.Show;
				break;
		case Style.Stay:
				lastState = state = State.Stay;
				break;
		}
		
		Data.SoundM.Start2DSound(newQuestClip);
		
		timer = 0;
		
		// The panel starts at the same 0.5 grey and alpha that the fade scales down from.
		panel.color = new Color(0.5f,0.5f,0.5f, 0.5f);
		titleText.color = titleColor;
		messageText.color = messageColor;
		
		ArrangeTitleSymbols();
		
		titleText.gameObject.SetActive(true);
		messageText.gameObject.SetActive(true);
		if(_titleSymbolLeft)
			titleSymbolLeft.gameObject.SetActive(true);
		if(_titleSymbolRight)
			titleSymbolRight.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Greedy word wrap: words are added one at a time and the text is re-measured on screen, and
	/// once the line is wider than width the previous line is committed and the current word starts
	/// a new one. A first word already too wide produces a leading empty line.
	/// </summary>
	public void SetTextRight(GUIText text, string inputText, float width)
	{
		string[] strings = inputText.Split(" "[0]);
		string helpText = string.Empty;
		string outputString = string.Empty;
		string returnString = string.Empty;
		
		Rect rectangle = text.GetScreenRect();
		
		for(int i = 0; i < strings.Length; i++)
		{
			helpText += strings[i]+" ";
			text.text = helpText;
			rectangle = text.GetScreenRect();
			
			if(rectangle.width > width)
			{
				returnString += outputString+"\n";
				helpText = strings[i]+" ";
			}
			outputString = helpText;
		}
		returnString += outputString;
		text.text = returnString;
	}

	public void HideQuest()
	{
		panel.gameObject.SetActive(false);
		titleText.gameObject.SetActive(false);
		messageText.gameObject.SetActive(false);
		if(_titleSymbolRight)
			titleSymbolRight.gameObject.SetActive(false);
		if(_titleSymbolLeft)
			titleSymbolLeft.gameObject.SetActive(false);
		lastState = state = State.Hidden;
	}

	/// <summary>
	/// Writes name$message$voice$flag, where flag is "stay" for Stay or for a pause taken from
	/// Stay; with no quest yet it stores an empty one and returns "$$$" plus the flag.
	/// </summary>
	public string SaveQuest()
	{
		string outString = string.Empty;
		
		if(state == State.Stay || (state == State.Pause && lastState == State.Stay))
		{
			outString = "stay";
		}
		
		if(quest != null)
		{
			return quest.name+"$"+quest.message+"$"+quest.voiceMessage+"$"+outString;
		}
		else
		{
			quest = new Quest();
			return quest.name+"$"+quest.message+"$"+quest.voiceMessage+"$"+outString;
		}
	}
	
	/// <summary>
	/// Expects the four-part format from SaveQuest and does not show the quest; ShowActiveQuest()
	/// later displays it with loadedStyle. Unlike SetNewQuest, it neither maps "+" nor looks up
	/// indices.
	/// </summary>
	public void LoadQuest(string input)
	{
		print("LoadQuest");
		
		print(input);
		
		quest = new Quest();
		
		string[] parts = input.Split("$"[0]);
		
		titleText.text = quest.name = parts[0];
		quest.message = parts[1];
		quest.voiceMessage = parts[2];
		
		SetTextRight(messageText, parts[1], maxTextWidth*Screen.width);
		
		if(parts[3] == "stay")
		{
			loadedStyle = Style.Stay;
		}
		else
		{
			loadedStyle = Style.FadeOut;
		}
		
		ArrangeTitleSymbols();
	}

	public void OptionsGotChanged()
	{
		showWhenChanged = (Options.optionTable["RiddleHelp"] as Options.Option).StateIfBool;
	}
	
	public void Pause()
	{
		// Calling Pause twice stores Pause in lastState, and Resume then restores Pause without
		// showing anything.
		lastState = state;
		state = State.Pause;
		
		this.panel.gameObject.SetActive(false);
			titleText.gameObject.SetActive(false);
			messageText.gameObject.SetActive(false);
		if(_titleSymbolRight)
			titleSymbolRight.gameObject.SetActive(false);
		if(_titleSymbolLeft)
			titleSymbolLeft.gameObject.SetActive(false);
	}
	
	public void Resume()
	{
		// A deferred quest is shown fresh with its stored style; otherwise the saved state
		// resumes, and Show or Fade continue from the paused timer value.
		if(waitForQuest)
		{
			waitForQuest = false;
			ShowActiveQuest(waitForStyle);
		}
		else
		{
			state = lastState;
			
			if(lastState != State.Hidden && lastState != State.Pause)
			{
				if(showWhenChanged || lastForceShow)
				{
					titleText.gameObject.SetActive(true);
					messageText.gameObject.SetActive(true);
					panel.gameObject.SetActive(true);
					if(_titleSymbolRight)
						titleSymbolRight.gameObject.SetActive(true);
					if(_titleSymbolLeft)
						titleSymbolLeft.gameObject.SetActive(true);
				}
			}
		}
	}
	
	public void SetGameHelp(string input)
	{
		// Needs an existing quest, created by SetNewQuest, LoadQuest or SaveQuest.
		quest.voiceMessage = input;
	}
	
	public void PlayGameHelp()
	{
		if(showWhenChanged)
		{
			ScriptInterpreter.SetText(quest.voiceMessage);
		}
	}
	/// <summary>
	/// Places each symbol 0.02 screen widths outside a title centred at 0.5; a 400-pixel title on a
	/// 1000-pixel screen puts them at 0.28 and 0.72.
	/// </summary>
	public void ArrangeTitleSymbols()
	{
		Rect rect = titleText.GetScreenRect();
		
		if(_titleSymbolLeft)
			titleSymbolLeft.transform.localPosition = new Vector3(0.5f-rect.width/Screen.width/2 - 0.02f, titleSymbolLeft.transform.localPosition.y, titleSymbolLeft.transform.localPosition.z);

		if(_titleSymbolRight)
			titleSymbolRight.transform.localPosition = new Vector3(0.5f+rect.width/Screen.width/2 + 0.02f, titleSymbolRight.transform.localPosition.y, titleSymbolRight.transform.localPosition.z);
	}
}
