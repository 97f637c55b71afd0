using UnityEngine;
using System.Collections.Generic;

public class DragDropInventory : MonoBehaviour {
		
	public State state = State.Closed;//Aktueller Zustand; auf Selection gehts nach dem hineinschauen
	public List<DragDropInventory.IconPanel> iconPanels;
	public GameObject prefabIconPanel;
	public int widthCount = 5;
	public GameObject exitPanel;
	public GameObject mainPanel;
	public GameObject panel3D;

	public bool behaviorChangeable;
	public Behavior behavior;
	
	public DragDropInvChangeButton pcActive;
	public DragDropInvChangeButton touchActive;
		
	public Vector3 originPosition2D;//welche position sollen die panels auf der Mittleren ebene haben	
	public Vector3 xOffset;//wo von welcher position geht die offset hin
	public Vector3 yOffset;//wo von welcher position geht die offset hin
	private int row;//Reihe -> nach widthCount neue Reihe

	public Vector3 tooltipOffset;
	public Vector3 dummyDragTooltipPosition;


    public int selectedItemListIndex = -1; //Das aktuell ausgewaelte Element
    public int lastSelectedItemListIndex = -1;
    public int lastSelectedItemIndex = -1;
	public int count;//wird ausgegeben wie viele es sind, muss abgeaendert werden wenn welche eingelesen, bzw weggeschmissen werden
	
	public int lastPlayerToOpenInvIndex = -1;
    public int dragedItemIndex = -1; //Das aktuell ausgewaelte Element
    public int dragedItemListIndex = -1;

	[HideInInspector] public bool lookAtMouseOver;
    public GameObject dragedObject; //Das was vom panel weggezogen wird
    public Vector3 dragedObjectOffset;
	
	InventoryData dataScript; //funktionalitaet des Inventorys -> Inventar   

    public float timeToDrag = 1;
    public float dragTimer = -1;
	
	public bool activete3D_State;
	public Data.GameState lastGameState; //vorher

	public int kombi = -1;
    public GameObject panelRoot; //Elternobjekt zu den Panele
	
	public bool outside;

		//Größe des Hauptpanels je nach ScreenRatio anpassen
	public float widthFactor1 = 1.0105263f;
	public float widthFactor2 = 0.2f;
	public float widthFactor3 = 0.45f;
	
    /// <summary>
    /// Item index for the current list position, looked up again only when selectedItemListIndex
    /// changes. selectedItemListIndex must be a valid index into dataScript.inv when this is read.
    /// </summary>
    public int  selectedItemIndex{
		get{
			if(lastSelectedItemListIndex != selectedItemListIndex){
				lastSelectedItemListIndex = selectedItemListIndex;
				lastSelectedItemIndex = dataScript.inv[lastSelectedItemListIndex].index;
			}
			
			return lastSelectedItemIndex;
		}
	}
	public GameObject selectedPanel{
		get{
			return iconPanels[selectedItemListIndex].panel;
		}
	}
	
	void Awake () {
	}

	// Use this for initialization
	void Start () {
		panel3D.SetActive(false);
	    dataScript = Data.Inventar.GetComponent<InventoryData>();
		exitPanel.SetActive(false);
		mainPanel.SetActive(false);
		
		// The width is scaled by the height/width ratio so panels keep their proportions at any
		// aspect ratio. At 1920x1080, xOffset.x = 1080*1.0105263*0.2/1920 ≈ 0.114 and
		// originPosition2D.x = 0.5 - 1080*1.0105263*0.45/1920 ≈ 0.244.
		xOffset = new Vector3(((float)Screen.height)*widthFactor1*widthFactor2/Screen.width,xOffset.y,xOffset.z);
        originPosition2D = new Vector3(0.5f-(((float)Screen.height)*widthFactor1*widthFactor3/Screen.width),originPosition2D.y,originPosition2D.z);	
    }
	
	// Update is called once per frame
	void Update () {
        if (state == State.Drag || state == State.DragInScene)
        {
            // The mouse position is divided by the screen size to get viewport coordinates (0..1),
            // which GUITexture positions use.
            dragedObject.transform.position = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0) + dragedObjectOffset;
        }
	}
	
	public void Hide(){
        print("Hide");
        if (iconPanels != null)
        {
            for (int i = 0; i < iconPanels.Count; i++)
            {
                iconPanels[i].panel.transform.position = originPosition2D;
                iconPanels[i].panel.SetActive(false);
            }
            exitPanel.SetActive(false);
            mainPanel.SetActive(false);
        }
	}

    public void Open(){
        Open(true);
    }
    public void Open(bool saveGameState) {
        print("Open");
        Data.tooltipManager.DestroyTooltip("InvTopTT");
        // Panels are rebuilt only on the first open or when a different player opens the
        // inventory.
        if (lastPlayerToOpenInvIndex != Data.MGS.playerIndex || lastPlayerToOpenInvIndex == -1)
        {
            lastPlayerToOpenInvIndex = Data.MGS.playerIndex;
            UpdateDisplay();
        }
        // Inventar is never stored, so Close returns to the state that was active before the
        // inventory.
        if(saveGameState && Data.overallGameState != Data.GameState.Inventar)
            lastGameState = Data.overallGameState;
        ChangeState(State.Selection);
        ArrangePanels();
        exitPanel.SetActive(true);
        mainPanel.SetActive(true);
        selectedItemListIndex = -1;
        lastSelectedItemIndex = lastSelectedItemListIndex = -1;
        outside = false;
        dragedItemListIndex = dragedItemIndex = -1;
        CheckChangebuttons();
		panel3D.SetActive(false);
    }
	
    public void Close(){
        Close(true);
    }
	public void Close(bool switchGameState) {
		
        print("Close");
		StopDrag();
		Hide();
        ChangeState(State.Closed);
		Data.objectSelectionScript.DeHighlightObjects();
		panel3D.SetActive(false);
        // A stored Loading state is never restored.
        if (lastGameState != Data.GameState.Loading && switchGameState)
        {
            Data.ChangeOverallGameState(lastGameState);   
        }
	}
	private void ChangeState(State _state){
		this.state = _state;
	}
	public void ArrangePanels(){
		xOffset = new Vector3(((float)Screen.height)*widthFactor1*widthFactor2/Screen.width,xOffset.y,xOffset.z);
        originPosition2D = new Vector3(0.5f - (((float)Screen.height) * widthFactor1 * widthFactor3 / Screen.width), originPosition2D.y, originPosition2D.z);			
		if(iconPanels != null){
			row = 0;
			int j = 0;
			for (int i = 0; i < iconPanels.Count; i++){ 
				// A new row starts every widthCount list positions. The dragged entry is hidden
				// and j does not advance, so later items in that row close the gap. With
				// widthCount 5 and item 2 dragged, items 3 and 4 take columns 2 and 3, and item 5
				// starts row 1 at column 0.
				if(i-(row * widthCount) >= widthCount){
					row++;
					j=0;
				}				
				if(i != dragedItemListIndex){
					iconPanels[i].panel.transform.position = (originPosition2D + (xOffset*j)) + (yOffset * row);
					iconPanels[i].panel.SetActive(true);
                    j++;
				}else{
					iconPanels[i].panel.SetActive(false);
				}
				
			}
		}
	}
	public void UpdateDisplay(){
        print("UpdateDisplay");
		// List positions change on rebuild, so the selection cache is cleared.
		selectedItemListIndex = lastSelectedItemIndex = lastSelectedItemListIndex =-1;
		if(iconPanels != null){
			for(int i=0; i<iconPanels.Count; i++){
				Destroy(iconPanels[i].panel);
			}
		}
		iconPanels = new List<IconPanel>();
		count = 0;
		// AddToDisplay sets count to the index, then it is incremented, so count ends equal to the
		// number of entries.
		foreach(InvObj element in dataScript.inv){
				AddToDisplay(count);
				count ++;
		}
		if(state == State.State3D){
			Open();
		}
	}
	
	public void AddToDisplay(int index){
        GameObject panel = Instantiate(prefabIconPanel, originPosition2D, Quaternion.identity);
        panel.transform.parent = panelRoot.transform;
        panel.GetComponent<GUITexture>().texture = dataScript.inv[index].texture;
        if (!panel.GetComponent<DragDropPanel>())
        {
            panel.AddComponent<DragDropPanel>();
        }
        panel.AddComponent<NoDestroy>();
        panel.GetComponent<DragDropPanel>().listIndex = index;
        panel.GetComponent<DragDropPanel>().inventory = this;
		IconPanel iconPanel = new IconPanel();
		iconPanel.panel = panel;
		iconPanels.Add(iconPanel);
		count = index;
	}
	public void SubFromDisplay(int index){
		UpdateDisplay();
	}
    
	public void InputAbort(){
		if(state == State.State3D){
			Open(false);
		}
		else{
			StopDrag();
		}
	}
	
    public void  ReportMouseOver (int index, Vector3 position){
		selectedItemListIndex = index;
		int ttIndex = -1;
		// Column 6 holds either the tooltip text itself or a number that indexes Data.aText.
		string tooltipString = Data.aObj[selectedItemIndex, 6];
		

		if (int.TryParse(tooltipString, out ttIndex))
		{
			tooltipString = Data.aText[ttIndex];
		}

		Data.tooltipManager.CreateTooltip("InvTopTT", tooltipString, position + tooltipOffset);
		// While dragging, the combination is looked up once per hover. ReportMouseExit resets it
		// to -1.
		if(state == State.Drag)
	    if(kombi == -1){
			kombi = Data.GetKombination(dragedItemIndex, selectedItemIndex);
		}	
	}
	
    public void ReportMouseExit(){
        selectedItemListIndex = -1;
		Data.tooltipManager.DestroyTooltip("InvTopTT");
		kombi = -1;
	}
	
    public void ReportMousePress(){
        if (behavior == Behavior.Touch)
        {
            if (selectedItemListIndex != -1)
            {
                if (state != State.Drag)
                {
                    // Touch hold-to-drag: -1 means the timer is idle. The first call arms it, and
                    // later calls count down by frame time until the drag starts after timeToDrag
                    // seconds.
                    if (dragTimer == -1)
                        dragTimer = timeToDrag;
                    else
                    {
                        dragTimer -= Time.deltaTime;
                        if (dragTimer < 0)
                            StartDrag();
                    }
                }

            }
        }

	}
	
	public void ReportMouseUp(){
        print("ReportMouseUp");
        if (lookAtMouseOver)
        {
            Open3DState();
        }
        else if (state == State.Drag)
        {
            if (selectedItemListIndex != -1)
            {
                if (kombi != -1)
                {
                    ScriptInterpreter.SetAction(kombi);
                                  
                    kombi = -1;
                    // The display is rebuilt and the drag stopped only if the inventory is still
                    // open after the action.
                    if (state != DragDropInventory.State.Closed)
                    {
                        UpdateDisplay();
                        StopDrag();
                    }
                }
                else
                {
                    // No combination: the drag stays active so another target can be tried.
                    print("Keine Kombination möglich");
                    Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);
                
                }
            }
            else
            {
                StopDrag();
            }

        }
        else if (state == State.State3D)
        {
            Open(false);
        }
        else if (selectedItemListIndex != -1)
		{
            // On PC, releasing over an item starts a drag. On touch, releasing runs the item's
            // column 11 action if it is set, otherwise column 13.
            if (behavior == Behavior.PC)
            {
                StartDrag();
            }
            else
            {
                if (Data.aObj[selectedItemIndex, 11].Trim() != string.Empty)
                    ScriptInterpreter.SetAction(selectedItemIndex, 11);
                else
                    ScriptInterpreter.SetAction(selectedItemIndex, 13);
            }
		} 
		else if(outside){
			Close();
		}
	}
	
	public void StartDrag(){
		dragedItemListIndex = selectedItemListIndex;
		dragedItemIndex = selectedItemIndex;
        // Clearing the selection and then calling ArrangePanels hides the dragged entry's slot.
        selectedItemListIndex = -1;  
		Data.tooltipManager.DestroyTooltip("InvTopTT");
        
        dragedObject = Instantiate(prefabIconPanel, new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0) + dragedObjectOffset, Quaternion.identity);
        dragedObject.transform.parent = panelRoot.transform;
        dragedObject.GetComponent<GUITexture>().texture = dataScript.inv[dragedItemListIndex].texture;
		ChangeState(State.Drag);
		ArrangePanels();
    }

    /// <summary>
    /// A drag started from the scene: panels are not arranged and the state is DragInScene.
    /// lastGameState keeps the same rule as in Open.
    /// </summary>
    public void StartDrag(int index, Texture2D texture)
    {
        dragedItemListIndex = selectedItemListIndex;
        dragedItemIndex = index;
        selectedItemListIndex = -1;
        Data.tooltipManager.DestroyTooltip("InvTopTT");

        dragedObject = Instantiate(prefabIconPanel, new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0) + dragedObjectOffset, Quaternion.identity);
        dragedObject.transform.parent = panelRoot.transform;
        dragedObject.GetComponent<GUITexture>().texture = texture;
        ChangeState(State.DragInScene);
        if (Data.overallGameState != Data.GameState.Inventar)
            lastGameState = Data.overallGameState;
    }
	
	public void StopDrag(){
        lookAtMouseOver = false;
        dragedItemListIndex = dragedItemIndex = -1;
        dragTimer = -1;
		Destroy(dragedObject);
        // Stopping a scene drag closes the inventory. Otherwise all panels are shown again in the
        // selection state.
        if (state != State.DragInScene)
        {
            ArrangePanels();
            ChangeState(State.Selection);
        }
        else
        {
            ChangeState(State.Closed);          
        }			
	}
	
	public void DynamicClose(){//wenn inv gerade geöffnet wurde
		// Leaving while dragging hides the panels but keeps the drag as DragInScene.
		if(state == State.Drag){//muss schliessen soll aber drag nicht unter brechen
			ReportExit();
		}else{
			Close();
		}
	}
	public void ReportExit(){
		if(state == State.Drag){
			Hide();
			ChangeState(State.DragInScene);
            if (lastGameState != Data.GameState.Loading)
            {
                Data.ChangeOverallGameState(lastGameState);
            }
		}
		// With outside set, the next mouse-up with no selection closes the inventory.
		outside = true;
	}
	
	public void SwitchBehavior(Behavior behave){	
		behavior = behave;
		CheckChangebuttons();
	}
	private void CheckChangebuttons(){
		if(behaviorChangeable){
			if(behavior == Behavior.PC){
				pcActive.gameObject.SetActive(true);
				touchActive.gameObject.SetActive(false);
			}else{
				pcActive.gameObject.SetActive(false);
				touchActive.gameObject.SetActive(true);
			}		
		}else{
			// If the behavior can't be changed, both buttons stay hidden.
			pcActive.gameObject.SetActive(false);
			touchActive.gameObject.SetActive(false);
		}	
	}

	public void ReportLookAt(){
		lookAtMouseOver = false;
		print("ReportLookAt");
		int index = selectedItemIndex;
		if(Data.aObj[index, 11].Trim() != string.Empty)
			ScriptInterpreter.SetAction(index, 11);
		else
			ScriptInterpreter.SetAction(index, 13);
	}
	
	public void Open3DState(){
		if(activete3D_State){
			lookAtMouseOver = false;
			print("Open3D");
			StopDrag();
			panel3D.SetActive(true);
			Hide();
			this.state = State.State3D;
		}
		else{
			// When the 3D state is disabled, a look-at release only ends the drag.
			StopDrag();
		}

	}
	
	public enum State{
		Closed,
		Selection,
		Drag,
		DragInScene,
		State3D,
	}
	public enum Behavior{
		PC,
		Touch,
	}
	public class IconPanel {
		public GameObject panel;
        public int invIndex;
	}
}
