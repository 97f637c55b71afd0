/*
 * Central audio component that plays music, one-shot effects, speech and looping ambient tracks.
 * On Start it registers itself in Data.SoundM, and Initialize gives SoundObject an AudioListener
 * and two music AudioSources, then parents it to the object chosen by ObjectWithListener. Music
 * alternates between those two sources: ChangeMusic starts the new clip on the idle one while
 * Update fades the other out, and every timer uses -1 to mean inactive. Effects and speech are
 * added as components and listed in activeSounds, where Update destroys finished ones. Named
 * ambient loops live in Atmos together with their base volume, so OptionsGotChanged can rescale
 * them.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("Main/Sound Manager")]
public class SoundManager : MonoBehaviour {

	public enum Objects {Player,MainCamera, ScriptObject, Custom};

	/// <summary>
	/// Object that SoundObject is parented to, so the listener and all 2D sources sit at its
	/// position.
	/// </summary>
	GameObject Listener;
	/// <summary>
	/// Receives the AudioListener, both music sources and every 2D sound and atmo source, so it
	/// must be assigned before Initialize runs.
	/// </summary>
	public GameObject SoundObject;
	/// <summary>
	/// Latest source made by Start2DSpeech; SkipSpeech destroys it.
	/// </summary>
	public AudioSource speakerAS;

	AudioSource musicSource1;
	AudioSource musicSource2;
	/// <summary>
	/// Divisors for the fade-out ramps in Update, in seconds.
	/// </summary>
	public float musicFadingTime1;
	public float musicFadingTime2;
	/// <summary>
	/// Effect and speech sources still tracked; destroySounds holds the indices found finished in
	/// the current frame.
	/// </summary>
	ArrayList activeSounds = new ArrayList();
	ArrayList destroySounds = new ArrayList();
	/// <summary>
	/// Maps an atmo name to its AtmoData; names are unique keys.
	/// </summary>
	Hashtable Atmos = new Hashtable();

	/// <summary>
	/// Source that is playing the current track (1 or 2); starting at 2 makes the first ChangeMusic
	/// use source 1.
	/// </summary>
	public int activeMusicSource = 2;

	/// <summary>
	/// Seconds left in a source's fade-out, or -1 when no fade is running.
	/// </summary>
	public float musicFadeTimer1 = -1;
	public float musicFadeTimer2 = -1;
	/// <summary>
	/// Per-track volume before overallMusicVolume is applied.
	/// </summary>
	public float musicVolume1 = 1;
	public float musicVolume2 = 1;

	public float overallMusicVolume = 1;
	public float overallSoundVolume = 1;
	public float overallSpeechVolume = 1;

	public float defaultFadingTime = 1;
	public Objects ObjectWithListener = Objects.MainCamera;
	/// <summary>
	/// Seconds until nextMusic starts, or music stops if it is null; -1 means no countdown.
	/// </summary>
	float musicCountDown = -1;
	string nextMusic;

	GameObject customAudioListener;

	public string activeMusic;

	/// <summary>
	/// Volume at the start of the current ChangeMusicVolume ramp.
	/// </summary>
	public float startVolume = -1;

	public float musicVolumeChangeStandardTime = 4;
	public float musicChangeVolumeTime = 1;
	/// <summary>
	/// Seconds left in the volume ramp, or -1 when idle.
	/// </summary>
	public float musicChangeVolumeTimer = -1;
	/// <summary>
	/// While true Update returns at once, freezing cleanup, fades and the music countdown.
	/// </summary>
	public bool paused = false;

	// Use this for initialization
	void Start ()
	{
		Data.SoundM = this;
		Initialize();
	}

	/// <summary>
	/// Switches to a custom listener object and reparents SoundObject under it at once.
	/// </summary>
	public void ChangeListener(GameObject newListener)
	{
		ObjectWithListener = Objects.Custom;
		customAudioListener = newListener;
		ChangeListener();
	}

	public void ChangeListener(Objects preference)
	{
		ObjectWithListener = preference;

		ChangeListener();
	}

	public void Initialize()
	{

		// Player needs a CharacterSetup on Data.Player; Custom uses customAudioListener, which is
		// null unless ChangeListener(GameObject) was called.
		switch(ObjectWithListener)
		{
			case Objects.MainCamera:
				Listener = Camera.main.gameObject;
			break;

			case Objects.Player:
				Listener = Data.Player.GetComponent<CharacterSetup>().HeadBone;
			break;

			case Objects.ScriptObject:
				Listener = gameObject;
			break;

			default:
				Listener = customAudioListener;
			break;
		}

		// Zeroing the local position and rotation makes SoundObject hear from exactly where the
		// listener object is.
		SoundObject.AddComponent<AudioListener>();
		SoundObject.transform.parent = Listener.transform;
		SoundObject.transform.localPosition = Vector3.zero;
		SoundObject.transform.localEulerAngles = Vector3.zero;

		// Two sources are needed so one track can fade out while the next already plays.
		musicSource1 = SoundObject.AddComponent<AudioSource>();
		musicSource2 = SoundObject.AddComponent<AudioSource>();
		musicSource1.enabled = true;
		musicSource2.enabled = true;
		musicSource1.playOnAwake = false;
		musicSource2.playOnAwake = false;

		print("SoundManager Initialized");
	}

	/// <summary>
	/// Same choice as Initialize, except that MainCamera takes CameraManager.ActiveCamSetting; only
	/// reparents and adds no components.
	/// </summary>
	public void ChangeListener()
	{
		switch(ObjectWithListener)
		{
			case Objects.MainCamera:
				Listener = CameraManager.ActiveCamSetting;
			break;

			case Objects.Player:
				print("Player: " + Data.Player.GetComponent<CharacterSetup>().HeadBone.name);
				Listener = Data.Player.GetComponent<CharacterSetup>().HeadBone;
			break;

			case Objects.ScriptObject:
				Listener = gameObject;
			break;

			default:
				Listener = customAudioListener;
			break;
		}

		SoundObject.transform.parent = Listener.transform;
		SoundObject.transform.localPosition = Vector3.zero;
		SoundObject.transform.localEulerAngles = Vector3.zero;
	}
	// Update is called once per frame
	void Update ()
	{
		if(paused)
			return;

		//Sound Destruction
		if(activeSounds.Count > 0)
		{
			// Indices are collected in ascending order, so each removal shifts the later ones
			// down; d corrects this, e.g. finished entries 1 and 3 remove index 1 and then 3-1=2.
			destroySounds = new ArrayList ();
			for(int i = 0; i < activeSounds.Count; i++)
			{
				// Entries that no longer compare as a live AudioSource are dropped without a
				// Destroy call.
				if(activeSounds[i] as AudioSource != null)
				{
					if(!(activeSounds[i] as AudioSource).isPlaying)
					{
						destroySounds.Add(i);
					}
				}
				else
				{
					activeSounds.RemoveAt(i);
				}
			}

			if(destroySounds.Count > 0)
			{
				int d = 0;
				foreach(int index in destroySounds)
				{
					Destroy(activeSounds[index-d] as AudioSource);
					activeSounds.RemoveAt(index-d);
					d++;
				}
			}

		}

		//Music Countdown
		if(musicCountDown > 0)
		{
			// Only runs while the countdown is positive; crossing zero either switches to
			// nextMusic or fades both sources out over 5 seconds.
			musicCountDown -= Time.deltaTime;
			if(musicCountDown <= 0)
			{
				if(nextMusic!= null)
				{
					ChangeMusic(nextMusic);
				}
				else
				{
					StopMusic(5);
				}
			}
		}

		//Music 1 Fade Out
		if(musicFadeTimer1 != -1)
		{
			if(musicFadeTimer1 > 0)
			{
				musicFadeTimer1 -= Time.deltaTime;
				// Volume scales from the remaining share of musicFadingTime1; since StopMusic1
				// starts the timer at time times volume, a source at volume 0.5 with time 2 and
				// musicVolume1 1 ramps from 0.5 to 0 in 1 second.
				musicSource1.volume = (musicFadeTimer1 / musicFadingTime1) * musicVolume1;
			}
			// Checked after the decrement, so the frame that reaches zero stops the source and
			// marks the fade idle.
			if(musicFadeTimer1 <= 0)
			{
				musicSource1.Stop();
				musicFadeTimer1 = -1;
			}
		}

		//Music 2 Fade Out
		if(musicFadeTimer2 != -1)
		{
			if(musicFadeTimer2 > 0)
			{
				musicFadeTimer2 -= Time.deltaTime;
				musicSource2.volume = (musicFadeTimer2 / musicFadingTime2) * musicVolume2;
			}
			if(musicFadeTimer2 <= 0)
			{
				musicSource2.Stop();
				musicFadeTimer2 = -1;
			}
		}

		//Music 1/2 VolumeDecrease
		if(musicChangeVolumeTimer != -1)
		{
			if(musicChangeVolumeTimer > 0)
			{
				musicChangeVolumeTimer -= Time.deltaTime;
				if(activeMusicSource == 1)
				{
					// t runs from 1 to 0, so the volume moves from startVolume to the new target;
					// start 1, target 0.4 and time 4 give Lerp(0.4,1,0.75)=0.85 after 1 second,
					// times overallMusicVolume.
					musicSource1.volume = (Mathf.Lerp(musicVolume1,startVolume,musicChangeVolumeTimer/musicChangeVolumeTime)) * overallMusicVolume;
				}
				else
				{
					musicSource2.volume = (Mathf.Lerp(musicVolume2,startVolume,musicChangeVolumeTimer/musicChangeVolumeTime)) * overallMusicVolume;
				}
			}
			if(musicChangeVolumeTimer <= 0)
			{
				musicChangeVolumeTimer = -1;
			}
		}
	}

	//------------------MUSIC--------------------------
	public void ChangeMusic (string path)
	{
		// Goes through the (string, float, float) overload, which loads the clip from Sounds/Music
		// at volume 1 with the default fade.
		ChangeMusic(path,1,-1);
	}

	public void ChangeMusic (string path, float volume)
	{
		AudioClip myClip = (AudioClip)Resources.Load("Sounds/Music/" + path);
		ChangeMusic(path,myClip,volume,-1);
	}

	public void ChangeMusic (string path, float volume, float time)
	{
		AudioClip myClip = (AudioClip)Resources.Load("Sounds/Music/" + path);
		ChangeMusic(path,myClip,volume,time);
	}

	/// <summary>
	/// A different path starts the clip at full target volume on the idle source and fades out the
	/// active one, with -1 meaning defaultFadingTime. The same path only ramps the volume. The call
	/// always cancels a pending countdown.
	/// </summary>
	public void ChangeMusic (string path, AudioClip clip, float volume, float fadeTime = -1)
	{
		if(path != activeMusic)
		{
			if(activeMusicSource == 1)
			{
				if(fadeTime == -1)
				{
					musicFadingTime2 = defaultFadingTime;
				}
				else
				{
					musicFadingTime2 = fadeTime;
				}
				// Cancels any fade still running on the source about to play, or Update would
				// lower and stop the new track.
				musicFadeTimer2 = -1;

				if(fadeTime == -1)
				{
					StopMusic1(defaultFadingTime);
				}
				else
				{
					StopMusic1(fadeTime);
				}

				musicSource2.clip = clip;
				musicVolume2 = volume;
				musicSource2.volume = volume * overallMusicVolume;

				musicSource2.loop = true;

				musicSource2.Play();
				activeMusicSource = 2;				
			}
			else
			{
				if(fadeTime == -1)
				{
					musicFadingTime1 = defaultFadingTime;
				}
				else
				{
					musicFadingTime1 = fadeTime;
				}
				musicFadeTimer1 = -1;

				if(fadeTime == -1)
				{
					StopMusic2(defaultFadingTime);
				}
				else
				{
					StopMusic2(fadeTime);
				}

				musicSource1.clip = clip;
				musicVolume1 = volume;
				musicSource1.volume = volume * overallMusicVolume;

				musicSource1.loop = true;

				musicSource1.Play();
				activeMusicSource = 1;
			}
		}
		else
		{
			ChangeMusicVolume(volume);
		}

		// Set after StopMusic1 or StopMusic2, which clear activeMusic.
		activeMusic = path;
		musicCountDown = -1;
	}

	public void ChangeMusicVolume(float newVolume)
	{
		ChangeMusicVolume(newVolume, musicVolumeChangeStandardTime);
	}

	/// <summary>
	/// Only the active source is ramped, by Update. With time 0 the timer is cleared on the next
	/// frame and the source volume is left as it was.
	/// </summary>
	public void ChangeMusicVolume(float newVolume, float time)
	{
		musicChangeVolumeTime = time;
		musicChangeVolumeTimer = musicChangeVolumeTime;
		if(activeMusicSource == 1)
		{
			startVolume = musicVolume1;
			musicVolume1 = newVolume;
		}
		else
		{
			startVolume = musicVolume2;
			musicVolume2 = newVolume;
		}
	}

	/// <summary>
	/// Acts only on the active source; a source still fading out keeps playing.
	/// </summary>
	public void PauseMusic()
	{
		if(activeMusicSource == 1)
		{
			musicSource1.Pause();
		}
		else
		{
			musicSource2.Pause();
		}
	}

	public void ResumeMusic()
	{
		if(activeMusicSource == 1)
		{
			musicSource1.Play();
		}
		else
		{
			musicSource2.Play();
		}
	}

	public void PauseAllSounds()
	{
		foreach (AudioSource a in activeSounds)
		{
			a.Pause();
		}
		// Also freezes Update, so music fades and the countdown stop until ResumeAllSounds.
		paused = true;
	}

	public void ResumeAllSounds()
	{
		foreach (AudioSource a in activeSounds)
		{
			a.Play();
		}
		paused = false;
	}

	/// <summary>
	/// Both sources fade, each timer scaled by its current volume, so a silent source stops on the
	/// next frame.
	/// </summary>
	public void StopMusic (float time){
		activeMusic = string.Empty;
		print("MUSIK STOP");
		musicFadingTime1 = musicFadingTime2 = time;
		musicFadeTimer1 = time * musicSource1.volume;
		musicFadeTimer2 = time * musicSource2.volume;
	}

	/// <summary>
	/// The countdown is set after ChangeMusic because ChangeMusic resets it to -1.
	/// </summary>
	public void CountdownToMusic(string path, float time, string nextPath)
	{
		ChangeMusic(path);
		musicCountDown = time;
		nextMusic = nextPath;
	}
	
	public void CountdownToMusic(string path, float time)
	{
		ChangeMusic(path);
		musicCountDown = time;
		nextMusic = null;
	}

	public void CountdownToMusic(string path, float time, float volume)
	{		
		// Here time is passed as the fade time, and no countdown is set.
		ChangeMusic (path,volume,time);
	}

	public void StopMusic1 (bool fade){
		print("MUSIK STOP1");
		if(fade)
		{
			StopMusic1(defaultFadingTime);
		}
		else
		{
			// A zero timer makes Update stop the source on its next frame without a ramp.
			musicFadeTimer1 = 0;
		}
	}

	public void StopMusic1 (float time){
		activeMusic = string.Empty;
		musicFadingTime1 =  time;
		musicFadeTimer1 = time * musicSource1.volume;
	}

	public void StopMusic2 (bool fade){
		print("MUSIK STOP2");
		if(fade)
		{
			StopMusic2(defaultFadingTime);
		}
		else
		{
			musicFadeTimer2 = 0;
		}
	}

	public void StopMusic2 (float time){
		activeMusic = string.Empty;
		print("MUSIK STOP2");
		musicFadingTime2 = time;
		musicFadeTimer2 = time * musicSource2.volume;
	}

	//-------------SOUNDS---------------
	public void Start2DSound (string path){
		// Sources on SoundObject follow the listener. Their volume is not rescaled later by
		// OptionsGotChanged, and Update destroys them once they finish.
		AudioSource mySource = SoundObject.AddComponent<AudioSource>();
		mySource.clip = (AudioClip)Resources.Load("Sounds/Effects/" + path);
		mySource.loop = false;
		mySource.volume = overallSoundVolume;
		mySource.Play();
		activeSounds.Add(mySource);
	}

	public void Start2DSound (string path, float volume){
		AudioSource mySource = SoundObject.AddComponent<AudioSource>();
		mySource.clip = (AudioClip)Resources.Load("Sounds/Effects/" + path);
		mySource.loop = false;
		mySource.volume = volume*overallSoundVolume;
		mySource.Play();
		activeSounds.Add(mySource);

	}

	/// <summary>
	/// Returns the source so the caller can control it further.
	/// </summary>
	public AudioSource Start2DSound (AudioClip clip){
		AudioSource mySource = SoundObject.AddComponent<AudioSource>();
		mySource.clip = clip;
		mySource.loop = false;
		mySource.volume = overallSoundVolume;
		mySource.Play();
		activeSounds.Add(mySource);
		return mySource;
	}

	public AudioSource Start2DSound (AudioClip clip, float volume){
		AudioSource mySource = SoundObject.AddComponent<AudioSource>();
		mySource.clip = clip;
		mySource.volume = volume*overallSoundVolume;
		mySource.loop = false;
		mySource.Play();
		activeSounds.Add(mySource);
		return mySource;

	}

	public AudioSource Start2DSpeech (AudioClip clip){
		// Kept in speakerAS as well, so only the latest speech can be cut by SkipSpeech.
		AudioSource mySource = speakerAS = SoundObject.AddComponent<AudioSource>();
		mySource.clip = clip;
		mySource.loop = false;
		mySource.volume = overallSpeechVolume;
		mySource.Play();
		activeSounds.Add(mySource);
		return mySource;
	}
	
	public AudioSource Start3DSound (GameObject obj, string path){
		AudioClip clip = (AudioClip)Resources.Load("Sounds/Effects/" + path);
		return Start3DSound(obj,clip,1);
	}

	public AudioSource Start3DSound (GameObject obj, string path, float volume){
		AudioClip clip = (AudioClip)Resources.Load("Sounds/Effects/" + path);
		return Start3DSound(obj,clip,volume);
	}

	/// <summary>
	/// The object is found by name and must exist, since the core overload calls AddComponent on
	/// it.
	/// </summary>
	public AudioSource Start3DSound (string objectToFind, AudioClip clip){
		GameObject obj = GameObject.Find(objectToFind);
		return Start3DSound(obj,clip,1);
	}

	public AudioSource Start3DSound (string objectToFind, AudioClip clip, float volume){
		GameObject obj = GameObject.Find(objectToFind);
		return Start3DSound(obj,clip,volume);
	}

	public AudioSource Start3DSound (string objectToFind, string path){
		GameObject obj = GameObject.Find(objectToFind);
		AudioClip clip = (AudioClip)Resources.Load("Sounds/Effects/" + path);
		return Start3DSound(obj,clip,1);
	}

	public AudioSource Start3DSound (string objectToFind, string path, float volume){
		GameObject obj = GameObject.Find(objectToFind);
		AudioClip clip = (AudioClip)Resources.Load("Sounds/Effects/" + path);
		return Start3DSound(obj,clip,volume);
	}

	/// <summary>
	/// Speaker objects are looked up in Data.speakerTable by name.
	/// </summary>
	public AudioSource Start3DSpeech (string speakerName, AudioClip clip){
		GameObject obj = (GameObject)Data.speakerTable[speakerName];
		return Start3DSound(obj,clip,1);
	}

	/// <summary>
	/// The source is placed on the target object, so it is positioned there; with linear rolloff it
	/// fades out by 30 units.
	/// </summary>
	public AudioSource Start3DSound (GameObject obj, AudioClip clip, float volume){
		AudioSource mySource = obj.AddComponent<AudioSource>();
		mySource.maxDistance = 30;
		mySource.rolloffMode = AudioRolloffMode.Linear;
		mySource.clip = clip;
		mySource.loop = false;
		mySource.volume = volume*overallSoundVolume;
		mySource.Play();
		activeSounds.Add(mySource);
		return mySource;
	}

	public void ClearSounds()
	{
		// Only drops tracking: the sources are not destroyed, and Update no longer cleans them up.
		activeSounds = new ArrayList();
	}

	//---------------------ATMOS--------------------------//
	public void Start2DAtmo (string name, string path){

		// An existing name is ignored; interVolume keeps the base volume for OptionsGotChanged.
		if(!Atmos.ContainsKey(name))
		{
			AudioSource mySource = SoundObject.AddComponent<AudioSource>();
			AtmoData atmoData = new AtmoData();
			mySource.clip = (AudioClip)Resources.Load("Sounds/Atmos/" + path);
			mySource.loop = true;
			mySource.volume = overallSoundVolume;
			mySource.Play();

			atmoData.source = mySource;
			atmoData.interVolume = 1;
			Atmos.Add(name, atmoData);
		}
	}

	public void Start2DAtmo (string name, string path, float volume){
		
		if(!Atmos.ContainsKey(name))
		{
			print("Search Atmo " + name);
			AtmoData atmoData = new AtmoData();
			AudioSource mySource = SoundObject.AddComponent<AudioSource>();
			mySource.clip = (AudioClip)Resources.Load("Sounds/Atmos/" + path);
			if(mySource.clip == null)
			{
				print("Not Found");
			}
			mySource.loop = true;
			mySource.volume = volume * overallSoundVolume;
			mySource.Play();

			atmoData.source = mySource;
			atmoData.interVolume = volume;
			Atmos.Add(name, atmoData);
		}
	}

	/// <summary>
	/// Unlike the other Start overloads, an existing name here gets its volume updated.
	/// </summary>
	public void Start2DAtmo (string name, AudioClip clip, float volume){
		if(!Atmos.ContainsKey(name))
		{
			AtmoData atmoData = new AtmoData();
			AudioSource mySource = SoundObject.AddComponent<AudioSource>();
			mySource.clip = clip;
			mySource.volume = volume * overallSoundVolume;
			mySource.loop = true;
			mySource.Play();

			atmoData.source = mySource;
			atmoData.interVolume = volume;
			Atmos.Add(name, atmoData);
		}
		else
		{
			(Atmos[name] as AtmoData).source.volume = volume * overallSoundVolume;
		}

	}

	/// <summary>
	/// Sets the raw volume without overallSoundVolume and leaves interVolume, so the next
	/// OptionsGotChanged restores interVolume times the overall volume. An unknown name yields null
	/// from the Hashtable, and the access throws.
	/// </summary>
	public void ChangeVolumeOfAtmo(string name, float volume)
	{
		(Atmos[name] as AtmoData).source.volume = volume;
	}

	public void ChangePitchOfAtmo(string name, float pitch, float maxChange)
	{
		AudioSource tempSource = (Atmos[name] as AtmoData).source;
		// Caps the change per call: pitch 1, target 1.5 and maxChange 0.1 give 1.1, so repeated
		// calls glide toward the target.
		tempSource.pitch = Mathf.Clamp(pitch,tempSource.pitch - maxChange, tempSource.pitch + maxChange);
		print("Pitch: " + tempSource.pitch);
	}

	public void ChangePitchOfAtmo(string name, float pitch)
	{
		(Atmos[name] as AtmoData).source.pitch = pitch;
	}

	public void ChangePitchAndVolumeOfAtmo(string name, float pitch, float volume)
	{
		AudioSource tempSource = (Atmos[name] as AtmoData).source;
		tempSource.pitch = pitch;
		tempSource.volume = volume * overallSoundVolume;
	}

	public void ChangePitchAndVolumeOfAtmo(string name, float pitch, float volume, float maxPitchChange, float maxVolumeChange)
	{
		AudioSource tempSource = (Atmos[name] as AtmoData).source;
		tempSource.pitch = Mathf.Clamp(pitch,tempSource.pitch - maxPitchChange, tempSource.pitch + maxPitchChange);
		// The target volume includes overallSoundVolume and is clamped around the current volume
		// the same way as the pitch.
		tempSource.volume = Mathf.Clamp(volume * overallSoundVolume, tempSource.volume - maxVolumeChange, tempSource.volume + maxVolumeChange);
	}

	/// <summary>
	/// Same as the 2D version, but the source is added to obj so the loop comes from that object.
	/// </summary>
	public void Start3DAtmo (GameObject obj, string name, string path){
		if(Atmos.ContainsKey(name))
			return;
		AtmoData atmoData = new AtmoData();
		AudioSource mySource = obj.AddComponent<AudioSource>();
		mySource.clip = (AudioClip)Resources.Load("Sounds/Atmos/" + path);
		mySource.volume = overallSoundVolume;
		mySource.loop = true;
		mySource.Play();

		atmoData.source = mySource;
		atmoData.interVolume = 1;
		Atmos.Add(name, atmoData);
	}

	public void Start3DAtmo (GameObject obj, string name, string path, float volume){
		if(Atmos.ContainsKey(name))
			return;
		AtmoData atmoData = new AtmoData();
		AudioSource mySource = obj.AddComponent<AudioSource>();
		mySource.clip = (AudioClip)Resources.Load("Sounds/Atmos/" + path);
		mySource.volume = overallSoundVolume * volume;
		mySource.loop = true;
		mySource.Play();

		atmoData.source = mySource;
		atmoData.interVolume = volume;
		Atmos.Add(name, atmoData);
	}

	public void Start3DAtmo (GameObject obj, string name, AudioClip clip){
		if(Atmos.ContainsKey(name))
			return;
		AtmoData atmoData = new AtmoData();
		AudioSource mySource = obj.AddComponent<AudioSource>();
		mySource.volume = overallSoundVolume;
		mySource.clip = clip;
		mySource.loop = true;
		mySource.Play();

		atmoData.source = mySource;
		atmoData.interVolume = 1;
		Atmos.Add(name, atmoData);
	}
	
	/// <summary>
	/// Removes the component as well as the entry, so the name can be started again.
	/// </summary>
	public void StopAtmo (string name){
		if(Atmos.ContainsKey(name))
		{
			(Atmos[name] as AtmoData).source.Stop();
			Destroy((Atmos[name] as AtmoData).source);
			Atmos.Remove(name);
		}
	}

	public void PauseAllAtmos()
	{
		foreach(AtmoData data in Atmos.Values)
		{
			data.source.Pause();
		}
	}

	public void ResumeAllAtmos()
	{
		foreach(AtmoData data in Atmos.Values)
		{
			data.source.Play();
		}
	}

	public void PauseAtmo (string name)
	{
		if(Atmos.ContainsKey(name))
		{
			(Atmos[name] as AtmoData).source.Pause();
		}
	}

	public void ResumeAtmo (string name)
	{
		if(Atmos.ContainsKey(name))
		{
			(Atmos[name] as AtmoData).source.Play();
		}
	}

	public void StopAllAtmos()
	{
		if(Atmos.Count>0)
		{
			foreach(AtmoData data in Atmos.Values)
			{
				// Destroys the components without calling Stop, then replaces the table.
				Destroy(data.source);
			}
		}
		Atmos = new Hashtable();
	}

	//------------------------------------Music-----------------------------------//
	public bool MusicActive (string name)
	{
		// Any stop call sets activeMusic to empty, so this turns false once a fade-out begins.
		return activeMusic == name;
	}

	public void SkipSpeech ()
	{
		// Removes the latest speech at once, whether or not it has finished.
		if(speakerAS != null)
		{
			Destroy(speakerAS);
			activeSounds.Remove(speakerAS);
		}
	}

	public void OptionsGotChanged()
	{
		// Reads the three overall volumes; music and atmos are rescaled from their stored base
		// volumes, while sounds already playing keep their volume.
		overallSoundVolume = (Options.optionTable["OverallSound"] as Options.Option).Value;
		overallMusicVolume = (Options.optionTable["OverallMusic"] as Options.Option).Value;

		musicSource1.volume = musicVolume1 * overallMusicVolume;
		musicSource2.volume = musicVolume2 * overallMusicVolume;
		overallSpeechVolume = (Options.optionTable["OverallSpeechSound"] as Options.Option).Value;


		foreach(AtmoData data in Atmos.Values)
		{
			data.source.volume = data.interVolume * overallSoundVolume;
		}
	}

	public void CamSettingSwitched()
	{
		// Called when the camera setting changes; only reattaches if the listener follows the main
		// camera.
		if(ObjectWithListener == Objects.MainCamera)
		{
			ChangeListener();
		}
	}

	public void StoreSoundObject()
	{
		// Moves SoundObject back under this manager without resetting its local position;
		// ChangeListener attaches it again.
		SoundObject.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// interVolume is the atmo's volume before overallSoundVolume is applied.
	/// </summary>
	public class AtmoData
	{
		public AudioSource source;
		public float interVolume;
	}
}
