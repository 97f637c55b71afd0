using UnityEngine;

/// <summary>
/// Spawns a waypoint where an object hits and sends the listed characters to it, walking in the
/// chosen style.
/// </summary>
public class DistractionTrigger : MonoBehaviour
{
    // Public - fill in infos for the scriptengine

    // decides witch kind of objects will trigger this action (Objects[0] or Projectiles (Stones as a playable object [2.2 and partly 2.5)
    public TriggerObject triggerObjects;

    // NPC will ignore the distraction when the distance between them is to longer then  the influence distance
    // influence Distance = 0 -> no distance check
    public float influenceDistance;


    // character behavior script on the charactes app folder specify which character moving styles are allowed
    public MoveStyle moveStyle;
    private string style;

    // characters played by human in splitview when NPC are playedby AI or solo
    public CharacterBehavior[] influencedCharacters;

    // NPC will return afterwards to there last waypoint is set by the scriptengine
    // wayPointToCreate will be the select object for the scriptengine
    public GameObject wayPointToCreate;
    public bool returnAfterwards;

    public bool changeObjLayerAfterHit;

    public enum TriggerObject
    {
        Objects, Projectiles
    }

    public enum MoveStyle
    {
        Walk, Run, Sneak, SneakRun
    }


    // Use this for initialization
    void Start()
    {
        // The layer depends on which kind of object should hit: layer 0 for objects, 27 for
        // projectiles.
        if (triggerObjects == TriggerObject.Objects)
        {
            gameObject.layer = 0;
        } else
        {
            gameObject.layer = 27;
        }

        GetComponent<Collider>().isTrigger = true;

        // Turns the enum into the style string that is passed to the characters.
        switch (moveStyle)
        {
            case MoveStyle.Walk:
                style = "walk";
                break;
            case MoveStyle.Run:
                style = "run";
                break;
            case MoveStyle.Sneak:
                style = "sneak";
                break;
            case MoveStyle.SneakRun:
                style = "sneakRun";
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider coll)
    {
        if (changeObjLayerAfterHit)
        {
            coll.gameObject.layer = 0;
        }

        // A new waypoint is created on every hit, even when no character is in range.
        GameObject worldPoint = Instantiate(wayPointToCreate);
        worldPoint.transform.position = coll.transform.position;

        foreach (CharacterBehavior character in influencedCharacters)
        {
            // A distance of 0 reaches every character. Otherwise it is measured from the hit
            // point. For example, a distance of 5 ignores a character 6 units away.
            if (Vector3.Distance(worldPoint.transform.position, character.gameObject.transform.position) <= influenceDistance || influenceDistance == 0)
            {
                // GiveDistraction is used when the character should return afterwards, GoTo
                // otherwise.
                if (returnAfterwards == true)
                {
                    character.GiveDistraction(worldPoint, style, null, false);
                }
                else
                {
                    character.GoTo(worldPoint, style, null, false);
                }
            }
        }
    }
}
