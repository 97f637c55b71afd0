/*
 * Turns this object every LateUpdate to face Data.Player, or followObject when followPlayer is
 * false, while isActive is set; LateUpdate aims after all Update movement for the frame.
 */
using UnityEngine;

[AddComponentMenu("Normal/Cameras/Object Follow")]
public class ObjectFollow : MonoBehaviour
{
    public GameObject followObject;
    public bool followPlayer = true;

    public bool isActive = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        if (isActive)
        {
            if(followPlayer)
            {
                gameObject.transform.LookAt(Data.Player.transform);
            } else
            {
                gameObject.transform.LookAt(followObject.transform);
            }
        }
    }
}
