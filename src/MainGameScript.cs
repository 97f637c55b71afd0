/*
 * Holds game-wide settings and the playable characters, and registers itself as Data.MGS in Awake.
 * Player switching writes the active index into the Data.aObj row currentPlayerScreenplay, and
 * SetPlayerChooseable keeps choosableBetweenPlayers in line with how many characters can be
 * picked. Each character stores a position and a stack of earlier positions that
 * GetComponentsToSave turns into text. The walk-layer methods keep a list of NavMesh area indices
 * in step with the player agent's walkableMask and turn it into text and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGameScript : MonoBehaviour {
	
	/// <summary>
	/// Snapshot of one scene visit: the scene index, the position and the Y rotation.
	/// </summary>
	[System.Serializable]
	public class PlayerPosition
	{
		public int sceneIndex;
		public Vector3 position;
		public float eulerY;
		public PlayerPosition(int scene, Vector3 pos, float rotation)
		{
			sceneIndex = scene;
			position = pos;
			eulerY = rotation;
		}
	}
	
	[System.Serializable]
	public class PlayerCharacter
	{
		[HideInInspector]
		public int sceneIndex;
		[HideInInspector]
		public Vector3 position;
		[HideInInspector]
		public float eulerY;
		public GameObject prefab;
		public Texture2D picture;
		[HideInInspector]
		public bool chooseable;
		[HideInInspector]
		public bool[] components;
		[HideInInspector]
		public Stack<PlayerPosition> sceneStack = new Stack<PlayerPosition>();
		
		/// <summary>
		/// Components are written as '+'-joined "1"/"0" flags, then "~x+y+z+eulerY+scene", then one
		/// "~" group per stacked position. For example, [true,false] at (1,2,3), 90 and scene 4
		/// with an empty stack gives "1+0~1+2+3+90+4".
		/// </summary>
		public string GetComponentsToSave()
		{
			string saveComponents = string.Empty;
			
			if(components == null || components.Length == 0)
			{}
			else
			{
				for(int component = 0; component < components.Length; component++)
				{ 
					if(components[component])
						saveComponents += "1+";
					else
						saveComponents += "0+";
				}
			}
			
			// This removes the trailing '+' left by the loop.
			if(saveComponents.Length > 0)
				saveComponents =  saveComponents.Substring(0, saveComponents.Length-1);
			
			//Save Position
			saveComponents += "~" + position.x + "+" + position.y + "+" + position.z + "+" + eulerY + "+" + sceneIndex;
			
			//Save Scene-Stack
			if(sceneStack.Count > 0)
			{
				// Stack.ToArray lists the most recent push first, so the saved groups run from the
				// newest to the oldest.
				PlayerPosition[] positions = sceneStack.ToArray();
				for(int cursor = 0; cursor < positions.Length; cursor++)
				{
					saveComponents += "~" + positions[cursor].position.x + "+" + positions[cursor].position.y + "+" + positions[cursor].position.z + "+" + positions[cursor].eulerY + "+" + positions[cursor].sceneIndex;
				}
			}
			
			return saveComponents;
		}

	}	
	
	public enum ObjectTypes
	{
		Far, Close, Normal
	}
	
//Config Methods
	//<Player>
	public GameObject ActivePlayerPrefab
	{
		// Depends on playerIndex being a valid index into PlayableCharacters.
		get{return PlayableCharacters[playerIndex].prefab;}
	}
	
	public int playerIndex;
	public int flashlightIndex;

	public PlayerCharacter[] PlayableCharacters; 
	public bool switchPlayer;
	
	//</Player>
	
	//<Colors>
	public Color[] colors;
	//</Colors>
	
	public LayerMask playerLayer;
	
	public GameObject activeLookAt;
	
	public GameObject InteractDisplay;
	public GameObject Inventory;
	
	public GameObject[] SceneObjects;
	public GameObject[] SceneObjectsFar;
	public int globalScene;
	
	public GameObject flashlightObject;
	
	public int globalPlayerSwitchObject;
	
	public float highLightDuration = 1f;
	public float highLightFrequency = 1f;
	public float highLightTimer = 0f;
	
	public GameObject permanentSelection;
	
	public int currentPlayerScreenplay;
	public int currentSceneScreenplay;

// Save
	public ArrayList walkMeshLayers = new ArrayList();
	
	public LayerMask visibleInCloseUp;
	
	public bool frustrumSelection = true;
	public bool farSelection = true;
	public bool mouseSelection = true;
	
	public GameObject _selectedObj;
	private bool blockSelection;

	public LayerMask farSelectionLayerMask;
	public LayerMask mouseSelectionLayerMask;
	
	public int projectState = 1;
	public int testState = 1;
	public int increaseState = 1;
	
	public bool choosableBetweenPlayers = false;
	
	public int releaseState;
	
	public void Update()
	{
		// Outside the Release version, releasing Backspace deletes every save game.
		if (Input.GetKeyUp (KeyCode.Backspace) && Data.gameData.versionState != GameManagerData.VersionState.Release)
		{
			SaveGameManager.DeleteAllSaveGames();
		}
	}
	
	public GameObject SelectedObject
	{
		get{return _selectedObj;}	
	}
	
//other Methods

	//<Interpreter>

	

	//<Award>
	void Awake () {
		// Code that reads Data.MGS needs this Awake to have run first.
		Data.MGS = this;
	}
	//</Award>
	
	void Start () {
	}

	/// <summary>
	/// Switches to the first chooseable character other than the active one. The argument uses the
	/// script-order form "index,now)" with its closing ')'.
	/// </summary>
	public void SwitchOnlyPossiblePlayer()
	{
		if(choosableBetweenPlayers)
		{
			
			for(int player = 0; player < PlayableCharacters.Length; player++)
			{
				if(player != this.playerIndex && PlayableCharacters[player].chooseable == true)
				{
					ScriptInterpreter.SwitchPlayer(player+",now)");
					break;
				}
			}
		}
	}
	
	public void SwitchPlayer(int index, bool _switchPlayer)
	{
		print("SwitchPlayer in MGS: "+ _switchPlayer);
		playerIndex = index;
		
		// Column 3 of the screenplay row mirrors the active player index so scripts can read it.
		Data.aObj[currentPlayerScreenplay,3] = index.ToString();
		
		switchPlayer = _switchPlayer;
		
		if(!choosableBetweenPlayers)
		{
			OnlyActivePlayerChoosable();
		}
	}
	
	/// <summary>
	/// Stores the flashlight state as the text "true" or "false" in the flashlight row of
	/// Data.aObj.
	/// </summary>
	public void SwitchFlashlight(bool power)
	{
		if (power == true)
		{Data.aObj[flashlightIndex,3] = "true";
		}
		else
		{Data.aObj[flashlightIndex,3] = "false";
		}
	}
	
	public void InitializeFlashlight()
	{
	}
	
	public void GetPlayerTransformData(int _playerIndex, GameObject player)
	{	
		PlayableCharacters[_playerIndex].position = player.transform.position;
		PlayableCharacters[_playerIndex].eulerY = player.transform.eulerAngles.y;
	}
	
	public void SaveToPlayerStack(int _playerIndex, int _sceneIndex, Vector3 pos, float rotation)
	{
		print("SaveToPlayerStack Index: " + _playerIndex );

		// A missing or empty stack is replaced by a new one before the push; an empty stack loses
		// nothing by this.
		if(PlayableCharacters[_playerIndex].sceneStack == null || PlayableCharacters[_playerIndex].sceneStack.Count <= 0)
		{	PlayableCharacters[_playerIndex].sceneStack = new Stack<PlayerPosition>();	}

		print(PlayableCharacters[_playerIndex].sceneStack.Count);
		PlayableCharacters[_playerIndex].sceneStack.Push(new PlayerPosition(_sceneIndex,pos,rotation));
		print(PlayableCharacters[_playerIndex].sceneStack.Count);
	}
	
	public void GetLastSceneForPlayer(int _playerIndex)
	{
		print("LastScene Index: " + _playerIndex );
		print ("CurrentScene: " + PlayableCharacters[_playerIndex].sceneIndex);
		print(PlayableCharacters[_playerIndex].sceneStack.Count);
		
		// Stack.Pop throws InvalidOperationException on an empty stack, so a save must come before
		// each restore.
		PlayerPosition popPlayerPosition = PlayableCharacters[_playerIndex].sceneStack.Pop();
		
		PlayableCharacters[_playerIndex].sceneIndex = popPlayerPosition.sceneIndex;
		PlayableCharacters[_playerIndex].position = popPlayerPosition.position;
		PlayableCharacters[_playerIndex].eulerY = popPlayerPosition.eulerY;
		
		print ("CurrentScene: " + PlayableCharacters[_playerIndex].sceneIndex);
	}
	
	public void ReportObjectInFrustrum(GameObject Obj)
	{

		if(frustrumSelection)
		{

		}

	}

	public void UpdateSelectedObject(GameObject Obj)
	{

	}	
	
	public void UpdateSelectedObject(GameObject Obj, bool highlight)
	{

	}
	
	/// <summary>
	/// More than one chooseable character enables switching; one or none disables it. For example,
	/// flags [true,true,false] set it to true.
	/// </summary>
	public void SetPlayerChooseable(int playerIndex, bool choosable)
	{
		PlayableCharacters[playerIndex].chooseable = choosable;
		
		int countChooseable = 0;
		for (int i = 0; i < PlayableCharacters.Length; i++) 
		{
			if (PlayableCharacters[i].chooseable)
			{
				countChooseable++;
				print("PLAYER CHOOSABLE: " + i);
			}
		}
		
		if (countChooseable > 1)
		{
			choosableBetweenPlayers = true;
			print ("SET");
		}
		else if(choosableBetweenPlayers == true)
		{
			choosableBetweenPlayers = false;
		}
	}
	
	public void OnlyActivePlayerChoosable()
	{
		ClearChoosability();
		SetPlayerChooseable(playerIndex, true);		
		// The call above already leaves exactly one chooseable character, so this only repeats
		// that outcome.
		choosableBetweenPlayers = false;
	}
	
	public void ClearChoosability()
	{
		for (int i = 0; i < PlayableCharacters.Length; i++) 
		{
			PlayableCharacters[i].chooseable = false;
		}		
	}
	
	public void ClearSelection()
	{

	}
	
	public void RemoveFromSelection(GameObject obj)
	{
	}	
	
	public void InteractWithObj(bool walk)
	{

	}
	
	public void LookAtObj(bool walk)
	{

	}
	
	public void BlockSelection()
	{
	}
	
	public void DeblockSelection(bool FrustrumSelection, bool FarSelection, bool MouseSelection)
	{

	}
	
	public void ControlGotChanged()
	{

	}
	
	
	public void PermanentSelection(GameObject selectObj)
	{
	}
	
	public void DeactivatePermanentSelection()
	{
	}
	
	
	
	//</Interpreter>
	
	public GameObject activePointingObject;
	
	//<WalkMeshes>
	
	public void SetPlayerWalkMeshes()
	{
		// Each stored index sets bit 1 << index, so layers 3 and 5 add 8 and 32 to the mask. The
		// player must have a NavMeshAgent.
		if(Data.Player != null)
		{UnityEngine.AI.NavMeshAgent agent = Data.Player.GetComponent<UnityEngine.AI.NavMeshAgent>();
		
		foreach(int MeshLayer in walkMeshLayers)
			agent.walkableMask |= 1 << MeshLayer;
		}
	}
	
	public void ClearWalkMeshes()
	{
		if(Data.Player != null)
		{UnityEngine.AI.NavMeshAgent agent = Data.Player.GetComponent<UnityEngine.AI.NavMeshAgent>();
		
		// The bits are cleared before the list is replaced, since the loop needs the old indices.
		foreach(int MeshLayer in walkMeshLayers)
			agent.walkableMask &= ~(1 << MeshLayer);
		}
		//Clear List
		walkMeshLayers = new ArrayList();
	}
	
	/// <summary>
	/// This gives the layers as comma-separated text, such as "3,5", or an empty string when there
	/// are none.
	/// </summary>
	public string GetWalkMeshes()
	{
		if(walkMeshLayers.Count != 0)
		{
		string back = string.Empty;
		
		for(int layerCount = 0; layerCount < walkMeshLayers.Count; layerCount++)
		{back += (walkMeshLayers[layerCount]+",");}
		
		back = back.Substring(0, back.Length-1);
		
		return back;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Blank text keeps the current layers. Otherwise the old layers are cleared from the agent and
	/// replaced, but the new ones reach the agent only through SetPlayerWalkMeshes.
	/// </summary>
	public void LoadWalkMeshes(string data)
	{
		if(data.Trim() != string.Empty)
		{
		ClearWalkMeshes();
		string[] layers = data.Split(',');
		foreach(string layer in layers)
			walkMeshLayers.Add(int.Parse(layer));
		}
	}
	
	//</WalkMeshes>
}
