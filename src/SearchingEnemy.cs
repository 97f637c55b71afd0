using UnityEngine;

/// <summary>
/// An enemy that searches the player while active (screenplay activateEnemys(result,enemy,...)): as soon as the player
/// is within viewDistance and viewAngle in front of it, it stops searching and runs the screenplay row foundResult.
/// </summary>
[AddComponentMenu("Normal/Character/SearchingEnemy")]
public class SearchingEnemy : MonoBehaviour
{
    public bool isActive;
    public int foundResult;
    public float viewDistance = 10f;
    public float viewAngle = 90f;

    void Update()
    {
        if (!isActive || Data.Player == null)
        {
            return;
        }
        Vector3 toPlayer = Data.Player.transform.position - transform.position;
        if (toPlayer.magnitude <= viewDistance && Vector3.Angle(transform.forward, toPlayer) <= viewAngle * 0.5f)
        {
            isActive = false;
            ScriptInterpreter.SetAction(foundResult);
        }
    }
}
