using UnityEngine;

public class DragDropExit : MonoBehaviour {

    public DragDropInventory inventory;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void  OnMouseOver (){	   
	    inventory.ReportExit();	 	
	}
}
