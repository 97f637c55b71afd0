/*
 * Each frame points the object's forward axis along the main camera's ray through the mouse
 * cursor.
 */
using UnityEngine;
 
public class FollowMouseDirection : MonoBehaviour 
{
 
	void Start () 
	{
     
	}
     
	void Update () 
	{
		Ray mouseRay = Camera.main.ViewportPointToRay(Data.mouse.cursorPositionRelative);

		gameObject.transform.forward = mouseRay.direction;
	}
}
