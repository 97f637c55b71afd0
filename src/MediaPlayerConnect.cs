/*
 * Links a media player to a VideoManager_v2: Initialize stores the manager and shares one material
 * between the renderer and the ApplyToMaterial target, OnReadyEvent forwards player events, and
 * Close stops playback and destroys this object.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
public class MediaPlayerConnect : MonoBehaviour {
	public MediaPlayer mediaPlayer;
	public VideoManager_v2 videoManager;
	public ApplyToMaterial atm;
	public MeshRenderer renderer;


	void Start () {
	
	}

	public void Initialize(VideoManager_v2 vm, Material mat){
		videoManager = vm;
		atm._material = renderer.material = mat;
	}

	public void OnReadyEvent(MediaPlayer player, MediaPlayerEvent.EventType e, ErrorCode code){
		videoManager.OnReadyEvent(player, e, code);
	}

	public void Close(){
		Debug.Log("Destroy " + gameObject.name);
		mediaPlayer.CloseVideo();
		gameObject.SetActive(false);
		mediaPlayer = null;
		Destroy(gameObject);
	}
}
