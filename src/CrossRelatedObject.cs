/*
 * Toggles a puzzle element between a Right and a Wrong state, and can flip linked elements as a
 * result. Each call to Action inverts the state and plays the matching clip and sound. When the
 * caller allows cross effects and the new state matches crossEffectWhen, it then calls
 * Action(false) on each listed target whose state differs from the state requested for it. Passing
 * false on those nested calls keeps propagation to one hop. Simple script objects skip all of this
 * and only call ScriptInterpreter.
 */
using UnityEngine;

public class CrossRelatedObject : MonoBehaviour {


	//------------Statedefinitionen-----------------
	public enum State {
		Right,
		Wrong
	};
	public State state;

	//------------RepresentationStyle--------------------
	public enum RepresentationStyle{
		Nothing,
		Animation
	};
	public RepresentationStyle representationStyle;

    [System.Serializable]
    public class EffectedObject
    {
		/// <summary>
		/// Target to flip; each listed entry needs a non-null object, because its state is read
		/// during propagation.
		/// </summary>
		public CrossRelatedObject _object;
		public CrossEffect _effect;
    }

	/// <summary>
	/// Serves both as the trigger direction in crossEffectWhen and as the state each target should
	/// end in.
	/// </summary>
	public enum CrossEffect{
		ToWrong,
		ToRight
	};

	//------------Effect-------------------
	public CrossEffect crossEffectWhen;
	public EffectedObject[] effectedObjects;

	//------------Animations--------------
	public AnimationClip AnimationToRight;
	public AnimationClip AnimationToWrong;
	
	//---------Position--------------------
	public int index;

	//--------ScriptInterpreterInput-------
	public bool simpleScriptObject;


	private CrossRelationGame gameScript;

    //---------Sounds------------------------
    public AudioClip soundToRight;
    public AudioClip soundToWrong;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// crossEffect is true for a direct trigger and false for propagated calls. Example: A is
	/// Wrong, has crossEffectWhen ToRight and one entry {B, ToWrong}, and B is Right;
	/// A.Action(true) makes A Right, then B.Action(false) makes B Wrong and stops there.
	/// </summary>
	public void Action(bool crossEffect){
		print (effectedObjects);
		if (simpleScriptObject) {
			// The object name must be an integer string, since int.Parse throws otherwise; the
			// state stays unchanged on this path.
			ScriptInterpreter.SetAction(int.Parse(gameObject.name),false);
			return;
		}
		if (state == State.Wrong) {
			state = State.Right;
			switch (representationStyle) {

			case RepresentationStyle.Animation:
					// The clip is played by name, so it must be registered on this object's
					// Animation component.
					GetComponent <Animation> ().Play (AnimationToRight.name);
				break;

				default:
				break;
			}
            if (soundToRight != null)
            {
                Data.SoundM.Start2DSound(soundToRight);
            }
            if (crossEffect && crossEffectWhen == CrossEffect.ToRight)
            {
                if (effectedObjects != null)
                {
                    foreach (EffectedObject option in effectedObjects)
                    {
                        // A target already in its requested state is skipped, so an entry never
                        // toggles it back.
                        if (option._effect == CrossRelatedObject.CrossEffect.ToRight &&
                            option._object.state == State.Wrong)
                        {
                            option._object.Action(false);
                            continue;
                        }
                        if (option._effect == CrossEffect.ToWrong &&
                            option._object.state == State.Right)
                        {
                            option._object.Action(false);
                            continue;
                        }
                    }
                }
            }
		} else {
			state = State.Wrong;
			switch (representationStyle) {
			
			case RepresentationStyle.Animation:
					GetComponent <Animation> ().Play (AnimationToWrong.name);
				break;
				
			default:
				break;
			}
            if (soundToWrong != null)
            {
                Data.SoundM.Start2DSound(soundToWrong);
            }
            if (crossEffect && crossEffectWhen == CrossEffect.ToWrong)
			{
                if (effectedObjects.Length>0)
                {
                        foreach(EffectedObject option in effectedObjects)
                        {
                            if (option._effect == CrossRelatedObject.CrossEffect.ToRight &&
                                option._object.state == State.Wrong)
                            {
                                option._object.Action(false);
                                continue;
                            }
                            if (option._effect == CrossEffect.ToWrong &&
                                option._object.state == State.Right)
                            {
                                option._object.Action(false);
                                continue;
                            }
                        }
                }
            }
        }
	}
    
}
