/*
 * Holds one list of inventory entries per playable character, and inv reads and writes the list of
 * the player at Data.MGS.playerIndex. Adding an entry loads its texture, refreshes the
 * CombinedInventory and DragDropInventory views on the same GameObject, and can queue the entry
 * for a pop-up on addPlane. Update runs that pop-up as a state machine (ToShow, Show, ToHide,
 * Hide, None), stepping through position and scale tables, and starts the next queued entry once
 * the current one is hidden. GetSaveData and LoadData turn all lists into a delimited string of
 * indices and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Main/Modules/Inventar/InventoryData")]
public class InventoryData : MonoBehaviour{
	public List<InvObj>[] inventorys;
	
	
	
	private ShowMode showMode = ShowMode.None;
	
	public Vector3 AddPlanePosition = new Vector3(1125, 77, 0);
	
	public Queue<InvObj> addQueue = new Queue<InvObj>();
	
	public GameObject addPlane;
	public GameObject[] arrayKombi = new GameObject[3];
		
	/// <summary>
	/// Tables indexed by the truncated counterStep, 0 to 9, giving the pop-up's x offset and scale
	/// at each step of its slide; invPosy is left all zero, so z never moves.
	/// </summary>
	private float[] invPosx = {1.2f, 1.0f, 0.85f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f};
    private float[] invPosy = new float[10];
	private float[] invScal = {0.09f, 0.09f, 0.09f, 0.09f, 0.09f, 0.09f, 0.09f, 0.09f, 0.09f, 0.09f};
	
	public int counter = -1;
	public float timer = 1f;
	/// <summary>
	/// Stays at -1 while no pop-up runs; Update raises it by 20 per second, so reaching 9 takes
	/// about 0.45 seconds.
	/// </summary>
	private float counterStep = -1;
	
	private float timerToShowInvAdd = -1;
	public float timeToShowInvAdd = 1;
	
	public AudioClip addInvSound;
	
	public List<InvObj> inv{
        get{
            return this.inventorys[Data.MGS.playerIndex];
        }
        set{
			inventorys[Data.MGS.playerIndex] = value;
        }
    }
	
	void  Awake (){
		Data.Inventar = this.gameObject;
	}
	
	void Start () {
		AddPlanePosition = addPlane.GetComponent<Position3DToGUI>().GetPosition();
		addPlane.transform.position = addPlane.GetComponent<Position3DToGUI>().GetPosition();
		AddPlaneHide();
		
		inventorys = new List<InvObj>[Data.MGS.PlayableCharacters.Length];
		for(int i=0; i<Data.MGS.PlayableCharacters.Length; i++){
			inventorys[i] = new List<InvObj>();
		}
	}
	
	// Update is called once per frame
	void  Update (){
		if(showMode == ShowMode.Hide){
			AddPlaneHide();
			counterStep = -1;
			showMode = ShowMode.None;
			// ShowNextAdd only peeks, so the shown entry leaves the queue here once it is hidden,
			// before the next one starts.
			addQueue.Dequeue();
			if(addQueue.Count > 0){
				ShowNextAdd();
			}
		}	
		else if(showMode == ShowMode.None){
			//nothing
		}
		else{	
			if(showMode == ShowMode.ToShow){
				counterStep += Time.deltaTime*20;
				
				if(counterStep > 9){
					counterStep = 9;
					showMode = ShowMode.Show;
					timerToShowInvAdd = 0;
				}	
			}
			else if(showMode == ShowMode.Show){
				timerToShowInvAdd += Time.deltaTime;
				if(timerToShowInvAdd > timeToShowInvAdd)
					showMode = ShowMode.ToHide;
				
			}	
			else if(showMode == ShowMode.ToHide){
				counterStep -= Time.deltaTime*20;
				
				if(counterStep < 0){
					counterStep = 0;
					showMode = ShowMode.Hide;
				}
			}
				
				addPlane.transform.position = new Vector3(AddPlanePosition.x+invPosx[(int)counterStep], AddPlanePosition.y, AddPlanePosition.z+invPosy[(int)counterStep]);
				addPlane.transform.localScale = new Vector3(invScal[(int)counterStep], 1, invScal[(int)counterStep]);
		}
	}
	
	public void ReconnectInventory(int oldOwnerIndex, int newOwnerIndex){
		
		// Both indices then refer to the same list object, so later changes made through either
		// player show up for both.
		inventorys[newOwnerIndex] = inventorys[oldOwnerIndex];
		
		this.gameObject.GetComponent<CombinedInventory>().UpdateScrollBar();
		this.gameObject.GetComponent<DragDropInventory>().UpdateDisplay();
		
		
	}

	public void AddInvObj(int index, bool show){
		AddInvObj(index, show, Data.MGS.playerIndex);
	}	
	public void AddInvObj(int index, bool show, int playerIndex){
        InvObj newObj = new InvObj();
        newObj.index = index;

        newObj.texture = (Texture2D)Resources.Load("Images/InvObjects/" + Data.aObj[index, 2]);
	    
        if(newObj.texture == null)
            newObj.texture = (Texture2D)Resources.Load("Images/InvObjects/NoInvTex");

        inventorys[playerIndex].Add(newObj);
		
		this.gameObject.GetComponent<CombinedInventory>().UpdateScrollBar();
		this.gameObject.GetComponent<DragDropInventory>().UpdateDisplay();
		
		this.gameObject.GetComponent<CombinedInventory>().ScrollToMax();
		
		// An entry added while a pop-up runs waits in the queue; the Hide branch of Update shows
		// it next.
		if(show){
			addQueue.Enqueue(newObj);
			if(showMode == ShowMode.None){
				ShowNextAdd();
			}
		}
	}
	
	public void ShowNextAdd(){
		InvObj add = addQueue.Peek();
		addPlane.GetComponent<Renderer>().material.mainTexture = add.texture;
		Data.SoundM.Start2DSound(addInvSound);
		showMode = ShowMode.ToShow;
		counterStep = 0f;
	}
	
	public void  SubInvObj (int index){
		print (index+" löschen");
		// Removes only the first entry with this object index, if there is one; the scroll bar is
		// told the index either way.
		for(int i=0; i<inv.Count; i++){
			if(inv[i].index == index){
				inv.RemoveAt(i);
				break;
			}	
		}
		this.gameObject.GetComponent<CombinedInventory>().SubFromScrollBar(index);
		this.gameObject.GetComponent<DragDropInventory>().UpdateDisplay();
	}
	
	
	public bool IsInInv(int playerIndex, int objIndex){
		for(int i=0; i<inventorys[playerIndex].Count; i++){
			if(inventorys[playerIndex][i].index == objIndex){
				return true;
			}	
		}
		return false;
	}
	
    public void PutBack(int index){
        for (int i =0; i < inv.Count; i++)
        {
            if (inv[i].index == index)
            {
				// The entry's GameObject is moved out of view to y -10 before the entry is
				// dropped.
				inv[i].go.transform.position = new Vector3(0,-10,0);
                inv.RemoveAt(i);
				break;
            }
        }
    }
	
	public void ClearInv(){
		inv = new List<InvObj>();
	}
	public int GetCountInv(){
		return inv.Count;
	}
	
	
	public void AddPlaneHide(){
		addPlane.transform.position = new Vector3(10000, 0, 0);
	}
	
    public void SetDisplayInv(int counter)
    {
        if (inv.Count > 0)
        {
            // Fills the three slots with the previous, current and next entries, wrapping at both
            // ends: with three entries and counter 0 they show inv[2], inv[0] and inv[1], and a
            // single entry fills all three.
            if (counter == 0)
            {
                arrayKombi[0].GetComponent<Renderer>().material.mainTexture = inv[inv.Count - 1].texture;
                arrayKombi[1].GetComponent<Renderer>().material.mainTexture = inv[0].texture;
                if(inv.Count == 1)
                    arrayKombi[2].GetComponent<Renderer>().material.mainTexture = inv[inv.Count-1].texture;
                else
                    arrayKombi[2].GetComponent<Renderer>().material.mainTexture = inv[1].texture;
            }
            else if (counter == inv.Count - 1)
            {
                arrayKombi[0].GetComponent<Renderer>().material.mainTexture = inv[inv.Count - 2].texture;
                arrayKombi[1].GetComponent<Renderer>().material.mainTexture = inv[inv.Count - 1].texture;
                arrayKombi[2].GetComponent<Renderer>().material.mainTexture = inv[0].texture;
            }
            else
            {
                arrayKombi[0].GetComponent<Renderer>().material.mainTexture = inv[counter - 1].texture;
                arrayKombi[1].GetComponent<Renderer>().material.mainTexture = inv[counter].texture;
                arrayKombi[2].GetComponent<Renderer>().material.mainTexture = inv[counter + 1].texture;
            }
        }
    }
	public string GetSaveData(){
		string ret = string.Empty;	

        for(int i = 0; i < inventorys.Length; i++)
        {
            string saveDataStep = string.Empty;
            foreach (InvObj element in inventorys[i])
            {
                // Each player's indices are joined with PLUS_DELIMITER and the players with
                // PERCENT_DELIMITER, with one trailing character trimmed at each level. Players
                // [3,5] and [] give 3, PLUS_DELIMITER, 5, PERCENT_DELIMITER, where the empty
                // second list is the empty text after the last delimiter.
                saveDataStep += element.index.ToString() + DataParser.PLUS_DELIMITER;
            }
            if (saveDataStep.Length > 0)
                saveDataStep = saveDataStep.Substring(0, saveDataStep.Length - 1);
            ret += saveDataStep + DataParser.PERCENT_DELIMITER;
        }
        if (ret.Length > 0)
            ret = ret.Substring(0, ret.Length - 1);

        print(ret);

		return ret;
	}
	
	public void LoadData(string data){
        print(data);
        int currentPlayerIndex = Data.MGS.playerIndex;
        inventorys = new List<InvObj>[Data.MGS.PlayableCharacters.Length];
        // Piece i of the split string becomes player i's list; AddInvObj with show false is
        // steered into that list by setting Data.MGS.playerIndex to i, and the original index is
        // restored at the end.
        string[] inventories = data.Split(DataParser.PERCENT_DELIMITER[0]);
        for (int i=0; i<inventories.Length; i++)
            {
				
				inventorys[i] = new List<InvObj>();
                Data.MGS.playerIndex = i;
                string[] loadDataStep = inventories[i].Split(DataParser.PLUS_DELIMITER[0]);
                
				for (int k = 0; k < loadDataStep.Length; k++)
                {
                    // Empty pieces are skipped, so a player saved with no items loads an empty
                    // list.
                    if (loadDataStep[k] != string.Empty)
                        AddInvObj(int.Parse(loadDataStep[k]), false);
                }			
            }

        // Both views are set to have no recorded last player once the lists have been rebuilt.
        this.gameObject.GetComponent<CombinedInventory>().lastPlayerToOpenInvIndex = -1;
        this.gameObject.GetComponent<DragDropInventory>().lastPlayerToOpenInvIndex = -1;

        Data.MGS.playerIndex = currentPlayerIndex;
        print("ACTIVE_PLAYER: " + currentPlayerIndex);
	}
	
	private enum ShowMode{None, ToShow, ToHide, Show, Hide};
}
