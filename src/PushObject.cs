/*
 * Holds the settings PushAction reads when a push starts, and rotates each listed object by
 * rotateVector in world space on every push step.
 */
using UnityEngine;

public class PushObject : MonoBehaviour 
{
	public string animationWhenPushed;
	public AudioClip clipPlayedWhenPushed;
    public GameObject[] objectsRotateWhenPushed;
    public Vector3 rotateVector;
    public float speed;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
    public void Pushed()
    {
        if(objectsRotateWhenPushed.Length != 0)
        {
            foreach(GameObject go in objectsRotateWhenPushed)
            {
                // Applied once per matching Input call, not scaled by frame time.
                go.transform.Rotate(rotateVector, Space.World);
            }
        }
    }
}
