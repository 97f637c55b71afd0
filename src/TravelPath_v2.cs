using UnityEngine;

/* Script mgmt and document the TravelPath_v2
 * Version 1.0
 * */

/* Script for the TravelPath_v2.prefab
 * */
public class TravelPath_v2 : MonoBehaviour
{
    // The Waypoints of the Prefab
    public GameObject[] wayPoints;

    // Number of Waypoints
    [HideInInspector]
    public int wayPointCount;

    // Hide the Waypoints for the release of the game
    public bool hideWaypoints = true;

    // Use this for initialization
    void Start()
    {
        if (hideWaypoints || !Data.debugMode)
        {
            foreach (GameObject wp in wayPoints)
            {
                wp.GetComponent<Renderer>().enabled = false;
            }
        }

        wayPointCount = wayPoints.Length;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
