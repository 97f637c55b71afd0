/*
 * Plays full-screen frame-sequence cutscenes through a VideoTexture_FullScreen component on the
 * camera. PlayVideo saves the game state, switches to Cutscene and starts playback. Update polls
 * for the end, disables the camera and component, restores the saved state and resumes the script
 * interpreter.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour {
	public Camera cam;
	public Camera bgCamera;
	VideoTexture_FullScreen script;
	public enum State{Nothing,Playing};
	public State state;
	public Data.GameState lastGameState;

	void Awake(){
		cam.enabled = false;
		Data.videoManager = this;
		script = cam.gameObject.GetComponent<VideoTexture_FullScreen>();
		script.enabled = false;
	}

	void Update(){
		if(state == State.Playing && script.ended){
			// Resetting the flag keeps the next playback from being treated as finished at once.
			script.ended = false;
			state = State.Nothing;
			cam.enabled = false;
			script.enabled = false;
			Data.ChangeOverallGameState(lastGameState);
			ScriptInterpreter.interpreterWork = true;
		}
	}

	public void PlayVideo(string name, int length, int code){
		lastGameState = Data.overallGameState;
		Data.ChangeOverallGameState(Data.GameState.Cutscene);
		script.enabled = true;

		script.lastFrame = length;
		// code picks the zero-padded width of frame numbers, for example 3 sets "000"; values
		// outside 1 to 4 keep the previous format.
		switch(code){
			case 1:
				script.digitsFormat = "0";
			break;
			case 2:
				script.digitsFormat = "00";
			break;
			case 3:
				script.digitsFormat = "000";
			break;
			case 4:
				script.digitsFormat = "0000";
			break;
		}
		script.FileName = name;
		script.playMode = UVT_PlayMode.Once;
		cam.enabled = true;
		script.Play();
		state = State.Playing;
	}
}
