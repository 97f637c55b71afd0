using UnityEngine;

/* Script mgmt and document the DirectMovementTrigger
 * Version 1.0
 * Note: unused except for boar fight (2.2)
 * */

[AddComponentMenu("Normal/Trigger/DMScriptTrigger")]
public class DirectMovementTrigger : MonoBehaviour
{
    // indicate when the the trigger can be used
    public Data.GameState activeInGameState = Data.GameState.Normal;

    // specify if the trigger disables its collider when activated
    public bool disableAfterHit = true;

    public bool destroyObjAfterHit = false;
    public bool disableColliderAfterHit = false;

    // Use this for initialization
    void Start()
    {
        // Forces layer 11 and a trigger collider, whatever the scene set up.
        gameObject.layer = 11;
        GetComponent<Collider>().isTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider coll)
    {
        print("TriggerEnter " + gameObject.name + " - " + coll.name + " - " + coll.gameObject.transform.position);

        // Contacts are ignored outside the configured game state.
        if (Data.gameState != activeInGameState)
        {
            return;
        }

        if (disableAfterHit == true)
        {
            GetComponent<Collider>().enabled = false;
            // The object's name is reported to the script engine. SetAction below needs that name
            // to parse as an integer, or int.Parse throws.
            ScriptInterpreter.Set(name + ",false)");
        }

        if (disableColliderAfterHit)
        {
            coll.gameObject.GetComponent<Collider>().enabled = false;
        }

        if (destroyObjAfterHit == true)
        {
            Destroy(coll.gameObject);
        }
        
        if (Data.gameState == activeInGameState)
        {
            if (coll.GetComponent<WalkingBehavior>())
            {
                // Only walkers that have a direct movement set fire the action.
                if (coll.GetComponent<WalkingBehavior>().directMovement != CharacterBehaviorEnums.externMovements.Nothing)
                {
                    ScriptInterpreter.SetAction(int.Parse(gameObject.name), false);
                }
            }
        }

    }

    void OnTriggerExit(Collider coll)
    {
        // Exit fires for any collider in any game state.
        ScriptInterpreter.SetAction(int.Parse(gameObject.name), 11, true);
    }
}
