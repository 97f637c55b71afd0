/*
 * Drives a GUITexture slider knob that snaps to one of 360 positions along layerBar, starting a
 * drag on mouse down over the knob and ending it on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class stretchFrequencesButton : MonoBehaviour {

	[HideInInspector]public int position;

	public bool verticalStretch;

	public GameObject layerBar;
	
	bool pressed;
	float xmin;
	float xmax;
	int degrees = 360;
	// Use this for initialization
	public void myStart () {
		// The range starts half a knob width left of the bar, and myStart places the knob at
		// position steps of bar width/359.
		xmin = layerBar.GetComponent<GUITexture>().pixelInset.x - gameObject.GetComponent<GUITexture>().pixelInset.width / 2;
		xmax = xmin + layerBar.GetComponent<GUITexture>().pixelInset.width;
		float xvalue = xmin + (layerBar.GetComponent<GUITexture>().pixelInset.width / (degrees - 1)) * position;
		gameObject.GetComponent<GUITexture>().pixelInset = new Rect(xvalue, gameObject.GetComponent<GUITexture>().pixelInset.y, gameObject.GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
	}
	
	// Update is called once per frame
	void Update () {
		// The mouse x is shifted by half the screen width and half the knob width to match the
		// inset coordinates.
		float xMousePosition = Input.mousePosition.x - Screen.width / 2 - gameObject.GetComponent<GUITexture>().pixelInset.width / 2;
		if (pressed){
			if (xMousePosition > xmin && xMousePosition < xmax){
				gameObject.GetComponent<GUITexture>().pixelInset = new Rect(xMousePosition, gameObject.GetComponent<GUITexture>().pixelInset.y, gameObject.GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
			}
			
			// This snaps to the nearest step; with a step of 1, a mouse 10.6 past xmin gives
			// position 11. Past the right end, the position stops at 359.
			float new_xPos = xmin;
			float step = (layerBar.GetComponent<GUITexture>().pixelInset.width / (degrees - 1));
			int pos = 0;
			for (; pos < degrees - 1; pos ++){
				if (xMousePosition < new_xPos + step / 2){break;}
				new_xPos += step;
			}
			position = pos;
			gameObject.GetComponent<GUITexture>().pixelInset = new Rect(new_xPos, gameObject.GetComponent<GUITexture>().pixelInset.y, gameObject.GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
			
			if (Input.GetMouseButtonUp(0)){
				pressed = false;
				print((verticalStretch ? "Vertikal: " : "Horizontal: ") + position);
			}
		}
	}
	
	void OnMouseOver(){
		if (Input.GetMouseButtonDown(0)){
			pressed = true;
		}
	}
}
