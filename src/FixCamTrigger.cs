/*
 * Turns its object into an invisible trigger and switches CameraManager's fixed camera: to the
 * first camera on entry, and on exit to the second only while the first is still current.
 */
using UnityEngine;

public class FixCamTrigger : MonoBehaviour {

	public GameObject camToSwitch1;
	public GameObject camToSwitch2;

	void Start () {
		if (gameObject.GetComponent<Renderer>()) {
			gameObject.GetComponent<Renderer>().enabled = false;
		}
		gameObject.layer = 11;
		gameObject.GetComponent<Collider>().isTrigger = true;
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter () {
		if (camToSwitch1 != null) {
			CameraManager.SwitchFixCam(camToSwitch1);
		}
	}
	
	void OnTriggerExit () {
		if (camToSwitch2 != null && CameraManager.currentFixCam == camToSwitch1) {
			CameraManager.SwitchFixCam(camToSwitch2);
		}
	}
}
