using UnityEngine;

public class DragDropPanel : MonoBehaviour {
	
    public DragDropInventory inventory;
    public int listIndex;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void  OnMouseOver (){
		
	    inventory.ReportMouseOver(listIndex, this.transform.position); 
		

		if(Input.GetMouseButton(0)){
			inventory.ReportMousePress();
		}
	}
	
	void  OnMouseExit (){	    
	    inventory.ReportMouseExit();	 	
	}
}
