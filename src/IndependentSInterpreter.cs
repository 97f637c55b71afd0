/*
 * Runs a per-object script: StartSequence splits the text in column 13 of a Data.aObj row into
 * '#'-separated orders and queues them. Update counts down named timers and calls SetOrder every
 * frame while interpreterWork is true. SetOrder then runs queued orders until one of them pauses
 * the interpreter. Wait, LetSpeak, SetText and GoTo pause it through interpreterWork or the
 * animation and speech flags, and the "wait" and "speech" timers in Update resume it. When the
 * queue runs out, the sequence restarts after a one-second wait if loop is set; otherwise the
 * component removes itself.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;


[AddComponentMenu("Main/General/Independent Script Interpreter")]
public class IndependentSInterpreter : MonoBehaviour
{
	//settings before running
	public bool loop;
	/// <summary>
	/// When true, finishing a non-looping sequence sets the game state back to Normal before the
	/// component is destroyed.
	/// </summary>
	public bool cutscene;
	/// <summary>
	/// Row of Data.aObj that the running sequence came from; a looping sequence reloads this row
	/// when its queue empties.
	/// </summary>
	public int activeIndex;
	
	//Stuff
	private Dictionary<string, float> timerTable = new Dictionary<string, float>();
	/// <summary>
	/// Timer names in the order AddTimer added them; Update counts down only the timers listed
	/// here.
	/// </summary>
	private System.Collections.ArrayList keys = new System.Collections.ArrayList();
	
	//Awnser
	private string[] help;
	/// <summary>
	/// Arguments of the last SetGUI call, kept between calls.
	/// </summary>
	private string[] parameter;	
//Events lead to next orders	
	//Queue
	private Queue aOrder = new Queue();	
	//control
	private bool _interpreterWorkAnimation = true;
	private bool _interpreterWorkSpeech = true;
	/// <summary>
	/// Gate read by Update and SetOrder; Wait and the two flag properties below set it, and
	/// StartSequence and the "wait" timer set it back to true.
	/// </summary>
	public bool interpreterWork = true;
	
	private bool orderActive = true;
	
	public bool interpreterWorkAnimation
    { get           { return _interpreterWorkAnimation; }
      // Work resumes only when the speech flag is also true. For example, setting this to true
      // while speech is still false leaves interpreterWork false.
      set           {
						if(value && _interpreterWorkSpeech)
						{
							print("Animation  true");
							interpreterWork = true;
						}
						else
						{
						print("Animation  false");
							interpreterWork = false;
						}
						_interpreterWorkAnimation = value;
                    }
    }
	public bool interpreterWorkSpeech
    { get           { return _interpreterWorkSpeech; }
      set           {
						if(_interpreterWorkAnimation && value)
						{
							print("Speech  true");
							interpreterWork = true;
						}
						else
						{
						print("Speech  false");
							interpreterWork = false;
						}
						_interpreterWorkSpeech = value;
                    }
    }
	//Speaker
	public static AudioSource activeSpeaker = null;
	
	/// <summary>
	/// A timer value of -1 means idle; Update treats only values between -1 and 0 as a timer that
	/// has just run out.
	/// </summary>
	void Start ()
	{
		AddTimer("wait",-1);
		AddTimer("Animation",-1);
		AddTimer("ExtraAnimation",-1);
		AddTimer("speech",-1);
	}
		
	void Update()
	{
		// Only positive timers count down, so an idle timer at -1 stays put.
		foreach (string key in keys)
		{
			if (timerTable[key] > 0)
			{	timerTable[key] -= Time.deltaTime;}
		}
		
		// A value between -1 and 0 means the wait just ran past zero. For example, 0.01 minus a
		// 0.02 frame gives -0.01, which resets to idle and resumes work.
		if (timerTable["wait"] > -1 && timerTable["wait"] < 0)
		{
			timerTable["wait"] = -1;
			interpreterWork = true;
		}
		
		// A speech timer that ran out releases only the speech flag; work resumes only if the
		// animation flag is also true.
		if(timerTable["speech"] > -1 && timerTable["speech"] < 0)
		{
			timerTable["speech"] = -1;
			interpreterWorkSpeech = true;
		}
			
		if (interpreterWork == true)
		{SetOrder();}
	}
	
	/// <summary>
	/// The queue is not cleared here, so new orders are added after any that are still waiting.
	/// </summary>
	public void StartSequence(int index)
	{
		activeIndex = index;
		
		//Workaround
		string[] temp = Data.aObj[index,13].Split('\r');
		// Joining the pieces removes every carriage return, so line breaks in the stored script do
		// not end up inside orders.
		string text = JoinArray(temp);
		
		if( text.Length > 0)
		{
			if(text.Substring(0,1) == "\"")
			text = text.Substring(1);
		}
	
		// Empty pieces, such as those from "##" or a trailing '#', are dropped. Each kept order
		// gets three copies of the index in front so that the order itself is always the fourth
		// field.
		string[] aText = text.Split('#');
		
		//delte empty orders
		for (int i = 0; i < aText.Length; i = i+1)
		{	if (aText[i] != string.Empty){
			aOrder.Enqueue(index+"#"+index+"#"+index+"#"+aText[i]);}}
		interpreterWork = true;
	}

	public void SetOrder()
	{		
		// The loop stops as soon as a handler clears interpreterWork, so orders after a pause wait
		// for a later frame.
		while (aOrder.Count > 0 && interpreterWork == true)
		{	//Part 1: Code; Part 2: ObjList; Part 3: Awnser	
			//get number
			string order;
			string queuedOrder = aOrder.Dequeue() as string;
			string[] orderParts = queuedOrder.Split ('#');
			// This takes the fourth field, which StartSequence filled with the order text.
			order = orderParts[3];
			
			if (orderActive == true)
			{
				// Each handler gets the text after the opening parenthesis, including the closing
				// ')', and strips that last character itself. A non-empty order with no known
				// prefix is treated as a text index for LetSpeak, so "42" becomes LetSpeak("42)").
				if (order.Length > 7 && order.Substring(0,7) == "setGUI(")
            		{
						SetGUI(order.Substring(7));
            		}
				else if (order.Length > 5 && order.Substring(0,5) == "wait(")
            		{
						Wait(order.Substring(5));
            		}
				else if (order.Length > 9 && order.Substring(0,9) == "letSpeak(")
            		{
						LetSpeak(order.Substring(9));
            		}
				else if (order.Length > 5 && order.Substring(0,5) == "goTo(")
            		{
						GoTo(order.Substring(5));
            		}
				else if (order.Length > 12 && order.Substring(0,12) == "play2DSound(")
            		{
						Play2DSound(order.Substring(12));
            		}
				else if (order.Length > 27 && order.Substring(0,27) == "pushOrderToMainInterpreter(")
            		{
						PushOrderToMainInterpreter(order.Substring(27));
            		}
				else if (order.Length > 4 && order.Substring(0,4) == "set(")
            		{
						Set(order.Substring(4));
            		}
				else if (order != string.Empty)
					{LetSpeak(order + ")");						//if something goes wrong
					}
				else
					{
						print ("not order found = " + order );}
					}
  		}
		// This runs only if the queue emptied with no order pausing the interpreter.
		if (aOrder.Count == 0 && interpreterWork == true)
		{		
			print("last");
			if (loop == true)
			{StartSequence(activeIndex);
			// Wait drops the last character, so "1)" gives a one-second pause before the restarted
			// orders run.
			Wait("1)");}
			else
			{
				if (cutscene == true)
				{
					Data.ChangeGameState(Data.GameState.Normal);
				}
				// Only this component is removed; the GameObject stays.
				Destroy(this);
			}
		}
	}

	/// <summary>
	/// Format "show|other,objectKey[,flag])". For example, "show,Menu)" calls Show(false), and
	/// "hide,Menu,true)" calls Hide(true). Any first argument other than "show" hides, and any flag
	/// other than "false" passes true.
	/// </summary>
	public void SetGUI(string para)
	{
		para = para.Substring(0, para.Length -1);
		parameter = para.Split (',');
		
		GameObject obj = (GameObject) Data.aSceneObj[parameter[1]];
		
		if (parameter.Length < 3 || (parameter.Length >= 3 && parameter[2] == "false"))
		{
			if (parameter[0] == "show")
				{obj.GetComponent<ScriptHandeledGUI>().Show(false);}	
			else 
				{obj.GetComponent<ScriptHandeledGUI>().Hide(false);}						
		}
		else
		{
			if (parameter[0] == "show")
				{obj.GetComponent<ScriptHandeledGUI>().Show(true);}	
			else 
				{obj.GetComponent<ScriptHandeledGUI>().Hide(true);}	
		}
	}
	
	/// <summary>
	/// Sets the wait timer in seconds and stops SetOrder; the "wait" timer check in Update resumes
	/// work.
	/// </summary>
	private void Wait(string para)
	{
		para = para.Substring(0, para.Length -1);
		
		timerTable["wait"] = float.Parse(para);
		interpreterWork = false;
	}
	
	public void GoTo(string para)
	{
		//para = charX+","+wpX+","+style+(,"false")
		para = para.Substring(0, para.Length -1);
		
		string[] paraMeter = para.Split (',');
		
		bool cut = false;
		string type = "normal";
		GameObject[] aWayPoints = new GameObject[1];
		
		// A leading "cut" sets the cut flag and is dropped from the argument list (for 2 to 7
		// arguments).
		if(paraMeter[0] == "cut")
 		{cut = true;
			switch (paraMeter.Length)
			{case 2: paraMeter= new string[]{paraMeter[1]}; break;
			case 3: paraMeter= new string[]{paraMeter[1], paraMeter[2]}; break;
			case 4: paraMeter= new string[]{paraMeter[1], paraMeter[2], paraMeter[3]}; break;
			case 5: paraMeter= new string[]{paraMeter[1], paraMeter[2], paraMeter[3], paraMeter[4]}; break;
			case 6: paraMeter= new string[]{paraMeter[1], paraMeter[2], paraMeter[3], paraMeter[4], paraMeter[5]}; break;
			case 7: paraMeter= new string[]{paraMeter[1], paraMeter[2], paraMeter[3], paraMeter[4], paraMeter[5], paraMeter[6]}; break;
			}
 		}
		
		// For "path" or "cycle", the second argument names a scene object whose TravelPath_v2
		// provides the waypoints. Both words are dropped for 3 to 6 arguments; with 7 the list
		// stays as it is.
		if(paraMeter[0] == "path" || paraMeter[0] == "cycle")
 		{
			if(paraMeter[0] == "path")
				type = "path";
			else if(paraMeter[0] == "cycle")
				type = "cycle";
			
			aWayPoints = ((GameObject)Data.aSceneObj[paraMeter[1]]).GetComponent<TravelPath_v2>().wayPoints;
			
			switch (paraMeter.Length)
			{
				case 3: paraMeter= new String[]{paraMeter[2]}; break;
				case 4: paraMeter= new String[]{paraMeter[2], paraMeter[3]}; break;
				case 5: paraMeter= new String[]{paraMeter[2], paraMeter[3], paraMeter[4]}; break;
				case 6: paraMeter= new String[]{paraMeter[2], paraMeter[3], paraMeter[4], paraMeter[5]}; break;
				case 7: break;
			}
		}
		
		//Gehe zu Klick
		if (paraMeter.Length == 1)
		{paraMeter = new string[] {"player", paraMeter[0], "walk", "false"};
		// A single remaining argument is a waypoint name for the player. For example, "WP2)"
		// becomes player, WP2, walk, false, with cut forced on and the animation flag cleared.
		cut = true;
		}

		GameObject character;
		
		// The first argument is "player" or a key into Data.aSceneObj.
		if (paraMeter[0] == "player")
		{character = Data.Player;}
		else
		{character = (GameObject) Data.aSceneObj[paraMeter[0]];}		
			
		
		// A fourth argument of "false" pauses the interpreter through the animation flag; with
		// three arguments the script keeps running while the character moves.
		if(paraMeter.Length > 3 && paraMeter[3] == "false")
		{
			interpreterWorkAnimation = false;
		}

		GameObject[] gos = GameObject.FindGameObjectsWithTag("WayPoint");
		
		// For a normal move, the first WayPoint-tagged object whose name matches is used, or the
		// first one found if the name is empty. If no tagged objects exist, no move is started.
		foreach (GameObject go in gos)
		{
			if (type == "path")
			{
				print("walkPath!");
				character.GetComponent<CharacterBehavior>().FollowWalkPath(aWayPoints, CharacterBehaviorEnums.MovementTask.Path, paraMeter[2], null, cut);
			}
			else if(type == "cycle")
			{
				print("walkCycle!");
				character.GetComponent<CharacterBehavior>().FollowWalkPath(aWayPoints, CharacterBehaviorEnums.MovementTask.Cycle, paraMeter[2], null, cut);
			}
			else if(go.name == paraMeter[1] || paraMeter[1] == string.Empty)
			{
				character.GetComponent<CharacterBehavior>().GoTo(go, paraMeter[2], this, cut);
				break;
			}
		}
	}
	
	/// <summary>
	/// Passes the integer before ')' to ScriptInterpreter.SetAction.
	/// </summary>
	public void PushOrderToMainInterpreter(string para)
	{
		para = para.Substring(0, para.Length -1);
		ScriptInterpreter.SetAction(int.Parse(para));
	}

	
	/// <summary>
	/// Format "text|clip". With a clip name and speech content active, the clip's length sets the
	/// speech timer and pauses the interpreter until Update releases it. Any exception falls back
	/// to showing the text only.
	/// </summary>
	public void SetText(string para)
	{
		string[] paraMeter = para.Split('|');
		
		if (paraMeter.Length > 1 && paraMeter[1] != string.Empty)
		{
			try
			{
				if(!LocalizationOptionsManager.isActiveContentNone("speech"))
				{
					print("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + paraMeter[1]);
					string nameOfSpeaker = string.Empty;
					AudioClip file = (AudioClip) Resources.Load("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + paraMeter[1]);
					activeSpeaker = Data.SoundM.Start2DSpeech(file);
					StartTimer("speech", file.length);
					interpreterWorkSpeech = false;
					
					Data.TM.SetText(paraMeter[0], file.length);
				}
				else
				{
					Data.TM.SetText(paraMeter[0]);
				}
			}
			catch(System.Exception e)
			{
				Data.TM.SetText(paraMeter[0]);
			}
		}
		else
		{
			Data.TM.SetText(paraMeter[0]);
		}
	}
	
	/// <summary>
	/// Format "index,value)". The value must not be empty, since its first character chooses the
	/// operation on column 3 of that Data.aObj row.
	/// </summary>
	public static void Set(string para)
	{
		para = para.Substring(0, para.Length -1);
		
		string[] paraMeter = para.Split (',');
		
		//paraMeter[0] == Index
		//paraMeter[1] == set Stuff
		
		int objNumber = int.Parse(paraMeter[0]);

		//Change value of action
		if (paraMeter[1][0] == '+')
		{
			// For example, "12,+3)" with a stored "4" stores "7"; a '-' prefix subtracts in the
			// same way.
			paraMeter[1] = paraMeter[1].Substring(1,paraMeter[1].Length-1);
			Data.aObj[objNumber,3] = (int.Parse(Data.aObj[objNumber,3]) + int.Parse(paraMeter[1])).ToString();
		}
		else if (paraMeter[1][0] == '-')
		{
			paraMeter[1] = paraMeter[1].Substring(1,paraMeter[1].Length-1);
			Data.aObj[objNumber,3] = (int.Parse(Data.aObj[objNumber,3]) - int.Parse(paraMeter[1])).ToString();
		}
		else if (paraMeter[1][0] == '>')
		{
			paraMeter[1] = paraMeter[1].Substring(1,paraMeter[1].Length-1);			
			// The '>' prefix appends as a string, so "ab" followed by ">c" gives "abc".
			Data.aObj[objNumber,3] = Data.aObj[objNumber,3] + paraMeter[1];
		} 
						
		else
		{Data.aObj[objNumber,3] = paraMeter[1];
		
		
		// Only a plain value assignment reaches this branch, and only Object, Button and Door rows
		// update the scene objects.
		int aType = int.Parse(Data.aObj[objNumber,0]);
		if ( aType == (int)Data.ObjTypes.Object ||  aType == (int)Data.ObjTypes.Button || aType == (int)Data.ObjTypes.Door)
		{
			bool clone;
			// With AllowDuplicates, copies named key_1, key_2 and so on are updated too, until a
			// lookup gives no GameObject.
			if (int.Parse(Data.aObj[objNumber,10]) == (int)Data.SpecialFlags.AllowDuplicates)
				{clone = true;}
			else
				{clone = false;}
			//clones
			bool go_on = true;
			int counter = 0;
			while (go_on == true)
			{
				GameObject objekt;
				// Counter 0 is the original object; a counter above 0 is the suffix of a copy.
				if (counter == 0)
					objekt = Data.aSceneObj[paraMeter[0]] as GameObject;
				else
					objekt = Data.aSceneObj[paraMeter[0] + "_" + counter.ToString()] as GameObject;
				
				if (objekt != null)
				{
					// "true" shows the object and makes it clickable, "show" shows it without a
					// collider, "hide" keeps the collider but hides the renderer, and "false"
					// deactivates it. Any other value stores the text and changes nothing in the
					// scene.
					if (paraMeter[1]=="true")
					{
						objekt.SetActive(true);
						
						// The object must have either a Collider or a Collider2D; the code uses
						// the 3D one when both exist.
						if (objekt.GetComponent<Collider>())
						{objekt.GetComponent<Collider>().enabled = true;}
						else
						{objekt.GetComponent<Collider2D>().enabled = true;}
						objekt.GetComponent<Renderer>().enabled = true;
						
						if(objekt.GetComponent<Background>())
						{
							objekt.GetComponent<Background>().createBackground();
						}
					}
					else if (paraMeter[1]=="show")
					{
						objekt.SetActive(true);
						
						if (objekt.GetComponent<Collider>())
						{objekt.GetComponent<Collider>().enabled = false;}
						else
						{objekt.GetComponent<Collider2D>().enabled = false;}
						objekt.GetComponent<Renderer>().enabled = true;
						
						// A visible object that can no longer be clicked is removed from the
						// selection.
						if (Data.objectSelectionScript.SelectedObject == objekt)
							Data.objectSelectionScript.RemoveFromSelection(objekt);
						if(objekt.GetComponent<Background>())
						{
							objekt.GetComponent<Background>().createBackground();
						}
					}
					else if (paraMeter[1]=="hide")
					{
						objekt.SetActive(true);
						
						if (objekt.GetComponent<Collider>())
						{objekt.GetComponent<Collider>().enabled = true;}
						else
						{objekt.GetComponent<Collider2D>().enabled = true;}
						objekt.GetComponent<Renderer>().enabled = false;
					}
					else if (paraMeter[1]=="false")
					{
						objekt.SetActive(false);
						
						if (objekt.GetComponent<Collider>())
						{objekt.GetComponent<Collider>().enabled = false;}
						else
						{objekt.GetComponent<Collider2D>().enabled = false;}
						objekt.GetComponent<Renderer>().enabled = false;
						
						
						if (Data.objectSelectionScript.SelectedObject == objekt)
							Data.objectSelectionScript.RemoveFromSelection(objekt);
					}
					// Without duplicates, the loop ends after the first object that was found.
					if (clone == false)
						go_on = false;
				}
				else 
					go_on = false;
				counter += 1;
			}//</while>
			
			//Updathanlde
			if(Data.objectSelectionScript != null)
				Data.objectSelectionScript.UpdateObjectsInView();
		}}
	}

	/// <summary>
	/// The sentence index is the second argument, or the first if there is only one. Its Data.aText
	/// entry is "sentence|clip", and '+' in the sentence stands for a comma.
	/// </summary>
	public void LetSpeak(string para)
	{
		//para = LetSpeaker, Sentence, (Character/"pop" or the sentenceEndingBreathing, "false")
	
		para = para.Substring(0, para.Length -1);
		print (para);
		
		string[] paraMeter = para.Split (',');
		
			string[] text;
			
			if (paraMeter.Length>1) text = Data.aText[int.Parse(paraMeter[1])].Split ('|');
			else text = Data.aText[int.Parse(paraMeter[0])].Split ('|');

			//Workaround for talks "," ConversationCreator uses "+" instead ","
			text[0] = text[0].Replace('+',',');
			
			try
			{
				// When a clip plays or is missing, the speech flag is cleared and this interpreter
				// is handed to Data.TM.
				if (text.Length > 1 && text[1].Trim() != string.Empty)
				{
					print("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + text[1]);
					print("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + text[1]);
					AudioClip file = (AudioClip) Resources.Load("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + text[1]);
					string nameOfSpeaker = string.Empty;
					
					if(file != null)
					{
						print("Start Sound");
						activeSpeaker = Data.SoundM.Start2DSound(file);

						// A third argument of "false" selects the two-argument SetText; any other
						// third argument passes an extra false.
						if (paraMeter.Length > 2 && paraMeter[2]=="false")
						{	print("false");
							interpreterWorkSpeech = false;
							
							Data.TM.SetText(text[0],file.length);
		 					Data.TM.SetIndependentInterpreter(this);
						}						
						else
						{
							print("true");
							Data.TM.SetText(text[0],file.length,false);
							interpreterWorkSpeech = false;
							Data.TM.SetIndependentInterpreter(this);
						}
					}
					else
					{
						interpreterWorkSpeech = false;
						Data.TM.SetText(text[0]);
						Data.TM.SetIndependentInterpreter(this);
					}
				}
				else
				{//ONLY TALK
					// With no clip, the script pauses only when the third argument is "false", for
					// the time SetText returns; otherwise it continues at once.
					float timeUsed = Data.TM.SetText(text[0],true,false);
					if (paraMeter.Length > 2 && paraMeter[2]=="false")
					{
						interpreterWorkSpeech = false;
		 				StartTimer("speech", timeUsed);
					}
					
					print("Keine AudioDatai zum Wiedergeben!!");
				}
			}
		catch
        {
			// Any failure still shows the text and pauses with this interpreter handed to Data.TM.
			interpreterWorkSpeech = false;
			Data.TM.SetText(text[0]);
			Data.TM.SetIndependentInterpreter(this);
		}
	}
	
	/// <summary>
	/// Only the first comma-separated argument, the sound name, is used.
	/// </summary>
	public static void Play2DSound(string para)
	{
		para = para.Substring(0, para.Length -1);
		
		string[] paraMeter = para.Split (',');
		
		Data.SoundM.Start2DSound(paraMeter[0]);
	}
	
//Helpers

	string JoinArray(string[] input)
	{
		string ret = string.Empty;
		
		foreach(string part in input)
		{	ret += part;	}
			
		return ret;
	}
	
	/// <summary>
	/// A name that AddTimer never added is stored, but Update will not count it down.
	/// </summary>
	public void StartTimer(string name, float time)
	{
		timerTable[name] = time;
	}
	
	/// <summary>
	/// Dictionary.Add throws for a name that already exists; the name also goes into keys so that
	/// Update counts it down.
	/// </summary>
	public void AddTimer(string name, float defaultTime)
	{
		timerTable.Add(name, defaultTime);
		keys.Add(name);
	}
}
