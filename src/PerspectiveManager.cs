/*
 * Switches between named groups of scene objects. SetPerspective deactivates every group whose
 * name differs, remembers the matching one and then activates its objects. The instance registers
 * itself in Data during Awake.
 */
using UnityEngine;

/* Script mgmt and document the PerspectiveManager
 * Version 1.0
 * */

public class PerspectiveManager : MonoBehaviour {

    public Perspective[] perspectives;

    public Perspective activePerspective;

    void Awake()
    {
        Data.perspectiveManager = this;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetPerspective(string name)
    {
        foreach (Perspective p in perspectives)
        {
            if(name == p.name)
            {
                activePerspective = p;
            } else
            {
                foreach(GameObject go in p.objects)
                {
                    go.SetActive(false);
                }
            }
        }

        // If no name matched, activePerspective keeps its earlier value, so that group is switched
        // back on after the loop turned it off.
        foreach (GameObject go in activePerspective.objects)
        {
            go.SetActive(true);
        }
    }

    [System.Serializable]
    public class Perspective
    {
        public string name;
        public GameObject[] objects;
    }
}
