/*
 * Runs a countdown that calls ScriptInterpreter.SetAction with the stored result index when it
 * reaches zero. StartTimer sets the duration, picks a display style from a string and shows it.
 * Update then counts down while the timer is positive and not paused, refreshing the digital text.
 * StopTimer marks the timer inactive with -1 and hides every display. Digital style drives the
 * GUIText, while analog style hands control to Data.timerDisplay.
 */
using UnityEngine;

public class TimerModule : MonoBehaviour 
{
	public enum timerStyle {Invisible, Digital, Analog}
	public timerStyle displayStyle = timerStyle.Digital;
	
	/// <summary>
	/// -1 means inactive; IsActive is true only while the value is above zero.
	/// </summary>
	public 	float 			timer = -1.0f;
	private float 			absolutTime;
	private int 			resultIndex;
	public bool 			timerPaused = false;
	
	public GameObject		BG;
	public GUIText			TimeDisplay;
	
	public GameObject		CutOffDisplay;
	
	
	
	void Start () 
	{
		Data.timerModule = this;
		
		Hide();
	}
	
	void Update () 
	{
		if(timer > 0 && !timerPaused)
		{
			timer -= Time.deltaTime;
			// Clamping to zero makes the exact timer == 0 test below catch the end.
			if(timer < 0) timer = 0;
			
			DisplayTime();
			
			if(timer == 0)
			{
				// The timer is already inactive and hidden before the script action runs.
				StopTimer();
				ScriptInterpreter.SetAction(resultIndex);
			}
		}
	}
	
	public bool IsActive()
	{
		return timer > 0;
	}
	
	public void StartTimer(float time, string kind, int result)
	{
		absolutTime = time;
		timer = time;
		resultIndex = result;
		
		
		switch(kind)
		{
			case "invisible": displayStyle = timerStyle.Invisible; break;
			case "time": displayStyle = timerStyle.Digital; break;
			case "analog":  displayStyle = timerStyle.Analog; break;
			// Unknown kind strings fall back to Invisible.
			default: displayStyle = timerStyle.Invisible; break;
		}
		
		Show();
	}
	
	public void Show()
	{
		switch(displayStyle)
		{
			case timerStyle.Invisible:
				break;
			case timerStyle.Digital:
				if(BG)
					BG.SetActive(true);	
				if(TimeDisplay)
					TimeDisplay.gameObject.SetActive(true);
				if(CutOffDisplay)
					CutOffDisplay.SetActive(false);
				break;
			case timerStyle.Analog:
				Data.timerDisplay.StartDisplay(absolutTime, new Vector3(0.92f, 0.88f, 20.0f));
				break;
		}
	}
	
	public void DisplayTime()
	{
		switch(displayStyle)
		{
			case timerStyle.Invisible:
				break;
			case timerStyle.Digital:
				TimeDisplay.text = CalculateDisplayedTimer(this.timer);
				break;
			case timerStyle.Analog:
				break;
		}
	}
	
	private void Hide ( )
	{
		if(BG)
			BG.SetActive(false);

		if(TimeDisplay)
			TimeDisplay.gameObject.SetActive(false);
		
		if(CutOffDisplay)
			CutOffDisplay.SetActive(false);
		
		// The analog display is hidden only while the style is still Analog.
		if(Data.timerDisplay != null && displayStyle == timerStyle.Analog)
		{
			Data.timerDisplay.Hide();
		}
	}
	
	public void StopTimer()
	{
		timer = -1;	
		
		Hide();
	}
	
	/// <summary>
	/// Rounds to whole seconds. Above 60 it splits into minutes, e.g. 75.4 gives "01:15". A rounded
	/// 60 is shown as 59, so 59.6 gives "00:59" and 119.7 gives "01:59".
	/// </summary>
	public string CalculateDisplayedTimer(float floatSeconds)
	{
		int minutes = 0;
		int seconds = 0;
		
		seconds = Mathf.RoundToInt(floatSeconds);

		if(floatSeconds > 60)
		{
			minutes = Mathf.FloorToInt(floatSeconds/60);
			seconds = Mathf.RoundToInt(floatSeconds%60);
		}
		
		string displayedMinutes = minutes.ToString();
		if(minutes < 10)
		{
			displayedMinutes = "0"+minutes.ToString();
		}
		
		string displayedSeconds = seconds.ToString();
		if(seconds < 10)
		{
			displayedSeconds = "0"+seconds.ToString();
		}
		if(displayedSeconds == "60")
		{
			displayedSeconds = "59";
		}
		return displayedMinutes+":"+displayedSeconds;
	}
	
	public void PauseTimer()
	{
		// Update skips the countdown while paused, and any analog display is paused too.
		timerPaused = true;
		if(Data.timerDisplay)
		{
			Data.timerDisplay.Pause();
		}
	}
	
	public void RestartTimer(bool music = false)
	{
		timerPaused = false;
		if(Data.timerDisplay)
		{
			Data.timerDisplay.Restart(music);
		}
	}
}
