/*
 * Plays cutscenes on a freshly spawned media-player plane and tracks them with a small state
 * machine. A play call saves the current game state, usually switches to the cutscene state, opens
 * an mp4 from StreamingAssets and starts a matching audio clip from Resources if one exists.
 * Player events arrive through OnReadyEvent; Started moves the state to Playing, while Error and
 * FinishedPlaying end the video. Update runs an optional time limit that either starts a fade or
 * resumes the script interpreter. Ending unloads the plane, restores quality and sleep settings,
 * stops the audio, returns to the saved game state and resumes the interpreter.
 */
using MMT;
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

public class VideoManager_v2 : MonoBehaviour {

	public GameObject videoPlane;
	public MediaPlayerConnect mpc;
	public MediaPlayer mediaPlayer
	{
		get
		{
			return this.mpc.mediaPlayer;
		}
	}

	/// <summary>
	/// Any existing plane is closed first. Each new plane gets a numbered name and its own copy of
	/// vidMaterial, so setting mainTexture in PlayDummy leaves the shared material asset unchanged.
	/// </summary>
	public void InstantiateMediaPlayer(){
		if (videoPlane != null) {
			this.DestroyMediaPlayer ();
		}
		videoPlane = Instantiate (this.mediaPlayerPrefab);
		videoPlane.gameObject.name = "VidPlane" + this.planeCounter;
		videoPlane.transform.parent = mainVidObjects.transform;
		videoPlane.transform.localPosition = new Vector3 (0, 1, 0);
		videoPlane.transform.localEulerAngles = new Vector3 (0,180,0);
		mpc = videoPlane.GetComponent<MediaPlayerConnect> ();
		this.planeCounter++;

		this.mpc.Initialize (this, Instantiate(this.vidMaterial) );
	}

	public void DestroyMediaPlayer(){
		mpc.Close ();


	}
	public int count;
	public string videoName;
	public enum VideoState
	{
		Off,
		Playing,
		Dummy,
		Paused,
		Fading,
		Pending,
		WaitingForInterpreter,
		Nothing
	}
	public VideoState videoState;
	public MobileMovieTexture mmt;
	public Camera videoCam;
	public Data.GameState lastGameState;
	private bool resumeInterpreter;
	/// <summary>
	/// A value of -1 means "no fade" for fadeTime and "no time limit" for remainTime.
	/// </summary>
	private float fadeTime = -1;
	private float remainTime;
	private bool scanRemainTime;
	private float timePlayed;
	private float timeFaded;
	public Vector2 videoSize;
	public GameObject pauseMenu;
	public bool dummy;
	public bool vidToStart;
	public GameObject mediaPlayerPrefab;
	public GameObject mainVidObjects;
	public Material vidMaterial;
	public int planeCounter;
	// Use this for initialization
	void Start () {
		Data.videoManager2 = this;
		videoCam.enabled = false;
		this.pauseMenu.SetActive (false);
	}

	// Update is called once per frame
	void Update () {

		// The Nothing state halts all per-frame handling.
		if (videoState == VideoState.Nothing) {
			return;
		}
		// vidToStart is set by PlayVideoFinally. The first frame in Playing (reached via the
		// Started event) enables the video camera and hides the blend overlay, once.
		if (this.videoState == VideoState.Playing && this.vidToStart )
		{
			this.vidToStart = false;
			this.videoCam.enabled = true;
			Data.blend.Hide ();
		}

		if(this.videoState == VideoState.Playing && this.mediaPlayer.Control.IsPaused())
		{
			print ("########FIXED ON THE WAY##########");
			this.videoCam.enabled = true;
			Data.blend.Hide ();
		}

			        
		if (videoState == VideoState.Playing || videoState == VideoState.Dummy ) {
			// Example: PlayVideo(name, true, 5) leaves fadeTime at -1, so after 5 s the limit
			// clears and the interpreter resumes while the video keeps playing. PlayDummy(tex, 3)
			// sets fadeTime 1, so after 3 s the state becomes Fading and EndVideo runs 1 s later.
			if (remainTime > -1) {
				timePlayed += Time.deltaTime;
				if (timePlayed > remainTime) {
					if (fadeTime > -1) {
						videoState = VideoState.Fading;
						timeFaded = 0;
					} else {
						remainTime = -1;

						StartInterpreter ();
					}
				}
			}
		}
		if(videoState == VideoState.Fading){
			timeFaded += Time.deltaTime;
			if(timeFaded > fadeTime){

				EndVideo ();
			}
		}
	}

	public void SetVideoSize(Vector2 size){
		videoSize = size;
	}

	public void PlayVideo()
	{
		PlayVideo(videoName);
	}
	public void PlayVideo(string name)
	{
		PlayVideo (name, true);
	}
	public void PlayVideo(string name,bool _resumeInterpreter)
	{
		PlayVideo (name, _resumeInterpreter, -1);
	}

	/// <summary>
	/// The shorter overloads chain here with the defaults resumeInterpreter true and time -1.
	/// </summary>
	public void PlayVideo(string name,bool _resumeInterpreter, float time)
	{

		remainTime = time;
		fadeTime = -1;
		lastGameState = Data.overallGameState;
		Data.ChangeOverallGameState (Data.GameState.Cutscene);
		PlayVideoFinally (name, _resumeInterpreter);
	}
	/// <summary>
	/// keepGameState is never read. This overload only skips the switch to Cutscene; lastGameState
	/// is still saved, so ending restores it.
	/// </summary>
	public void PlayVideo(string name,bool _resumeInterpreter, float time,bool keepGameState)
	{
		
		remainTime = time;
		fadeTime = -1;
		lastGameState = Data.overallGameState;
		PlayVideoFinally (name, _resumeInterpreter);
	}


	public bool foundMetaData;




	public void PlayVideoFinally(string name,bool _resumeInterpreter)
	{
		videoName = name;
		this.InstantiateMediaPlayer ();
		videoState = VideoState.Pending;
		resumeInterpreter = _resumeInterpreter;

		// Skinning and lights are reduced and screen sleep is disabled during playback.
		// UnloadAndEndVideo restores FourBones, four pixel lights and the system sleep setting.
		QualitySettings.blendWeights = BlendWeights.OneBone;
		QualitySettings.pixelLightCount = 0;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AdjustPlaneToScreen ();
		print ("TIME SCALE: " + Time.timeScale);

		print ("Play video!");

		this.vidToStart = true;

		this.mediaPlayer.OpenVideoFromFile (MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder, videoName + ".mp4", true);
		this.mediaPlayer.Play ();

		// The audio name is the text after the last '/': "Cutscenes/intro" becomes "intro", loaded
		// as VideoAudios/intro. With no slash, -1+1 gives 0 and the whole name is used.
		int posOflastSlash = videoName.LastIndexOf ("/"[0])+1;
		string audioName = videoName.Substring (posOflastSlash, videoName.Length-posOflastSlash);

		AudioClip clip = Resources.Load<AudioClip> ("VideoAudios/" + audioName);

		if(clip != null)
			{
			Data.SoundM.StopAtmo ("Video");
			Data.SoundM.Start2DAtmo("Video", clip, 1.0f);
			}
	}
	/// <summary>
	/// Shows a still texture instead of a video. The Dummy state lets the timer run without waiting
	/// for a Started event, which is why timePlayed is reset here.
	/// </summary>
	public void PlayDummy(Texture tex, float time)
	{
		lastGameState = Data.overallGameState;
		Data.ChangeOverallGameState (Data.GameState.Cutscene);
		fadeTime = 1;
		timePlayed = 0;
		remainTime = time;
		videoState = VideoState.Dummy;
		this.InstantiateMediaPlayer ();
		this.mpc.renderer.material.mainTexture = tex;
		AdjustPlaneToScreen ();
		resumeInterpreter = true;
		videoCam.enabled = true;
	}
	/// <summary>
	/// Handles the MobileMovieTexture finished callback, ending the video in the same way as the
	/// FinishedPlaying event.
	/// </summary>
	void HandleonFinished (MobileMovieTexture sender)
	{
		EndVideo ();
	}
		

	public void PauseResumeVideo()
	{
		if (videoState == VideoState.Playing) {
			PauseVideo ();
		} else {
			if (videoState == VideoState.Paused) {
				ResumeVideo ();
			}
		}

	}

	public void PauseVideo()
	{
		print("PAUSE");

		this.mediaPlayer.Pause ();
		videoState = VideoState.Paused;
		pauseMenu.SetActive (true);
		Data.ChangeGameState (Data.GameState.InGameMenu);
		Data.menuSystem = pauseMenu.GetComponent<MenuSystemInterface>();
	}

	public void ResumeVideo()
	{
		// A fading video cannot be resumed, so the fade's countdown to EndVideo is not overridden.
		if (this.videoState != VideoState.Fading)
		{
			Data.ChangeOverallGameState(Data.GameState.Cutscene);
			this.mediaPlayer.Play();

			this.videoState = VideoState.Playing;
			this.pauseMenu.SetActive(false);
		}

	}
	public void StartInterpreter()
	{
		if (resumeInterpreter) {
			ScriptInterpreter.interpreterWork = true;
		}
	}
	/// <summary>
	/// Unlike EndVideo, this neither restores lastGameState nor resumes the interpreter.
	/// </summary>
	public void ResumeToNormal()
	{
		videoState = VideoState.Off;
		UnloadAndEndVideo();
	}
	/// <summary>
	/// Does not unload now. WaitingForInterpreter stops Update's timer and fade handling while the
	/// interpreter skips the cutscene.
	/// </summary>
	public void SkipVideo(){
		UnloadAndEndVideoLater ();
		ScriptInterpreter.SkipCutscene ();
	}
	public void EndVideo(){
		UnloadAndEndVideo();
		BackToInterpreter();
	}


	public void UnloadAndEndVideoLater()
	{
		this.videoState = VideoState.WaitingForInterpreter;
	}



	public void UnloadAndEndVideo()
	{
		this.DestroyMediaPlayer ();

		QualitySettings.blendWeights = BlendWeights.FourBones;
		QualitySettings.pixelLightCount = 4;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Data.SoundM.StopAtmo ("Video");
		videoState = VideoState.Off;
		this.videoCam.enabled = false;
		Data.blend.Hide ();
	}
	public void BackToInterpreter()
	{
		Data.ChangeOverallGameState (lastGameState);
		StartInterpreter ();
	}
	/// <summary>
	/// Example: a 1920x1080 video (ratio 1.78) on a 4:3 screen (1.33). The video is wider, so X =
	/// 0.2*1.78*(1.33/1.78) = 0.267 and Z = 0.2*0.75 = 0.15. Otherwise Z stays 0.2 and X =
	/// 0.2*ratio. videoSize.y must be nonzero.
	/// </summary>
	public void AdjustPlaneToScreen()
	{
		float ratio = videoSize.x / videoSize.y;
		float screenRatio = ((float)(Screen.width))/ ((float)(Screen.height));
		if (ratio > screenRatio) {
			float newScale = 0.2f * (videoSize.x/videoSize.y)*(screenRatio/ratio);
			float newScaleZ = 0.2f * (screenRatio/ratio);
			videoPlane.transform.localScale = new Vector3 (newScale,1, newScaleZ)*fillPercent;
		} else {
			float newScaleZ = 0.2f;
			float newScale = newScaleZ * videoSize.x / videoSize.y;
			videoPlane.transform.localScale = new Vector3 (newScale, 1, newScaleZ)*fillPercent;
		}
	}
	public float fillPercent = 1;

	public float scaleFactor = 0.01f;

	/// <summary>
	/// Started also resets timePlayed, so the time limit counts from actual playback start rather
	/// than from the open call.
	/// </summary>
	public void OnReadyEvent (MediaPlayer player, MediaPlayerEvent.EventType e, ErrorCode code){
		print("MediaPlayer-Event! - " + e+ " videoState: " + videoState);
		switch (e){
		case MediaPlayerEvent.EventType.Started:
			timePlayed = 0;
			this.videoState = VideoState.Playing;
			print("VideoState: " + videoState);
			break;
		case MediaPlayerEvent.EventType.Error:
			print("######################-----VIDEO ERROR-----#########################");
			print("CODE: " + code);
			print("######################-----VIDEO ERROR-----#########################");
			this.EndVideo();
			break;
		case MediaPlayerEvent.EventType.FinishedPlaying:
			print ("FinishedPlaying!");
			print ("BlendPlane " + Data.blend.plane.activeSelf + "  " + Data.blend.plane.GetComponent<GUITexture>().color.a);
			this.EndVideo();
			break;
		}
	}


}
