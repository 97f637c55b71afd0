/*
 * Holds the waypoint, target, dummy and start objects for a travel route. At Start it only hides
 * the waypoints' renderers, and only when hideWayPoints is set.
 */
using UnityEngine;

/* Script mgmt and document the TravelPath
 * Version 1.0
 * */

public class TravelPath : MonoBehaviour {

    public GameObject[] WayPoints;
    public bool hideWayPoints = false;
    
    public GameObject[] Targets;

    public GameObject[] TravelerDummys;

    public GameObject[] Starts;
    
    // Use this for initialization
	void Start () {

        if (hideWayPoints == true)
        {
            foreach (GameObject wp in WayPoints)
            {
                // Each waypoint needs a Renderer component.
                wp.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    public void StartTravel()
    {

    }
}
