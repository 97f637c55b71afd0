/*
 * Lets the player grab and move scene objects with the mouse. Each frame a ray from the active
 * camera through the cursor finds a tagged object, stores it as overObject and moves it to
 * selectionLayer. MouseDown turns it into hitObject, which gets Move calls from MousePress until
 * MouseUp releases it. HighlightObjects flashes each unobstructed SceneObjects entry and adds 2D
 * star markers that follow it until timer runs out. Layer changes spread to
 * SpecialSelectionObject.otherObjects if present, or else to the direct children.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicInteraction_Manager : MonoBehaviour 
{
    public enum HighlightState
    {
        NoHighlight,
        Highlight_Normal,
        Highlight_Seen,
        Highlight_Selected,
        Highlight_Flash,
        NoHighlightPlayer
    }

    /// <summary>
    /// Pairs an instantiated 2D marker with the world object whose viewport position it follows
    /// each frame.
    /// </summary>
    public class HighlightPointer
    {
        public GameObject pointer;
        public GameObject referenceObj;

        public HighlightPointer() { }

        public HighlightPointer(GameObject _pointer, GameObject _referenceObj)
        {
            pointer = _pointer;
            referenceObj = _referenceObj;
        }
    }

    public bool isActive = true;

    /// <summary>
    /// overObject is the object under the cursor; hitObject is the one being dragged, and while it
    /// is set CheckForObject leaves the hover unchanged.
    /// </summary>
    public DynamicInteraction_Object overObject;
    public DynamicInteraction_Object hitObject;
	public LayerMask colliderMask;
    public int defaultLayer, selectionLayer;
    public string hitTag;

    public List<GameObject> SceneObjects = new List<GameObject>();

    public GameObject highlight2D;
    public List<HighlightPointer> stars;
    public HighlightPointer selectionHighlight;

    public float refineFactor = 10f;

	void Awake ()
    {
        Data.dynInteractManager = this;
	}

	void Update () 
    {
        // timer at -1 means no flash is running; while it is positive, stars are moved to their
        // objects' viewport points, and when it drops below zero every highlight is removed.
        if (timer > 0)
        {
            foreach (HighlightPointer pointer in stars)
            {
                pointer.pointer.transform.position = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(pointer.referenceObj.transform.position);
            }
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = -1;
                DeHighlightObjects();
            }
        }
        if (overObject != null && selectionHighlight != null)
        {
            selectionHighlight.pointer.transform.position = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(selectionHighlight.referenceObj.transform.position);
        }
        if (isActive)
        {
            CheckForObject();
        }
    }

	public void CheckForObject() 
    {
		RaycastHit hit;
        Ray ray = CameraManager.ActiveCamSetting.GetComponent<Camera>().ScreenPointToRay(Data.mouse.cursorPosition);
        if (hitObject == null)
        {
			if (Physics.Raycast (ray, out hit, 10000.0f, colliderMask))
			{
				// Hits on colliders with another tag, and misses, clear the current selection.
				if(hit.collider.transform.tag == hitTag) {
                    // Re-highlights only when a different object is hit, so hovering one object
                    // does not repeat the work each frame.
                    if (overObject == null || hit.collider.gameObject != overObject.gameObject)
                    {
                        if (overObject != null)
                        {
                            DismissSelectedObject();
                        }
                        
                        overObject = (hit.transform.gameObject).GetComponent<DynamicInteraction_Object>();
                        HighlightObject(overObject.gameObject, HighlightState.Highlight_Selected);
                    }
				}
				else{
					DismissSelectedObject ();
				}
			}
			else{
				DismissSelectedObject();
			}
		}
	}
	
    /// <summary>
    /// Clears hover and drag together, drops the layer highlight and resets the cursor.
    /// </summary>
    public void DismissSelectedObject()
    {
        DismissSelectionHighlight();
        selectionHighlight = null;
        overObject = null;
        hitObject = null;
        Data.mouse.SetCursor("normal", 0);
    }

    public void DismissSelectionHighlight()
    {
        // The layer reset needs overObject, so callers must run this before clearing it.
        if (overObject != null)
        {
            HighlightObject(overObject.gameObject, HighlightState.NoHighlight);
        
            if (selectionHighlight != null) Destroy(selectionHighlight.pointer);
            selectionHighlight = null;
        }
    }

    public void Activate()
    {
        isActive = true;
    }

    public void Deactivate()
    {
        DismissSelectedObject();
        isActive = false;
    }

    public void UnloadSceneObjects()
    {
        // Replaces the list instead of clearing it, so lists already handed out keep their
        // objects.
        SceneObjects = new List<GameObject>();
    }

	public void MousePress(float vertical, float horizontal, Vector3 mousePosition)
    {
        if (!isActive)
        {
            return;
        }
		
		if (hitObject != null) {
            hitObject.Move(vertical, horizontal, mousePosition);
            Data.mouse.SetCursor("DIO_Active", 1);
		}
	}
		
	public void MouseDown(Vector3 mousePoint) {
        if (!isActive)
        {
            return;
        }

        // Refreshes the hover at the press position before deciding what to grab.
        CheckForObject();

		if (overObject != null) {
            Data.objectSelectionScript.BlockSelection();

			hitObject = overObject;
            // Removes the highlight but keeps overObject, which CheckForObject stops updating
            // while hitObject is set.
            DismissSelectionHighlight();
            hitObject.ResetObject();
            Data.mouse.SetCursor("DIO_Active", 1);
		}
	}
	
	public void MouseUp() {
        if (!isActive)
        {
            return;
        }

		if (hitObject != null) {
			hitObject.ReportMouseUp();    
            // Clearing hitObject here lets hover detection resume on the next frame.
            DismissSelectedObject();
            // Re-applies the current overall game state after a drag.
            Data.ChangeOverallGameState(Data.overallGameState);
            Data.mouse.SetCursor("normal", 0);
		}
	}

    public float highlightTime = 1;
    public Vector3 lastSelectionStates = Vector3.zero;

    public void HighlightObjects()
    {
        print("DynObjects to highlight: " + SceneObjects.Count);
        // Calls made while a flash is running are ignored until timer returns to -1.
        if (timer == -1)
        {
            stars = new List<HighlightPointer>();
            foreach (GameObject obj in SceneObjects)
            {
                // A child named VTO is used as the test point if present, otherwise the collider's
                // bounds center. A ray from the camera through that point must hit the object
                // first, so hidden objects are not flashed.
                Transform vto = obj.transform.Find("VTO");
                if (vto != null)
                {
                    Vector3 positionToCheck = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(vto.position);

                    Ray ray = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(positionToCheck);
                    RaycastHit hit;
                    
                    if (Physics.Raycast (ray, out hit, 1000.0f, colliderMask))
                    {
                        if (hit.collider.gameObject == obj)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                }
                else
                {
                    Vector3 positionToCheck = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.GetComponent<Collider>().bounds.center);

                    Ray ray = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(positionToCheck);
                    RaycastHit hit = new RaycastHit();
                    
                    if (Physics.Raycast (ray, out hit, 100000.0f, colliderMask))
                    {
                        // This branch matches by name, so another object with the same name also
                        // counts as a hit.
                        if (hit.collider.gameObject.name == obj.name)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                }
            }
            timer = highlightTime;
        }
    }

    public void DeHighlightObjects()
    {
        foreach (GameObject obj in SceneObjects)
        {
            HighlightObject(obj, HighlightState.NoHighlight);
        }
        // Destroys the stars and marks the flash as finished.
        if (stars != null && stars.Count!=0)
        {
            foreach (HighlightPointer star in stars)
            {
                Destroy(star.pointer);
                timer = -1;
            }
        }
    }

    /// <summary>
    /// NoHighlight moves objects to defaultLayer. Selected and Flash move them to selectionLayer;
    /// Selected also sets the "DIO" cursor, and Flash adds a star. Only NoHighlight checks obj for
    /// null. Highlight_Normal, Highlight_Seen and NoHighlightPlayer change nothing.
    /// </summary>
    public void HighlightObject(GameObject obj, HighlightState state)
    {
        switch(state)
        {
            case HighlightState.NoHighlight:
                {
                    // otherObjects take priority over children, and only direct children are
                    // changed, not deeper descendants.
                    if ((obj != null) && obj.GetComponent<SpecialSelectionObject>() && (obj.GetComponent<SpecialSelectionObject>().otherObjects != null) && (obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0))
                    {
                        for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                        {
                            if(obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                            obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = defaultLayer;
                        }
                        obj.layer = defaultLayer; 
                    } 
                    else if ((obj != null) && obj.transform.childCount > 0)
                    {
                        for (int i = 0; i < obj.transform.childCount; i++)
                        {
                            (obj.transform.GetChild(i)).gameObject.layer = defaultLayer;
                        }
                        obj.layer = defaultLayer; 
                    }
                    else if (obj != null)
                    {
                        obj.layer = defaultLayer;
                    }
                    break;
                }

            case HighlightState.Highlight_Selected:
                {
                    if (obj.GetComponent<SpecialSelectionObject>() && (obj.GetComponent<SpecialSelectionObject>().otherObjects != null) && (obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0))
	                {
		                for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++) 
		                {
                            if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                            {
                                obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = selectionLayer;
                            }
		                }
	                }
	                else if (obj.transform.childCount > 0)
	                {
		                for (int i = 0; i < obj.transform.childCount; i++)
		                {
                            (obj.transform.GetChild(i)).gameObject.layer = selectionLayer;
		                }
	                }
	                obj.layer = selectionLayer;
                    Data.mouse.SetCursor("DIO", 1);
                    break;
                }

            case HighlightState.Highlight_Flash:
                {
                    if (obj.GetComponent<SpecialSelectionObject>() && (obj.GetComponent<SpecialSelectionObject>().otherObjects != null) && (obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0))
	                {
		                for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++) 
		                {
                            if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                            {
                                obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = selectionLayer;
                            }
		                }
	                }
	                else if (obj.transform.childCount > 0)
	                {
		                for (int i = 0; i < obj.transform.childCount; i++)
		                {
                            (obj.transform.GetChild(i)).gameObject.layer = selectionLayer;
		                }
	                }
	                obj.layer = selectionLayer;
                    // The star follows a DisplayPos child if there is one, otherwise the object
                    // itself. stars must already exist, which HighlightObjects ensures before
                    // flashing.
                    if (obj.transform.Find("DisplayPos") != null)
                    {
                        GameObject posObj = obj.transform.Find("DisplayPos").gameObject;
                        print("DisplayPositionFound");
                        stars.Add(new HighlightPointer(Instantiate(highlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(posObj.transform.position), Quaternion.identity), posObj));
                    }
                    else
                    {
                        stars.Add(new HighlightPointer(Instantiate(highlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.transform.position), Quaternion.identity), obj));
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Flash countdown in seconds, with -1 meaning idle.
    /// </summary>
    float timer = -1;
}
