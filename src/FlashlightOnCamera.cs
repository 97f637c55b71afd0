/*
 * Keeps one flashlight copy attached to the current camera and switches it on or off.
 * SetNewFlashLight replaces the copy, and SwitchFlashlight changes anything only when the player's
 * setup contains a flashlight, which also needs a copy to exist.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic; 
/// <summary>
/// Flashlight on camera. 
/// </summary>
public class FlashlightOnCamera : MonoBehaviour 
{
	
	// initialize subflashlight
	public GameObject FlashlightOnCam; 
	[HideInInspector] public GameObject instantiatedFlashlight;
	[HideInInspector] public bool flashlightOn = false;
	
	void Start()
	{
		// Registers this instance globally and hides the template, so copies start inactive.
		Data.flashOnCam = this; FlashlightOnCam.SetActive (false); 
	}
	
	void Update () 
	{
	}

	public void SetNewFlashLight(GameObject cam) 
	{
		// Destroys any previous copy and resets the on state, then parents the new copy at the
		// camera's origin.
		SubFlashLight ();
		instantiatedFlashlight = Instantiate (FlashlightOnCam);
		instantiatedFlashlight.transform.parent = cam.transform;
		instantiatedFlashlight.transform.localPosition = Vector3.zero;
		instantiatedFlashlight.transform.localRotation = Quaternion.identity;
	}

	public void SubFlashLight () {
		if (instantiatedFlashlight != null) {
			Destroy (instantiatedFlashlight);
		}
		flashlightOn = false;
	}
	
	public void SwitchFlashlight () {
	    if (flashlightOn) {
	        SwitchFlashlight(false);
	    }
	    else {
	        SwitchFlashlight(true);
	    }
	}

	public void SwitchFlashlight (bool power)
	{
		// Without the Flashlight component nothing changes.
		if(Data.Player.GetComponent<CharacterSetup>().ContainsComponent("Flashlight")) {
			flashlightOn = power;
			if (flashlightOn) {
				instantiatedFlashlight.SetActive (true);
				Data.MGS.SwitchFlashlight(true);
			}			
			else {
				instantiatedFlashlight.SetActive (false);
				Data.MGS.SwitchFlashlight(false);
			}
		}
	}
}
