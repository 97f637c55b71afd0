/*
 * Each frame links three dial objects to a frequencyGame. When button03 sits in the raster, its
 * rotation of 45, 135, 225 or 315 selects frequency 0 to 3. The game switches only when that
 * differs from the current frequency. The button01 and button02 rotations drive the horizontal and
 * vertical updates, the first offset by 90.
 */
using UnityEngine;

public class frequencyConnect : MonoBehaviour {
	
	public DynamicInteraction_Object button01;
	public DynamicInteraction_Object button02;
	public DynamicInteraction_ScriptObject button03;
	public frequencyGame gameScript;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(button03.inRaster)
		{
			int needed = -1;
			// Exact float comparison: any other angle, such as 90, leaves needed at -1, so nothing
			// switches; 135 gives 1.
			if(button03.rotationMade == 45f)
			{
				needed = 0;
			}
			
			if(button03.rotationMade == 135f)
			{
				needed = 1;
			}
			
			if(button03.rotationMade == 225f)
			{
				needed = 2;
			}
			
			if(button03.rotationMade == 315f)
			{
				needed = 3;
			}
			if(needed != -1 && needed != gameScript.frequency)
				gameScript.switchFrequence(needed);
		}
		gameScript.horizontalUpdate(button01.rotationMade + 90f);
		gameScript.verticalUpdate(button02.rotationMade);
		
	}
}
