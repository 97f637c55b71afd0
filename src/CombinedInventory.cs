/*
 * Runs a horizontally scrolling inventory bar of icon panels, for both direct control (gamepad or
 * keys) and point-and-click. UpdateScrollBar builds one GUITexture panel per entry of
 * InventoryData.inv under a shared parent. ScrollTo places the panels around scrollPointer, and
 * UpdatePanelAppearences scales and fades them by their distance from it. The state field decides
 * which GUI elements are visible: ChangeState switches them, then OverwriteForPointAndClick
 * re-applies the layout for the current control mode. Button input (InputAction1, InputAbort,
 * InputAxis) and mouse reports (ReportMouseOver/Exit/Up) move between states and end in
 * ScriptInterpreter.SetAction calls. A drag creates a temporary panel that follows the mouse until
 * StopDrag destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombinedInventory : MonoBehaviour
{
	/// <summary>
	/// ChangeState sets up the GUI for each state. Empty is entered by Open when the inventory has
	/// no items. Drag and DragInScene are entered by StartDrag.
	/// </summary>
	public enum State
	{
		Empty,
		Closed,
		Selection,
		ActionSelection,
		LookAt,
		CombineSelection,
		Combine,
		InSceneUse,
		Drag,
		DragInScene
	}
	/// <summary>
	/// The Select*, Deselect and Combine methods assign this directly and touch no GUI element.
	/// Only ChangeState also updates the visible elements.
	/// </summary>
	public State state;

	/// <summary>
	/// Left to right, the three action buttons are LookAt, Use, Combine. InputAxis steps between
	/// neighbours and skips Use while useButtonActive is false.
	/// </summary>
	public enum ActionSelection
	{
		LookAt,
		Use,
		Combine
	}
	[HideInInspector]
	public ActionSelection actionSelection;

	/// <summary>
	/// Open rebuilds the bar only when the opening player's index differs from this value, or when
	/// it is -1. Reset sets it back to -1 so the next Open rebuilds.
	/// </summary>
	public int lastPlayerToOpenInvIndex = -1;

	/// <summary>
	/// Set by Open and, only when the overall game state is not Inventar, by the outside overload
	/// of StartDrag.
	/// </summary>
	public Data.GameState lastGameState;

	/// <summary>
	/// Row in Data.aObj of the scene object that was selected when Open ran. Open parses it from
	/// that object's name, and it is -1 when nothing was selected. It feeds the "InvToSceneTT"
	/// tooltip.
	/// </summary>
	public int inSceneSelectedObject = -1;

	/// <summary>
	/// Set to true in direct control and false in point-and-click by OverwriteForPointAndClick. It
	/// gates the tooltips shown at fixed screen positions.
	/// </summary>
	public bool selectionInMiddle = true;

	/// <summary>
	/// Hide, Open, ReportMouseExit and ReportMouseUp reset this to 0.
	/// </summary>
	public float waitForDrag = 0f;
	public float waitingTime = 0.2f;


	/// <summary>
	/// Appearance by distance from the focused panel. Element 0 applies to the focused panel, and
	/// element i to both panels i steps away. Panels farther than Length-1 keep whatever appearance
	/// they had last.
	/// </summary>
	public ImageChangeControl[] imageChangesAwayFromCenter;
	public ImageChangeControl[] imageChangesAwayFromCenter02;
	/// <summary>
	/// OverwriteForPointAndClick points this at imageChangesAwayFromCenter in direct control and at
	/// imageChangesAwayFromCenter02 in point-and-click.
	/// </summary>
	ImageChangeControl[] activeImageChangesAwayFromCenter;


	/// <summary>
	/// Position in dataScript.inv, not a Data.aObj row, of the focused panel. UpdateScrollBar,
	/// Scroll and ScrollToPercent keep it inside the allowed range.
	/// </summary>
	public int scrollPointer = 0;
	/// <summary>
	/// TakeObjectOut(tex, index) sets these two so InSceneUse can show an item that does not come
	/// from the bar. TakeObjectOut(direct: true) clears them.
	/// </summary>
	public Texture2D specialTexture = null;
	public int specialIndex = -1;
	/// <summary>
	/// Same normalized screen coordinates as the mouse position divided by the screen size, so
	/// (0.5, 0.5) is the screen centre.
	/// </summary>
	public Vector3 takeOutPanelPosition = new Vector3(0.5f, 0.5f, 0);

	/// <summary>
	/// One entry per inventory item, in the same order as dataScript.inv.
	/// </summary>
	public class IconPanel
	{
		public GameObject panel;
		public int invIndex;
	}

	/// <summary>
	/// Serializable so the arrays can be edited in the inspector. UpdatePanelAppearence multiplies
	/// all four pixelInset fields by scale.x and uses alpha as the colour's alpha.
	/// </summary>
	[System.Serializable]
	public class ImageChangeControl 
	{
		public Vector3 scale;
		public float alpha;
	}

	/// <summary>
	/// The index in "Data.aObj" of the current fokussed item is 
	/// </summary>
	public int Fokus 
	{
		// Maps the list position scrollPointer to a Data.aObj row through InvObj.index. The List
		// indexer throws if scrollPointer is outside inv, for example -1 or any value with an
		// empty inventory.
		get { return dataScript.inv[scrollPointer].index; }
	}
	/// <summary>
	/// The index in "Data.aObj" of the first selected item in combine mode is 
	/// </summary>
	public int CombineIndexOne 
	{
		// combineOneIndex is -1 outside the Combine state, so this is valid only after
		// ChangeState(State.Combine).
		get { return dataScript.inv[combineOneIndex].index; }
	}
	/// <summary>
	/// The index in "Data.aObj" of the second selected item in combine mode is 
	/// </summary>
	public int CombineIndexTwo 
	{
		// Returns -1 while the second slot is empty, which SetCombinePanelTwo does when the
		// focused item is the same as the first one.
		get { return combineTwoIndex == -1 ? -1 : dataScript.inv[combineTwoIndex].index; }
	}
	
	
	/// <summary>
	/// After UpdateScrollBar this holds the highest list index (inv.Count - 1), not the item count.
	/// For example, 12 items give 11. Scroll limits, the slider and the appearance check all use
	/// it.
	/// </summary>
	int count = 0;
	public List<IconPanel> scrollIconPanels;
	public GameObject prefabIconPanel;
	GameObject takeOutPanel;
	GameObject scrollParent;
	/// <summary>
	/// Parking spot for panels that are not shown. Hide and the Closed/Selection states move panels
	/// here instead of deactivating them.
	/// </summary>
	public Vector3 defaultPanelPosition;
	/// <summary>
	/// Panel i sits at displayPositionFirstActive + i*offset in local space. ScrollTo shifts the
	/// parent by -offset*scrollPointer, so the focused panel lands on displayPositionFirstActive.
	/// Awake and ControlsGotChanged pick the Alternative value for gamepad control.
	/// </summary>
	public Vector3 displayPositionFirst;
	public Vector3 displayPositionFirstAlternative;
	public Vector3 displayPositionFirstActive;
	public Vector3 offset;
	/// <summary>
	/// Extra gap that pushes the panels on each side away from the focused one. _sideOffset equals
	/// sideOffset in direct control and zero in point-and-click.
	/// </summary>
	public Vector3 sideOffset;
	Vector3 _sideOffset;
	/// <summary>
	/// After IgnoreMouseUpOnce(true), the next ReportMouseUp only clears this flag and returns.
	/// </summary>
	bool ignoreMouseUpOnce = false;
	
	/// <summary>
	/// Scroll and ChangeActionSelection set delayTimer to scrollDelay, and Update counts it down.
	/// Scroll and InputAxis act only while it is negative, so a held axis repeats at most once per
	/// scrollDelay seconds. RestoreDelayTimer sets it to -1 to allow input at once.
	/// </summary>
	public float scrollDelay = 1f;
	public float delayTimer = -1f;

	/// <summary>
	/// How long a button shows its pressed texture before Update returns it to the highlighted one.
	/// pressedButton is 0 for look-at, 1 for both use buttons and 2 for combine.
	/// </summary>
	public float pressTime = 0.6f;
	float pressTimer = -1f;
	int pressedButton = 0;
	
	/// <summary>
	/// The prefab's pixelInset, read in Start. It is the unscaled base rect for
	/// UpdatePanelAppearence.
	/// </summary>
	[HideInInspector]public Rect panelSize;


	/// <summary>
	/// Taken from Data.Inventar in Awake. Its inv list is the single source of items, textures and
	/// aObj rows.
	/// </summary>
	InventoryData dataScript;
	
	public Vector3 combinePositionSingle;
	public Vector3 combinePositionOne;
	public Vector3 combinePositionTwo;
	GameObject combinePanelSingle;
	GameObject combinePanelOne;
	GameObject combinePanelTwo;
	/// <summary>
	/// Positions in dataScript.inv, -1 while the slot is empty. ChangeState resets them on Closed
	/// and Selection.
	/// </summary>
	int combineSingleIndex = -1;
	int combineOneIndex = -1;
	int combineTwoIndex = -1;


	public Vector3 lookAt3DPosition;
	public GameObject lookAt3DCamera;
	GameObject lookAt3DObject;


	public AudioClip buttonSound;
	public AudioClip changeButtonSound;
	public AudioClip scrollSound;


	//GUI Elements
	public GameObject scrollBarBG;
	public GameObject arrows;
	public GameObject leftArrow;
	public GameObject rightArrow;

	public GameObject lookAtButton;
	public GameObject useButton;
	public GameObject directUseButton;
	public GameObject useArrow;
	public GameObject combineButton;
	public GameObject lookAtBG;
	public GameObject combineBG;

	//point and click
	public GameObject slider;
	
	public GameObject scrollBarBG02;
	public GameObject slideBar;
	
	//important to have all three with same index only number changes
	public Texture2D[] lookAtButtonTextures;			//[0]=normal, [1]=highlighted, [2]=pressed
	public Texture2D[] useButtonTextures;				//[0]=normal, [1]=highlighted, [2]=pressed
	public Texture2D[] combineButtonTextures;			//[0]=normal, [1]=highlighted, [2]=pressed
	public Texture2D[] directUseButtonTextures;			//[0]=normal, [1]=highlighted, [2]=pressed

	/// <summary>
	/// Shown in the second combine slot when it would repeat the first item.
	/// </summary>
	public Texture2D freeSlotTexture;

	public Vector3 mainTooltipPosition;
	public Vector3 combineOneTooltipPosition;
	public Vector3 combineTwoTooltipPosition;
	public Vector3 inSceneTooltipPosition;
	/// <summary>
	/// Added to the mouse-over position given to ReportMouseOver when its tooltip is placed.
	/// </summary>
	public Vector3 tooltipOffset=Vector3.zero;
	/// <summary>
	/// Added to the normalized mouse position of the dragged panel, together with a fixed z of 3.5,
	/// in both StartDrag and Update.
	/// </summary>
	public Vector3 dragedObjectOffset=Vector3.zero;
	/// <summary>
	/// Parent of the combine, take-out and dragged panels. Scroll panels go under scrollParent
	/// instead.
	/// </summary>
	public GameObject rootPanel;

	/// <summary>
	/// CheckUseButton sets this to true. While it is false, InputAction1 keeps the previous
	/// actionSelection and InputAxis skips the Use button.
	/// </summary>
	public bool useButtonActive = true;

	/// <summary>
	/// Set by the outside overload of StartDrag. While it is true, Open returns at once.
	/// InputAbort, StopDrag and the parameterless StartDrag clear it.
	/// </summary>
	public bool dragFromOutside=false;
	/// <summary>
	/// Set to true after a combination attempt, whether it succeeds or fails, and after a touch tap
	/// on an item.
	/// </summary>
	public bool blockMovement = false;
	
	void Awake()
	{
		// Data.Inventar must carry an InventoryData before this runs; every later access to
		// dataScript depends on it.
		dataScript = Data.Inventar.GetComponent<InventoryData>();
		if(Options.isGamepadControl())
		{
			displayPositionFirstActive = displayPositionFirstAlternative;
		}
		else
		{
			displayPositionFirstActive = displayPositionFirst;
		}
		
	}

	// Use this for initialization
	void Start () 
	{
		// All scroll panels are children of this object, so scrolling is a single translation of
		// the parent.
		scrollParent = new GameObject();
		scrollParent.name = "scrollParent";
		scrollParent.transform.parent = gameObject.transform;
		scrollParent.transform.position = Vector3.zero;
		panelSize = prefabIconPanel.GetComponent<GUITexture>().pixelInset;
		scrollIconPanels = new List<IconPanel>();

		// Starts with the direct-control appearance table. OverwriteForPointAndClick swaps it
		// whenever the state is not Closed.
		activeImageChangesAwayFromCenter = imageChangesAwayFromCenter;

		// These four panels live for the whole session and are only moved between
		// defaultPanelPosition and their display positions.
		combinePanelSingle = Instantiate(prefabIconPanel, defaultPanelPosition, Quaternion.identity);
		combinePanelOne = Instantiate(prefabIconPanel, defaultPanelPosition, Quaternion.identity);
		combinePanelTwo = Instantiate(prefabIconPanel, defaultPanelPosition, Quaternion.identity);
		takeOutPanel = Instantiate(prefabIconPanel, defaultPanelPosition, Quaternion.identity);
		combinePanelSingle.transform.parent = rootPanel.transform;
		combinePanelOne.transform.parent = rootPanel.transform;
		combinePanelTwo.transform.parent = rootPanel.transform;
		takeOutPanel.transform.parent = rootPanel.transform;
		combinePanelSingle.AddComponent<NoDestroy>();
		combinePanelOne.AddComponent<NoDestroy>();
		combinePanelTwo.AddComponent<NoDestroy>();
		takeOutPanel.AddComponent<NoDestroy>();

		// Hides every GUI element, so all GUI GameObject fields must be assigned before Start.
		ChangeState(State.Closed);

	}
	public void UpdateScrollBar()
	{
		// Hide runs first so tooltips and positions are cleared before the old panels are
		// destroyed.
		Hide();
		foreach(IconPanel x in scrollIconPanels)
		{
			Destroy(x.panel);
		}
		scrollIconPanels=new List<IconPanel>();
		count = 0;
		if(dataScript.inv.Count == 0)
			return;
		
		foreach(InvObj x in dataScript.inv)
		{
			gameObject.GetComponent<CombinedInventory>().AddToScrollBar(count);
			count++;
		}
		// The loop leaves count equal to inv.Count, since AddToScrollBar sets count = index before
		// each increment. The decrement turns it into the last index. For example, 3 items give 3,
		// then 2.
		count--;

		// With at most 10 items the pointer is centred: count 6 (7 items) gives 3, and count 9
		// gives 4. With more items it is clamped into [4, count-4], checking the upper bound
		// first. For example, count 15 allows 4 to 11.
		if(count<=9)
		{ 
			scrollPointer=Mathf.FloorToInt(count *1.0f/2);
		}
		else
		{
			if(scrollPointer>count - 4)
			{
				scrollPointer = count - 4;
			}
			else if(scrollPointer < 4)
			{
				scrollPointer = 4;
			}
		}
		
		// When closed, the layout is left for Open; only the slider is hidden.
		if(state != State.Closed)
		{
			ArrangePanels();
			ScrollTo(scrollPointer);
			OverwriteForPointAndClick();
		}
		else
		{
			slider.SetActive(false);
		}


	}
	
	/// <summary>
	/// The panel gets its list position and the item's texture. Setting count to index keeps count
	/// at the highest index added so far.
	/// </summary>
	public void AddToScrollBar(int index)
	{	
		GameObject go = Instantiate(prefabIconPanel, defaultPanelPosition, Quaternion.identity);
		go.GetComponent<CombinedInventoryItem>().listIndex = index;
		go.transform.parent = scrollParent.transform;
		go.GetComponent<GUITexture>().texture = dataScript.inv[index].texture;
		IconPanel panel = new IconPanel();
		panel.panel=go;
		scrollIconPanels.Add(panel);
		count = index;
	}

	public void SubFromScrollBar(int index)
	{
		// A look-at view is aborted first. The pointer then steps back one, and UpdateScrollBar
		// re-centres or re-clamps it.
		if(state == State.LookAt)
		{
			InputAbort();
		}
		scrollPointer--;
		UpdateScrollBar();
	}
	
	/// <summary>
	/// Places panels at their base positions without side offsets, and hides the one being dragged.
	/// ScrollTo adds the side offsets afterwards.
	/// </summary>
	public void ArrangePanels()
	{
		for(int i=0;i<scrollIconPanels.Count;i++)
		{
			if(i==dragedItemListIndex)
			{
				scrollIconPanels[i].panel.SetActive(false);
			}
			else
			{
				scrollIconPanels[i].panel.transform.localPosition=displayPositionFirstActive+i*offset;
				scrollIconPanels[i].panel.SetActive(true);
			}


		}
		lastSelectedItemListIndex = -1; //to enforce update on selected item
	}

	void Update()
	{
		// The B key switches the game to touch controls.
		if(Input.GetKeyUp(KeyCode.B))
		{
			Options.ChangeControl(Options.Controls.Touch);
		}

		
		if(delayTimer>0)
		{
			delayTimer-=Time.deltaTime;
		}
		// When the countdown crosses zero, the pressed button goes back to its highlighted texture
		// [1]. The texture order in every array is: [0] by CheckUseButton and
		// ChangeActionSelection, [1] for the highlighted button, [2] by InputAction1.
		if(pressTimer>0)
		{
			pressTimer-=Time.deltaTime;
			if(pressTimer<0)
			{
				pressTimer=-1;
				switch(pressedButton)
				{
				case 0:
					lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[1];
					break;
				case 1:
					useButton.GetComponent<GUITexture>().texture=useButtonTextures[1];
					directUseButton.GetComponent<GUITexture>().texture=directUseButtonTextures[1];
					break;
				case 2:
					combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[1];
					break;
				}

			}
		}
		//========================================================================================
		//UPDATE OF DRAGED OBJECT POSITION IN POINT AND CLICK
		if(!Options.DirectControl)
		{
			if(state== State.Drag || state == State.DragInScene)
			{
				// Keeps the dragged panel under the mouse in normalized screen coordinates, only
				// in point-and-click.
				dragedObject.transform.position = new Vector3(Input.mousePosition.x / Screen.width,Input.mousePosition.y/ Screen.height) + dragedObjectOffset + new Vector3(0, 0, 3.5f);
			}
		}
		
		//========================================================================================
	}

	void CheckUseButton()
	{
		// Re-enables Use and sets both use-button variants to their normal texture.
		useButtonActive = true;
		useButton.GetComponent<GUITexture>().texture=useButtonTextures[0];
		directUseButton.GetComponent<GUITexture>().texture=directUseButtonTextures[0];
	}
	
	/// <summary>
	/// Removes the four inventory tooltips and parks every scroll panel at defaultPanelPosition. It
	/// neither destroys nor deactivates panels.
	/// </summary>
	public void Hide(){
		Data.tooltipManager.DestroyTooltip("InvTopTT");
		Data.tooltipManager.DestroyTooltip("InvToSceneTT");
		Data.tooltipManager.DestroyTooltip("InvCombineOneTT");
		Data.tooltipManager.DestroyTooltip("InvCombineTwoTT");
		scrollParent.transform.position = Vector3.zero;
		for(int i=0;i<scrollIconPanels.Count;i++){
			scrollIconPanels[i].panel.transform.position = defaultPanelPosition;
		}
		waitForDrag = 0f;
		
	}

	/// <summary>
	/// Only with more than 10 items. It moves to count-4, the highest pointer point-and-click
	/// allows.
	/// </summary>
	public void ScrollToMax()
	{
		if(count>9){
			scrollPointer=count-4;
			ScrollTo(scrollPointer);
		}
	}

	/// <summary>
	/// Direct control allows the full range 0..count. Point-and-click keeps the pointer in [4,
	/// count-4]; with count 11 that is 4 to 7. Each step plays a sound and restarts delayTimer.
	/// </summary>
	public void Scroll(float strength){


		if(strength>0 && delayTimer<0)
		{
			if((Options.DirectControl && scrollPointer < count)|| (!Options.DirectControl && scrollPointer < count-4))
			{
				
				ScrollTo(scrollPointer+1);
				delayTimer = scrollDelay;
				Data.SoundM.Start2DSound(scrollSound, 0.4f);
				UpdatePanelAppearences();
			}
		}
		else if (strength<-0 && delayTimer<0)
		{
			if((!Options.DirectControl &&scrollPointer > 4) || (Options.DirectControl && scrollPointer > 0))
			{
				
				ScrollTo(scrollPointer-1);
				delayTimer = scrollDelay;
				Data.SoundM.Start2DSound(scrollSound, 0.4f);
				UpdatePanelAppearences();
			}
		}

	
	}
	
	/// <summary>
	/// Maps slider percent 0..1 to the pointer range 4..count-4 with floor(4 + percent*(count-8)).
	/// For example, count 20 and percent 0.5 give floor(4 + 6) = 10. overwrite is false so the
	/// slider is not set back, and a result of 0 or less is ignored.
	/// </summary>
	public void ScrollToPercent(float percent)
	{
		int pointer = Mathf.FloorToInt(4.0f + (percent*((count*1.0f) - 8.0f)));
		if(pointer!=scrollPointer && pointer >0)
		{
			ScrollTo(pointer,false);
		}
	}

	public void ScrollTo(int index,bool overwrite=true){
		// Overwrite is just so the sliderScript can tell the position without stepping back into a slider update. Shouldn`t be used!

		scrollPointer = index;
		if(state == State.Closed)
			return;
		// Resets the parent and shifts it by -offset*index, which puts the focused panel at
		// displayPositionFirstActive. Panels before it move back by _sideOffset and panels after
		// it move forward by _sideOffset.
		scrollParent.transform.position = Vector3.zero;
		scrollParent.transform.Translate(-offset*index);
		
		scrollIconPanels[index].panel.transform.localPosition=displayPositionFirstActive+index*offset;
		for(int i=0;i<index;i++)
		{
			scrollIconPanels[i].panel.transform.localPosition=displayPositionFirstActive+i*offset-_sideOffset;
		}
		for(int i=index+1;i<scrollIconPanels.Count;i++)
		{
			scrollIconPanels[i].panel.transform.localPosition=displayPositionFirstActive+i*offset+_sideOffset;		
		}

		UpdatePanelAppearences();

		if(selectionInMiddle)
		{
			if(state == State.Selection || state == State.ActionSelection){
				Data.tooltipManager.CreateTooltip("InvTopTT",Data.aObj[dataScript.inv[scrollPointer].index,6],mainTooltipPosition);
			}else if(state == State.Combine){
				Data.tooltipManager.CreateTooltip("InvCombineTwoTT",Data.aObj[dataScript.inv[scrollPointer].index,6],combineTwoTooltipPosition);
			}
		}

		//special case USE
		if(!Options.DirectControl)
		{
			//in point and click
		}else if(System.Int32.Parse(Data.aObj[Fokus,8])==1)
		{
			//kumulativ
			useButton.SetActive(false);
			directUseButton.SetActive(true);
		}else
		{
			useButton.SetActive(true);
			directUseButton.SetActive(false);
		}
		
		// The slider is synced only with more than 10 items, and not when the call came from
		// ScrollToPercent.
		if(count > 9 && overwrite)
			slider.GetComponent<CombinedInventorySlider>().SetTo(count,scrollPointer,4);
		
		OverwriteForPointAndClick();
	}
	
	/// <summary>
	/// Nothing changes with at most one item (count &lt;= 0).
	/// </summary>
	public void UpdatePanelAppearences(){
		if(count<=0)
			return;
		// Neighbours at distance i on both sides get element i, bounded by the ends of the list.
		UpdatePanelAppearence(scrollPointer,activeImageChangesAwayFromCenter[0]);

		if(activeImageChangesAwayFromCenter != null)
			for(int i=1;i<activeImageChangesAwayFromCenter.Length;i++)
			{
				if(scrollPointer-i >=0){
					UpdatePanelAppearence(scrollPointer-i,activeImageChangesAwayFromCenter[i]);
				}
				if(scrollPointer+i < scrollIconPanels.Count){
					UpdatePanelAppearence(scrollPointer+i,activeImageChangesAwayFromCenter[i]);
				}
			}
		
	}
	
	/// <summary>
	/// Scales the base inset by scale.x around its origin. For example, scale.x 0.5 turns (-32,
	/// -32, 64, 64) into (-16, -16, 32, 32), which stays centred when the base is centred.
	/// </summary>
	public void UpdatePanelAppearence(int index, ImageChangeControl change)
	{
		scrollIconPanels[index].panel.GetComponent<GUITexture>().color= new Color(0.5f,0.5f,0.5f,change.alpha);
		Rect rect=new Rect(panelSize.x*change.scale.x, panelSize.y*change.scale.x,panelSize.width*change.scale.x,panelSize.height*change.scale.x);
		scrollIconPanels[index].panel.GetComponent<GUITexture>().pixelInset=rect;
	}
	

	/// <summary>
	/// Resets all three buttons to normal, then highlights the chosen one. Use also shows the
	/// scene-target tooltip and arrow; LookAt and Combine remove them.
	/// </summary>
	public void ChangeActionSelection(ActionSelection selection)
	{
		Data.SoundM.Start2DSound(changeButtonSound, 0.4f);
		delayTimer = scrollDelay;
		actionSelection = selection;
		lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[0];
		CheckUseButton();
		combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[0];
		switch(selection)
		{
		case ActionSelection.LookAt:
			lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[1];
			Data.tooltipManager.DestroyTooltip("InvToSceneTT");
			useArrow.SetActive(false);
			break;

		case ActionSelection.Use:
			useButton.GetComponent<GUITexture>().texture=useButtonTextures[1];
			directUseButton.GetComponent<GUITexture>().texture=directUseButtonTextures[1];
			if(inSceneSelectedObject != -1)
				Data.tooltipManager.CreateTooltip("InvToSceneTT",Data.aObj[inSceneSelectedObject,6],inSceneTooltipPosition);
			useArrow.SetActive(true);
			break;
		case ActionSelection.Combine:
			combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[1];
			Data.tooltipManager.DestroyTooltip("InvToSceneTT");
			useArrow.SetActive(false);
			break;
		}
	}

	public void ChangeState(State newState)
	{
		// The state is assigned before the switch, so helpers called inside see the new state.
		state = newState;
		switch (state)
		{
		case State.Closed:
			print(" Inv closed");
			// Closed destroys the look-at object, hides every bar element and empties both combine
			// slots.
			Destroy(lookAt3DObject);
			slider.SetActive(false);
			slideBar.SetActive(false);
			takeOutPanel.transform.position = defaultPanelPosition;
			lookAt3DCamera.SetActive(false);
			scrollBarBG.SetActive(false);
			scrollBarBG02.SetActive(false);
			arrows.SetActive(false);
			lookAtButton.SetActive(false);
			useButton.SetActive(false);
			directUseButton.SetActive(false);
			combineButton.SetActive(false);
			lookAtBG.SetActive(false);
			combineBG.SetActive(false);
			useArrow.SetActive(false);
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
			combineOneIndex = -1;
			combineTwoIndex = -1;
			combinePanelOne.transform.position = defaultPanelPosition;
			combinePanelTwo.transform.position = defaultPanelPosition;
			Data.tooltipManager.DestroyTooltip("InvTopTT");
			Data.tooltipManager.DestroyTooltip("InvToSceneTT");
			break;
		case State.Selection:
			useArrow.SetActive(false);
			// The centred tooltip needs a non-empty inventory and a valid pointer, because it
			// indexes inv[scrollPointer].
			if(selectionInMiddle && dataScript.inv.Count>0 && scrollPointer != -1){
				Data.tooltipManager.CreateTooltip("InvTopTT",Data.aObj[dataScript.inv[scrollPointer].index,6],mainTooltipPosition);
			}
			Data.tooltipManager.DestroyTooltip("InvCombineOneTT");
			Data.tooltipManager.DestroyTooltip("InvCombineTwoTT");
			Data.tooltipManager.DestroyTooltip("InvToSceneTT");
			arrows.SetActive(true);
			scrollBarBG.SetActive(true);
			arrows.SetActive(true);
			lookAtButton.SetActive(true);
			useButton.SetActive(true);
			combineButton.SetActive(true);
			lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[0];
			CheckUseButton();
			combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[0];
			if(selectionInMiddle && inSceneSelectedObject != -1)
				Data.tooltipManager.CreateTooltip("InvToSceneTT",Data.aObj[inSceneSelectedObject,6],inSceneTooltipPosition);
			// Re-entering Selection empties all combine slots and parks their panels.
			combineSingleIndex=-1;
			combineOneIndex = -1;
			combineTwoIndex = -1;
			combinePanelSingle.transform.position = defaultPanelPosition;
			combinePanelOne.transform.position = defaultPanelPosition;
			combinePanelTwo.transform.position = defaultPanelPosition;
			break;
		case State.ActionSelection:
			arrows.SetActive(false);
			lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[0];
			CheckUseButton();
			combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[0];
			// Only the button textures, the scene tooltip and the use arrow change; the bar stays
			// as it is.
			switch(actionSelection)
			{
			case ActionSelection.LookAt:
				Data.tooltipManager.DestroyTooltip("InvToSceneTT");
				lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[1];
				break;
			case ActionSelection.Use:
				useButton.GetComponent<GUITexture>().texture=useButtonTextures[1];
				directUseButton.GetComponent<GUITexture>().texture=directUseButtonTextures[1];
				if(inSceneSelectedObject != -1)
					useArrow.SetActive(true);
				break;
			case ActionSelection.Combine:
				Data.tooltipManager.DestroyTooltip("InvToSceneTT");
				combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[1];
				break;
			}
			break;
		case State.LookAt:
			arrows.SetActive(false);
			if(Data.Player != null)
			{
				Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
			}
			// LookAt switches on into ActionSelection through a nested ChangeState, so the state
			// field ends as ActionSelection. The look-at script action is then queued from aObj
			// column 11 of the focused row if it is not blank, otherwise from column 13.
			ChangeState(State.ActionSelection);
			if(Data.aObj[Fokus, 11].Trim()!= string.Empty)
			{
				ScriptInterpreter.SetAction(Data.Inventar.GetComponent<CombinedInventory>().Fokus,11);
			}
			else
			{
				ScriptInterpreter.SetAction(Data.Inventar.GetComponent<CombinedInventory>().Fokus, 13);
			}
			break;
			
		case State.Combine:
			Data.tooltipManager.DestroyTooltip("InvTopTT");
			Data.tooltipManager.CreateTooltip("InvCombineOneTT",Data.aObj[dataScript.inv[scrollPointer].index,6],combineOneTooltipPosition);
			arrows.SetActive(true);
			combineBG.SetActive(true);
			// The first slot takes the focused item. The second slot starts empty, because
			// SetCombinePanelTwo gets the same index.
			combineOneIndex = scrollPointer;
			combinePanelOne.GetComponent<GUITexture>().texture = dataScript.inv[scrollPointer].texture;
			combinePanelOne.transform.position = combinePositionOne;
			combinePanelTwo.transform.position = combinePositionTwo;
			SetCombinePanelTwo(scrollPointer);
			break;
		case State.InSceneUse:
			print( " Inv show Panel");
			// A texture given to TakeObjectOut wins over the focused item's texture, and
			// specialIndex likewise chooses the tooltip row.
			if(specialTexture != null)
				takeOutPanel.GetComponent<GUITexture>().texture= specialTexture;
			else
				takeOutPanel.GetComponent<GUITexture>().texture = dataScript.inv[scrollPointer].texture;
			takeOutPanel.transform.position = takeOutPanelPosition;
			if(selectionInMiddle)
			{
				if(specialIndex != -1)
					Data.tooltipManager.CreateTooltip("InvTopTT",Data.aObj[specialIndex,6],mainTooltipPosition);
				else
					Data.tooltipManager.CreateTooltip("InvTopTT",Data.aObj[dataScript.inv[scrollPointer].index,6],mainTooltipPosition);
			}
			break;
		}
		// Every state change ends by re-applying the control-mode overrides.
		OverwriteForPointAndClick();
	}
	
	public void SetCombinePanelTwo(int index)
	{
		// Choosing the first item again leaves the second slot empty (-1) and shows
		// freeSlotTexture.
		if(combineOneIndex!=index)
		{
			combineTwoIndex = index;
			combinePanelTwo.GetComponent<GUITexture>().texture = dataScript.inv[scrollPointer].texture;
			combinePanelTwo.transform.position = combinePositionTwo;

		}
		else
		{
			combineTwoIndex = -1;
			combinePanelTwo.transform.position = combinePositionTwo;
			combinePanelTwo.GetComponent<GUITexture>().texture = freeSlotTexture;
		}
	}

	public void SetInSceneSelectedObject(int index)
	{
		// Ignores -1 and point-and-click mode. In those cases the previous value and tooltip stay.
		if( selectionInMiddle && index != -1)
		{
			inSceneSelectedObject = index;
			Data.tooltipManager.CreateTooltip("InvToSceneTT",Data.aObj[inSceneSelectedObject,6],inSceneTooltipPosition);
		}
	}

	public void AfterCombine()
	{
		combineBG.SetActive(false);

		
		Debug.Log("----------------------------");
		
		ChangeState (State.Selection);
	}

	/// <summary>
	/// Each input method (pointer,click,action etc will ask the whole inv what to do in this case)
	/// </summary>
	public void InputAction1()
	{
		// Plays the click sound in every state, including Closed.
		Data.SoundM.Start2DSound(buttonSound, 0.4f);
		switch(state)
		{
		case State.Closed:
			//nothing
			break;
		case State.Selection:
			// Entering the action buttons preselects Use when it is active; otherwise the last
			// selection is kept.
			if(useButtonActive)
			{
				actionSelection = ActionSelection.Use;
			}
			ChangeState (State.ActionSelection);
			break;
		case State.ActionSelection:
			switch(actionSelection)
			{
			case ActionSelection.LookAt:
				// Each action shows its pressed texture for pressTime. LookAt and Combine then
				// switch state; Use only shows the press.
				pressTimer = pressTime;
				pressedButton=0;
				lookAtButton.GetComponent<GUITexture>().texture=lookAtButtonTextures[2];
				ChangeState(State.LookAt);
				break;
			case ActionSelection.Use:
				pressTimer = pressTime;
				pressedButton=1;
				useButton.GetComponent<GUITexture>().texture=useButtonTextures[2];
				directUseButton.GetComponent<GUITexture>().texture=directUseButtonTextures[2];
				break;
			case ActionSelection.Combine:
				pressTimer = pressTime;
				pressedButton=2;
				combineButton.GetComponent<GUITexture>().texture=combineButtonTextures[2];
				ChangeState(State.Combine);
				break;
			}
			break;
		case State.LookAt:
			break;
		case State.CombineSelection:
			
			break;
		case State.Combine:
			
			break;
		}
	}
	
	public void InputAction2()
	{
		switch(state)
		{
		case State.Closed:
			//nothing
			break;
		case State.Selection:
			
			break;
		case State.LookAt:
			
			break;
		case State.CombineSelection:
			
			break;
		case State.Combine:
			
			break;
		}
	}

	public void InputAction3()
	{
		switch(state)
		{
		case State.Closed:
			//nothing
			break;
		case State.Selection:
			
			break;
		case State.LookAt:
			
			break;
		case State.CombineSelection:
			
			break;
		case State.Combine:
			
			break;
		}
	}
	
	public void InputAbort()
	{
		switch(state)
		{
		case State.Closed:
			//nothing
			break;
		case State.Selection:
			// When the mouse is over an item, abort queues that item's column 13 action with
			// player movement halted, instead of closing.
			if(selectedItemIndex != -1)
			{
				if(Data.Player != null)
				{
					Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
				}
				Data.interfaceManager.holdActive = true;
				ScriptInterpreter.ClearOrders();
				ScriptInterpreter.SetAction(selectedItemIndex,13);
			}
			else
				Close();
			break;
		case State.ActionSelection:
			ChangeState(State.Selection);
			break;
		case State.LookAt:
			lookAt3DCamera.SetActive(false);
			lookAtBG.SetActive(false);
			ChangeState(State.ActionSelection);
			break;
		case State.CombineSelection:
			break;
		case State.Combine:
			combineBG.SetActive(false);
			ChangeState(State.Selection);
			break;
		case State.Drag:
			StopDrag();
			ChangeState(State.Selection);
			break;
		}
		// Any abort ends an outside drag, so a later Open is no longer blocked.
		dragFromOutside=false;
	}
	
	public void InputAxis(float horizontal, float vertical)
	{
		// Nothing happens until delayTimer has run out.
		if(delayTimer<0)
		{
			switch(state)
			{
			case State.Closed:
				//nothing
				break;
			case State.Selection:
				Scroll(horizontal);
				break;
			case State.Drag:
				Scroll(horizontal);
				break;
			case State.ActionSelection:
				switch(actionSelection)
				{
				case ActionSelection.LookAt:
					// A dead zone of 0.2 on the horizontal axis guards the button changes.
					if(horizontal >0.2f)
						if(useButtonActive)
						{
							ChangeActionSelection(ActionSelection.Use);
						}
						else
						{
							ChangeActionSelection(ActionSelection.Combine);
						}
					break;
				case ActionSelection.Use:
					if(horizontal >0.2f)
						ChangeActionSelection(ActionSelection.Combine);
					if(horizontal <-0.2f)
						ChangeActionSelection(ActionSelection.LookAt);
					break;
				case ActionSelection.Combine:
					if(horizontal <-0.2f)
						if(useButtonActive)
						{
							ChangeActionSelection(ActionSelection.Use);
						}
						else
						{
							ChangeActionSelection(ActionSelection.LookAt);
						}
					break;
				}
				break;
			case State.LookAt:

				// Rotates the look-at object in world space, vertical input around x and
				// horizontal around -z, scaled by 1000 per second.
				lookAt3DObject.transform.Rotate(new Vector3(vertical, 0, -horizontal) * Time.deltaTime*1000f, Space.World);
				break;
			case State.CombineSelection:

				break;
			case State.Combine:
				// Scrolling in Combine also refills the second slot with the newly focused item.
				Scroll(horizontal);
				SetCombinePanelTwo(scrollPointer);
				break;
			}
		}
	}

	public void RestoreDelayTimer()
	{
		delayTimer = -1f;
		
	}
	
	public void Open()
	{
		// An outside drag keeps the inventory closed.
		if(dragFromOutside)	//in this case, the "open" is saved to open only in-screen
		{
			return;
		}
		waitForDrag = 0f;
		// An empty inventory enters Empty and never builds the bar.
		if(dataScript.inv.Count==0)
		{
			slider.SetActive(false);
			ChangeState(State.Empty);
			lastGameState = Data.overallGameState;
			
		}
		else
		{
			// Setting the pointer to the old count before rebuilding starts a new player near the
			// end of the list. UpdateScrollBar then centres it for 10 or fewer items, or clamps it
			// to count-4.
			if(lastPlayerToOpenInvIndex!=Data.MGS.playerIndex || lastPlayerToOpenInvIndex ==-1 )
			{
				lastPlayerToOpenInvIndex = Data.MGS.playerIndex;

				scrollPointer = count;
				UpdateScrollBar();
			}

			if (Data.objectSelectionScript.SelectedObject)
				inSceneSelectedObject = System.Int32.Parse(Data.objectSelectionScript.SelectedObject.name);
			else
				inSceneSelectedObject = -1;
			lastGameState = Data.overallGameState;
			
			print("Open!");
			// StopDrag clears dragedItemListIndex, so it is saved first. After Selection is set
			// up, the drag restarts on the same list position through selectedItemListIndex.
			int dragListIndex=dragedItemListIndex;
			if(dragListIndex!=-1)
			{
				StopDrag();
			}
			ChangeState(State.Selection);
			if(dragListIndex!=-1)
			{
				selectedItemListIndex=dragListIndex;
				StartDrag();
			}
			
			
			ArrangePanels();
			ScrollTo(scrollPointer);
			CheckUseButton();
			OverwriteForPointAndClick();
		}
	}
	
	
	
	//========================================================================================
	//OVERWRITE FOR POINT AND CLICK
	public void OverwriteForPointAndClick()
	{
		// Closed returns early, so the closed layout is never overridden.
		if(state == State.Closed)
			return;
		if(!Options.DirectControl)
		{
			// Point-and-click hides the action buttons and uses the side arrows and the second
			// background. With 10 or more items (count >= 9) it also shows the slider. DragInScene
			// hides the whole bar.
			selectionInMiddle = false;
			useButton.SetActive(false);
			lookAtButton.SetActive(false);
			directUseButton.SetActive(false);
			useArrow.SetActive(false);
			combineButton.SetActive(false);
			lookAtBG.SetActive(false);
			combineBG.SetActive(false);
			arrows.SetActive(false);
			if(state==State.DragInScene)
			{
				leftArrow.SetActive(false);
				rightArrow.SetActive(false);
				scrollBarBG02.SetActive(false);
				slider.SetActive(false);
				slideBar.SetActive(false);
			}
			else
			{
				leftArrow.SetActive(true);
				rightArrow.SetActive(true);
				scrollBarBG02.SetActive(true);

				if(count < 9)
				{
					slider.SetActive(false);
					slideBar.SetActive(false);
				}
				else
				{	
					slider.SetActive(true);
					slideBar.SetActive(true);
					slider.GetComponent<CombinedInventorySlider>().SetTo(count,scrollPointer,4);
				}
			}
			activeImageChangesAwayFromCenter = imageChangesAwayFromCenter02;
			scrollBarBG.SetActive(false);
			_sideOffset= Vector3.zero;
			Data.tooltipManager.DestroyTooltip("InvTopTT");
		}
		else
		{
			selectionInMiddle = true;
			arrows.SetActive(true);
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
			scrollBarBG.SetActive(true);
			scrollBarBG02.SetActive(false);
			_sideOffset = sideOffset;
			slider.SetActive(false);
			slideBar.SetActive(false);
			activeImageChangesAwayFromCenter = imageChangesAwayFromCenter;
		}
		UpdatePanelAppearences();
	}
	//========================================================================================
	
	public void Close()
	{
		// Stopping the drag first destroys the dragged panel before the bar closes.
		if(state == State.Drag || state == State.DragInScene)
			StopDrag();
		Hide();
		ChangeState(State.Closed);
		Data.objectSelectionScript.DeHighlightObjects();
	}

	/// <summary>
	/// Direct mode shows the focused item in the take-out panel; otherwise the item is dragged into
	/// the scene.
	/// </summary>
	public void TakeObjectOut(bool direct = false)
	{
		Hide();
		if(direct )
		{
			specialTexture = null;
			specialIndex = -1;
			ChangeState(State.InSceneUse);
		}
		else
		{
			ChangeState(State.DragInScene);
		}
	}

	/// <summary>
	/// Enters InSceneUse with the given texture, and with aObj row index for the tooltip.
	/// </summary>
	public void TakeObjectOut(Texture2D tex, int index, bool direct = false)
	{
		Hide();
		specialIndex = index;
		specialTexture = tex;
		ChangeState(State.InSceneUse);
	}

	/// <summary>
	/// List position in inv of the item under the mouse, -1 when there is none.
	/// </summary>
	public int selectedItemListIndex=-1;
	public int lastSelectedItemListIndex=-1; //to speed up indexlooup in data table
	public int lastSelectedItemIndex=-1;
	public int dragedItemIndex=-1;
	public int dragedItemListIndex=-1;

	/// <summary>
	/// Caches the list-to-aObj lookup. For example, list position 3 with inv[3].index 57 gives 57,
	/// and later reads skip the lookup until the list position changes. ArrangePanels resets the
	/// cache key so the next read looks it up again.
	/// </summary>
	public int selectedItemIndex
	{
		get{
				if(lastSelectedItemListIndex!=selectedItemListIndex && selectedItemListIndex != -1)
				{
					//update value
					lastSelectedItemListIndex = selectedItemListIndex;
					lastSelectedItemIndex = dataScript.inv[lastSelectedItemListIndex].index;
				}
				return selectedItemListIndex == -1 ? -1 : lastSelectedItemIndex;
			}
	}
	
	public void SelectToLookAt()
	{
		// Assigns the state field directly, so no GUI element changes. The same holds for the
		// methods below.
		state = State.LookAt;
	}
	
	public void SelectToCombineFirst()
	{
		state = State.Combine;
	}
	public void SelectToCombineSecond()
	{
		state = State.Combine;
	}

	public void Deselect()
	{
		state = State.Selection;
	}

	public void Combine()
	{
		state = State.Combine;
	}

	//for USE in drag
	public void SpecialDrag(int index,Vector3 position,CombinedInventoryItem drItem)
	{
		ReportMouseOver(index,position);
		StartDrag();
	}

	public void ReportMouseOver(int index, Vector3 position){
		selectedItemListIndex = index;
		int textIndex=-1;
		// aObj column 6 may hold either text or an integer. An integer is taken as an index into
		// Data.aText.
		string displayStr=Data.aObj[selectedItemIndex,6];
		if(int.TryParse(displayStr, out textIndex))
		{
			displayStr=Data.aText[textIndex];
		}
		// The tooltip appears only in the Inventar game state. During a drag the cursor shows
		// "Combine".
		if(Data.gameState == Data.GameState.Inventar){

				if(state==State.Drag)
					Data.mouse.SetCursor("Combine");
				Data.tooltipManager.CreateTooltip("InvTopTT",displayStr,position+tooltipOffset);
		}else{
			Data.mouse.SetCursor();
		}
	}
	/// <summary>
	/// Result of Data.GetKombination, -1 when there is none.
	/// </summary>
	int kombi = -1;
	public void ReportMouseExit()
	{
		waitForDrag=0;
		selectedItemListIndex=-1;
		Data.mouse.SetCursor();
		Data.tooltipManager.DestroyTooltip("InvTopTT");
		kombi=-1;
	}
	
	public void ReportMouseUp(){
		waitForDrag=0;
		
		if(ignoreMouseUpOnce)
		{
			ignoreMouseUpOnce=false;
			return;
		}
		
		// Releasing a drag over another item looks up a combination of the dragged and the target
		// aObj rows. If one exists, its script runs with the player stopped; otherwise a failure
		// sound plays. Either way the drag ends and the selection is cleared.
		if(state == State.Drag)
		{
			if(selectedItemListIndex==-1){

				StopDrag();
			}else{
				kombi = Data.GetKombination(dragedItemIndex,selectedItemIndex);
	
				
				if( kombi != -1)
				{
					if(Data.Player != null)
					{
						Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
					}
					Data.interfaceManager.holdActive = true;
					
					ScriptInterpreter.SetAction(kombi);
					kombi = -1;
					blockMovement = true;
					
					selectedItemListIndex=-1;
					lastSelectedItemListIndex=-1;
					
					
					// SetAction may have closed the inventory, and then the drag is not stopped
					// here.
					if(state!=State.Closed)
						StopDrag();
				}else
				{
					Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);
					StopDrag();
					blockMovement = true;
					selectedItemListIndex=-1;
					lastSelectedItemListIndex=-1;
				}
			}
			
		}else{
			// Without a drag, a touch tap runs the item's column 11 action if it is not blank,
			// otherwise column 13. Any other control mode starts dragging the item.
			if(selectedItemListIndex!=-1)
			{
				if (Options.isTouchControl())
				{
					if (Data.aObj[selectedItemIndex, 11].Trim() != string.Empty)
					{
						ScriptInterpreter.SetAction(Data.Inventar.GetComponent<CombinedInventory>().selectedItemIndex, 11);
					}
					else
					{
						ScriptInterpreter.SetAction(Data.Inventar.GetComponent<CombinedInventory>().selectedItemIndex, 13);
					}
					blockMovement = true;
					
					selectedItemListIndex=-1;
					lastSelectedItemListIndex=-1;
				}else
				{
					StartDrag();
				}
			}
		}
	}

	public void StartDrag()
	{
		dragFromOutside=false;
		// Moves the selection into the drag fields.
		dragedItemListIndex=selectedItemListIndex;
		dragedItemIndex=selectedItemIndex;
		selectedItemListIndex=-1; //sets marker to -1 so that selection can be done, otherwise the marker would still be there while selecting another
		Data.tooltipManager.DestroyTooltip("InvTopTT");
		dragedObject = Instantiate(prefabIconPanel,new Vector3(Input.mousePosition.x / Screen.width,Input.mousePosition.y/ Screen.height) + dragedObjectOffset + new Vector3(0, 0, 3.5f), Quaternion.identity);
		// Layer 2 is Unity's built-in Ignore Raycast layer. Its item component is switched off as
		// well, so the dragged panel does not react like a bar item.
		dragedObject.layer = 2;
		dragedObject.transform.parent = rootPanel.transform;
		dragedObject.GetComponent<GUITexture>().texture = dataScript.inv[dragedItemListIndex].texture;
		dragedObject.GetComponent<CombinedInventoryItem>().isActive = false;
		ChangeState(State.Drag);
		// Hides the source panel in the bar, which dragedItemListIndex now marks.
		ArrangePanels();

	}

	/// <summary>
	/// Drag of an item from outside the bar. The item component is removed at once, so the panel is
	/// only an image. Direct control turns it straight into InSceneUse; point-and-click enters
	/// DragInScene.
	/// </summary>
	public void StartDrag(int index, Texture2D texture ,bool fromOut=false)
	{
		dragFromOutside=fromOut;
		dragedItemListIndex = selectedItemListIndex;
		dragedItemIndex = index;
		selectedItemListIndex =-1; //sets marker to -1 so that selection can be done, otherwise the marker would still be there while selecting another
		Data.tooltipManager.DestroyTooltip("InvTopTT");
		dragedObject = Instantiate(prefabIconPanel, new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y/ Screen.height) + dragedObjectOffset + new Vector3(0, 0, 3.5f), Quaternion.identity);
		dragedObject.transform.parent = rootPanel.transform;
		dragedObject.GetComponent<GUITexture>().texture = texture;
		DestroyImmediate(dragedObject.GetComponent<CombinedInventoryItem>());
		if(Options.DirectControl)
		{
			TakeObjectOut(texture, index,true);
		}else{
			ChangeState(State.DragInScene);
		}
		if(Data.overallGameState != Data.GameState.Inventar)
			lastGameState = Data.overallGameState;
	}
	
	
	public void StopDrag(){
		// Cleared first, so ArrangePanels shows every panel again.
		dragedItemListIndex=dragedItemIndex=-1;
		
		if(dragedObject==null)
			return;
		if(dragedObject.GetComponent<CombinedInventoryItem>()!=null){
			dragedObject.GetComponent<CombinedInventoryItem>().pressed=false;
		}
		
		Destroy(dragedObject);
		// A drag inside the bar returns to Selection; a drag in the scene closes the inventory.
		if(state != State.DragInScene)
		{
			ArrangePanels();
			ChangeState(State.Selection);
		}
		else
		{
			ChangeState(State.Closed);
		}

		dragFromOutside=false;
	}

	public void IgnoreMouseUpOnce(bool ignore)
	{
		ignoreMouseUpOnce = ignore; 
	}

	public GameObject dragedObject;

	/// <summary>
	/// Only the base position changes. It takes effect at the next ArrangePanels or ScrollTo.
	/// </summary>
	public void ControlsGotChanged()
	{
		if(Options.isGamepadControl())
		{
			displayPositionFirstActive = displayPositionFirstAlternative;
		}
		else
		{
			displayPositionFirstActive = displayPositionFirst;
		}
	}

	/// <summary>
	/// Forces the next Open to rebuild the bar.
	/// </summary>
	public void Reset()
	{
		slider.SetActive(false);
		lastPlayerToOpenInvIndex = -1;
	}

}
