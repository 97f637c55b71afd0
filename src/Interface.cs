/*
 * Draws a fixed menu box each GUI pass; its Start, Load and Save buttons call the Main component
 * found on the same object in Start, with Start setting boarding mode -1.
 */
using UnityEngine;

public class Interface : MonoBehaviour 
{
  public Main mainScript;
	
	void Start () 
  {
    mainScript = gameObject.GetComponent <Main>();
	}
	
	void Update () 
  {
	  
	}
  
  void OnGUI()
  {
    GUI.Box (new Rect (10,10,120,190), "Pokemon Test");
    
    if (GUI.Button (new Rect (20,40,100,20), "Start"))
    {
      mainScript.SetMode(-1);
    }
    
    if (GUI.Button (new Rect (20,70,100,20), "Load"))
    {
      mainScript.Load();
    }
    
    if (GUI.Button (new Rect (20,100,100,20), "Save"))
    {
      mainScript.Save();
    }
  } 
}
