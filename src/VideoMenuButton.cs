/*
 * A pause-menu button whose action field picks what Action does: resume the paused video, skip it,
 * or nothing beyond blocking a click (Restart). Continue and Skip both hide the pause menu, clear
 * the current menu, set time scale back to 1, and resume sound, the script interpreter and TM.
 */
using UnityEngine;

public class VideoMenuButton : MenuButtonAction {
	public enum ActionType
	{
		Continue,
		Skip,
		Restart
	}
	public ActionType action;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public override void Action ()
	{
		print (gameObject.name);
		// This call runs for every action type, Restart included.
		Data.inputManager.BlockClickOnce ();
		switch (action) {
		case ActionType.Continue:
			Data.inputManager.BlockClickOnce ();
			print ("Action");
			Data.videoManager2.pauseMenu.SetActive (false);		
			Data.menuSystem = null;
			Data.videoManager2.PauseResumeVideo ();	
			print("This");
			Time.timeScale = 1;
			Data.SoundM.ResumeAllAtmos ();
			Data.SoundM.ResumeMusic ();
			ScriptInterpreter.Resume ();
			Data.TM.Resume ();
			Data.SoundM.ResumeAllSounds ();
			break;
		case ActionType.Skip:
			print("This");
			Data.SoundM.ResumeAllAtmos ();
			Data.SoundM.ResumeMusic ();
			Data.SoundM.ResumeAllSounds ();
			Time.timeScale = 1;
			Data.videoManager2.pauseMenu.SetActive (false);
			Data.menuSystem = null;
			Data.videoManager2.SkipVideo ();
			ScriptInterpreter.Resume ();
			Data.TM.Resume();
			// Only Skip moves the overall game state to Cutscene.
			Data.ChangeOverallGameState (Data.GameState.Cutscene);
			break;
		// Restart does nothing beyond the click block above.
		case ActionType.Restart:


			break;
		}
	}
	public override void InputLeft()
	{
		
	}
	
	public override void InputRight()
	{
		
	}
	
	public override void GotSelected ()
	{
	}
	
	public override void GotDeselected ()
	{
	}
	public override void UpdateState ()
	{
	}
}
