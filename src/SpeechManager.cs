/*
 * Registers itself in Data on Awake and stores the active speech system, changed through
 * SetSystem.
 */
using UnityEngine;

public class SpeechManager : MonoBehaviour {


	public enum SpeechSystem {BoneRotation, InterpolateAnimation, Animation};

	public SpeechSystem activeSystem;



	public void Awake()
	{
		Data.speechManager = this;

	}

	public void SetSystem(SpeechSystem newSystem)
	{
		activeSystem = newSystem;
	}


}
