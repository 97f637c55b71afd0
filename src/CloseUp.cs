/*
 * Rotates this object, or otherObject when chosen, by horizontal and vertical input while keeping
 * the total turn on each axis within plus or minus its limit.
 */
using UnityEngine;

public class CloseUp : MonoBehaviour {

	public float rotateLimitHorizontal;
	public float rotateLimitVertical;
	public bool rotateOtherObject;
	
	public GameObject otherObject;
	
	private float rotateCounterHorizontal;
	private float rotateCounterVertical;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void inputHorizontal(float horizontal) {
		// Trims the step to what the limit still allows: limit 30, counter 25 and input 10 give a
		// step of 5 and a counter of 30.
		horizontal = Mathf.Clamp(rotateCounterHorizontal + horizontal, -rotateLimitHorizontal, rotateLimitHorizontal) - rotateCounterHorizontal;
		rotateCounterHorizontal += horizontal;
		if (rotateOtherObject) {
			otherObject.transform.Rotate(Vector3.up, horizontal, Space.Self);
		} else {
			gameObject.transform.Rotate(Vector3.up, horizontal, Space.Self);
		}
	}
	
	public void inputVertical(float vertical) {
		vertical = Mathf.Clamp(rotateCounterVertical + vertical, -rotateLimitVertical, rotateLimitVertical) - rotateCounterVertical;
		rotateCounterVertical += vertical;
		if (rotateOtherObject) {
			otherObject.transform.Rotate(Vector3.right, vertical, Space.Self);
		} else {
			gameObject.transform.Rotate(Vector3.right, vertical, Space.Self);
		}
	}

}
