using UnityEngine;

public class CloseUp : MonoBehaviour {

	public float rotateLimitHorizontal;
	public float rotateLimitVertical;
	public bool rotateOtherObject;
	
	public GameObject otherObject;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void inputHorizontal(float horizontal) {
		if (rotateOtherObject) {
			otherObject.transform.Rotate(Vector3.up, horizontal, Space.Self);
		} else {
			gameObject.transform.Rotate(Vector3.up, horizontal, Space.Self);
		}
	}
	
	public void inputVertical(float vertical) {
		if (rotateOtherObject) {
			otherObject.transform.Rotate(Vector3.right, vertical, Space.Self);
		} else {
			gameObject.transform.Rotate(Vector3.right, vertical, Space.Self);
		}
	}

}
