/*
 * Plays a timed sequence of actions on an Animator, where each action sets one animator parameter
 * and holds it for a fixed or random time. Start runs the first action. Update counts the shared
 * timer down and then starts the next action, wrapping to the first in Loop mode. Once the timer
 * stays below zero, Update does nothing more.
 */
using UnityEngine;


public class CharacterBehaviorStill : MonoBehaviour {


	public enum Mode {Loop,Once}

	public enum ValueKind {Integer,Float,Bool}

	[System.Serializable]
	public class AnimatorValue {
		public string name;
		public ValueKind kindOfValue;
		public float floatValue;
		public int intValue;
		public bool boolValue;
	}

	[System.Serializable]
	public class Action {
		public float time01;
		public float time02;
		public AnimatorValue animatorValue;
		public string scriptActionParameter;
		public int chance;
		[HideInInspector]
		public bool trigger;
	}


	public Mode mode;

	public Animator animator;
	
	public Action[] actions;
	public int actionPointer = 0;
	public float time;
	public float timer;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		StartAction(0);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (timer >= 0) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				if (actionPointer != actions.Length - 1) {
					actionPointer++;
					StartAction(actionPointer);
				} else {
					if (mode == Mode.Loop) {
						actionPointer = 0;
						StartAction(actionPointer);
					}
				}
			}
		}
	}

	void StartAction(int actionIndex) {
		Action action = actions [actionIndex];
		float newTime;
		// A zero time02 means the fixed duration time01; otherwise the duration is a random float
		// between the two.
		if (action.time02 != 0) {
			newTime = Random.Range (action.time01, action.time02);
		} else {
			newTime = action.time01;
		}
		timer = newTime;
		time = newTime;
		switch (action.animatorValue.kindOfValue) {
		case ValueKind.Bool:
			animator.SetBool (action.animatorValue.name, action.animatorValue.boolValue);
				break;
		case ValueKind.Integer:
			animator.SetInteger (action.animatorValue.name,action.animatorValue.intValue);
				break;
		case ValueKind.Float:
			animator.SetFloat (action.animatorValue.name,action.animatorValue.floatValue);
				break;
		}
		if (action.scriptActionParameter != string.Empty) {
			if (action.chance != 0) {
				// The integer Random.Range excludes its maximum, so a chance of 4 yields 0 to 3
				// and the action fires one time in four.
				int test = Random.Range (0, action.chance);
				if (test == 0) {
					action.trigger = true;
				} else {
					action.trigger = false;
				}
			}
			if (action.chance == 0 || action.trigger) {
				// The object's name must parse as an integer, or int.Parse throws.
				Data.scriptParameterAction (int.Parse (gameObject.name), action.scriptActionParameter);
			}
		}
	}

}
