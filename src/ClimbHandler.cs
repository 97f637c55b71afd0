using UnityEngine;

/// <summary>
/// Holds a climbing character at the stone it grabbed (enabled while climbing, see CharacterBehavior_v1.StartClimb).
/// With animation the character moves to the stone in grabTime, otherwise it is set there.
/// </summary>
[AddComponentMenu("Normal/Character/ClimbHandler")]
public class ClimbHandler : MonoBehaviour
{
    public enum ClimbDirection { Nothing, Up, Down, Left, Right, Forward, Back, LeftUp, LeftDown, RightUp, RightDown }

    /// <summary> Largest angle between an input direction and a climb direction that still counts. </summary>
    public float differentAngle = 45f;
    public float grabTime = 0.5f;
    public GameObject currentStone;

    private Vector3 grabStartPosition;
    private Quaternion grabStartRotation;
    private float grabTimer = -1f;

    public void GrabStone(GameObject stone, bool withAni)
    {
        currentStone = stone;
        if (withAni && grabTime > 0)
        {
            grabStartPosition = transform.position;
            grabStartRotation = transform.rotation;
            grabTimer = 0;
        }
        else
        {
            grabTimer = -1f;
            transform.position = stone.transform.position;
            transform.rotation = stone.transform.rotation;
        }
    }

    void Update()
    {
        if (grabTimer >= 0 && currentStone != null)
        {
            grabTimer += Time.deltaTime;
            float t = Mathf.Clamp01(grabTimer / grabTime);
            transform.position = Vector3.Lerp(grabStartPosition, currentStone.transform.position, t);
            transform.rotation = Quaternion.Slerp(grabStartRotation, currentStone.transform.rotation, t);
            if (t >= 1)
            {
                grabTimer = -1f;
            }
        }
    }
}
