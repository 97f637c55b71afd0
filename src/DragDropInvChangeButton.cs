/*
 * Button action that switches the drag-and-drop inventory between PC and Touch behavior; any value
 * other than SwitchToPC selects Touch.
 */
using UnityEngine;

public class DragDropInvChangeButton : InterfaceButton {
			
	public DragDropInventory inventory;
	public ButtonAction action;
	
	public enum ButtonAction{SwitchToPC, SwitchToTouch};
	
	public override void Action(){
		if(action == ButtonAction.SwitchToPC){
			inventory.SwitchBehavior(DragDropInventory.Behavior.PC);
		}
		else{
			inventory.SwitchBehavior(DragDropInventory.Behavior.Touch);
		}
	}
}
