/*
 * Runs a Morse-style timing game in which each non-empty line of the morseCode asset becomes a
 * lane of points scrolling left toward a press line. The player holds the mouse button, or the
 * digit key for that lane, while a point crosses the line. letsStart must be called first; it
 * parses the asset and spawns the hero, buttons, points and life markers, and Update does nothing
 * while state is InActive. Every per-lane array is indexed by lane, and nextActive marks the point
 * waiting to be judged. Once the game ends, everything is torn down and the outcome is passed to
 * ScriptInterpreter.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LikeAHeroScr : MonoBehaviour{

	public enum State{
		InActive = 0,
		Active = 1,
		}
	
	public State state;
	
	public TextAsset morseCode;
	private int lines;
	private string[][] code;
	
	
	private GameObject hero;        
	private Transform morseLayer;
	private GameObject morser;
	private GameObject[] morserArray;
	private Transform pressLine;
	
	public SpriteRenderer blinkTrue;
	public SpriteRenderer blinkFalse;
	private float blinkTime;
	
	public GameObject heroPrefab;
	
	public float speedFactor = 3;
	public float startTimeFactor = 2;
	private float tolerance;
	
	public bool blinkedLamp = true; 
	public bool switchColor = true;
	
	public float standardBlinkTime = 0.2f;
	
	private Sprite[] point;
	private GameObject[][] points;
	private float[][] pointWidth;
	private Vector2[] pointPos;
	private float[][] startTimes;
	private float[] ourTime;
	private int[] nextStartCounter;
	private bool[][] nextPls;
	private float[] pressTime;
	private bool[] pressed;
	private int[] nextActive;
	public int acceptedFails;
	private int failCounter;
	private int hitCounter;
	private int[] delCounter;
	private int winCount;

	public float holdSoundVolume = 1f;
	public float clickSoundVolume = 1f;

	public Camera activeCam;	
	
	private bool dontStart = true;
	
	public GameObject clickRepresentation;
	
	public Sprite pointDefaultTexture;
	public Sprite pointSuccessTexture;
	public Sprite pointFailedTexture;
	
	public AudioClip holdSound;
	public AudioClip clickSound;
	public AudioClip successSound;
	public AudioClip failSound;
	
	public GameObject liveDisplay;
	public GameObject noLiveDisplay;
	public Vector3 liveDisplayStart;
	public Vector3 liveDisplayOffset;
	public List<GameObject> lives;
	
	/// <summary>
	/// State is set back to InActive on any setup error that returns, so Update stays idle after a
	/// failed setup.
	/// </summary>
	public void letsStart(){
		GetComponent<GUITexture>().enabled = false;
		state = State.Active;
		
		//TxT LoadingPart/Check ---->
		if (morseCode == null){//Check Datei angegeben
			Debug.LogException(new Exception("Kein Morse Code im Inspector eingefügt."));
			state = State.InActive;
			return;
		}
		
		// Splitting on both \n and \r with RemoveEmptyEntries handles CRLF files and blank lines,
		// so only lines with content become lanes; one to five lanes are accepted.
		string[] helpLines = morseCode.text.Split(new char[] {'\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);//Datei wird in Zeilen aufgeteilt
		lines = helpLines.Length;
		
		if (lines == 0){//Check Lines vorhanden
			Debug.LogException(new Exception("Keine Zeilen in morsecode.txt enthalten."));
			state = State.InActive;
			return;
		}
		
		if (5 < lines){//Check Anzsahl Lines
			Debug.LogException(new Exception("Zuviele Zeilen in morsecode.txt enthalten."));
			state = State.InActive;
			return;
		}
		//-----<
		
		//Variablenvorbereitung ---->
		hero = Instantiate(heroPrefab);
		morseLayer = hero.transform.Find("morse_layer");
		morser = hero.transform.Find("morsermask").gameObject;
		pressLine = hero.transform.Find("pressLine");
		// Hit windows below are measured in multiples of this tolerance; for example, a 40 px wide
		// press-line sprite gives 0.2.
		tolerance = pressLine.gameObject.GetComponent<SpriteRenderer>().sprite.rect.width / 200;
		
		code = new string[lines][];
		morserArray = new GameObject[lines];
		
		point = new Sprite[lines];
		points = new GameObject[lines][];
		pointWidth = new float[lines][];
		pointPos = new Vector2[lines];
		startTimes = new float[lines][];
		
		ourTime = new float[lines];
		nextStartCounter = new int[lines];
		nextPls = new bool[lines][];
		pressTime = new float[lines];
		pressed = new bool[lines];
		nextActive = new int[lines];
		delCounter = new int[lines];
		//-----<
		
		//Sprites laden ---->
		for (int i = 0; i < lines; i++){
			// Sprites named point0, point1 and so on are loaded from Resources, one per lane;
			// later setup reads point[i], so each one must exist.
			point[i] = Resources.Load <Sprite>("point" + i);
		}
		//------>
		
		InstantiateButtons();
		InstantiatePoints(helpLines);
		if (state == State.InActive){return;}
		// One life marker is created per accepted fail, each placed liveDisplayOffset further
		// along from liveDisplayStart.
		if (lives.Count > 0){ClearLives();}
		lives = new List<GameObject>();
		for (int i = 0; i < acceptedFails; i++){
			GameObject live = Instantiate(liveDisplay);
			live.transform.position = liveDisplayStart + (liveDisplayOffset * i);
			lives.Add(live);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if (state == State.InActive){return;}
		
// \/ LIVE PART \/	
		for (int i = 0; i < lines; i++){
			// A lane is finished once all of its points are judged. winCount is reset after the
			// loop, so the win fires only if every lane is finished in the same frame.
			if (nextActive[i] == points[i].Length){
				winCount ++;
				if (winCount == lines && i == lines - 1){
					print("Jetzt hast du Gewonnen mit " + hitCounter + " Treffern und " + failCounter + " Fehlern.");
					SuccessResult();
					return;
				}
			}
	
			// A mouse release applies to every lane, but a digit key release only to its own lane.
			// A release while pressTime is still positive means the minimum hold was not met, so
			// it counts as a fail.
			if (Input.GetMouseButtonUp(0) || Input.GetKeyUp("" + (i + 1))){
				if (clickRepresentation){
					clickRepresentation.SetActive(false);
					
				}
				
				if (clickSound){
					Data.SoundM.StopAtmo("Hold");
				}
				if (pressed[i] && nextActive[i] < code[i].Length){
					pressed[i] = false;
					if (pressTime[i] > 0){
						setActivePointFalse(i);
					}
					else{
						setActivePointTrue(i);
					}
				}
			}
			
			//Time
			pressTime[i] -= Time.deltaTime;
			
			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("" + (i + 1))){
				if (nextActive[i] < code[i].Length){
					IsMorserPress(i);
				}
			}
		
			//CheckButtonReleaseData
			if (nextActive[i] < code[i].Length){
				IsPointOver(pressed[i], i);
			}

			//NextStart
			ourTime[i] += Time.deltaTime;
			// The overshoot is kept when the next point is released. The final slot of startTimes
			// is Infinity, so nothing is released after the last point.
			if (ourTime[i] > startTimes[i][nextStartCounter[i]]){
				ourTime[i] -= startTimes[i][nextStartCounter[i]];
				SetNextPls(i);
			}
		
			// Points before delCounter are already destroyed. A point is destroyed once its x plus
			// its width falls below -pointPos.x.
			for (int j = delCounter[i]; j < points[i].Length; j++){
				if (nextPls[i][j]){
					points[i][j].transform.position = new Vector3(points[i][j].transform.position.x - Time.deltaTime * speedFactor, points[i][j].transform.position.y, points[i][j].transform.position.z);
				}
				if (points[i][j] != null){
					if (points[i][j].transform.position.x + pointWidth[i][j] < -pointPos[i].x){ //pointEnd < Start
					nextPls[i][j] = false;
					Destroy(points[i][j]);
					delCounter[i] ++;
					}
				}
			}
		}
		winCount = 0;
		
		//Blink Time
		blinkTime -= Time.deltaTime;
		if (blinkTime <= 0){
			blinkTrue.enabled = false;
			blinkFalse.enabled = false;
		}
		
		if (failCounter >= acceptedFails){
			print("Du hast Verloren mit " + hitCounter + " Treffern und " + failCounter + " Fehlern.");
			GetComponent<GUITexture>().enabled = true;
			FailedResult();
		}
	}
	
	/// <summary>
	/// With one lane, the prefab's morsermask serves as the button. With several lanes it is
	/// removed, the lamp blink is turned off, and each lane gets a button with its own sprite,
	/// scaled 2x and given a BoxCollider for IsMorserPress to raycast against.
	/// </summary>
	void InstantiateButtons(){
		if (lines == 1){
			morserArray[0] = morser;
			pointPos[0] = new Vector2(morseLayer.position.x + morseLayer.GetComponent<SpriteRenderer>().sprite.rect.width / 200, morseLayer.position.y);
		}
		else{
			Destroy(morser);
			blinkedLamp = false;

			float y = morseLayer.GetComponent<SpriteRenderer>().sprite.rect.height;
			float x = morseLayer.GetComponent<SpriteRenderer>().sprite.rect.width;
			
			for (int i = 0; i < lines; i++){
				// Lanes are stacked upward at steps of the layer height divided by lines; for
				// example, a 400 px layer with two lanes gives offsets of -2 and 0, each then
				// raised by the lane sprite height over 162.5.
				pointPos[i] = new Vector2(morseLayer.position.x + x / 200, morseLayer.position.y - y / 200  + y/(lines*100)*i + point[i].rect.height / 162.5f);
				morserArray[i] = new GameObject("morsermask" + i);
				morserArray[i].AddComponent<SpriteRenderer>();
				morserArray[i].GetComponent<SpriteRenderer>().sprite = point[i];
				morserArray[i].transform.position = new Vector3(morseLayer.position.x - x/400 + (x/(lines*200))*i + point[i].rect.width/100, morseLayer.position.y - y/50, morseLayer.position.z);
				morserArray[i].transform.localScale = new Vector3(morserArray[i].transform.localScale.x * 2, morserArray[i].transform.localScale.y * 2, morserArray[i].transform.localScale.z);
				morserArray[i].AddComponent<BoxCollider>();
			}	
		}
	}
	
	/// <summary>
	/// Each line has its spaces stripped and is split on commas. A number n makes a point 1+n
	/// sprite widths long and delays the next point by (2+n)/(speedFactor*startTimeFactor); with
	/// the defaults 3 and 2, a 1 gives 0.5 s. An x makes a zero-width gap. Any other token,
	/// including the empty one left by a trailing comma, aborts setup through FailedResult.
	/// </summary>
	void InstantiatePoints(string[] helpLines){
		for (int i = 0; i < helpLines.Length; i++){			
			code[i] = helpLines[i].Split(new char[] {' ' });
			helpLines[i] = String.Join("", code[i]);
			code[i] = helpLines[i].Split(new char[] {',' });
			points[i] = new GameObject[code[i].Length];
			nextPls[i] = new bool[code[i].Length];
			startTimes[i] = new float[code[i].Length + 1];
			pointWidth[i] = new float[code[i].Length];
				
		}
		
		for (int i = 0; i < code.Length; i++){
			for (int j = 0; j < code[i].Length; j++){
				print(i + " " + code[i][j]);
				nextPls[i][j] = false;
				int number;
				if (Int32.TryParse(code[i][j], out number)){
					points[i][j] = new GameObject("point" + i + "" + j);
					points[i][j].transform.position = new Vector3(pointPos[i].x, pointPos[i].y, morser.transform.position.z);
					points[i][j].transform.localScale = new Vector3(points[i][j].transform.localScale.x + points[i][j].transform.localScale.x * number, points[i][j].transform.localScale.y, points[i][j].transform.localScale.z);
					points[i][j].AddComponent<SpriteRenderer>();
					points[i][j].GetComponent<SpriteRenderer>().sprite = point[i];
					points[i][j].GetComponent<SpriteRenderer>().sortingOrder = 2;
					pointWidth[i][j] = (point[i].rect.width + point[i].rect.width * number) / 100;

					if (j +1 < startTimes[i].Length - 1){//Abfrage, dass es den nächsten Punkt gibt
						startTimes[i][j + 1] = (2f + (1f * number)) / (speedFactor * startTimeFactor);
					}
					
				}
				else if (code[i][j] == "x"){
					points[i][j] = new GameObject("point" + i + "" + j + "empty");
					points[i][j].transform.position = new Vector3(pointPos[i].x, pointPos[i].y, morser.transform.position.z);
					pointWidth[i][j] = 0;

					if (j +1 < startTimes[i].Length - 1){
						startTimes[i][j + 1] = (2f) / (speedFactor * startTimeFactor);
					}
				}
				else{
					Debug.LogException(new Exception("Fehlerhafter Morse Code"));
					state = State.InActive;
					FailedResult();
					return;
				}
			}
			startTimes[i][0] = 1;
			startTimes[i][startTimes[i].Length - 1] = Mathf.Infinity;
		}
		
	}
	
	void OnMouseOver(){
	}
	
	/// <summary>
	/// A numeric token sets the minimum hold to (0.2+0.4n)/speedFactor; for example, n = 1 at speed
	/// 3 gives 0.2 s. For an x token, pressTime keeps its running value.
	/// </summary>
	void IsMorserPress(int i){

		RaycastHit hit;
		if (morserArray[i].GetComponent<Collider>().Raycast(activeCam.ScreenPointToRay(Input.mousePosition), out hit, 10000.0f) || Input.GetKeyDown("" + (i + 1))){
			if (clickRepresentation){
				clickRepresentation.SetActive(true);
			}
			if (clickSound){
				Data.SoundM.Start2DSound(clickSound, clickSoundVolume);
			}
			
			if (clickSound){
				Data.SoundM.Start2DAtmo("Hold", holdSound, holdSoundVolume);
			}
			
			//Press more pressTime if pointer is larger
			int number;
			if (Int32.TryParse(code[i][nextActive[i]],out number)){
				pressTime[i] = (0.2f + 0.4f * number) / speedFactor;
			}
			
			// Points move left, so one still more than three tolerances to the right of the line
			// has not arrived yet; a press at that moment is a fail and pressed stays false.
			if (points[i][nextActive[i]].transform.position.x > pressLine.position.x + tolerance * 3){//too late Point
				setActivePointFalse(i);
				return;
			}
			pressed[i] = true;
			
		}
	}
	
	/// <summary>
	/// When a point's x plus its width passes left of the line minus tolerance, it is judged a hit
	/// only if it was held long enough. The lane then moves on to its next point either way.
	/// </summary>
	void IsPointOver(bool isPressed, int i){
		if (points[i][nextActive[i]].transform.position.x + pointWidth[i][nextActive[i]] < pressLine.position.x - tolerance){
			if (isPressed && pressTime[i] < 0){
				setActivePointTrue(i);
				pressed[i] = false;
			}
			else{
				setActivePointFalse(i);
			}
			nextActive[i] ++;
		}
	}
	
	
	/// <summary>
	/// The name check scores each point only once, because a judged point gets renamed. Gap objects
	/// carry the empty suffix, so they never match and add neither a hit nor a fail.
	/// </summary>
	void setActivePointTrue(int i){
		if (points[i][nextActive[i]].name == "point" + i + "" + nextActive[i]){
			points[i][nextActive[i]].name = "pointTrue";
			if (blinkedLamp){
			blinkTrue.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			setBlinkTime();
			}
			if (switchColor){
				points[i][nextActive[i]].GetComponent<SpriteRenderer>().sprite = pointSuccessTexture;
			}
			hitCounter ++;
		}
	}
	
	
	/// <summary>
	/// Each fail swaps the next life marker for a lost-life marker, as long as markers remain.
	/// </summary>
	void setActivePointFalse(int i){
		if (points[i][nextActive[i]].name == "point" + i + "" + nextActive[i]){
			points[i][nextActive[i]].name = "pointFalse";
			if (blinkedLamp){
			blinkFalse.enabled = true;
			setBlinkTime();
			}
			if (switchColor){
				points[i][nextActive[i]].GetComponent<SpriteRenderer>().sprite = pointFailedTexture;
			}
			failCounter ++;
			if (failCounter <= lives.Count){SetLiveToFail(failCounter - 1);}
		}
	}
	
	void SetLiveToFail(int index){
		GameObject newLive = Instantiate(noLiveDisplay);
		newLive.transform.position = lives[index].transform.position;
		Destroy(lives[index].gameObject);
		lives[index] = newLive;
	} 
	
	void ClearLives(){
		foreach (GameObject live in lives){
			DestroyImmediate(live);
		}
	}
	
	void setBlinkTime(){
		blinkTime = standardBlinkTime;
	}
	
	
	void SetNextPls(int i){//Set Next PointIsTrue
		if (nextStartCounter[i] < nextPls[i].Length){
			nextPls[i][nextStartCounter[i]] = true;
			nextStartCounter[i] ++;
		}
	}
	
	/// <summary>
	/// This object's name is parsed as the id reported to ScriptInterpreter, so the name must be an
	/// integer or int.Parse throws.
	/// </summary>
	void SuccessResult(){
		KillTheHero();
		ScriptInterpreter.SetAction(int.Parse(gameObject.name), 13);
	}
	
	void FailedResult(){
		KillTheHero();
		ScriptInterpreter.SetAction(int.Parse(gameObject.name), 11);
	}

	/// <summary>
	/// ResetVariables runs first so that Update stops. Points from delCounter onward are still
	/// alive, so they are destroyed here.
	/// </summary>
	void KillTheHero(){
		ResetVariables();
		Destroy(hero);
		for (int i = 0; i < points.Length; i++){
			for (int j = delCounter[i]; j < points[i].Length; j++){
				DestroyImmediate(points[i][j]);
			}
			DestroyImmediate(morserArray[i]);
		}
		for (int i = 0; i < lives.Count; i++){
			DestroyImmediate(lives[i]);
		}
	}
	
	void ResetVariables(){
		state = State.InActive;
		lines = 0;
		blinkTime = 0;
		failCounter = 0;
		hitCounter = 0;
		winCount = 0;
	}
}
