/*
 * Tracks which interactive scene object the player is pointing at, highlights it by moving it and
 * related objects onto a selection layer, and shows its tooltip through an InteractDisplay. Every
 * frame, Update picks candidates through up to three routes: raycasts from the active camera
 * toward registered objects in Explicit or Fix camera modes, a screen-centre ray in CentreShot
 * mode, and a ray through the mouse cursor. DisplaySelection then marks the chosen object as
 * selected and every other visible object as a side object. Objects are identified by parsing
 * their GameObject name as an integer row index into Data.aObj, whose columns supply type, tooltip
 * text, cursor, title and drag behaviour. Scene objects are sorted into three tag lists by
 * LoadSceneObjects followed by CheckSceneObject, while AddToSelection and RemoveFromSelection
 * maintain the camera-route candidates. InteractWithObj, LookAtObj and StartDrag turn the current
 * selection into ScriptInterpreter orders or inventory drags.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------\\
//-----Main Class-----\\
//--------------------\\

/*
 * Diese Klasse verwaltet die Objektselektion
 */
public class ObjectSelectionScript : MonoBehaviour
{
    // -------------------------------------
    // Variablen
    // -------------------------------------
    // ---- Allgemein ----
    public int selectionPointer = 0;
    /// <summary>
    /// Set only by ChangeFrustum when it is given index 1; ChangePlayer deactivates it before
    /// choosing a frustum again.
    /// </summary>
    public ViewFrustum activeFrustum = null;
    public Color[] colors;
    /// <summary>
    /// Objects tagged "IObject", appended by CheckSceneObject; also the list cycled by
    /// selectionPointer when controllerSelection is All.
    /// </summary>
    public List<GameObject> SceneObjects;
    /// <summary>
    /// Objects tagged "IObject_Far"; Update tests them with a 40 degree view-cone check plus a
    /// raycast, and HighlightObjects flashes them.
    /// </summary>
    public List<GameObject> SceneObjectsFar;
    /// <summary>
    /// Objects tagged "IObject_Close"; read only by the flash in close-up or mini-game states and
    /// by DeHighlightObjects.
    /// </summary>
    public List<GameObject> SceneObjectsClose;

    /// <summary>
    /// Recounted from zero by each DisplaySelection call; each side object gets the running count
    /// appended to "InSceneTT" as its tooltip key, so three non-selected objects get keys
    /// InSceneTT1, InSceneTT2 and InSceneTT3.
    /// </summary>
    public int sideTooltipCount;

    /// <summary>
    /// Read by GetInteractionTitle: codes "2" to "9" read entries 0 to 7, so the array needs eight
    /// entries for every code to resolve.
    /// </summary>
    public string[] interactionTitles;

    /// <summary>
    /// Gibt das Selektierte Objekt zurück
    /// </summary>
    public GameObject SelectedObject
    {
        // Read-only from outside; the selection changes only through _selectedObject inside this
        // class.
        get
        {
            return _selectedObject;
        }
    }

    /// <summary>
    /// Changed only inside ChangeFrustum when index 1 is passed; ChangePlayer feeds the stored
    /// value back into ChangeFrustum.
    /// </summary>
    public int frustumIndex;

    /// <summary>
    /// Start reads the InteractDisplay component from this object, so it must carry one.
    /// </summary>
    public GameObject interactDisplayObj;            // Interaktionsanzeige als GameObject

    /// <summary>
    /// Schnittstelle
    /// </summary>
    [HideInInspector]
    public InteractDisplay interactDisplay;
    
    // ---- Standard ----
    public float frustrumLength = 10f;
    /// <summary>
    /// Layer used for the Normal, Selected, Side and Flash highlight states; NoHighlight puts
    /// objects back on defaultLayer.
    /// </summary>
    public int selectionLayer = 21;

    /// <summary>
    /// Das selektierte Objekt des Spielers
    /// </summary>
    private GameObject _selectedObject = null;

    public AudioClip failedKombination;
    public AudioClip successKombination;

    /// <summary>
    /// frustrumSelection and farSelection gate the camera-based routes in Update and the picking in
    /// UpdateObjectsInView; mouseSelection gates the cursor ray. BlockSelection and
    /// PermanentSelection clear all three, and DeblockSelection sets them again.
    /// </summary>
    public bool frustrumSelection = true;
    public bool farSelection = true;
    public bool mouseSelection = true;

    /// <summary>
    /// Layer restored by NoHighlight, and applied to children or linked objects by
    /// NoHighlightPlayer.
    /// </summary>
    public int defaultLayer;
    /// <summary>
    /// Used by UpdateObjectsInView only when both camera routes are off; set through
    /// PermanentSelection.
    /// </summary>
    public GameObject permanentSelection;
    /// <summary>
    /// Mask for every camera visibility raycast, for the centre-shot rays and for the cursor ray
    /// outside close-up states.
    /// </summary>
    public LayerMask colliderMask;
    public LayerMask farSelectionLayerMask;
    /// <summary>
    /// Cursor-ray mask used instead of colliderMask while in CloseUp or in a mini game that allows
    /// normal input.
    /// </summary>
    public LayerMask mouseSelectionLayerMask;

    /// <summary>
    /// Marker prefabs instantiated by Highlight_Flash: onMouseHighlight2D when column 10 of the
    /// object's row is 1, doorHighlight2D when column 0 equals the Door type, otherwise
    /// highlight2D.
    /// </summary>
    public GameObject highlight2D;
    public GameObject doorHighlight2D;
    public GameObject onMouseHighlight2D;

    /// <summary>
    /// Duration in seconds of one flash; HighlightObjects copies it into timer after marking
    /// objects.
    /// </summary>
    public float highlightTime = 1f;
    /// <summary>
    /// -1 means no flash is running; HighlightObjects starts only when timer equals exactly -1, and
    /// Update counts it down and sets it back to -1 when the flash ends.
    /// </summary>
    private float timer = -1f;

    /// <summary>
    /// Debounce for PointerUp and PointerDown: after one step, further steps are ignored until
    /// waitTimer has counted down from waitTime, so with 0.3 a second press 0.2 seconds later does
    /// nothing.
    /// </summary>
    public float waitTime = 0.3f;
    public float waitTimer = 0;

    /// <summary>
    /// Font sizes passed to InteractDisplay.Set; the selected object uses the normal size and side
    /// objects the small one.
    /// </summary>
    public int tooltipSizeNormal = 20;
    public int tooltipSizeSmall = 15;

    /// <summary>
    /// Candidates confirmed visible by raycast; it drives the side highlights and the Frustum
    /// cycling mode. Several methods replace it with a new list instead of clearing it.
    /// </summary>
    public List<GameObject> ObjectsInFrustum = new List<GameObject>();
    /// <summary>
    /// Filled by AddToSelection; it is the only list the frustum route in Update tests for
    /// visibility.
    /// </summary>
    public List<GameObject> ObjectCandidates = new List<GameObject>();

    /// <summary>
    /// All cycles through SceneObjects, Frustum through ObjectsInFrustum, and None clears the
    /// selection in UpdateObjectsInView.
    /// </summary>
    public enum ControllerSelection { Frustum, All, None };
    public ControllerSelection controllerSelection = ControllerSelection.None;

    /// <summary>
    /// Highlight_Seen changes nothing; NoHighlightPlayer differs from NoHighlight only in putting
    /// the object itself on layer 9.
    /// </summary>
    public enum HighlightState { NoHighlight, Highlight_Normal, Highlight_Seen, Highlight_Selected, Highlight_Flash, NoHighlightPlayer, Highlight_Side };

    /// <summary>
    /// Pairs an instantiated 2D marker with the object whose position the marker follows during a
    /// flash.
    /// </summary>
    private class HighlightPointer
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

    /// <summary>
    /// Keyed by object name, so objects sharing a name get a single marker; HighlightObjects
    /// creates it anew, and Highlight_Flash and Update expect it to exist.
    /// </summary>
    private Dictionary<string, HighlightPointer> highlights;

    // -------------------------------------
    // Initialisieren
    // -------------------------------------

    /// <summary>
    /// Awake - Called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        // Registered in Awake so other scripts can reach this instance through Data before any
        // Start runs.
        Data.objectSelectionScript = this;
        ObjectsInFrustum = new List<GameObject>();
    }

    /// <summary>
    /// Start - Called at the beginning.
    /// </summary>
    public void Start()
    {
        // InteractDisplay is initialized here, so Set and Hide calls made from Update come after
        // its Initialize.
        interactDisplay = interactDisplayObj.GetComponent<InteractDisplay>();
        interactDisplay.Initialize();
    }

    /// <summary>
    /// Returns the editor values of the Systemcontrol
    /// </summary>
    /// <returns>Vector3, x = m, y = f, z = f</returns>
    public Vector3 GetSelectionStates()
    {
        // Each enabled flag adds 1 on its own axis; with mouse and far selection on and frustum
        // selection off the result is (1, 0, 1).
        Vector3 erg = Vector3.zero;
        if(mouseSelection)
        {
            erg += new Vector3(1, 0, 0);
        }
        if(frustrumSelection)
        {
            erg += new Vector3(0, 1, 0);
        }
        if(farSelection)
        {
            erg += new Vector3(0, 0, 1);
        }
        return erg;
    }

    /// <summary>
    /// Per frame, in order: count down the debounce, abort while the pointer is over UI, advance
    /// any running flash, run the camera route chosen by camera mode, then run the mouse route,
    /// which comes last and can override the camera choice.
    /// </summary>
    public void Update()
    {

        // The counter may drop below zero; PointerUp and PointerDown treat any value not above
        // zero as ready.
        if (waitTimer > 0)
        {
            waitTimer -= Time.deltaTime;
        }

        // While the pointer is over UI, the selection and all highlights are dropped and the frame
        // ends early, so no route runs and the flash timer does not advance.
        if (Data.UI_MouseOver)
        {
            if (_selectedObject != null)
            {
                DeHighlightObjects();
                interactDisplay.Hide();
                _selectedObject = null;
            }
            return;
        }

        // Höhere Highlightirung mit Boohhotronen
        if (timer > 0)
        {
            // Each marker is moved to the viewport coordinates of its reference object, with x and
            // y from 0 to 1 across the screen and z as depth, so markers track objects while the
            // camera moves.
            foreach (HighlightPointer h in highlights.Values)
            {
                h.pointer.SetActive(true);
                h.pointer.transform.position = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(h.referenceObj.transform.position);
            }
            // The selected object's marker is hidden during the flash because the selection
            // highlight already marks it.
            if(selectionPointer != -1 && SelectedObject != null && highlights.ContainsKey(SelectedObject.name))
            {
                highlights[SelectedObject.name].pointer.SetActive(false);
            }
            // When the countdown passes zero, timer is set to exactly -1 so HighlightObjects can
            // start again, and every highlight and marker is removed.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = -1;
                DeHighlightObjects();
            }
        }

        // Kameraabhängige Selection
        if(CameraManager.state == CameraManager.CamState.Explicit || CameraManager.dynamicMode == CameraManager.DynamicMode.Fix)
        {
            if (frustrumSelection)
            {
                foreach (GameObject obj in ObjectCandidates)
                {
                    // Objects with a "VTO" child are tested at that child's position; others are
                    // tested at their renderer bounds.
                    Transform margin = obj.transform.Find("VTO");
                    if (margin != null)
                    {
                        Ray fRaycast = new Ray(CameraManager.ActiveCamSetting.transform.position, margin.position - CameraManager.ActiveCamSetting.transform.position);
                        RaycastHit fRaycastHit;
                        // An object counts as visible only if the first collider hit on
                        // colliderMask within 1000 units is the object itself, so anything in
                        // between hides it.
                        if (Physics.Raycast(fRaycast, out fRaycastHit, 1000, colliderMask) && fRaycastHit.collider.gameObject == obj)
                        {
                            // The Contains check keeps the list free of duplicates when an object
                            // stays visible for many frames.
                            if (!ObjectsInFrustum.Contains(obj))
                            {
                                ObjectsInFrustum.Add(obj);
                            }
                        }
                        else if (ObjectsInFrustum.Contains(obj))
                        {
                            // On losing sight of an object, it is removed and unhighlighted, and
                            // if it was the selection, the selection, tooltip and click button are
                            // cleared as well.
                            print("Delete");
                            ObjectsInFrustum.Remove(obj);
                            HighlightObject(obj, HighlightState.NoHighlight);
                            if (obj == _selectedObject)
                            {
                                _selectedObject = null;
                                interactDisplay.Hide();
                                Data.inputInterpreter.DeactivateClickButton();
                            }
                        }
                    }
                    else
                    {
                        // Without a "VTO" child, the ray aims at the renderer bounds centre first,
                        // so the object needs a Renderer.
                        Ray fRaycast = new Ray(CameraManager.ActiveCamSetting.transform.position, obj.GetComponent<Renderer>().bounds.center - CameraManager.ActiveCamSetting.transform.position);
                        RaycastHit fRaycastHit;
                        if ((Physics.Raycast(fRaycast, out fRaycastHit, 1000, colliderMask) && fRaycastHit.collider.gameObject == obj))
                        {
                            if (!ObjectsInFrustum.Contains(obj))
                            {
                                print("Center");
                                ObjectsInFrustum.Add(obj);
                            }
                        }
                        else
                        {
                            // As a second chance, the ray aims at the bounds max corner, so an
                            // object whose centre is covered still counts if that corner is
                            // visible.
                            fRaycast = new Ray(CameraManager.ActiveCamSetting.transform.position, obj.GetComponent<Renderer>().bounds.max - CameraManager.ActiveCamSetting.transform.position);
                            if ((Physics.Raycast(fRaycast, out fRaycastHit, 1000, colliderMask) && fRaycastHit.collider.gameObject == obj))
                            {
                                if (!ObjectsInFrustum.Contains(obj))
                                {
                                    print("Max");
                                    ObjectsInFrustum.Add(obj);
                                }
                            }
                            else if (ObjectsInFrustum.Contains(obj))
                            {
                                print("Delete");
                                ObjectsInFrustum.Remove(obj);
                                HighlightObject(obj, HighlightState.NoHighlight);
                                if (obj == _selectedObject)
                                {
                                    _selectedObject = null;
                                    interactDisplay.Hide();
                                    Data.inputInterpreter.DeactivateClickButton();
                                }
                            }
                        }
                    }
                }
            }
            // Far objects are tested only within 40 degrees of the camera's forward axis; an
            // object 50 degrees off-axis is removed without any raycast.
            if (farSelection)
            {
                foreach (GameObject obj in SceneObjectsFar)
                {
                    Transform margin = obj.transform.Find("VTO");
                    if (margin != null)
                    {
                        if(Vector3.Angle(margin.position - CameraManager.ActiveCamSetting.transform.position, CameraManager.ActiveCamSetting.transform.forward) < 40)
                        {
                            print("VTO");
                            // The target is projected to viewport space and turned back into a ray
                            // from the camera through that point, and the hit must be the object
                            // itself.
                            Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(margin.position);
                            Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                            RaycastHit cRaycastHit;

                            if (Physics.Raycast(cRaycast, out cRaycastHit, 1000, colliderMask) && cRaycastHit.collider.gameObject == obj)
                            {
                                if (!ObjectsInFrustum.Contains(obj))
                                {
                                    ObjectsInFrustum.Add(obj);
                                }
                            }
                            else if (ObjectsInFrustum.Contains(obj))
                            {
                                print("Delete");
                                ObjectsInFrustum.Remove(obj);
                                HighlightObject(obj, HighlightState.NoHighlight);
                                if (obj == _selectedObject)
                                {
                                    _selectedObject = null;
                                    interactDisplay.Hide();
                                    Data.inputInterpreter.DeactivateClickButton();
                                }
                            }
                        }
                        else if (ObjectsInFrustum.Contains(obj))
                        {
                            print("Delete");
                            ObjectsInFrustum.Remove(obj);
                            HighlightObject(obj, HighlightState.NoHighlight);
                            if (obj == _selectedObject)
                            {
                                _selectedObject = null;
                                interactDisplay.Hide();
                                Data.inputInterpreter.DeactivateClickButton();
                            }
                        }
                    }
                    else
                    {
                        // The cone test here uses the renderer bounds centre, while the ray goes
                        // through the object's transform position.
                        if(Vector3.Angle(obj.GetComponent<Renderer>().bounds.center - CameraManager.ActiveCamSetting.transform.position, CameraManager.ActiveCamSetting.transform.forward) < 40)
                        {
                            Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.transform.position);
                            Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                            RaycastHit cRaycastHit;
                            if (Physics.Raycast(cRaycast, out cRaycastHit, 1000, colliderMask) && cRaycastHit.collider.gameObject == obj)
                            {
                                if (!ObjectsInFrustum.Contains(obj))
                                {
                                    print("Center");
                                    ObjectsInFrustum.Add(obj);
                                }
                            }
                            else if (ObjectsInFrustum.Contains(obj))
                            {
                                print("Delete");
                                ObjectsInFrustum.Remove(obj);
                                HighlightObject(obj, HighlightState.NoHighlight);
                                if (obj == _selectedObject)
                                {
                                    _selectedObject = null;
                                    interactDisplay.Hide();
                                    Data.inputInterpreter.DeactivateClickButton();
                                }
                            }
                        }
                        else if (ObjectsInFrustum.Contains(obj))
                        {
                            print("Delete");
                            ObjectsInFrustum.Remove(obj);
                            HighlightObject(obj, HighlightState.NoHighlight);
                            if (obj == _selectedObject)
                            {
                                _selectedObject = null;
                                interactDisplay.Hide();
                                Data.inputInterpreter.DeactivateClickButton();
                            }
                        }
                    }
                }
                // Runs only when farSelection is on; it turns the updated visibility lists into a
                // selection.
                UpdateObjectsInView();
            }
        }
        // ---- Spieler -> Dynamische Kamera -> Zentraler Schuss
        else if(CameraManager.dynamicMode == CameraManager.DynamicMode.CentreShot)
        {
            // Set when the near ray finds an "IObject", which skips the far ray for the rest of
            // this frame.
            bool far = false;
            if (frustrumSelection)
            {
                // A ray through the screen centre, viewport (0.5, 0.5), limited to frustrumLength
                // (10 units by default); only a hit tagged "IObject" selects.
                Ray fRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit fRaycastHit;
                if (Physics.Raycast(fRaycast, out fRaycastHit, frustrumLength, colliderMask) && fRaycastHit.collider.gameObject.tag == "IObject")
                {
                    // The old selection is unhighlighted before a different object replaces it.
                    if (_selectedObject != null && _selectedObject != fRaycastHit.collider.gameObject)
                    {
                        HighlightObject(_selectedObject, HighlightState.NoHighlight);
                    }
                    _selectedObject = fRaycastHit.collider.gameObject;
                    far = true;
                    DisplaySelection();
                }
                else
                {
                    // A miss clears the selection first; the far branch below may select again in
                    // the same frame.
                    if (_selectedObject != null)
                    {
                        HighlightObject(_selectedObject, HighlightState.NoHighlight);
                    }
                    _selectedObject = null;
                    DisplaySelection();
                }
            }
            if (farSelection && !far)
            {
                // The far ray reaches 1000000 units and selects only a hit tagged "IObject_Far".
                Ray fRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit fRaycastHit;
                if (Physics.Raycast(fRaycast, out fRaycastHit, 1000000, colliderMask) && fRaycastHit.collider.gameObject.tag == "IObject_Far")
                {
                    _selectedObject = fRaycastHit.collider.gameObject;
                    DisplaySelection();
                }
                else
                {
                    if (_selectedObject != null)
                    {
                        HighlightObject(_selectedObject, HighlightState.NoHighlight);
                    }
                    _selectedObject = null;
                    DisplaySelection();
                }
            }
        }

        // ---- Maus-Selektion ----
        if (mouseSelection)
        {
            LayerMask cursorLayerMask;
            // In CloseUp, or in a mini game that allows normal input, the cursor ray uses
            // mouseSelectionLayerMask; everywhere else it uses colliderMask.
            if (Data.overallGameState == Data.GameState.CloseUp || (Data.overallGameState == Data.GameState.MiniGame && Data.activeMiniGame.allowNormalInput))
            {
                cursorLayerMask = mouseSelectionLayerMask;
            }
            else
            {
                cursorLayerMask = colliderMask;
            }
            // The ray follows the cursor position out to 50000 units.
            Ray cursorRay = CameraManager.ActiveCamSetting.GetComponent<Camera>().ScreenPointToRay(Data.mouse.cursorPosition);
            RaycastHit cursorRayHit;
            if (Physics.Raycast(cursorRay, out cursorRayHit, 50000, cursorLayerMask))
            {
                // Objects are compared by name, not by reference, so a hit on a different object
                // that shares the selected object's name keeps the current selection.
                if (_selectedObject != null && cursorRayHit.collider.gameObject.name != _selectedObject.name)
                {
                    HighlightObject(_selectedObject, HighlightState.NoHighlight);
                    interactDisplay.Hide();
                    Data.inputInterpreter.DeactivateClickButton();
                }
                // The hit is evaluated only when nothing is selected or a differently named object
                // was hit; hovering the same object keeps its selection.
                if (_selectedObject == null || (_selectedObject != null && cursorRayHit.collider.gameObject.name != _selectedObject.name))
                {
                    if (Data.overallGameState == Data.GameState.CloseUp || (Data.overallGameState == Data.GameState.MiniGame && Data.activeMiniGame.allowNormalInput))
                    {
                        // In close-up states, "IObject_Close" objects become selectable, while
                        // "IObject_Highlight" objects trigger ScriptInterpreter.SetAction as soon
                        // as they are hovered, without being selected. Their names must parse as
                        // integers.
                        if(cursorRayHit.collider.gameObject.tag == "IObject_Close")
                        {
                            int index = int.Parse(cursorRayHit.collider.gameObject.name);
                            if (Data.isHighlightable(index))
                            {
                                _selectedObject = cursorRayHit.collider.gameObject;
                                HighlightObject(_selectedObject, HighlightState.Highlight_Selected);
                                // On touch controls a drag starts immediately, unless the
                                // inventory is already dragging in the scene.
                                if (Options.isTouchControl() && Data.Inventar.GetComponent<CombinedInventory>().state != CombinedInventory.State.DragInScene)
                                {
                                    StartDrag();
                                }
                            }
                            else
                            {
                                ResetSelectedObject();
                            }
                        }
                        else if (cursorRayHit.collider.gameObject.tag == "IObject_Highlight")
                        {
                            int index = int.Parse(cursorRayHit.collider.gameObject.name);
                            if (Data.isHighlightable(index))
                            {
                                ScriptInterpreter.SetAction(index);
                            }
                        }
                        else
                        {
                            ResetSelectedObject();
                        }
                        
                    }
                    else
                    {
                        // Outside close-up, only "IObject" and "IObject_Far" hits can be selected;
                        // any other hit resets the selection.
                        if (cursorRayHit.collider.gameObject.tag == "IObject" || cursorRayHit.collider.gameObject.tag == "IObject_Far")
                        {
                            try
                            {
                                int index = int.Parse(cursorRayHit.collider.gameObject.name);
                                if (Data.isHighlightable(index))
                                {
                                    _selectedObject = cursorRayHit.collider.gameObject;
                                    HighlightObject(_selectedObject, HighlightState.Highlight_Selected);
                                    if (Options.isTouchControl() && Data.Inventar.GetComponent<CombinedInventory>().state != CombinedInventory.State.DragInScene)
                                    {
                                        StartDrag();
                                    }
                                }
                                else
                                {
                                    ResetSelectedObject();
                                }
                            }
                            catch (System.Exception)
                            {
                                // A name that does not parse as an integer moves the hit object to
                                // layer 0, so later cursor rays hit it only if layer 0 is in the
                                // mask.
                                cursorRayHit.collider.gameObject.layer = 0;
                            }
                        }
                        else
                        {
                            ResetSelectedObject();
                        }
                    }
                }
            }
            else if (_selectedObject != null)
            {
                // When the cursor hits nothing, the selection, tooltip and click button are
                // cleared.
                HighlightObject(_selectedObject, HighlightState.NoHighlight);
                ResetSelectedObject();
                interactDisplay.Hide();
                Data.inputInterpreter.DeactivateClickButton();
            }

            // This runs every frame while the mouse route is on, refreshing the side highlights
            // and the selected tooltip.
            DisplaySelection();
        }
    }

    /// <summary>
    /// Clears the reference and restores the default cursor; it leaves layers alone, so callers
    /// unhighlight the object separately.
    /// </summary>
    public void ResetSelectedObject()
    {
        _selectedObject = null;
        Data.mouse.SetCursor();
    }

    public void DetermineCursor(int type)
    {
        // Index -1 means no row, so the door orientation stays "0".
        DetermineCursor(type, -1);
    }

    /// <summary>
    /// A scene drag in the inventory always yields "Combine". Otherwise any non-Door type gets
    /// "Use", and a Door picks its cursor from column 11: "0" gives "Door", and "1" to "4" give
    /// left, right, up and down. For example, a Door whose column 11 is "2" gets "DoorRight"; any
    /// other value leaves the cursor unchanged.
    /// </summary>
    public void DetermineCursor(int type, int index)
    {
        string orientierung = "0";
        if(index != -1)
        {
            orientierung = Data.aObj[index, 11];
        }

        if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
        {
            Data.mouse.SetCursor("Combine");
        }
        else
        {
            switch (type)
            {
                default:
                    {
                        Data.mouse.SetCursor("Use");
                        return;
                    }
                case (int)Data.ObjTypes.Door:
                    if (orientierung == "0")
                    {
                        Data.mouse.SetCursor("Door");
                    }
                    else
                    {
                        switch (orientierung)
                        {
                            case "1":
                                Data.mouse.SetCursor("DoorLeft");
                                break;
                            case "2":
                                Data.mouse.SetCursor("DoorRight");
                                break;
                            case "3":
                                Data.mouse.SetCursor("DoorUp");
                                break;
                            case "4":
                                Data.mouse.SetCursor("DoorDown");
                                break;
                        }
                    }
                    return;
            }
        }
    }

    public void AddToSelection(GameObject obj)
    {
        // There is no duplicate check; an object added twice is tested twice per frame, and
        // List.Remove removes only one occurrence.
        ObjectCandidates.Add(obj);
    }

    public void RemoveFromSelection(GameObject obj)
    {
        // The object is unhighlighted and dropped from both lists; if it was selected, the tooltip
        // and click button are cleared too.
        HighlightObject(obj, HighlightState.NoHighlight);
        ObjectCandidates.Remove(obj);
        if (ObjectsInFrustum.Contains(obj))
        {
            ObjectsInFrustum.Remove(obj);
            print("Delete");
        }
        if (obj == _selectedObject)
        {
            _selectedObject = null;
            interactDisplay.Hide();
            Data.inputInterpreter.DeactivateClickButton();
        }
    }

    /// <summary>
    /// Aktualisiert die Objektselektion (kamerabasiert)
    /// </summary>
    public void UpdateObjectsInView()
    {
        // Picks _selectedObject from the list that matches controllerSelection, but only while a
        // camera route is on; otherwise a permanent selection, if set, is shown.
        if (frustrumSelection || farSelection)
        {
            if (controllerSelection == ControllerSelection.All)
            {
                // With nothing selected, the first entry is taken and the pointer reset. Otherwise
                // the entry at selectionPointer is taken when it is in range; with three objects
                // and a pointer of 5, the selection stays unchanged.
                if(_selectedObject == null && SceneObjects.Count > 0)
                {
                    _selectedObject = SceneObjects[0];
                    selectionPointer = 0;
                }
                else if(SceneObjects.Count > 0 && SceneObjects.Count - 1 >= selectionPointer)
                {
                    if (_selectedObject != SceneObjects[selectionPointer])
                    {
                        _selectedObject = SceneObjects[selectionPointer];
                    }
                }
                DisplaySelection();
            }
            else if (controllerSelection == ControllerSelection.Frustum)
            {
                // Objekte in der Liste überprüfen, ob sie tatsächlich "sichtbar" sind!
                GameObject[] objs = new GameObject[ObjectsInFrustum.Count];
                // The loop runs over a copy because removing from a List while enumerating it
                // throws InvalidOperationException.
                ObjectsInFrustum.CopyTo(objs);
                foreach(GameObject obj in objs)
                {
                    // An inactive object or one with a disabled Collider is dropped, and the
                    // selection is cleared even if that object was not selected, so the next step
                    // falls back to entry 0. Every entry needs a Collider component.
                    if(!obj.activeSelf || !obj.GetComponent<Collider>().enabled)
                    {
                        _selectedObject = null;
                        HighlightObject(obj, HighlightState.NoHighlight);
                        ObjectsInFrustum.Remove(obj);
                        print("Delete");
                    }
                }
                // This uses the same picking rule as the All branch, applied to the visible
                // objects.
                if (_selectedObject == null && ObjectsInFrustum.Count > 0) 
                {
                    _selectedObject = ObjectsInFrustum[0];
                    selectionPointer = 0;
                }
                else if (ObjectsInFrustum.Count > 0 && ObjectsInFrustum.Count - 1 >= selectionPointer)
                {
                    if (_selectedObject != ObjectsInFrustum[selectionPointer])
                    {
                        _selectedObject = ObjectsInFrustum[selectionPointer];
                    }
                    
                }
                DisplaySelection();
            }
            else if(controllerSelection == ControllerSelection.None)
            {
                // ClearSelection also replaces ObjectCandidates, so objects must be registered
                // again through AddToSelection after switching to None.
                ClearSelection();
            }
        }
        else if(permanentSelection != null)
        {
            // This applies only when both camera routes are off, which is the state
            // PermanentSelection sets.
            _selectedObject = permanentSelection;
            DisplaySelection();
        }
    }

    /// <summary>
    /// Side highlights come before the selected highlight, so the selected object's DetermineCursor
    /// call is the last and decides the cursor.
    /// </summary>
    public void DisplaySelection()
    {
        sideTooltipCount = 0; 
        foreach (GameObject obj in ObjectsInFrustum)
        {
            if (obj != _selectedObject) {
                sideTooltipCount++;
                HighlightObject(obj, HighlightState.Highlight_Side);

            }
        }
        if (_selectedObject != null) {
            HighlightObject(_selectedObject, HighlightState.Highlight_Selected);
        } else {
            interactDisplay.Hide();
            Data.inputInterpreter.DeactivateClickButton();
        }
    }

    /// <summary>
    /// Switches between players
    /// </summary>
    /// <param name="player">The new player</param>
    public void ChangePlayer(GameObject player)
    {
        if(activeFrustum != null)
        {
            // The previous frustum is deactivated, then the frustum choice runs again on
            // Data.Player with the stored index.
            activeFrustum.Deactivate();
        }
        ChangeFrustum(frustumIndex);
        // The visibility lists start empty, so the new view has to confirm objects again.
        ObjectsInFrustum = new List<GameObject>();
        ObjectCandidates = new List<GameObject>();
        print("ChangePlayer: " + frustumIndex);
    }

    public void PermanentSelection(GameObject selectObj)
    {
        // Turning off all three routes stops Update from overriding the choice, and
        // UpdateObjectsInView then takes its permanentSelection branch and highlights the object.
        this.permanentSelection = selectObj;
        this.farSelection = false;
        this.frustrumSelection = false;
        this.mouseSelection = false;
        UpdateObjectsInView();
    }

    public void DeactivatePermanentSelection()
    {
        // Only the field is cleared; the selection routes stay off until DeblockSelection sets
        // them.
        this.permanentSelection = null;
    }

    /// <summary>
    /// Blockiert die Objektselektion
    /// </summary>
    public void BlockSelection()
    {
        // All routes are turned off before clearing, so Update cannot select again in the same
        // frame.
        farSelection = false;
        frustrumSelection = false;
        mouseSelection = false;
        ClearSelection();
        if (permanentSelection == null)
        {
            if (interactDisplay)
            {
                interactDisplay.Hide();
            }
            Data.inputInterpreter.DeactivateClickButton();
        }
        if (SelectedObject != null)
        {
            HighlightObject(SelectedObject, HighlightState.NoHighlight);
        }
        // Only the "IObject" list is reset here; far and close objects keep their layers.
        foreach (GameObject obj in SceneObjects)
        {
            HighlightObject(obj, HighlightState.NoHighlight);
        }
        // The player's view-frustum colliders are disabled; Data.Player may be null, for example
        // before a player exists.
        if (Data.Player != null)
        {
            foreach (Collider c in Data.Player.GetComponent<CharacterGamePlay>().ViewFrustum)
            {
                c.enabled = false;
            }
        }
    }

    /// <summary>
    /// Deblockiert die Objektselektion
    /// </summary>
    public void DeblockSelection(bool FrustrumSelection, bool FarSelection, bool MouseSelection)
    {
        // Only the flags are restored; the frustum colliders disabled by BlockSelection are not
        // touched here.
        frustrumSelection = FrustrumSelection;
        farSelection = FarSelection;
        mouseSelection = MouseSelection;
    }

    /// <summary>
    /// Löscht alle Objektmarkierungen
    /// </summary>
    public void ClearSelection()
    {
        // Visible objects are unhighlighted before both lists are replaced; code still holding the
        // old list objects keeps their old contents.
        foreach (GameObject obj in ObjectsInFrustum)
        {
            HighlightObject(obj, HighlightState.NoHighlight);
        }

        _selectedObject = null;

        if (interactDisplay)
        {
            interactDisplay.Hide();
        }
        ObjectsInFrustum = new List<GameObject>();
        ObjectCandidates = new List<GameObject>();
        Data.inputInterpreter.DeactivateClickButton();
        print("ClearSelection");
    }

    /// <summary>
    /// Switches between frustums
    /// </summary>
    /// <param name="index"></param>
    public void ChangeFrustum(int index)
    {
        // Uses Data.Player as the player whose frustums are switched.
        ChangeFrustum(Data.Player, index);
    }

    /// <summary>
    /// Switches between frustums
    /// </summary>
    /// <param name="player">The current player</param>
    /// <param name="index">The index of the new frustrum</param>
    public void ChangeFrustum(GameObject player, int index)
    {
        // Every frustum on the player is deactivated and the player moves to layer 9. Only index 1
        // stores the index and activates that frustum; index 0, for example, leaves all frustums
        // off with activeFrustum still set to the previous one.
        ObjectsInFrustum = new List<GameObject>();
        ObjectCandidates = new List<GameObject>();

        foreach (Collider c in player.GetComponent<CharacterGamePlay>().ViewFrustum)
        {
            c.gameObject.GetComponent<ViewFrustum>().Deactivate();
        }

        player.layer = 9; // 9 = Frustum-Ignore-Layer
        if(index == 1)
        {
            frustumIndex = index;
            activeFrustum = player.GetComponent<CharacterGamePlay>().ViewFrustum[frustumIndex].gameObject.GetComponent<ViewFrustum>();
            ActivateFrustum();
        }
    }

    /// <summary>
    /// Only the mode is set; the selection updates at the next UpdateObjectsInView call.
    /// </summary>
    public void OverwriteToggle(bool val)
    {
        if (val)
        {
            controllerSelection = ControllerSelection.All;
        }
        else
        {
            controllerSelection = ControllerSelection.None;
        }
    }

    /// <summary>
    /// reset forces None; otherwise All and None swap, while Frustum stays Frustum. The change is
    /// applied at once through UpdateObjectsInView.
    /// </summary>
    public void ToggleCSelection(bool reset = false)
    {
        if (reset)
        {
            controllerSelection = ControllerSelection.None;
        }
        else if (controllerSelection == ControllerSelection.All)
        {
            controllerSelection = ControllerSelection.None;
        }
        else if(controllerSelection == ControllerSelection.None)
        {
            controllerSelection = ControllerSelection.All;
        }
        UpdateObjectsInView();
    }

    /// <summary>
    /// Aktiviert den aktuellen Frustum
    /// </summary>
    public void ActivateFrustum()
    {
        // A null frustum, as when ChangeFrustum never received index 1, is skipped.
        if (activeFrustum != null)
        {
            activeFrustum.Activate();
        }
    }

    /// <summary>
    /// Highlighted alle Spielobjekte
    /// </summary>
    public void HighlightObjects()
    {
        // Starts a flash only when none is running. A new marker dictionary is created, each
        // enabled route flashes its visible objects using viewport-projected raycasts, and the
        // timer is started last.
        if (timer == -1)
        {
            highlights = new Dictionary<string, HighlightPointer>();
            if (frustrumSelection)
            {
                foreach (GameObject obj in SceneObjects)
                {
                    // Objects with a "VTO" child are tested there within 1000 units, and the hit
                    // must be the object itself.
                    Transform margin = obj.transform.Find("VTO");
                    if (margin != null)
                    {
                        Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(margin.position);
                        Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                        RaycastHit cRaycastHit;

                        if (Physics.Raycast(cRaycast, out cRaycastHit, 1000, colliderMask) && cRaycastHit.collider.gameObject == obj)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                    else
                    {
                        // Without "VTO", this uses the Collider bounds centre and a range of
                        // 100000, and compares the hit by name rather than by reference.
                        Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.GetComponent<Collider>().bounds.center);
                        Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                        RaycastHit cRaycastHit;
                        cRaycastHit = new RaycastHit();
                        if (Physics.Raycast(cRaycast, out cRaycastHit, 100000, colliderMask) && cRaycastHit.collider.gameObject.name == obj.name)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                }
            }
            if (farSelection)
            {
                foreach (GameObject obj in SceneObjectsFar)
                {

                    Transform margin = obj.transform.Find("VTO");
                    if (margin != null)
                    {
                        Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(margin.position);
                        Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                        RaycastHit cRaycastHit;

                        if (Physics.Raycast(cRaycast, out cRaycastHit, 1000, colliderMask) && cRaycastHit.collider.gameObject == obj)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                    else
                    {
                        Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.GetComponent<Collider>().bounds.center);
                        Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                        RaycastHit cRaycastHit;
                        cRaycastHit = new RaycastHit();
                        if (Physics.Raycast(cRaycast, out cRaycastHit, 100000, colliderMask) && cRaycastHit.collider.gameObject.name == obj.name)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                }
            }
            if (mouseSelection)
            {
                List<GameObject> list;
                // The list is chosen by the same game-state rule as the mouse mask in Update.
                if (Data.overallGameState == Data.GameState.CloseUp || (Data.overallGameState == Data.GameState.MiniGame && Data.activeMiniGame.allowNormalInput))
                {
                    list = SceneObjectsClose;
                }
                else
                {
                    list = SceneObjects;
                }
                foreach (GameObject obj in list)
                {
                    Transform margin = obj.transform.Find("VTO");
                    if (margin != null)
                    {
                        Vector3 colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(margin.position);
                        Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                        RaycastHit cRaycastHit;

                        if (Physics.Raycast(cRaycast, out cRaycastHit, 1000, colliderMask) && cRaycastHit.collider.gameObject == obj)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                    else
                    {
                        Vector3 colPointVP;
                        // Objects without a 3D Collider fall back to their Collider2D bounds for
                        // the projected point.
                        if (obj.GetComponent<Collider>())
                        {
                            colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.GetComponent<Collider>().bounds.center);
                        }
                        else
                        {
                            colPointVP = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.GetComponent<Collider2D>().bounds.center);
                        }
                        Ray cRaycast = CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(colPointVP);
                        RaycastHit cRaycastHit;
                        cRaycastHit = new RaycastHit();
                        if (Physics.Raycast(cRaycast, out cRaycastHit, 1000, colliderMask) && cRaycastHit.collider.gameObject == obj)
                        {
                            HighlightObject(obj, HighlightState.Highlight_Flash);
                        }
                    }
                }
            }
            // The countdown starts only after every flash marker has been created.
            timer = highlightTime;
        }
    }

    /// <summary>
    /// Entfernt die Highlights von allen Objekten
    /// </summary>
    public void DeHighlightObjects()
    {
        // All three lists are reset to NoHighlight and every marker is destroyed; timer returns to
        // -1 only when at least one marker existed. The dictionary itself is replaced at the next
        // HighlightObjects call.
        foreach (GameObject obj in SceneObjects)
        {
            HighlightObject(obj, HighlightState.NoHighlight);
        }
        foreach (GameObject obj in SceneObjectsFar)
        {
            HighlightObject(obj, HighlightState.NoHighlight);
        }
        foreach (GameObject obj in SceneObjectsClose)
        {
            HighlightObject(obj, HighlightState.NoHighlight);
        }
        if(highlights != null && highlights.Values.Count != 0)
        {
            foreach(HighlightPointer h in highlights.Values)
            {
                GameObject.Destroy(h.pointer);
                timer = -1;
            }
        }
    }

    /// <summary>
    /// Highlighted ein Objekt
    /// </summary>
    /// <param name="obj">Das Objekt</param>
    /// <param name="state">Das Highlightstatus des Objekts</param>
    public void HighlightObject(GameObject obj, HighlightState state)
    {
        // A highlight is purely a layer change. If the object has a SpecialSelectionObject with
        // linked otherObjects, those objects change; otherwise its direct children change, not
        // deeper descendants. The object's own layer changes in every state except Highlight_Seen,
        // and in the gated states only when highlightable.
        switch (state)
        {
            // Like NoHighlight, but the object itself goes to layer 9 instead of defaultLayer; a
            // null object is ignored.
            case HighlightState.NoHighlightPlayer:
                // Special Object -> Other Object
                if (obj != null && obj.GetComponent<SpecialSelectionObject>() && obj.GetComponent<SpecialSelectionObject>().otherObjects != null && obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0)
                {
                    for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                    {
                        if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                        {
                            obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = defaultLayer;
                        }
                    }
                    obj.layer = 9;
                }
                // Normales Objekt
                else if (obj != null && obj.transform.childCount > 0)
                {
                    for (int i = 0; i < obj.transform.childCount; i++)
                    {
                        obj.transform.GetChild(i).gameObject.layer = defaultLayer;
                    }

                    obj.layer = 9;
                }
                else if (obj != null)
                {
                    obj.layer = 9;
                }
                break;
            // Accepts null, so callers can pass a selection that may already be cleared.
            case HighlightState.NoHighlight:
                // Special Object -> Other Object
                if (obj != null && obj.GetComponent<SpecialSelectionObject>() && obj.GetComponent<SpecialSelectionObject>().otherObjects != null && obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0)
                {
                    for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                    {
                        if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                        {
                            obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = defaultLayer;
                        }
                    }
                    obj.layer = defaultLayer;
                }
                // Normales Objekt
                else if (obj != null && obj.transform.childCount > 0)
                {
                    for (int i = 0; i < obj.transform.childCount; i++)
                    {
                        obj.transform.GetChild(i).gameObject.layer = defaultLayer;
                    }

                    obj.layer = defaultLayer;
                }
                else if (obj != null)
                {
                    obj.layer = defaultLayer;
                }
                break;
            case HighlightState.Highlight_Normal:
                // The object's name must parse as an integer, and nothing changes unless
                // Data.isHighlightable accepts its index.
                if (Data.isHighlightable(int.Parse(obj.name)))
                {
                    // Special Object -> Other Object
                    if (obj.GetComponent<SpecialSelectionObject>() && obj.GetComponent<SpecialSelectionObject>().otherObjects != null && obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0)
                    {
                        for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                        {
                            if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                            {
                                obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = selectionLayer;
                            }
                        }
                    }
                    // Normales Objekt
                    else if (obj.transform.childCount > 0)
                    {
                        for (int i = 0; i < obj.transform.childCount; i++)
                        {
                            obj.transform.GetChild(i).gameObject.layer = selectionLayer;
                        }
                    }

                    obj.layer = selectionLayer;
                }
                break;
            case HighlightState.Highlight_Seen:
                // Intentionally leaves layers and display unchanged.
                break;
            case HighlightState.Highlight_Selected:
                int objIndex;
                // A name that is not a number stops here with an exception.
                if (!int.TryParse(obj.name, out objIndex))
                {
                    throw new System.Exception("Das Objekt " + obj.name + " ist als Interaktives Objekt gekennzeichnet. Im Skript kommt dieses Objekt jedoch nicht vor, oder es gibt mehrere davon in der Szene. Um ein Objekt in der Szene mehrmals zu erkennen muss im Skript das Flag 'AllowDuplicates' gesetzt werden.");
                }
                if (Data.isHighlightable(objIndex))
                {
                    // Special Object -> Other Object
                    if (obj.GetComponent<SpecialSelectionObject>() && obj.GetComponent<SpecialSelectionObject>().otherObjects != null && obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0)
                    {
                        for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                        {
                            if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                            {
                                obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = selectionLayer;
                            }
                        }
                    }
                    // Normales Objekt
                    else if (obj.transform.childCount > 0)
                    {
                        for (int i = 0; i < obj.transform.childCount; i++)
                        {
                            obj.transform.GetChild(i).gameObject.layer = selectionLayer;
                        }
                    }

                    obj.layer = selectionLayer;

                    // Hinzufügen der Objektinteraktionszeile
                    int id;
                    // Column 6 holding an integer is treated as an index into Data.aText, so "42"
                    // shows Data.aText[42]; any other value is shown as the tooltip text itself.
                    if (int.TryParse(Data.aObj[int.Parse(obj.name), 6], out id))
                    {
                        interactDisplay.Set(obj, Data.aText[id], GetInteractionTitle(objIndex), 0, tooltipSizeNormal);
                    }
                    else
                    {
                        interactDisplay.Set(obj, Data.aObj[int.Parse(obj.name), 6], GetInteractionTitle(objIndex), 0, tooltipSizeNormal); // 0 für Mauselement
                    }
                    // The cursor is chosen from column 0 (the object type) and the row index, and
                    // the click button is enabled for this object.
                    DetermineCursor(int.Parse(Data.aObj[objIndex, 0]), objIndex);// Maus anpassen;

                    Data.inputInterpreter.ActivateClickButton();
                }

                break;

            case HighlightState.Highlight_Side:
                // Same as Highlight_Selected, but the tooltip gets its own numbered key and the
                // small font size, so several side tooltips can show at once.
                if (!int.TryParse(obj.name, out objIndex))
                {
                    throw new System.Exception("Das Objekt " + obj.name + " ist als Interaktives Objekt gekennzeichnet. Im Skript kommt dieses Objekt jedoch nicht vor, oder es gibt mehrere davon in der Szene. Um ein Objekt in der Szene mehrmals zu erkennen muss im Skript das Flag 'AllowDuplicates' gesetzt werden.");
                }


                if (Data.isHighlightable(objIndex))
                {
                    // Special Object -> Other Object
                    if (obj.GetComponent<SpecialSelectionObject>() && obj.GetComponent<SpecialSelectionObject>().otherObjects != null && obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0)
                    {
                        for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                        {
                            if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                            {
                                obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = selectionLayer;
                            }
                        }
                    }
                    // Normales Objekt
                    else if (obj.transform.childCount > 0)
                    {
                        for (int i = 0; i < obj.transform.childCount; i++)
                        {
                            obj.transform.GetChild(i).gameObject.layer = selectionLayer;
                        }
                    }

                    obj.layer = selectionLayer;

                    // Hinzufügen der Objektinteraktionszeile
                    int id;
                    if (int.TryParse(Data.aObj[int.Parse(obj.name), 6], out id))
                    {
                        interactDisplay.Set(obj, "InSceneTT" + sideTooltipCount, Data.aText[id], GetInteractionTitle(objIndex), 0, tooltipSizeSmall);
                    }
                    else
                    {
                        interactDisplay.Set(obj, "InSceneTT" + sideTooltipCount, Data.aObj[int.Parse(obj.name), 6], GetInteractionTitle(objIndex), 0, tooltipSizeSmall); // 0 für Mauselement
                    }
                    DetermineCursor(int.Parse(Data.aObj[objIndex, 0]), objIndex);// Maus anpassen;
                    Data.inputInterpreter.ActivateClickButton();
                }
                break;
            case HighlightState.Highlight_Flash:
                // Special Object -> Other Object
                if (obj.GetComponent<SpecialSelectionObject>() && obj.GetComponent<SpecialSelectionObject>().otherObjects != null && obj.GetComponent<SpecialSelectionObject>().otherObjects.Length > 0)
                {
                    for (int i = 0; i < obj.GetComponent<SpecialSelectionObject>().otherObjects.Length; i++)
                    {
                        if (obj.GetComponent<SpecialSelectionObject>().otherObjects[i] != null)
                        {
                            obj.GetComponent<SpecialSelectionObject>().otherObjects[i].gameObject.layer = selectionLayer;
                        }
                    }
                }
                // Normales Objekt
                else if (obj.transform.childCount > 0)
                {
                    for (int i = 0; i < obj.transform.childCount; i++)
                    {
                        obj.transform.GetChild(i).gameObject.layer = selectionLayer;
                    }
                }

                obj.layer = selectionLayer;

                // Only one marker per name is created; a second Dictionary.Add with the same key
                // would throw ArgumentException.
                if (highlights.ContainsKey(obj.name))
                {
                    break;
                }

                // 2D-Design
                if (obj.transform.Find("DisplayPos") != null)
                {
                    GameObject displayPos = obj.transform.Find("DisplayPos").gameObject;
                    print("DisplayPositionFound");

                    int index = int.Parse(obj.name);
                    if (int.Parse(Data.aObj[index, 10]) == 1)
                    {
                        highlights.Add(obj.name, new HighlightPointer(Instantiate(onMouseHighlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(displayPos.transform.position), Quaternion.identity), displayPos));
                    }
                    else if (int.Parse(Data.aObj[index, 0]) == (int)Data.ObjTypes.Door)
                    {
                        highlights.Add(obj.name, new HighlightPointer(Instantiate(doorHighlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(displayPos.transform.position), Quaternion.identity), displayPos));
                    }
                    else
                    {
                        highlights.Add(obj.name, new HighlightPointer(Instantiate(highlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(displayPos.transform.position), Quaternion.identity), displayPos));
                    }
                }
                else
                {
                    int index = int.Parse(obj.name);
                    if (int.Parse(Data.aObj[index, 10]) == 1)
                    {
                        highlights.Add(obj.name, new HighlightPointer(Instantiate(onMouseHighlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.transform.position), Quaternion.identity), obj));
                    }
                    else if (int.Parse(Data.aObj[index, 0]) == (int)Data.ObjTypes.Door)
                    {
                        highlights.Add(obj.name, new HighlightPointer(Instantiate(doorHighlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.transform.position), Quaternion.identity), obj));
                    }
                    else
                    {
                        highlights.Add(obj.name, new HighlightPointer(Instantiate(highlight2D, CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.transform.position), Quaternion.identity), obj));
                    }
                }
                break;
        }
    }

    public void UpdateInteractionTitle()
    {
        print("UPDATE");
        // Requires a current selection whose name is numeric.
        interactDisplay.UpdateInteractionTitle(GetInteractionTitle(int.Parse(_selectedObject.name)));
    }

    private string GetInteractionTitle(int index)
    {
        // Column 8 maps "1" to an empty title and "2" to "9" to interactionTitles[code - 2], so
        // "5" gives interactionTitles[3]; any other value returns an error text that is shown in
        // the tooltip.
        switch (Data.aObj[index, 8])
        {
            case "1":
                return string.Empty;
            case "2":
                return interactionTitles[0];
            case "3":
                return interactionTitles[1];
            case "4":
                return interactionTitles[2];
            case "5":
                return interactionTitles[3];
            case "6":
                return interactionTitles[4];
            case "7":
                return interactionTitles[5];
            case "8":
                return interactionTitles[6];
            case "9":
                return interactionTitles[7];
            default:
                return "Fehler im A3-Skript!";
        }
    }
    

    public void PointerUp()
    {
        print("PointerUp");
        // Debounced by waitTimer; within the wait period the press is ignored.
        if(waitTimer > 0)
        {
            return;
        }
        waitTimer = waitTime;
        // Steps forward and wraps to 0 past the end of the list that matches the mode; with three
        // objects, pointer 2 becomes 3 and then wraps to 0. With an empty list it also becomes 0.
        selectionPointer++;
        if(controllerSelection == ControllerSelection.Frustum)
        {
            if (selectionPointer > ObjectsInFrustum.Count - 1)
            {
                selectionPointer = 0;
            }
        }
        else
        {
            if (selectionPointer > SceneObjects.Count - 1)
            {
                selectionPointer = 0;
            }
        }
        UpdateObjectsInView();
    }

    public void PointerDown()
    {
        print("PointerDown");
        if (waitTimer > 0)
        {
            return;
        }
        waitTimer = waitTime;
        // Steps back and wraps to the last index; with an empty list this gives -1, which
        // UpdateObjectsInView ignores because its count check fails.
        selectionPointer--;
        if (controllerSelection == ControllerSelection.Frustum)
        {
            if (selectionPointer < 0)
            {
                selectionPointer = ObjectsInFrustum.Count - 1;
            }
        }
        else
        {
            if (selectionPointer < 0)
            {
                selectionPointer = SceneObjects.Count - 1;
            }
        }
        UpdateObjectsInView();
    }

    public void ResetPointer()
    {
        // Clears the debounce so the next pointer step acts immediately.
        waitTimer = 0;
    }

    public void StartDrag()
    {
        // Acts only for rows whose column 10 is 1. It queues the object's action without waiting,
        // loads the texture named in column 2 from Images/InvObjects with NoInvTex as fallback,
        // and hands both to the inventory drag.
        int index = int.Parse(SelectedObject.name);
        if (int.Parse(Data.aObj[index, 10]) == 1)
        {
            print("StartDrag");
            ScriptInterpreter.ClearOrders();
            ScriptInterpreter.SetAction(index, false);
            Texture2D tex = (Texture2D)Resources.Load("Images/InvObjects/" + Data.aObj[index, 2]);
            // Resources.Load returns null for a missing asset, which triggers the fallback
            // texture.
            if (tex == null)
            {
                tex = (Texture2D)Resources.Load("Images/InvObjects/NoInvTex");
            }
            Data.Inventar.GetComponent<CombinedInventory>().StartDrag(index, tex, true);
        }
    }

    public void CombineObject(bool walk)
    {
    }

    public void InteractWithObj(bool walk, bool overwrite = false)
    {
        // Decision order: a column-10 value of 1 starts a drag; otherwise a usable object is acted
        // on directly when overwrite is set or walk is false, and with walk set it first walks to
        // the column-4 target or turns to the column-5 target when needed. A non-usable object
        // only logs.
        int index = int.Parse(SelectedObject.name);
        if (int.Parse(Data.aObj[index, 10]) == 1) // Usable ist 2 für Inventarobjekte ( 1 = Usable, 2 = Inventar , 3 = Cursor, 4 = FullScreen CloseUp 5 = FullScrenn )
        {
            ScriptInterpreter.ClearOrders();
            ScriptInterpreter.SetAction(index, false);
            Texture2D tex = (Texture2D)Resources.Load("Images/InvObjects/" + Data.aObj[index, 2]);
            if (tex == null)
            {
                tex = (Texture2D)Resources.Load("Images/InvObjects/NoInvTex");
            }
            Data.Inventar.GetComponent<CombinedInventory>().StartDrag(index, tex, true);
        }
        else if (Data.isUsable(index, true))
        {
            ScriptInterpreter.ClearOrders();
            if (overwrite)
            {
                // overwrite resets the interpreter before acting, so any running script is
                // dropped.
                ScriptInterpreter.Reset();
                ScriptInterpreter.SetAction(index, false);
            }
            else if (!walk)
            {

                // Without walking, the player is stopped first so the action is not queued behind
                // a running walk.
                Data.Player.GetComponent<CharacterBehavior>().StopWalk();
                ScriptInterpreter.ClearOrders();
                ScriptInterpreter.SetAction(index, false);
            }
            else if (walk && !Data.skipRunning)
            {
                if (Data.GetNeedToWalk(index, true))
                {
                    print("WALK!");
                    // A Door whose column 10 is 5 adds "early" as an extra GoTo argument; other
                    // objects use the plain dynamic GoTo.
                    if (int.Parse(Data.aObj[index, 0]) == (int)Data.ObjTypes.Door && int.Parse(Data.aObj[index, 10]) == 5) // Ausnahme, falls eine Tür geschlossen ist
                    {
                        ScriptInterpreter.GoTo("player," + Data.aObj[index, 4] + ",dynamic,false,early)");
                    }
                    else
                    {
                        ScriptInterpreter.GoTo("player," + Data.aObj[index, 4] + ",dynamic,false)");
                    }
                    ScriptInterpreter.SetAction(index,true);
                }
                else if (Data.GetNeedToLook(index, true))
                {
                    ScriptInterpreter.LookAt("player," + Data.aObj[index, 5] + ",turn)");
                    ScriptInterpreter.SetAction(index, true);

                }
                else
                {
                    ScriptInterpreter.SetAction(index, true);
                }
            }
            else
            {
                // With Data.skipRunning set, the action is queued without any walk or turn.
                ScriptInterpreter.SetAction(index, true);
            }
        }
        else
        {
            print("Not Usable");
        }
    }

    public void LookAtObj(bool walk)
    {

        // Uses the second usability check (false) and walks in "walk" mode instead of "dynamic"; a
        // usable object always ends with SetAction(index, 11, true), after any walk or turn.
        int index = int.Parse(SelectedObject.name);
        print(index);
        print(Data.isUsable(index, false));

        if (Data.isUsable(index, false))
        {
            if (walk && Data.GetNeedToWalk(index, false))
            {
                print("Jau");
                ScriptInterpreter.GoTo("player," + Data.aObj[index, 4] + ",walk,false)");
            }
            else if (Data.GetNeedToLook(index, false))
            {
                ScriptInterpreter.LookAt("player," + Data.aObj[index, 5] + ",turn)");
            }
            else
            {
                print(Data.aObj[index, 9]);
            }
            ScriptInterpreter.SetAction(int.Parse(SelectedObject.name), 11, true);
        }

    }

    public void LoadSceneObjects()
    {
        // CheckSceneObject appends to these lists, so calling this first keeps objects from an
        // earlier registration out of them.
        SceneObjects = new List<GameObject>();
        SceneObjectsFar = new List<GameObject>();
        SceneObjectsClose = new List<GameObject>();
    }

    public void CheckSceneObject(GameObject obj)
    {
        // Objects are routed by tag; other tags are ignored and there is no duplicate check.
        if(obj.tag == "IObject")
        {
            SceneObjects.Add(obj);
        }
        else if(obj.tag == "IObject_Far")
        {
            SceneObjectsFar.Add(obj);
        }
        else if(obj.tag == "IObject_Close")
        {
            SceneObjectsClose.Add(obj);
        }
    }

    /// <summary>
    /// Mausradfunktion
    /// </summary>
    /// <param name="direction">Scrollrichtung</param>
    public void Scroll(int direction)
    {
    }
}
