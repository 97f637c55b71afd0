using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using System.IO;
using System.Text;

/// <summary>
/// The start of the game, as the GameInitialize prefab and its inspector were: creates the managers that register
/// themselves in Data with the objects their fields use, the cameras and the player prefab, keeps them over scene
/// loads, runs the start-up code and loads the main menu.
/// </summary>
[AddComponentMenu("Main/GameInitialize")]
public class GameInitialize : MonoBehaviour
{
    /// <summary> Objects that are only cloned (prefabs) wait under this inactive object. </summary>
    private Transform prefabs;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Data.Initialize();
        LoadScreenplay();
        AddOption("CamSystem", Options.OptionType.Value, false, 1);
        AddOption("Vsync", Options.OptionType.Bool, false, 0);
        AddOption("Language", Options.OptionType.Value, false, 0);
        AddOption("Shadow", Options.OptionType.Value, false, 1);
        AddOption("Sensitivity", Options.OptionType.Value, false, 1);
        AddOption("Subtitles", Options.OptionType.Value, false, 1);
        AddOption("OverallSound", Options.OptionType.Value, false, 1);
        AddOption("OverallMusic", Options.OptionType.Value, false, 1);
        AddOption("OverallSpeechSound", Options.OptionType.Value, false, 1);
        AddOption("Tutorial", Options.OptionType.Bool, true, 0);
        AddOption("RiddleHelp", Options.OptionType.Bool, true, 0);
        QualitySettingsManager.Init();

        prefabs = Part("Prefabs", null).transform;

        // cameras: the master cam with its rig, the standard cam setting "normal" at its cam, the GUI cams
        GameObject master = Part("MasterCam", null, typeof(A3MasterCam));
        A3MasterCam a3 = master.GetComponent<A3MasterCam>();
        a3.straferObject = Part("Strafer", master.transform);
        a3.scroller = Part("Scroller", a3.straferObject.transform);
        a3.adjuster = Part("Adjuster", a3.scroller.transform);
        a3.cam = Part("Cam", a3.adjuster.transform);
        a3.lookAt = Part("LookAt", master.transform);
        GameObject normal = Part("normal", a3.cam.transform, typeof(Camera), typeof(CameraUpdate));
        normal.tag = "MainCamera";
        normal.GetComponent<CameraUpdate>().tempCamHandler = Part("TempCamHandler", null);
        Part("Gui2DCam", null, typeof(Camera)).GetComponent<Camera>().enabled = false;
        Part("Gui3DCam", null, typeof(Camera)).GetComponent<Camera>().enabled = false;

        Part("GameStateManager", null, typeof(GameStateManager));
        Part("SInterpreterUpdate", null, typeof(SInterpreterUpdate));

        TextManager tm = Part("TextManager", null, typeof(TextManager)).GetComponent<TextManager>();
        tm.text = Label("SubtitleText", prefabs, Vector3.zero).gameObject;
        tm.text.AddComponent<TextManager_Object>();
        tm.panel = Picture("SubtitlePanel", tm.transform, new Vector3(0.5f, 0.1f, 0f));
        tm.textDestinationPosition = new Vector3(0.5f, 0.15f, 1f);
        tm.fadeOffset = new Vector3(0f, 0.05f, 0f);

        SoundManager sm = Part("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sm.SoundObject = Part("SoundObject", sm.transform);

        Part("SceneLoader", null, typeof(SceneLoader));

        MainGameScript mgs = Part("MainGameScript", null, typeof(MainGameScript)).GetComponent<MainGameScript>();
        mgs.globalScene = 0;
        mgs.currentSceneScreenplay = 2;
        mgs.currentPlayerScreenplay = 3;
        mgs.flashlightIndex = 4;
        mgs.PlayableCharacters = new MainGameScript.PlayerCharacter[] { new MainGameScript.PlayerCharacter(), new MainGameScript.PlayerCharacter() };
        mgs.PlayableCharacters[0].prefab = Player("Player");
        mgs.PlayableCharacters[0].chooseable = true;
        mgs.PlayableCharacters[1].prefab = ClimbingPlayer("Player2");
        mgs.playerLayer = 1 << 9;
        mgs.mouseSelectionLayerMask = ~(1 << 9);

        GameObject input = Part("Input", null, typeof(InputInterpreter), typeof(InputManager_LH2));
        InputInterpreter ii = input.GetComponent<InputInterpreter>();
        ii.virtualJoystick = Part("VirtualJoystick", input.transform, typeof(VirtualJoystick_v2));
        ii.virtualJoystick2 = Part("VirtualJoystick2", input.transform, typeof(VirtualJoystick_v2));
        ii.leftClickButton = Part("LeftClickButton", input.transform, typeof(TouchButton));
        ii.rightClickButton = Part("RightClickButton", input.transform, typeof(TouchButton));
        // the touch controls lie before their own camera, below the scenes: the joysticks at the lower corners, the click buttons above the right one
        GameObject touchCam = Part("TouchCam", input.transform, typeof(Camera));
        touchCam.GetComponent<Camera>().enabled = false;
        touchCam.transform.position = new Vector3(0f, -100f, 0f);
        TouchControl(ii.virtualJoystick, touchCam, new Vector3(-5f, -102.5f, 8f));
        TouchControl(ii.virtualJoystick2, touchCam, new Vector3(5f, -102.5f, 8f));
        TouchControl(ii.leftClickButton, touchCam, new Vector3(5f, -99f, 8f));
        TouchControl(ii.rightClickButton, touchCam, new Vector3(3f, -99f, 8f));
        Part("VirtualMouse", null, typeof(VirtualMouse));

        ObjectSelectionScript os = Part("ObjectSelection", null, typeof(ObjectSelectionScript)).GetComponent<ObjectSelectionScript>();
        os.colliderMask = ~(1 << 9);
        os.mouseSelectionLayerMask = ~(1 << 9);
        InteractDisplayTwoButton display = Part("InteractDisplay", os.transform, typeof(InteractDisplayTwoButton)).GetComponent<InteractDisplayTwoButton>();
        os.interactDisplayObj = display.gameObject;
        display.LeftSign = Picture("LeftSign", display.transform, Vector3.zero);
        display.CenterSign = Picture("CenterSign", display.transform, Vector3.zero);
        display.RightSign = Picture("RightSign", display.transform, Vector3.zero);
        display.GUI_Obj1 = Picture("InteractSymbol1", display.transform, Vector3.zero);
        display.GUI_Obj2 = Picture("InteractSymbol2", display.transform, Vector3.zero);
        display.GUI_Obj3 = Picture("InteractSymbol3", display.transform, Vector3.zero);
        display.Tooltip = Label("InteractTitle", display.transform, Vector3.zero).gameObject;
        display.RootObj = os.gameObject;

        TooltipManager tooltips = Part("TooltipManager", null, typeof(TooltipManager)).GetComponent<TooltipManager>();
        tooltips.leftSide = Picture("TooltipLeft", prefabs, Vector3.zero);
        tooltips.rightSide = Picture("TooltipRight", prefabs, Vector3.zero);

        GameObject inventar = Part("Inventar", null, typeof(InventoryData), typeof(CombinedInventory), typeof(DragDropInventory));
        InventoryData inventory = inventar.GetComponent<InventoryData>();
        inventory.addPlane = Picture("AddPlane", inventar.transform, Vector3.zero);
        inventory.addPlane.AddComponent<Position3DToGUI>();
        CombinedInventory combined = inventar.GetComponent<CombinedInventory>();
        combined.prefabIconPanel = Picture("IconPanel", prefabs, Vector3.zero);
        combined.prefabIconPanel.AddComponent<CombinedInventoryItem>();
        combined.rootPanel = Part("RootPanel", inventar.transform);
        Transform bar = combined.rootPanel.transform;
        combined.slider = Picture("Slider", bar, new Vector3(0.5f, 0.05f, 1f));
        combined.slideBar = Picture("SlideBar", bar, new Vector3(0.5f, 0.05f, 1f));
        combined.scrollBarBG = Picture("ScrollBarBG", bar, new Vector3(0.5f, 0.1f, 0f));
        combined.scrollBarBG02 = Picture("ScrollBarBG02", bar, new Vector3(0.5f, 0.1f, 0f));
        combined.arrows = Part("Arrows", bar);
        combined.leftArrow = Picture("LeftArrow", combined.arrows.transform, new Vector3(0.1f, 0.1f, 1f));
        combined.rightArrow = Picture("RightArrow", combined.arrows.transform, new Vector3(0.9f, 0.1f, 1f));
        combined.lookAtButton = Picture("LookAtButton", bar, new Vector3(0.4f, 0.25f, 1f));
        combined.useButton = Picture("UseButton", bar, new Vector3(0.5f, 0.25f, 1f));
        combined.directUseButton = Picture("DirectUseButton", bar, new Vector3(0.5f, 0.25f, 1f));
        combined.combineButton = Picture("CombineButton", bar, new Vector3(0.6f, 0.25f, 1f));
        combined.useArrow = Picture("UseArrow", bar, new Vector3(0.5f, 0.35f, 1f));
        combined.lookAtBG = Picture("LookAtBG", bar, new Vector3(0.5f, 0.5f, 0f));
        combined.combineBG = Picture("CombineBG", bar, new Vector3(0.5f, 0.5f, 0f));
        combined.lookAt3DCamera = Part("LookAt3DCamera", inventar.transform, typeof(Camera));
        combined.lookAtButtonTextures = new Texture2D[3];
        combined.useButtonTextures = new Texture2D[3];
        combined.combineButtonTextures = new Texture2D[3];
        combined.directUseButtonTextures = new Texture2D[3];
        DragDropInventory dragDrop = inventar.GetComponent<DragDropInventory>();
        dragDrop.panel3D = Part("Panel3D", inventar.transform);
        dragDrop.exitPanel = Picture("ExitPanel", inventar.transform, Vector3.zero);
        dragDrop.mainPanel = Picture("MainPanel", inventar.transform, Vector3.zero);

        DialogManager dm = Part("DialogManager", null, typeof(DialogManager)).GetComponent<DialogManager>();
        dm.activeMenuSystem = Part("DialogMenu", dm.transform, typeof(MenuSystem)).GetComponent<MenuSystem>();
        dm.timerDisplay = Part("DialogTimer", dm.transform);

        TimerModule timer = Part("TimerModule", null, typeof(TimerModule)).GetComponent<TimerModule>();
        timer.BG = Picture("TimerBG", timer.transform, new Vector3(0.5f, 0.9f, 0f));
        timer.TimeDisplay = Label("TimerText", timer.transform, new Vector3(0.5f, 0.9f, 1f));

        QuestManager quests = Part("QuestManager", null, typeof(QuestManager)).GetComponent<QuestManager>();
        quests.panel = Picture("QuestPanel", quests.transform, new Vector3(0.5f, 0.8f, 0f)).GetComponent<GUITexture>();
        quests.titleText = Label("QuestTitle", quests.transform, new Vector3(0.5f, 0.85f, 1f));
        quests.messageText = Label("QuestMessage", quests.transform, new Vector3(0.5f, 0.8f, 1f));
        quests.titleSymbolLeft = Picture("QuestSymbolLeft", quests.transform, new Vector3(0.3f, 0.85f, 1f)).GetComponent<GUITexture>();
        quests.titleSymbolRight = Picture("QuestSymbolRight", quests.transform, new Vector3(0.7f, 0.85f, 1f)).GetComponent<GUITexture>();

        TutorialManager tutorials = Part("TutorialManager", null, typeof(TutorialManager)).GetComponent<TutorialManager>();
        tutorials.display = Part("TutorialDisplay", tutorials.transform);

        InterfaceManager interfaces = Part("InterfaceManager", null, typeof(InterfaceManager)).GetComponent<InterfaceManager>();
        interfaces.panel = Part("InterfacePanel", interfaces.transform);

        ClickAction clicks = Part("ClickAction", null, typeof(ClickAction), typeof(ClickActionSequenceHandler)).GetComponent<ClickAction>();
        clicks.display = Part("ClickDisplay", clicks.transform);
        clicks.CA_SH = clicks.GetComponent<ClickActionSequenceHandler>();
        clicks.mask = -1;

        PushAction push = Part("PushAction", null, typeof(PushAction)).GetComponent<PushAction>();
        push.display = Part("PushDisplay", push.transform);

        Part("PointAndClickManager", null, typeof(PointAndClickManager)).GetComponent<PointAndClickManager>().mask = ~(1 << 9);
        Part("DynamicInteraction_Manager", null, typeof(DynamicInteraction_Manager)).GetComponent<DynamicInteraction_Manager>().colliderMask = ~(1 << 9);

        VideoManager_v2 video = Part("VideoManager", null, typeof(VideoManager_v2)).GetComponent<VideoManager_v2>();
        video.videoCam = Part("VideoCam", video.transform, typeof(Camera)).GetComponent<Camera>();
        video.pauseMenu = Part("VideoPauseMenu", video.transform);

        Part("SpeechManager", null, typeof(SpeechManager));
        Blending blend = Part("Blending", null, typeof(Blending)).GetComponent<Blending>();
        blend.plane = Picture("BlendPlane", blend.transform, new Vector3(0.5f, 0.5f, 2f));
        blend.plane.transform.localScale = Vector3.one;
        blend.plane.SetActive(false);
        blend.text = Label("BlendText", blend.transform, new Vector3(0.5f, 0.5f, 3f)).gameObject;
        LoadingScreenManager loading = Part("LoadingScreen", null, typeof(LoadingScreenManager)).GetComponent<LoadingScreenManager>();
        loading.loadingScreen = Picture("LoadingScreenPicture", loading.transform, new Vector3(0.5f, 0.5f, 2f));
        loading.loadingScreen.transform.localScale = Vector3.one;
        loading.loadingScreen.SetActive(false);
        Part("AssetBundleHandler", null, typeof(AssetBundleHandler));
        Part("LoadAssets", null, typeof(LoadAssets));
        Part("SaveGameManagerSlave", null, typeof(SaveGameManagerSlave));
        Part("CutsceneManager", null, typeof(CutsceneManager));
        Part("RumbleManager", null, typeof(ControllerRumbleManager));
        Part("SIFunctions_System", null, typeof(SIFunctions_System)).GetComponent<SIFunctions_System>().permanent = true;
        Data.SequenceHolder = Part("SequenceHolder", null);
        Part("MainMenuSystem", null, typeof(MenuSystem)).GetComponent<MenuSystem>().isActiveOnStart = true;
        Data.inGameMenu = Part("InGameMenu", null, typeof(MenuSystem));

        // the parts wake up in the order they were made, as the prefab's did
        foreach (Transform part in transform)
        {
            if (part != prefabs && part.gameObject != Data.inGameMenu)
            {
                part.gameObject.SetActive(true);
            }
        }
        CameraManager.FindCams();
    }

    IEnumerator Start()
    {
        // the managers start first
        yield return null;
        Options.LoadOptions();
        Data.LoadLocalizedTexts();
        SaveGameManager.LoadSaveGameInfos();
        Data.menuSceneIndex = Data.SearchForSceneIndex(Data.gameData.mainMenuScene).ToString();
        Data.ChangeOverallGameState(Data.GameState.MainMenu);
        Data.LoadScene(Data.menuSceneIndex, false);
    }

    /// <summary> An object under parent (a new inactive part of the start when null) with those components. </summary>
    private GameObject Part(string name, Transform parent, params Type[] components)
    {
        GameObject part = new GameObject(name);
        if (parent == null)
        {
            part.SetActive(false);
        }
        part.transform.parent = parent != null ? parent : transform;
        foreach (Type component in components)
        {
            part.AddComponent(component);
        }
        return part;
    }

    /// <summary> A blank picture (GUITexture) at a viewport position, sized by its pixel inset. </summary>
    private GameObject Picture(string name, Transform parent, Vector3 position)
    {
        GameObject picture = Part(name, parent, typeof(GUITexture));
        picture.transform.position = position;
        picture.transform.localScale = new Vector3(0f, 0f, 1f);
        return picture;
    }

    /// <summary> An empty text (GUIText) at a viewport position. </summary>
    private GUIText Label(string name, Transform parent, Vector3 position)
    {
        GUIText label = Part(name, parent, typeof(GUIText)).GetComponent<GUIText>();
        label.transform.position = position;
        return label;
    }

    /// <summary> The player prefab: a character on a NavMeshAgent, with its walking, interaction, gesture and face behaviours. </summary>
    private GameObject Player(string name)
    {
        GameObject player = Part(name, prefabs, typeof(CharacterSetup), typeof(NavMeshAgent), typeof(Animator), typeof(CharacterController),
            typeof(Rigidbody), typeof(AudioSource), typeof(CharacterBehavior_v2), typeof(WalkingBehavior), typeof(InteractionBehavior),
            typeof(GesticBehavior), typeof(FacialBehavior), typeof(CharacterGamePlay));
        player.tag = "Player";
        player.layer = 9;
        CharacterSetup setup = player.GetComponent<CharacterSetup>();
        setup.HeadBone = Part("Head", player.transform);
        setup.HeadBone.transform.localPosition = new Vector3(0f, 1.7f, 0f);
        CharacterBehavior_v2 behavior = player.GetComponent<CharacterBehavior_v2>();
        behavior.skeletonRoot = Part("Root", player.transform);
        behavior.walkingBeh = player.GetComponent<WalkingBehavior>();
        behavior.interactBeh = player.GetComponent<InteractionBehavior>();
        behavior.gesticBeh = player.GetComponent<GesticBehavior>();
        behavior.facialBeh = player.GetComponent<FacialBehavior>();
        // the footsteps sound at the feet
        WalkingSound steps = Part("Feet", player.transform, typeof(WalkingSound)).GetComponent<WalkingSound>();
        steps.walkSound = Resources.Load<AudioClip>("Sounds/Effects/Footsteps/StepWalk");
        steps.runSound = Resources.Load<AudioClip>("Sounds/Effects/Footsteps/StepRun");
        player.GetComponent<WalkingBehavior>().walkingSound = steps;
        player.GetComponent<Rigidbody>().isKinematic = true;
        // the view frustums (near and far) are triggers in front of the player, on the Frustum-Ignore layer
        CharacterGamePlay gamePlay = player.GetComponent<CharacterGamePlay>();
        gamePlay.ViewFrustum = new Collider[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject frustum = Part("ViewFrustum" + i, player.transform, typeof(BoxCollider), typeof(ViewFrustum));
            frustum.layer = 9;
            BoxCollider box = frustum.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 3f + 3f * i);
            box.size = new Vector3(6f, 2f, 6f + 6f * i);
            gamePlay.ViewFrustum[i] = box;
        }
        return player;
    }

    /// <summary> The second player prefab: a character on CharacterController, NavMeshAgent and Animator (CharacterBehavior_v1)
    /// who climbs and balances, with a rope as a component of its setup. </summary>
    private GameObject ClimbingPlayer(string name)
    {
        GameObject player = Part(name, prefabs, typeof(CharacterSetup), typeof(NavMeshAgent), typeof(Animator), typeof(CharacterController),
            typeof(Rigidbody), typeof(AudioSource), typeof(CharacterBehavior_v1), typeof(ClimbHandler), typeof(BalanceHandler), typeof(CharacterGamePlay));
        player.tag = "Player";
        player.layer = 9;
        player.GetComponent<Rigidbody>().isKinematic = true;
        player.GetComponent<ClimbHandler>().enabled = false;
        Part("Body", player.transform, typeof(MeshRenderer));
        CharacterSetup setup = player.GetComponent<CharacterSetup>();
        setup.HeadBone = Part("Head", player.transform);
        setup.HeadBone.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        CharacterSetup.CharacterComponent rope = new CharacterSetup.CharacterComponent();
        rope.name = "Rope";
        rope.objects = new GameObject[] { Part("Rope", player.transform, typeof(MeshRenderer)) };
        setup.components = new CharacterSetup.CharacterComponent[] { rope };
        CharacterBehavior_v1 behavior = player.GetComponent<CharacterBehavior_v1>();
        behavior.skeletonRoot = Part("Root", player.transform);
        behavior.extraCollider = new GameObject[] { Part("ExtraCollider", player.transform) };
        behavior.walkSpeed = 10f;
        behavior.runSpeed = 20f;
        behavior.sneakSpeed = 5f;
        behavior.sneakRunSpeed = 10f;
        behavior.runTreshold = 0.75f;
        behavior.externRotationSpeed = 360f;
        // the view frustums (near and far), as the first player's
        CharacterGamePlay gamePlay = player.GetComponent<CharacterGamePlay>();
        gamePlay.ViewFrustum = new Collider[2];
        for (int i = 0; i < 2; i++)
        {
            BoxCollider box = Part("ViewFrustum" + i, player.transform, typeof(BoxCollider), typeof(ViewFrustum)).GetComponent<BoxCollider>();
            box.gameObject.layer = 9;
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 3f + 3f * i);
            box.size = new Vector3(6f, 2f, 6f + 6f * i);
            gamePlay.ViewFrustum[i] = box;
        }
        return player;
    }

    /// <summary> A part of the touch control at a place before the touch camera: a joystick reads the touches on its plane and moves
    /// its stick; a touch button is hit on its own collider. </summary>
    private void TouchControl(GameObject control, GameObject cam, Vector3 position)
    {
        control.transform.position = position;
        VirtualJoystick_v2 joystick = control.GetComponent<VirtualJoystick_v2>();
        if (joystick != null)
        {
            joystick.cam = cam;
            joystick.xSensitive = 0.5f;
            joystick.ySensitive = 0.5f;
            joystick.clickPlane = Part(control.name + "Plane", control.transform, typeof(BoxCollider));
            joystick.clickPlane.transform.localPosition = Vector3.zero;
            joystick.clickPlane.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.1f);
            joystick.Stick = Part(control.name + "Stick", control.transform);
        }
        else
        {
            control.GetComponent<TouchButton>().cam = cam;
            control.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.1f);
        }
    }

    private static void AddOption(string name, Options.OptionType type, bool state, float value)
    {
        Options.Option option = new Options.Option();
        option.name = name;
        option.type = type;
        option.StateIfBool = state;
        option.Value = value;
        Options.optionTable[name] = option;
    }

    /// <summary> Loads the screenplay: the downloaded one in ExternResources if there is one, else Resources "Screenplays/screenplay".
    /// Line 0 is the order, each further line one tab-separated row of 16 cells, as SIFunctions_System.LoadScreenPlay reads a download. </summary>
    public static void LoadScreenplay()
    {
        string filePath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            filePath = Application.persistentDataPath + "/";
        else
        {
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/ExternResources/";
        }
        string temp;
        if (File.Exists(filePath + "screenplay.txt"))
            temp = File.ReadAllText(filePath + "screenplay.txt");
        else
            temp = Encoding.UTF8.GetString(((TextAsset)Resources.Load("Screenplays/screenplay", typeof(TextAsset))).bytes);

        string[] texts = temp.Split("\n"[0]);
        string[] tempArray = texts[0].Split(","[0]);
        Data.screenplayOrder = new int[tempArray.Length];
        for (int j = 0; j < tempArray.Length; j++)
        {
            if (tempArray[j].Trim() != string.Empty)
                Data.screenplayOrder[j] = int.Parse(tempArray[j].Trim());
            else
                Data.screenplayOrder[j] = j;
        }
        Data.aObj = new string[texts.Length - 1, 16];
        Data.aObjReset = new string[texts.Length - 1, 16];
        for (int j = 1; j < texts.Length; j++)
        {
            string[] cells = texts[j].Split("\t"[0]);
            for (int k = 0; k < cells.Length; k++)
                Data.aObj[j - 1, k] = cells[k];
        }
        Data.scriptLength = Data.aObj.GetLength(0);
        Data.cellCount = Data.aObj.Length;
        Data.StoreFreshScript();
    }
}
