using System.Collections;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary> Static class who contains mostly public, static variables or gameobjects. </summary>
[AddComponentMenu("Global/Data")]
public class Data : MonoBehaviour
{
    /// <summary> Contains the gameplay infos of old A3 </summary>
	public static GameManagerData gameData;
    /// <summary> Contains infos about the render queues </summary>
	public static RenderQueueManagerData renderQueueData;

    /// <summary> Activates default player and camera. Deactivates scriptInterpreter MainScript. </summary>
    public static bool editorMode = false;
    /// <summary> Activates default player, camera and starts MainScript from beginning </summary>
    public static bool testMode = false;
    /// <summary> Triggers dowload of screenplaya every start instead of local loading </summary>
	public static bool downloadScript = false;
	public static bool skipRunning = false;
    /// <summary> Disables blending on scene end (to select scene to load next). </summary>
	public static bool skipBlending = false;
    /// <summary> Index of used player. </summary>
	public static int editorModePlayer = 0;
    /// <summary> Prints out msg if important break is done. </summary>
	public static bool enableEditorBreak = false;
    /// <summary> Triggers start of engine. </summary>
    private static bool startEngineOnPlay;

    /// <summary> Previously loaded scene </summary>
	private static string PreviousScene;
    /// <summary> Scene to load after next loading screen </summary>
	public static string SceneToLoad;
    public static AssetBundleHandler assetBundleHandler;
    public static Dictionary<string, bool> bundlesLoaded;
    /// <summary> Main script singleton </summary>
    public static MainGameScript MGS;
    /// <summary> Active player </summary>
    private static GameObject _player;
    public static CharacterSetup.CharacterTypes playerType = CharacterSetup.CharacterTypes.Playable;
    /// <summary> Active vehicle </summary>
    public static GameObject activeCar;
    /// <summary> Scene loader singleton </summary>
    public static SceneLoader sceneLoader;
    /// <summary> Sequence container </summary>
    public static GameObject SequenceHolder = null;

    /// <summary> Defines current  game active GameState </summary>
    public static GameState gameState { get { return gameStateManager.ActiveGameState(); } }
    /// <summary>
    /// Both properties throw NullReferenceException until gameStateManager is assigned.
    /// </summary>
    public static GameState overallGameState { get { return gameStateManager.OverallGameState(); } }

    /// <summary> Game state manager singleton </summary>
    public static GameStateManager gameStateManager;
    /// <summary> Menu system of pause menu </summary>
    public static MenuSystemInterface menuSystem;
    public static TimerModule timerModule = null;
    /// <summary> VirtualMouse manager singleton  </summary>
    public static VirtualMouse mouse = null;
    /// <summary> InputInterpreter singleton  </summary>
    public static InputInterpreter inputInterpreter = null;
    /// <summary> Input manager singleton  </summary>
    public static InputManager inputManager = null;
    /// <summary> Text manager singleton  </summary>
    public static TextManager TM = null;
    /// <summary> Sound  manager singleton  </summary>
    public static SoundManager SoundM = null;
    /// <summary> Blending manager singleton  </summary>
    public static Blending blend = null;
    /// <summary> Image Effect manager singleton, applied on camera  </summary>
    public static ImageEffectManager imageEffectManager = null;
    /// <summary> Loading Screen manager singleton  </summary>
    public static LoadingScreenManager loadScreenManager = null;
    /// <summary> Controller Rumble manager singleton  </summary>
    public static ControllerRumbleManager rumbleManager = null;
    /// <summary> Videos playing manager singleton  </summary>
    public static VideoManager videoManager = null;
    public static VideoManager_MMT videoManager_MMT = null;
    /// <summary> Videos playing manager singleton  </summary>
    public static VideoManager_v2 videoManager2 = null;
    public static SpeechManager speechManager;
    /// <summary> Script Konsole singleton  </summary>
    public static ScriptKonsole konsole;
    /// <summary> GameOver text, deprecated  </summary>
    public static GameObject GameOverText;
    /// <summary> Pause menu game object  </summary>
    public static GameObject inGameMenu;

    /// <summary> Menu Manager singleton  </summary>
    public static MenuManager menuManager;
    /// <summary> Tooltip manager singleton  </summary>
    public static TooltipManager tooltipManager;
    /// <summary> Tutorial manager singleton  </summary>
    public static TutorialManager tutManager;
    public static TutorialManagerOverlay tutManagerOverlay;
    /// <summary> Quest manager singleton  </summary>
    public static QuestManager questManager;
    /// <summary> Timer Display singleton  </summary>
    public static TimerDisplay timerDisplay;
    /// <summary> Interface manager singleton  </summary>
    public static InterfaceManager interfaceManager;
    /// <summary> Material Manager singleton  </summary>
    public static MaterialManager materialManager;
    /// <summary> Render settings manager singleton  </summary>
    public static RenderSettingsHandler renderSettingsHandler;
    public static LightHandler lightHandler;
    public static CutsceneManager cutsceneManager;
    public static ScrollCamera_Manager scrollCamManager;
    /// <summary> Scene Infos singleton, attached to current scene object  </summary>
    public static SceneInfos sceneInfos;
    /// <summary> Perspective Manager singleton, deprecated  </summary>
    public static PerspectiveManager perspectiveManager;
    /// <summary> Click action manager singleton  </summary>
    public static ClickAction clickAction;
    public static PushAction pushAction;
    /// <summary> Dialog menu singleton  </summary>
    public static DialogMenu dialogMenu;
    /// <summary> Inventar container singleton  </summary>
    public static GameObject Inventar;
    /// <summary> ObjectSelection manager singleton  </summary>
    public static ObjectSelectionScript objectSelectionScript;
    /// <summary> Dialog manager singleton  </summary>
    public static DialogManager dialogManager;
    /// <summary> Active minigame singleton  </summary>
    public static MiniGame activeMiniGame;
    public static PointAndClickManager pointNClickManager;
    public static DiaryModule diaryModule;
    public static DynamicInteraction_Manager dynInteractManager;
    public static MESS_MainScript MESS;
    public static GCPresentationScript skip;
    public static FlashlightOnCamera flashOnCam;
    public static LoadAssets loadAssets;
    public static bool firstStart;

    /// <summary> Bool if options gona load in menu  </summary>
    public static bool loadOptions = false;
    /// <summary> Bool if already loaded in menu  </summary>
    public static bool optionsGotLoadedInMenu = false;
    /// <summary> Bool if mouse is hovering a UI button. </summary>
    public static bool UI_MouseOver = false;
    /// <summary> Bool if whole script is processed </summary>
    public static bool gameInitialized = false;

    /// <summary> Bool if debug mode. Enables file debug output, performance output and Konsole. </summary>
    public static bool debugMode = false;
    /// <summary> Name of debug file </summary>
    [HideInInspector]
    public static string LogName;
    /// <summary> List with debug entries </summary>
    private static ArrayList ErrorLog = new ArrayList();
    /// <summary> Bool if performance infos should be written in Debug text. </summary>
    public static bool showStatistics = false;
    public static bool keepLogFile = false;
    public static bool enableKonsole = false;

    /// <summary> GameState used while pausing. </summary>
    public static GameState gameStateForPause;
    public static bool paused = false;

    public static bool sync = false;


    /// <summary> Number of script entries (rows) </summary>
    public static int scriptLength = 0;
    /// <summary> Number of colums in script </summary>
    public static int cellCount = 0;
    /// <summary> MainScript string array </summary>
    public static string[,] aObj;
    /// <summary> Backup string array if objects changes it original state. Can be restored by Data.LoadFreshScript </summary>
	public static string[,] aObjReset;
    /// <summary> Complete screenplay string array for scripted dialogs </summary>
	public static string[] aText;
    /// <summary> Index orders how screenplay is used. The beginning of one dialog box determines its place. </summary>
	public static int[] screenplayOrder;

    public static int activeCloseUp = 0;

    /// <summary> Index of currently active scene </summary>
    public static int currentSceneIndex = 0;

    /// <summary> Index of Main Menu scene </summary>
    public static string menuSceneIndex;
    /// <summary> Hashtable with all scene entries and their list of objects </summary>
    public static Hashtable aSceneObj;
    /// <summary> Array with indices of each scene entrie </summary>
    public static int[] aSceneIndices;
    public static Hashtable speakerTable;
    public static Hashtable Waypoints;
    /// <summary> Names of all major tags from MainGameScript </summary>
    /// 
    /// <remarks> Rows of a screenplay entry containing all basic infos of an object from MainScript </remarks>
    public enum ObjColumns
    {
        type = 0,
        /// <summary>
        /// Several names share one value, because a column's meaning depends on the row type. C#
        /// allows this. ToString() on such a value may print either name, so parse and compare by
        /// int.
        /// </summary>
        scene_name = 1, inv_icon = 2, scene_unity_name = 2,
        active = 3, values = 3,
        waypoint = 4, display_name = 4,
        lookat_point = 5, name = 6, tooltip = 6,
        actionAni = 7,
        axe = 8, flag = 8,
        flag2 = 9,
        flag3 = 10,
        look = 11, flag4 = 11,
        kombi = 12,
        interact = 13,
        /// <summary>
        /// Same column as kombi (12).
        /// </summary>
        animationState = 12,
        sceneObjs = 14, kombiList = 14,
        orderIndex = 15
    }
    /// <summary> Flags of ObjColumn "type" </summary>
    public enum ObjTypes { 
        Scene          = 0,  Button =  1,  Object    =  2,  Inv_Object      =  3,  Door     =  4,  DialogQ =  5,
            Dialog     =  6,  DialogEnd  = 7,  Var    =  8,   Sequence       =  9,  Player   =  10,  HotSpot =  11,
            Menu       =  12,
        SceneKombination = 20, InvKombination   = 21
    };
    /// <summary> Flags of ObjColumn "flag" </summary>
    public enum Flags
    {
        Use = 0, OnlyTooltip = 1, PickUp = 2, NoInteraction = 4, Push = 5, Open = 6, Close = 7,
        Switch = 8
    }
    /// <summary> Flags of ObjColumn "flag2" </summary>
    public enum WalkFlags
    {
        NoLook = 0, Walk = 1, NoInteract = 2
        , Never = 3
    }
    /// <summary> Flags of ObjColumn "flagSpecial" </summary>
    public enum SpecialFlags
    {
        /// <summary>
        /// OnMouseCombination and DirectUse are both 1. isUsable and isCombineable compare column 8
        /// against (int)DirectUse, so flag 1 is excluded under either name.
        /// </summary>
        Normal = 0, OnMouseCombination = 1
        , DirectUse = 1, AllowDuplicates = 3
        , EarlyAction = 5
    }

    /// <summary> Possible game states </summary>
    public enum GameState
    {
        Loading = 0, MainMenu, InGameMenu, Normal, Inventar
        , Click, Climb, Push, Cutscene, Dialog, CloseUp
        , Balance, Travel, MiniGame, Driving, Konsole, Tutorial, Shooting, Diary, Pause
    }
    /// <summary> Possible touch action states </summary>
    private enum touchFeedbacks { hide, mouseOver, combination, noCombinaton };


    /// <summary> Gameobject property which return Data.player, e.g. Actually active player </summary>
    public static GameObject Player
    {
        get
        {
            return _player;
        }
        set
        {
            _player = value;
            // Runs on every assignment, including null and re-assigning the same object.
            PlayerGotChanged();
        }
    }

    /// <summary> Called if new player was set. Sets corresponding camera frustum, sound listener and selection player. </summary>
    public static void PlayerGotChanged()
    {
        print("player got changed: " + (Options.optionTable["CamSystem"] as Options.Option).Value);
        // "CamSystem" must be present in Options.optionTable, or the cast yields null and .Value
        // throws. A value of 0 selects frustum 1; any other value selects 0.
        if ((Options.optionTable["CamSystem"] as Options.Option).Value == 0.0f)
        {
            // The frustum is set before the null check. objectSelectionScript must therefore be
            // assigned even when Player is set to null.
            objectSelectionScript.frustumIndex = 1;

        }
        else
        {
            objectSelectionScript.frustumIndex = 0;
        }

        // The listener and selection player are changed only for a non-null player.
        if (Player != null)
        {
            SoundM.ChangeListener(SoundManager.Objects.Player);
            objectSelectionScript.ChangePlayer(Player);
        }
    }

    /// <summary> Loads Data infos from Prototype and All infos from GAMEDATA to singleton values. </summary>
    public static void Initialize()
    {
        // Both assets load by path under a Resources folder. The cast throws InvalidCastException
        // if the asset has a different type. A missing asset leaves the field null.
        gameData = (GameManagerData)Resources.Load("GamePrefs/GMData");
        renderQueueData = (RenderQueueManagerData)Resources.Load("GamePrefs/RQData");
    }

    /// <summary> Loads Screenplay in text and splits to entry array. Checks local overwrites. </summary>
    public static void LoadLocalizedTexts()
    {
        print("LOAD LOCA");
        string filePath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            filePath = Application.persistentDataPath + "/";
        else
        {
            // Drops the last five characters of dataPath, then everything after the last '/'.
            // Example: "/a/b/c/Game_Data" becomes "/a/b/c/Game", then "/a/b/c", so the folder read
            // is "/a/b/c/Documents/ExternResources/".
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/ExternResources/";
        }
        print(filePath + "loca_" + LocalizationOptionsManager.GetAliasOfActiveContent("text") + ".txt");
        // An external file for the active text alias takes priority over the built-in Resources
        // copy.
        if (File.Exists(filePath + "loca_" + LocalizationOptionsManager.GetAliasOfActiveContent("text") + ".txt"))
        {
            print("EXTERN");
            ArrayList arrFileLines = new ArrayList();
            try
            {
                string line;
                // Read the file line by line.
                using (StreamReader sr = new StreamReader(filePath + "loca_" + LocalizationOptionsManager.GetAliasOfActiveContent("text") + ".txt", Encoding.Default))
                {
                    do
                    {
                        line = sr.ReadLine();
                        if (line != null)
                            arrFileLines.Add(line);
                    }
                    while (line != null);
                    sr.Close();
                }
            }
            catch (Exception)
            {
            }
            aText = new string[arrFileLines.Count];
            for (int i = 0; i < arrFileLines.Count; i++)
                aText[i] = arrFileLines[i] as string;
        }
        else
        {
            print("INTERN");
            TextAsset locaFile = (TextAsset)Resources.Load("Screenplays/loca_" + LocalizationOptionsManager.GetAliasOfActiveContent("text"), typeof(TextAsset));
            // If no resource exists for the alias, locaFile is null and .bytes throws.
            var locaText = Encoding.UTF8.GetString(locaFile.bytes);
            // Splits on '\n' only, so CRLF text keeps a trailing '\r' on each entry. ReadLine in
            // the external branch drops it.
            aText = locaText.Split(("\n")[0]);
        }
    }

    public static void LoadLocalizedTexts(string text)
    {
        aText = text.Split(("\n")[0]);
    }

    /// <summary> Best effort, to print error infos in file </summary>
    public static void AddLog(string logEntry)
    {
        // Entries are kept only while both debugMode and keepLogFile are true. The list is static,
        // so it survives scene loads.
        if (debugMode && keepLogFile) ErrorLog.Add(logEntry);
    }


    /// <summary> Creates and/or writes All debug infos in file </summary>
    public static void CreateErrorLog()
    {
        // Writes the whole list in one pass. LogName must hold a valid path when keepLogFile is
        // true.
        if (keepLogFile)
        {
            if (File.Exists(LogName))
                File.Delete(LogName);
            StreamWriter sw = File.CreateText(LogName);
            foreach (string line in ErrorLog)
                sw.WriteLine(line);
            sw.Close();
        }
    }
    /// <summary> Calls Reset of Input interpreter. </summary>
    public static void ResetInput()
    {
        // Unity's bool conversion is also false for a destroyed component, not only for null.
        if (inputInterpreter) inputInterpreter.Reset();
    }

    /// <summary> Opens General inGameMenu  and sets GameState to InGameMenu</summary>
    public static void OpenGeneralInGameMenu()
    {
        // A scene that blocks pause leaves the menu hidden and the game state unchanged.
        if (sceneInfos && sceneInfos.blockPause) return;

        inGameMenu.SetActive(true);
        // menuSystem is re-read from inGameMenu each time. inGameMenu must be assigned and carry a
        // MenuSystem component.
        menuSystem = inGameMenu.GetComponent<MenuSystem>();

        menuSystem.isActive = true;

        menuSystem.ActivateButtons();

        // The state changes only after the menu and its buttons are active.
        ChangeGameState(GameState.InGameMenu);
    }

    #region gameState
    /// <summary> Relays call to gamestate change to game state manager  </summary>
    public static void ChangeGameState(GameState newState)
    {
        gameStateManager.ChangeGameState(newState);
    }
    public static void ChangeOverallGameState(GameState newState)
    {
        gameStateManager.ChangeOverallGameState(newState);
    }
    #endregion gameState

    #region loadScene
    /// <summary> Relays call to Data.sceneLoader.LoadScene(forceSceneName, input, loaded) </summary>
    public static void LoadScene(string input, string forceSceneName, bool loaded)
    {

        // In all three load paths the camera is re-parented under its adjuster before
        // sceneLoader.LoadScene runs.
        if (CameraManager.MasterCam != null)
        {
            CameraManager.MasterCam.GetComponent<A3MasterCam>().cam.transform.parent =
                CameraManager.MasterCam.GetComponent<A3MasterCam>().adjuster.transform;
        }
        // sceneLoader takes the forced name first, so the argument order is swapped compared with
        // this method's parameters.
        sceneLoader.LoadScene(forceSceneName, input, loaded);
    }

    /// <summary> Relays call to Data.sceneLoader.LoadScene(input, loaded). </summary>
    public static void LoadScene(string input, bool loaded)
    {

        if (CameraManager.MasterCam != null)
        {
            CameraManager.MasterCam.GetComponent<A3MasterCam>().cam.transform.parent =
                CameraManager.MasterCam.GetComponent<A3MasterCam>().adjuster.transform;
        }
        sceneLoader.LoadScene(input, loaded);
    }
    /// <summary> Relays call to Data.sceneLoader.LoadScene(sceneIndex.ToString(), false, true) </summary>
    public static void LoadSceneOfOtherPlayer(int sceneIndex)
    {
        print("GameState vor weshsel " + gameState);
        if (CameraManager.MasterCam != null)
        {
            CameraManager.MasterCam.GetComponent<A3MasterCam>().cam.transform.parent =
                CameraManager.MasterCam.GetComponent<A3MasterCam>().adjuster.transform;
        }
        // The index is passed as a string in the input position.
        sceneLoader.LoadScene(sceneIndex.ToString(), false, true);
    }
    #endregion loadScene

    #region combi
    /// <summary> Returns entrie index of a combination. Or -1 if combination of objects is not written in script. </summary>
    public static int GetKombination(int obj1, int obj2)
    {
        print("kombis 01 " + obj1 + " - " + obj2);
		// Combining an object with itself returns -2, not -1, so callers can tell this case apart
		// from "no combination".
		if( obj1 == obj2)
			return -2;
        Data.print("kombis 02");
        // Column 14 (kombiList) holds comma-separated row indices. Each listed row keeps its
        // partner object's index in column 12 (kombi). Every part must parse as an int, or
        // int.Parse throws. Example: aObj[5,14]="40,41" and aObj[41,12]="7" make
        // GetKombination(5,7) return 41.
        if (aObj[obj1, 14].Trim() != string.Empty)
        {
            Data.print("kombis gefunden");
            string [] order = aObj[obj1, 14].Split(","[0]);
			if (order!=null && order.Length > 0 && order[0].Trim() != string.Empty)
			{
                Data.print("kombis vorhanden");
                for(int i=0; i<order.Length; i++)
				{
                    Data.print(order[i]);
                    int index = int.Parse(order[i]);
                    print("Index: " + index + " Kombi: " + aObj[index, 12]);
                    if (int.Parse(aObj[index, 12]) == obj2)
					{
						// A matching row whose column 3 is "1" returns -1 at once. Later entries
						// in the list are not searched.
						if( aObj[index, 3]!="1" )
							return index;
						else
							return -1;
					}
				}
			}
		}
		
		// The lookup runs in both directions, so a combination written only on obj2's row is still
		// found. obj1's list is checked first and wins when both match.
		if (aObj[obj2, 14].Trim() != string.Empty)
		{
			string [] order = aObj[obj2, 14].Split(","[0]); 
			if (order!=null && order.Length > 0 && order[0].Trim() != string.Empty)
			{
				for(int i=0; i<order.Length; i++)
				{
					int index = int.Parse(order[i]);
					if( int.Parse(aObj[index, 12]) == obj1 )
					{
						if( aObj[index, 3]!="1" )
							return index;
						else
							return -1;
					}
				}
			}
		}
        return -1;
    }
    #endregion combi

    #region needToDecide
    /// <summary> Returns if character needs to look at object, decided by its look flag. </summary>
    public static bool GetNeedToLook(int index, int rootObj, bool look)
    {
        // True only when column 4 is empty and column 9 is exactly "1". Every other value,
        // including "Not Look", gives false.
        if (aObj[index, 4] != string.Empty)
            return false;
        print("Flag: " + aObj[index, 9]);
        if (aObj[index, 9] == "1")
            return true;
        else
        {
            if (aObj[index, 9] == "Not Look")
                return false;
        }

        return false;
    }

    /// <summary> Returns if character need to watch to object. If not that means he could execute his action turn modus directly. </summary>
    public static bool GetNeedToLook(int index, bool look)
    {
        // An empty column 5 (lookat_point) means no look. Otherwise column 9 must parse as an int.
        // With look, 0 and 1 give true; without it, 2 and 1 give true.
        if (aObj[index, 5] == string.Empty)
            return false;

        if (look)
        {
            if (int.Parse(aObj[index, 9]) == 0 || int.Parse(aObj[index, 9]) == 1)
                return true;
            return false;
        }
        else
        {
            if (int.Parse(aObj[index, 9]) == 2 || int.Parse(aObj[index, 9]) == 1)
                return true;
            return false;
        }
    }
    /// <summary> Returns if character needs to walk to object, decided by its walk flag or else by the root object. </summary>
	public static bool GetNeedToWalk(int index, int rootObj, bool interact)
	{
        print("Flag: " + aObj[index, 9]);
        // Column 9 "1" forces walking and "Not Walk" prevents it. Any other value defers to
        // rootObj, always with interact = true.
        if (aObj[index, 9] == "1")
            return true;
        else
        {
            if (aObj[index, 9] == "Not Walk")
                return false;
        }

        return GetNeedToWalk(rootObj, true);
    }
    /// <summary> Returns if character needs to walk to object. </summary>
	public static bool GetNeedToWalk(int index, bool interact)
	{
        // An empty column 4 (waypoint) means there is nowhere to walk to. Column 9 then follows
        // the same 0/1 and 2/1 rule as GetNeedToLook.
        if (aObj[index, 4] == string.Empty)
			return false;
		
		if(interact)
		{
			if(int.Parse(aObj[index, 9]) == 0 || int.Parse(aObj[index, 9]) == 1)
				return true;
			return false;
		}
		else
		{
			if(int.Parse(aObj[index, 9]) == 2 || int.Parse(aObj[index, 9]) == 1)
				return true;
			return false;
		}
	} 
	#endregion needToDecide

    /// <summary> Returns if mouseOver feedback should be shown for this object. </summary>
    public static bool isHighlightable(int index)
    {
        // The comparison is exact and case-sensitive. "True" or "1" does not count.
        return aObj[index, 3] == "true" || aObj[index, 3] == "hide";
    }
    /// <summary> Passes integer conversion for object without interactBlocking. </summary>
    public static bool isUsable(string index, bool interact)
    {
        return isUsable(int.Parse(index), interact);
    }
    /// <summary> Returns if object should show use feedback (focus on mouseover). </summary>
    public static bool isUsable(int index, bool interact)
    {
        // Column 13 (interact) must be non-empty. Column 8 must parse as an int and be neither 4
        // nor 1. Example: flag "2" gives true, "4" gives false, "" throws FormatException.
        return aObj[index, 13] != string.Empty && int.Parse(aObj[index, 8]) != 4 && int.Parse(aObj[index, 8]) != (int)SpecialFlags.DirectUse;
    }

    /// <summary> Helper method returns if object can be combined with other object without taking active object rootcheck into account. </summary>
	public static bool isCombineable(string index)
	{
		return isCombineable(int.Parse(index));
	}
    /// <summary> Returns if object may be combined with other object, e.g. its flag is neither 4 nor DirectUse. </summary>
    public static bool isCombineable(int index)
    {
        Debug.Log("Test");
        return int.Parse(aObj[index, 8]) != 4 && int.Parse(aObj[index, 8]) != (int)SpecialFlags.DirectUse;
    }
    /// <summary> Calls ScriptInterpreter.SetAction. </summary>
    public static void scriptParameterAction(int index, string parameter)
	{
		// Column 3 is written before SetAction, so the interpreter reads the new parameter for
		// this row.
		aObj[index, 3] = parameter;
		ScriptInterpreter.SetAction(index);
	}

    /// <summary> Returns index of object in currently loaded scene and its commands. </summary>
    public static int SearchForObjectIndex(string name, int sceneIndex)
    {
        // The scan starts on the row after the scene row. It ends at the next Scene row: setting i
        // to scriptLength exits the loop. Only objects of that scene match, and -1 means not
        // found.
        for (int i = sceneIndex + 1; i < scriptLength; i ++)
        {
            if (int.Parse(aObj[i, (int)ObjColumns.type]) == (int)ObjTypes.Scene)
            {
                i = scriptLength;
            }
            else if (aObj[i, (int)ObjColumns.scene_name] == name)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary> Returns scene index for scene of "name". </summary>
    public static int SearchForSceneIndex(string name)
    {
        for (int i = 0; i < scriptLength; i ++)
        {
            // Column 2 is read under its scene_unity_name meaning. The first matching row is
            // returned.
            if (int.Parse(aObj[i, (int)ObjColumns.type]) == (int)ObjTypes.Scene && aObj[i, 2] == name)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary> Searches for inventory object. </summary>
    public static int SearchForInvObjectIndex(string name)
    {
        for (int i = 0; i < scriptLength; i ++)
        {
            if (int.Parse(aObj[i, (int)ObjColumns.type]) == (int)ObjTypes.Inv_Object && aObj[i, 2] == name)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary> Creates backup of aObj command array. </summary>
    public static void StoreFreshScript()
    {
        // Array.Copy treats both 2-D arrays as flat row-major sequences. aObjReset must already
        // exist with at least aObj.Length elements, or the copy throws. Strings are immutable, so
        // copying references is enough for a later restore.
        Array.Copy(aObj, aObjReset, aObj.Length);
    }

    /// <summary> Overrides complete aObj array with its original backup. </summary>
    public static void LoadFreshScript()
    {
        // Copies aObj.Length elements back. This assumes aObj has not been reallocated with a
        // different size since StoreFreshScript.
        Array.Copy(aObjReset, aObj, aObj.Length);
    }
}
