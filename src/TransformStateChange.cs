/*
 * Snaps this object's local position and Euler rotation to one of the preset states, chosen by
 * array index.
 */
using UnityEngine;

public class TransformStateChange : MonoBehaviour
{
    public TransformState[] states;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetToState(int index)
    {
        // These values are local, so they are relative to the parent transform.
        transform.localPosition = states[index].position;
        transform.localEulerAngles = states[index].rotation;
    }

    [System.Serializable]
    public class TransformState
    {
        public Vector3 position;
        public Vector3 rotation;
    }
}
