/*
 * Scroll arrow for a CombinedInventory: it swaps to highlightTexture while hovered and, while the
 * left button is held over it, scrolls one step per waitTime seconds, with timer counting down in
 * Update as the cooldown.
 */
using UnityEngine;

public class CombinedInventoryArrow : MonoBehaviour {

	public bool over;
	public Texture2D normalTexture;
	public Texture2D highlightTexture;
	public CombinedInventoryArrow.ScrollDirection scrollDirection;

	public float waitTime = 0.4f;
	public float timer = -1;

	public CombinedInventory inventory;

	// Use this for initialization
	void Start () {
		normalTexture = (Texture2D)GetComponent<GUITexture>().texture;
	}
	
	// Update is called once per frame
	void Update () {
		if(timer > 0){
			timer -= Time.deltaTime;
		}
	}
	
	void OnMouseOver(){
			// Timer starts at -1, so the first press scrolls at once; with waitTime 0.4, holding
			// the button repeats a step about every 0.4 s.
			if(timer < 0 && Input.GetMouseButton(0)){
				timer = waitTime;
				ScrollOnce();
			}
	}
	void  OnMouseEnter (){
		GetComponent<GUITexture>().texture = highlightTexture;
	}
	
	void  OnMouseExit (){
		GetComponent<GUITexture>().texture = normalTexture;
	}
	
	void  OnMouseDown (){
		inventory.IgnoreMouseUpOnce(true);
	}
	
	void  ScrollOnce (){
		if(scrollDirection == CombinedInventoryArrow.ScrollDirection.Left){
			inventory.Scroll(-1);
		}	
		else{
			inventory.Scroll(1);
		}
	}
	
	public enum ScrollDirection{
		Left,
		Right,
	}
}
