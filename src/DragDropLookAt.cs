/*
 * Button that shows its highlight texture on hover and flags the hover on the inventory; clicking
 * it resets the texture, logs object data and reports a look-at.
 */
using UnityEngine;

public class DragDropLookAt : InterfaceButton {

	public void OnMouseOver(){
		
		if(highlightTexture != null)
			GetComponent<GUITexture>().texture = highlightTexture;
		
		over = true;
		inventory.lookAtMouseOver = true;
	}
	
	public void OnMouseExit(){
		inventory.lookAtMouseOver = false;
		over = false;
		GetComponent<GUITexture>().texture = normalTexture;
	}
	
	public override void Action(){
		over = false;
		GetComponent<GUITexture>().texture = normalTexture;
		print(Data.aObj[Data.MGS.currentSceneScreenplay, 3] + "  -  " + Data.aObj[Data.currentSceneIndex, 1]);
		inventory.ReportLookAt();
	}
	
	public DragDropInventory inventory;
}
