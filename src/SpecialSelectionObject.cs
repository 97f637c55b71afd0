/*
 * Holds an Inspector-filled list of other objects; it has no behaviour.
 */
using UnityEngine;

public class SpecialSelectionObject : MonoBehaviour 
{
	public GameObject[] otherObjects;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
