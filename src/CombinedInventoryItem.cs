/*
 * Item slot that reports hover to its CombinedInventory with listIndex and position, and starts a
 * drag through SpecialDrag when the mouse leaves while pressed, unless blockMovement is set, which
 * is cleared instead.
 */
using UnityEngine;

public class CombinedInventoryItem : MonoBehaviour {

	public CombinedInventory inventory;
	public int listIndex; //Position in der Liste
	public bool pressed;
	public bool isActive = true;

	void OnMouseOver () {
		if(Input.GetMouseButton(0))
			pressed = true;

		if(!isActive)
			return;

		// With touch control, hover counts only while pressed.
		if(Options.isTouchControl() && Input.GetMouseButton(0) || !Options.isTouchControl())
			inventory.ReportMouseOver(listIndex, transform.position);
	}

	void OnMouseUp(){
		pressed = false;
	}

	void OnMouseExit () {
		if(pressed && inventory.state != CombinedInventory.State.Drag){
			if(inventory.blockMovement){
				inventory.blockMovement = false;
				pressed = false;
			}else
				inventory.SpecialDrag(listIndex, transform.position, this);

		}else
			inventory.ReportMouseExit();
	}

	
}
