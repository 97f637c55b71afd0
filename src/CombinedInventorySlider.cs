/*
 * Drives a scroll bar knob for the combined inventory in both directions. SetTo places the knob
 * from a scroll position. A drag started in OnMouseOver moves the knob with the cursor on each
 * Update and feeds the resulting fraction back through ScrollToPercent, until OnMouseUp ends the
 * drag.
 */
using UnityEngine;

public class CombinedInventorySlider : MonoBehaviour {

	public CombinedInventory inventory;
	public GameObject slideBar;
	public float minBorder;
	public float maxBorder = 1;
	
	public Vector3 basePosition;
	public Vector3 axis;
	public bool isActive;
	
	public void SetTo(int count, int pointer, int overlap) {

		if(!this.gameObject.activeSelf)
			return;

		// Overlap entries at each end are not scrollable: count 10, pointer 4 and overlap 1 give 8
		// and 3, so the fraction is 0.375 before it is mapped into the border range.
		count -= overlap*2;
		pointer -= overlap;
		
		if(count <= 0 || pointer < 0){
			
			slideBar.SetActive(false);
			return;	
		}
		
		slideBar.SetActive(true);
		
		float deci = ((float)pointer)/((float)count);
		
		deci = Mathf.Lerp(minBorder, maxBorder, deci);
		
		transform.position = basePosition + (axis*(deci));
	}
	
	public void Update(){
		if(isActive){
			Vector3 targetPosition = new Vector3(Mathf.Clamp(Data.mouse.cursorPositionRelative.x,minBorder,maxBorder),Mathf.Clamp(Data.mouse.cursorPositionRelative.y,minBorder,maxBorder),Mathf.Clamp(Data.mouse.cursorPositionRelative.z,minBorder,maxBorder));
			Vector3 slidePosition = new Vector3(targetPosition.x*axis.x, targetPosition.y*axis.y, targetPosition.z*axis.z);
			transform.position = slidePosition + basePosition;
			
			float scrollValue = 0;
			
			if(axis.x != 0){
				scrollValue = slidePosition.x;
			}
			else if(axis.y != 0){
				scrollValue = slidePosition.y;
			}
			else{
				scrollValue = slidePosition.z;
			}
			
			scrollValue = (scrollValue - minBorder)/(maxBorder-minBorder);
			
			inventory.ScrollToPercent(scrollValue);
		}
	}
	
	void  OnMouseOver (){
		if(Input.GetMouseButtonDown(0)){
			isActive = true;			
		}
	}
	void  OnMouseDown (){
		inventory.IgnoreMouseUpOnce(true);
	}
	
	void  OnMouseUp (){
		isActive = false;			
	}
}
