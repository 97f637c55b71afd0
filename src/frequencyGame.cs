/*
 * Runs a tuning puzzle in which the player picks a frequency mesh and sets horizontal and vertical
 * degrees. Each degree change reshapes the visible mesh and relights lamps as a hint derived from
 * the digit sums. Every frame the active texture scrolls and the settings are checked against the
 * target until a match latches foundFrequenz.
 */
using UnityEngine;

public class frequencyGame : MonoBehaviour {

	public int startFrequence;
	public int startHorizontal;
	public int startVertical;
	public int finalFrequency;
	public int finalHorizontal;
	public int finalVertical;
	public int degreeDifference;

	public GameObject[] frequences;
	
	public GameObject personalScreen;
	public GameObject[] persons;
	public GameObject finalPerson;
	
	public GameObject horizontalButton;
	public GameObject verticalButton;
	public GameObject frequencesButton;
	

	public int frequency;
	public int horizontalDegree;
	public int verticalDegree;
	
	public bool foundFrequenz = false;
	
	public float offsetRandMin = 0.01f;
	public float offsetRandMax = 0.03f;
	
	public bool positionUpdated = false;

	public float offsetX;
	
	public GameObject[] lamps;
	public Material lampOn;
	public Material lampOff;
	
	void Start () {
		frequences[frequency].GetComponent<MeshRenderer>().enabled = true;
		updatePersonalScreen();
	}
	
	/// <summary>
	/// The offset wraps back below 1 to keep the scroll continuous. The win check runs every frame
	/// whatever positionUpdated holds.
	/// </summary>
	void Update(){
		float xRand = Random.Range(offsetRandMin, offsetRandMax) * Time.deltaTime * 100;
		offsetX += xRand;
		if (offsetX > 1) {
			offsetX -= 1;
		}
		frequences[frequency].GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-(offsetX), 0);
		if (foundFrequenz){return;}
		if (!positionUpdated){
			CheckWinSituation();
		}
		if (positionUpdated){
			CheckWinSituation();
		}
		positionUpdated = false;
	}
	
	private void switchFrequence(){
		return;
	}

	/// <summary>
	/// The current degrees are re-applied with overwrite so that the newly shown mesh gets the same
	/// scale, and the lamps are recomputed.
	/// </summary>
	public void switchFrequence(int freq){
		frequences[frequency].GetComponent<MeshRenderer>().enabled = false;
		frequency = freq;
		horizontalUpdate(horizontalDegree, true);
		verticalUpdate(verticalDegree, true);
		frequences[frequency].GetComponent<MeshRenderer>().enabled = true;
		positionUpdated = true;
	}
	
	private void horizontalUpdate(){
		return;
	}
	public void horizontalUpdate(float value){
		horizontalUpdate(value, false);
	}
	
	/// <summary>
	/// Work happens only when the floored degree changes, but the scale uses the raw value; for
	/// example, 50 gives a y scale of 0.125*(2+1) = 0.375.
	/// </summary>
	public void horizontalUpdate(float value, bool overwrite){
		int degree = Mathf.FloorToInt(value);
		if (overwrite || horizontalDegree != degree){
			horizontalDegree = degree;
			frequences[frequency].transform.localScale = new Vector3(frequences[frequency].transform.localScale.x, 0.125f * ((value/25) + 1), frequences[frequency].transform.localScale.z);
			updatePersonalScreen();
			positionUpdated = true;
		}
	}
	private void verticalUpdate(){
		return;
	}
	public void verticalUpdate(float value){
		verticalUpdate(value, false);
	}
	
	public void verticalUpdate(float value, bool overwrite){
		int degree = Mathf.FloorToInt(value);
		if (overwrite || verticalDegree != degree){
			verticalDegree = degree;
			frequences[frequency].GetComponent<MeshRenderer>().GetComponent<Renderer>().material.mainTextureScale = new Vector2(value/100 , 1);
			updatePersonalScreen();
			positionUpdated = true;
		}
	}
	
	/// <summary>
	/// Sums the digits repeatedly until one digit remains; for example, 389 becomes 20, then 2.
	/// </summary>
	private int GetCrossTotal(int number){
		while (number > 9){
			string s =  number.ToString();
			number = 0;
			for (int i = 0; i < s.Length; i++){
				number += int.Parse(s[i].ToString());
			}
		}
		return number;
	}
	
	private void ClearAllLamps(){
		foreach (GameObject lamp in lamps){
			lamp.GetComponent<Renderer>().material = lampOff;
		}
	}
	
	private void SetLamps(bool[] lampsOn){
		if (foundFrequenz){return;}
		for (int i = 0; i < lampsOn.Length; i++){
			if (lampsOn[i]){
				lamps[i].GetComponent<Renderer>().material = lampOn;
			}
			else{
				lamps[i].GetComponent<Renderer>().material = lampOff;
			}
		}
	}
	
	/// <summary>
	/// The argument is ignored; only lamp 7 is lit.
	/// </summary>
	private void SetLamps(bool ar){
		for (int i = 0; i < lamps.Length; i++){
			if (i == 7){
				lamps[i].GetComponent<Renderer>().material = lampOn;
			}
			else{
				lamps[i].GetComponent<Renderer>().material = lampOff;
			}
		}
	}

	
	/// <summary>
	/// Each degree's digit sum is halved and floored to set how many random lamps are drawn; for
	/// example, 389 gives 1 and 45 gives 4. Random.Range(1, 9) excludes 9, so lamp 0 is never lit,
	/// and repeated draws can land on the same lamp.
	/// </summary>
	private void updatePersonalScreen(){
		int bin_horizontal = Mathf.FloorToInt((GetCrossTotal(horizontalDegree) * 1.0f )/ 2);
		int bin_vertical = Mathf.FloorToInt((GetCrossTotal(verticalDegree) * 1.0f) / 2);
		bool[] bin = new bool[9];
		
		Random.seed = Random.seed + frequency;
		for (int i = 0; i < bin_horizontal + bin_vertical; i++){
			int rand = Random.Range(1, 9);
			bin[rand] = true;
		}
		
		SetLamps(bin);
	}
	
	/// <summary>
	/// The frequency must match exactly, horizontal must fall within degreeDifference, and vertical
	/// within half of it using integer division, so a difference of 5 allows ±2.
	/// </summary>
	private void CheckWinSituation(){
		if (finalFrequency == frequency && finalHorizontal - degreeDifference <= horizontalDegree && horizontalDegree <= finalHorizontal + degreeDifference  && finalVertical - (degreeDifference / 2) <= verticalDegree && verticalDegree <= finalVertical + (degreeDifference / 2)){
			print("Du hast die richtige Frequenz gefunden.");
			SetLamps(true);
			foundFrequenz = true;
			ScriptInterpreter.SetAction(int.Parse (gameObject.name));
		}
	}
	
}
