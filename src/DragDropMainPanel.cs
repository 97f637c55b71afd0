using UnityEngine;

public class DragDropMainPanel : MonoBehaviour {
	
    public DragDropInventory inventory;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void  OnMouseOver (){		
		inventory.outside = false;
	}
	void  OnMouseExit (){	
		inventory.outside = true;
	}
}
