/*
 * Trigger volume for a balancing sequence that reacts only to colliders carrying a
 * CharacterBehavior. If the global game state is already Balance, it ends the sequence, resets the
 * balance handler and returns to the normal camera and state. Otherwise it starts the sequence
 * from BalanceObj and switches to the assigned camera.
 */
using UnityEngine;

public class BalanceTrigger : MonoBehaviour {

    public GameObject BalanceObj;
    public GameObject CameraHandler;
    public GameObject Waypoint;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<CharacterBehavior>())
        {
            // The collider is turned off at once so one entry fires the trigger only once; nothing
            // in this class turns it back on.
            GetComponent<Collider>().enabled = false;

            if (Data.gameState == Data.GameState.Balance)
            {
                print("EndBalance");
                other.gameObject.GetComponent<BalanceHandler>().Reset();
                other.gameObject.GetComponent<CharacterBehavior>().EndBalance();
                CameraManager.SwitchCam("normal", true, 1);
                Data.ChangeOverallGameState(Data.GameState.Normal);
            }
            else
            {
                // The script call receives the balance object's name with a closing parenthesis
                // appended.
                ScriptInterpreter.StartBalance(BalanceObj.name + ")");
                CameraManager.SwitchCam(CameraHandler, true, 1);
                GetComponent<Collider>().enabled = false;
            }
        }else
        {
            print("Nope");
        }

    }
}
