using UnityEngine;

/// <summary>
/// Balancing of the player on a beam (screenplay startBalance(obj[,start]) and endBalance(), BalanceTrigger):
/// StartBalance sets the player to the start point of the beam (its child number start, or the beam itself)
/// and starts the balance animation; Deactivate ends the balance.
/// </summary>
[AddComponentMenu("Normal/Character/BalanceHandler")]
public class BalanceHandler : MonoBehaviour
{
    public bool isActive;
    public GameObject balanceObject;
    public int startPoint;

    public void StartBalance(GameObject balanceObj, int start)
    {
        balanceObject = balanceObj;
        startPoint = start;
        isActive = true;
        Transform point = balanceObj.transform;
        if (start < balanceObj.transform.childCount)
        {
            point = balanceObj.transform.GetChild(start);
        }
        transform.position = point.position;
        transform.rotation = point.rotation;
        GetComponent<CharacterBehavior>().StartBalance();
    }

    /// <summary> Forgets the balance; the caller ends the animation. </summary>
    public void Reset()
    {
        isActive = false;
        balanceObject = null;
    }

    public void Deactivate()
    {
        Reset();
        GetComponent<CharacterBehavior>().EndBalance();
        if (Data.overallGameState == Data.GameState.Balance)
        {
            Data.ChangeOverallGameState(Data.GameState.Normal);
        }
    }
}
