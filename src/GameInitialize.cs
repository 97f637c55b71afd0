/*
 * Builds the game's start-up object tree in code. Awake creates the managers, cameras, GUI
 * elements and two player prefabs as children of this object, fills their fields, and then
 * activates the top-level parts in creation order. After that it builds the option menu, the
 * requester and the in-game menu buttons, which stay inactive. Top-level parts start inactive, so
 * the components added to them don't run Awake until all wiring is done. Objects under the Prefabs
 * part are never activated and serve only as clone sources. Start waits one frame, then loads the
 * options, texts and save infos and loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.AI;
using RenderHeads.Media.AVProVideo;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Localization;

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

    /// <summary>
    /// The order of steps matters. Data is initialised, the screenplay is read and the options are
    /// registered before any part wakes. Parts are activated only after every field is set. The
    /// menus built after the activation loop keep inactive, because nothing activates them
    /// afterwards.
    /// </summary>
    void Awake()
    {
        // DontDestroyOnLoad acts on this root object. Part parents every object either to a given
        // parent inside this tree or to this transform, so the whole tree survives scene loads
        // with it.
        DontDestroyOnLoad(gameObject);
        // Data.Initialize runs first, because LoadScreenplay right after it writes the screenplay
        // tables into Data.
        Data.Initialize();
        LoadScreenplay();
        // Options are registered with their defaults before QualitySettingsManager.Init and before
        // any part wakes. Bool options carry their state: Vsync off, Tutorial and RiddleHelp on.
        // Value options carry their number: Language 0, every other one 1.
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

        // The activation loop skips the Prefabs part, so everything placed under it stays inactive
        // and is only cloned.
        prefabs = Part("Prefabs", null).transform;

        // cameras: the master cam with its rig, the standard cam setting "normal" at its cam, the GUI cams
        GameObject master = Part("MasterCam", null, typeof(A3MasterCam));
        // The rig is a chain: Strafer under the master, Scroller under Strafer, Adjuster under
        // Scroller, and Cam under Adjuster. Moving an outer link carries all inner ones, and the
        // normal camera sits at the end of the chain. LookAt hangs directly under the master.
        A3MasterCam a3 = master.GetComponent<A3MasterCam>();
        a3.straferObject = Part("Strafer", master.transform);
        a3.scroller = Part("Scroller", a3.straferObject.transform);
        a3.adjuster = Part("Adjuster", a3.scroller.transform);
        a3.cam = Part("Cam", a3.adjuster.transform);
        a3.lookAt = Part("LookAt", master.transform);
        GameObject normal = Part("normal", a3.cam.transform, typeof(Camera), typeof(CameraUpdate));
        // The MainCamera tag makes this camera the one Camera.main returns.
        normal.tag = "MainCamera";
        // TempCamHandler gets a null parent, so it becomes its own top-level part under this
        // object rather than a child of the camera.
        normal.GetComponent<CameraUpdate>().tempCamHandler = Part("TempCamHandler", null);
        // its image effects and animation (gameOver switches them on and plays CamGameOver), the image effect manager that knows them
        normal.AddComponent<ColorCorrectionCurves>().enabled = false;
        normal.AddComponent<ScreenOverlay>().enabled = false;
        normal.AddComponent<Animation>();
        // The image effect manager's standardCamera is the same object that carries the two
        // effects and the Animation.
        Part("ImageEffectManager", null, typeof(ImageEffectManager)).GetComponent<ImageEffectManager>().standardCamera = normal;
        Part("ScrollCamera_Manager", null, typeof(ScrollCamera_Manager));
        FlashlightOnCamera flashOnCam = Part("FlashlightOnCamera", null, typeof(FlashlightOnCamera)).GetComponent<FlashlightOnCamera>();
        // The light is a child of the FlashlightOnCamera part, so it stays dormant until that part
        // is activated.
        flashOnCam.FlashlightOnCam = Part("FlashlightOnCam", flashOnCam.transform, typeof(Light));
        // Both GUI cameras are created disabled.
        Part("Gui2DCam", null, typeof(Camera)).GetComponent<Camera>().enabled = false;
        Part("Gui3DCam", null, typeof(Camera)).GetComponent<Camera>().enabled = false;

        Part("GameStateManager", null, typeof(GameStateManager));
        Part("SInterpreterUpdate", null, typeof(SInterpreterUpdate));

        TextManager tm = Part("TextManager", null, typeof(TextManager)).GetComponent<TextManager>();
        // The subtitle text lies under Prefabs as a clone source. The panel is a child of the
        // TextManager and wakes with it at viewport centre, a tenth up from the bottom.
        tm.text = Label("SubtitleText", prefabs, Vector3.zero).gameObject;
        tm.text.AddComponent<TextManager_Object>();
        tm.panel = Picture("SubtitlePanel", tm.transform, new Vector3(0.5f, 0.1f, 0f));
        tm.textDestinationPosition = new Vector3(0.5f, 0.15f, 1f);
        tm.fadeOffset = new Vector3(0f, 0.05f, 0f);
        // The Game Over text is a child of the TextManager part. It is hidden here with
        // SetActive(false), so it stays hidden when its parent is activated.
        Data.GameOverText = Label("GameOverText", tm.transform, new Vector3(0.5f, 0.6f, 1f)).gameObject;
        Data.GameOverText.GetComponent<GUIText>().text = "Game Over";
        Data.GameOverText.SetActive(false);

        SoundManager sm = Part("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        // The sound object is a child of the SoundManager, so the two wake together.
        sm.SoundObject = Part("SoundObject", sm.transform);

        Part("SceneLoader", null, typeof(SceneLoader));

        // All of MainGameScript's fields are set before it wakes. Its two characters are the
        // walking Player and the climbing Player2, and only the first is chooseable.
        MainGameScript mgs = Part("MainGameScript", null, typeof(MainGameScript)).GetComponent<MainGameScript>();
        mgs.globalScene = 0;
        mgs.currentSceneScreenplay = 2;
        mgs.currentPlayerScreenplay = 3;
        mgs.flashlightIndex = 4;
        mgs.PlayableCharacters = new MainGameScript.PlayerCharacter[] { new MainGameScript.PlayerCharacter(), new MainGameScript.PlayerCharacter() };
        mgs.PlayableCharacters[0].prefab = Player("Player");
        mgs.PlayableCharacters[0].chooseable = true;
        mgs.PlayableCharacters[1].prefab = ClimbingPlayer("Player2");
        // playerLayer is the mask of layer 9 alone, the layer both player prefabs are put on. The
        // selection mask ~(1 << 9) covers every layer except 9, so selection ignores the players.
        mgs.playerLayer = 1 << 9;
        mgs.mouseSelectionLayerMask = ~(1 << 9);

        // InputInterpreter and InputManager_LH2 share one object. The joysticks, click buttons and
        // touch camera are its children, so they all wake together.
        GameObject input = Part("Input", null, typeof(InputInterpreter), typeof(InputManager_LH2));
        InputInterpreter ii = input.GetComponent<InputInterpreter>();
        ii.virtualJoystick = Part("VirtualJoystick", input.transform, typeof(VirtualJoystick_v2));
        ii.virtualJoystick2 = Part("VirtualJoystick2", input.transform, typeof(VirtualJoystick_v2));
        ii.leftClickButton = Part("LeftClickButton", input.transform, typeof(TouchButton));
        ii.rightClickButton = Part("RightClickButton", input.transform, typeof(TouchButton));
        // the touch controls lie before their own camera, below the scenes: the joysticks at the lower corners, the click buttons above the right one
        GameObject touchCam = Part("TouchCam", input.transform, typeof(Camera));
        // The touch camera is created disabled, 100 units down, and with no rotation it looks
        // along +z. Relative to it, the joysticks lie 2.5 lower and 8 ahead at x -5 and 5. The
        // click buttons lie 1 higher, at x 5 and 3.
        touchCam.GetComponent<Camera>().enabled = false;
        touchCam.transform.position = new Vector3(0f, -100f, 0f);
        TouchControl(ii.virtualJoystick, touchCam, new Vector3(-5f, -102.5f, 8f));
        TouchControl(ii.virtualJoystick2, touchCam, new Vector3(5f, -102.5f, 8f));
        TouchControl(ii.leftClickButton, touchCam, new Vector3(5f, -99f, 8f));
        TouchControl(ii.rightClickButton, touchCam, new Vector3(3f, -99f, 8f));
        Part("VirtualMouse", null, typeof(VirtualMouse));

        ObjectSelectionScript os = Part("ObjectSelection", null, typeof(ObjectSelectionScript)).GetComponent<ObjectSelectionScript>();
        // Both masks leave out layer 9, the players' layer.
        os.colliderMask = ~(1 << 9);
        os.mouseSelectionLayerMask = ~(1 << 9);
        os.failedKombination = Resources.Load<AudioClip>("Sounds/Effects/Fail");
        // The eight interaction titles are fixed German strings and get no LocalizedText here.
        os.interactionTitles = new string[] { "Nehmen", "Benutzen", "Ansehen", "Schieben", "Öffnen", "Schließen", "Schalten", "Sprechen" };
        // The three highlight markers lie under Prefabs, each with its own texture from
        // Images/Interface.
        os.highlight2D = Picture("HighlightMarker", prefabs, Vector3.zero);
        os.highlight2D.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Interface/Highlight");
        os.doorHighlight2D = Picture("DoorHighlightMarker", prefabs, Vector3.zero);
        os.doorHighlight2D.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Interface/DoorHighlight");
        os.onMouseHighlight2D = Picture("PickUpHighlightMarker", prefabs, Vector3.zero);
        os.onMouseHighlight2D.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Interface/PickUpHighlight");
        // The interact display is a child of ObjectSelection, and its RootObj points back at that
        // object. Its three signs, three symbols and title are blank pictures and a label at the
        // origin.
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
        display.OffsetVectorTT = new Vector3(0f, 0.05f, 0f);

        TooltipManager tooltips = Part("TooltipManager", null, typeof(TooltipManager)).GetComponent<TooltipManager>();
        tooltips.leftSide = Picture("TooltipLeft", prefabs, Vector3.zero);
        tooltips.rightSide = Picture("TooltipRight", prefabs, Vector3.zero);
        tooltips.textPrefab = Label("TooltipText", prefabs, Vector3.zero).gameObject;

        // One Inventar object carries the inventory data, the bar inventory and the grid
        // inventory, so the three share a transform and wake together.
        GameObject inventar = Part("Inventar", null, typeof(InventoryData), typeof(CombinedInventory), typeof(DragDropInventory));
        InventoryData inventory = inventar.GetComponent<InventoryData>();
        // the pop-up of a received item: a quad in front of the GUI camera
        inventory.addPlane = Part("AddPlane", inventar.transform, typeof(MeshRenderer), typeof(Position3DToGUI));
        // The built-in quad mesh gives the pop-up plane its shape. Its viewport x 0.8 and y 0.2
        // place it at the lower right of the screen.
        inventory.addPlane.AddComponent<MeshFilter>().sharedMesh = Resources.GetBuiltinResource<Mesh>("Quad.fbx");
        inventory.addPlane.GetComponent<Position3DToGUI>().viewportCoordinates = new Vector3(0.8f, 0.2f, 10f);
        inventory.addInvSound = Resources.Load<AudioClip>("Sounds/Effects/InvAdd");
        CombinedInventory combined = inventar.GetComponent<CombinedInventory>();
        // The icon panel lies under Prefabs and its CombinedInventoryItem points back at the
        // inventory. The inset (-32, -32, 64, 64) centres a 64-pixel square on its position.
        combined.prefabIconPanel = Picture("IconPanel", prefabs, Vector3.zero);
        combined.prefabIconPanel.AddComponent<CombinedInventoryItem>();
        combined.prefabIconPanel.GetComponent<CombinedInventoryItem>().inventory = combined;
        combined.prefabIconPanel.GetComponent<GUITexture>().pixelInset = new Rect(-32f, -32f, 64f, 64f);
        // the bar: at the top under point and click (keyboard and touch), at the bottom with the gamepad's action buttons
        combined.defaultPanelPosition = new Vector3(-1f, -1f, 0f);
        combined.displayPositionFirst = new Vector3(0.5f, 0.9f, 2f);
        combined.displayPositionFirstAlternative = new Vector3(0.5f, 0.12f, 2f);
        combined.offset = new Vector3(0.08f, 0f, 0f);
        combined.sideOffset = new Vector3(0.04f, 0f, 0f);
        // IconLooks turns each number into a scale and half of it into alpha. Step 0 is full size
        // at alpha 0.5, step 1 is 0.8 at 0.4, and step 5 and beyond are 0. The second table keeps
        // five full-size steps at alpha 0.5.
        combined.imageChangesAwayFromCenter = IconLooks(1f, 0.8f, 0.6f, 0.4f, 0.2f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
        combined.imageChangesAwayFromCenter02 = IconLooks(1f, 1f, 1f, 1f, 1f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
        combined.tooltipOffset = new Vector3(0f, -0.07f, 0f);
        combined.mainTooltipPosition = new Vector3(0.5f, 0.35f, 0f);
        combined.inSceneTooltipPosition = new Vector3(0.5f, 0.45f, 0f);
        combined.combinePositionOne = new Vector3(0.4f, 0.5f, 2f);
        combined.combinePositionTwo = new Vector3(0.6f, 0.5f, 2f);
        combined.combineOneTooltipPosition = new Vector3(0.4f, 0.42f, 0f);
        combined.combineTwoTooltipPosition = new Vector3(0.6f, 0.42f, 0f);
        combined.freeSlotTexture = Resources.Load<Texture2D>("Images/Interface/FreeSlot");
        combined.scrollSound = Resources.Load<AudioClip>("Sounds/Effects/InvScroll");
        combined.buttonSound = Resources.Load<AudioClip>("Sounds/Effects/InvButton");
        // The change button reuses the scroll sound clip.
        combined.changeButtonSound = combined.scrollSound;
        combined.rootPanel = Part("RootPanel", inventar.transform);
        Transform bar = combined.rootPanel.transform;
        // The slider and its slide bar share a position. The slider gets references to both the
        // bar and the inventory.
        combined.slider = Picture("Slider", bar, new Vector3(0.5f, 0.82f, 1f));
        combined.slideBar = Picture("SlideBar", bar, new Vector3(0.5f, 0.82f, 1f));
        combined.slider.AddComponent<CombinedInventorySlider>().inventory = combined;
        combined.slider.GetComponent<CombinedInventorySlider>().slideBar = combined.slideBar;
        combined.scrollBarBG = Picture("ScrollBarBG", bar, new Vector3(0.5f, 0.1f, 0f));
        combined.scrollBarBG02 = Picture("ScrollBarBG02", bar, new Vector3(0.5f, 0.9f, 0f));
        combined.arrows = Part("Arrows", bar);
        combined.leftArrow = Picture("LeftArrow", bar, new Vector3(0.1f, 0.9f, 1f));
        combined.rightArrow = Picture("RightArrow", bar, new Vector3(0.9f, 0.9f, 1f));
        // Both arrows get the same setup. Direction and texture are picked by comparing the object
        // with leftArrow: the left one scrolls Left with ArrowLeft, the right one Right with
        // ArrowRight. Each is a 48-pixel square.
        foreach (GameObject arrow in new GameObject[] { combined.leftArrow, combined.rightArrow })
        {
            CombinedInventoryArrow scroll = arrow.AddComponent<CombinedInventoryArrow>();
            scroll.inventory = combined;
            scroll.scrollDirection = arrow == combined.leftArrow ? CombinedInventoryArrow.ScrollDirection.Left : CombinedInventoryArrow.ScrollDirection.Right;
            scroll.highlightTexture = Resources.Load<Texture2D>(arrow == combined.leftArrow ? "Images/Interface/ArrowLeft" : "Images/Interface/ArrowRight");
            arrow.GetComponent<GUITexture>().texture = scroll.highlightTexture;
            arrow.GetComponent<GUITexture>().pixelInset = new Rect(-24f, -24f, 48f, 48f);
        }
        // The use and direct-use buttons share the centre spot at (0.5, 0.25), between look-at at
        // 0.4 and combine at 0.6.
        combined.lookAtButton = Picture("LookAtButton", bar, new Vector3(0.4f, 0.25f, 1f));
        combined.useButton = Picture("UseButton", bar, new Vector3(0.5f, 0.25f, 1f));
        combined.directUseButton = Picture("DirectUseButton", bar, new Vector3(0.5f, 0.25f, 1f));
        combined.combineButton = Picture("CombineButton", bar, new Vector3(0.6f, 0.25f, 1f));
        combined.useArrow = Picture("UseArrow", bar, new Vector3(0.5f, 0.35f, 1f));
        combined.lookAtBG = Picture("LookAtBG", bar, new Vector3(0.5f, 0.5f, 0f));
        combined.combineBG = Picture("CombineBG", bar, new Vector3(0.5f, 0.5f, 0f));
        combined.lookAt3DCamera = Part("LookAt3DCamera", inventar.transform, typeof(Camera));
        // Each button gets three textures from ButtonTextures: its normal image, then its Selected
        // image twice.
        combined.lookAtButtonTextures = ButtonTextures("LookAt");
        combined.useButtonTextures = ButtonTextures("Use");
        combined.combineButtonTextures = ButtonTextures("Combine");
        combined.directUseButtonTextures = ButtonTextures("DirectUse");
        // the grid inventory: its icons in rows over the main panel, the exit panel around it
        DragDropInventory dragDrop = inventar.GetComponent<DragDropInventory>();
        dragDrop.panel3D = Part("Panel3D", inventar.transform);
        dragDrop.exitPanel = Picture("ExitPanel", inventar.transform, new Vector3(0.5f, 0.5f, 0f));
        // With scale one on x and y, a GUITexture spans the whole screen instead of only its pixel
        // inset. That lets the exit panel reach around the grid, which Picture's zero scale would
        // prevent.
        dragDrop.exitPanel.transform.localScale = Vector3.one;
        dragDrop.exitPanel.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Interface/GridExit");
        dragDrop.exitPanel.AddComponent<DragDropExit>().inventory = dragDrop;
        dragDrop.mainPanel = Part("MainPanel", inventar.transform);
        GameObject gridBackground = Picture("GridBackground", dragDrop.mainPanel.transform, new Vector3(0.5f, 0.72f, 1f));
        // The grid background is a 700 by 260 pixel area centred at viewport (0.5, 0.72). Its
        // DragDropMainPanel points at the grid inventory.
        gridBackground.GetComponent<GUITexture>().pixelInset = new Rect(-350f, -130f, 700f, 260f);
        gridBackground.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Interface/GridPanel");
        gridBackground.AddComponent<DragDropMainPanel>().inventory = dragDrop;
        // The two change buttons share one position. pcActive carries SwitchToTouch and
        // touchActive carries SwitchToPC, and the grid starts in Touch behaviour.
        dragDrop.pcActive = Picture("GridToPC", dragDrop.mainPanel.transform, new Vector3(0.72f, 0.6f, 3f)).AddComponent<DragDropInvChangeButton>();
        dragDrop.pcActive.inventory = dragDrop;
        dragDrop.pcActive.action = DragDropInvChangeButton.ButtonAction.SwitchToTouch;
        dragDrop.touchActive = Picture("GridToTouch", dragDrop.mainPanel.transform, new Vector3(0.72f, 0.6f, 3f)).AddComponent<DragDropInvChangeButton>();
        dragDrop.touchActive.inventory = dragDrop;
        dragDrop.touchActive.action = DragDropInvChangeButton.ButtonAction.SwitchToPC;
        dragDrop.behavior = DragDropInventory.Behavior.Touch;
        dragDrop.panelRoot = Part("GridPanels", inventar.transform);
        dragDrop.prefabIconPanel = Picture("GridPanel", prefabs, Vector3.zero);
        dragDrop.prefabIconPanel.GetComponent<GUITexture>().pixelInset = new Rect(-32f, -32f, 64f, 64f);
        // The grid panel is deactivated explicitly, on top of lying under Prefabs.
        dragDrop.prefabIconPanel.SetActive(false);
        dragDrop.originPosition2D = new Vector3(0f, 0.8f, 2f);
        dragDrop.yOffset = new Vector3(0f, -0.15f, 0f);
        dragDrop.tooltipOffset = new Vector3(0f, -0.07f, 0f);

        DialogManager dm = Part("DialogManager", null, typeof(DialogManager)).GetComponent<DialogManager>();
        // The dialog's menu system is a child of the DialogManager. Its four buttons double as
        // dialogOptions, and their text labels fill dialogText.
        dm.activeMenuSystem = Part("DialogMenu", dm.transform, typeof(MenuSystem)).GetComponent<MenuSystem>();
        dm.timerDisplay = Part("DialogTimer", dm.transform);
        dm.timerBG = Part("DialogTimerBG", dm.transform);
        dm.normalTexture = Resources.Load<Texture2D>("Images/Menu/Button");
        dm.questionLabel = Label("DialogQuestion", dm.transform, new Vector3(0.3f, 0.45f, 1f));
        dm.dialogOptions = new GameObject[4];
        dm.dialogText = new GameObject[4];
        dm.activeMenuSystem.Buttons = new MenuButton[4];
        for (int i = 0; i < 4; i++)
        {
            // two columns, as DialogManager.CalculateConnections links them
            dm.activeMenuSystem.Buttons[i] = Button("DialogOption" + i, dm.transform, new Vector3(0.3f + 0.4f * (i % 2), 0.35f - 0.1f * (i / 2), 1f), string.Empty, null, typeof(MenuDialogButton));
            dm.activeMenuSystem.Buttons[i].forceDirection = true;
            dm.dialogOptions[i] = dm.activeMenuSystem.Buttons[i].gameObject;
            dm.dialogOptions[i].SetActive(false);
            // The text object is the button's first child. Button makes it only because an empty
            // German string with no English is passed; a null text would leave no child for
            // GetChild(0).
            dm.dialogText[i] = dm.dialogOptions[i].transform.GetChild(0).gameObject;
        }

        TimerModule timer = Part("TimerModule", null, typeof(TimerModule)).GetComponent<TimerModule>();
        timer.BG = Picture("TimerBG", timer.transform, new Vector3(0.5f, 0.9f, 0f));
        // The timer's background and text share viewport (0.5, 0.9), with the text one step higher
        // in z.
        timer.TimeDisplay = Label("TimerText", timer.transform, new Vector3(0.5f, 0.9f, 1f));
        // the analog timer: a dial with its pointer and colour fill on a canvas, and its music for each level of time
        AnalogTimerDisplay analog = Part("AnalogTimer", null, typeof(AnalogTimerDisplay)).GetComponent<AnalogTimerDisplay>();
        // The analog timer's canvas is a RectTransform object. The pointer is an icon on it at the
        // top right, and the fill is a UI Image on it.
        analog.canvas = Part("TimerCanvas", analog.transform, typeof(RectTransform));
        analog.pointer = Icon("TimerPointer", "TimerPointer", analog.canvas.transform, new Vector3(0.92f, 0.88f, 2f));
        analog.colorDisplay = Part("TimerFill", analog.canvas.transform, typeof(UnityEngine.UI.Image));
        // One music clip is loaded per timer level, level1 to level4.
        analog.level1 = Resources.Load<AudioClip>("Sounds/Music/timerLevel");
        analog.level2 = Resources.Load<AudioClip>("Sounds/Music/timerLevel2");
        analog.level3 = Resources.Load<AudioClip>("Sounds/Music/timerLevel3");
        analog.level4 = Resources.Load<AudioClip>("Sounds/Music/timerLevel4");

        QuestManager quests = Part("QuestManager", null, typeof(QuestManager)).GetComponent<QuestManager>();
        // The quest panel and the two title symbols are passed as their GUITexture components. The
        // title and message are labels.
        quests.panel = Picture("QuestPanel", quests.transform, new Vector3(0.5f, 0.8f, 0f)).GetComponent<GUITexture>();
        quests.titleText = Label("QuestTitle", quests.transform, new Vector3(0.5f, 0.85f, 1f));
        quests.messageText = Label("QuestMessage", quests.transform, new Vector3(0.5f, 0.8f, 1f));
        quests.titleSymbolLeft = Picture("QuestSymbolLeft", quests.transform, new Vector3(0.3f, 0.85f, 1f)).GetComponent<GUITexture>();
        quests.titleSymbolRight = Picture("QuestSymbolRight", quests.transform, new Vector3(0.7f, 0.85f, 1f)).GetComponent<GUITexture>();
        quests.newQuestClip = Resources.Load<AudioClip>("Sounds/Effects/newQuest");

        TutorialManager tutorials = Part("TutorialManager", null, typeof(TutorialManager)).GetComponent<TutorialManager>();
        tutorials.display = Part("TutorialDisplay", tutorials.transform);
        // Passing null art leaves the tutorial icon without a texture but with the 48-pixel inset.
        tutorials.displayPrefab = Icon("TutorialIcon", null, prefabs, Vector3.zero).GetComponent<GUITexture>();
        tutorials.displayTextPrefab = Label("TutorialText", prefabs, Vector3.zero);
        tutorials.firstDisplayPosition = new Vector3(0.05f, 0.3f, 1f);
        tutorials.firstDisplayTextPosition = new Vector3(0.09f, 0.31f, 1f);
        tutorials.displayPositionOffset = new Vector3(0f, -0.08f, 0f);
        tutorials.inputPossibilities.keyboardMouseVertical = Resources.Load<Texture2D>("Images/Tutorial/keyboardMouseVertical");
        // The only tutorial entry, Panel, has one display. It shows its German text with the
        // mouse-vertical keyboard picture loaded above.
        TutorialManager.TutorialEntry panelHint = new TutorialManager.TutorialEntry();
        panelHint.name = "Panel";
        panelHint.displays = new TutorialManager.InputType[] { new TutorialManager.InputType() };
        panelHint.displays[0].text = "Maus an den oberen Rand: die Leiste";
        panelHint.displays[0].keyboardDisplay = TutorialManager.ChooseInputTypeKeyboard.MouseVertical;
        tutorials.entrys = new TutorialManager.TutorialEntry[] { panelHint };

        // the game help (F1): a tutorial book and a diary book, each object's children are its pages; hidden until opened
        TutorialManagerOverlay overlay = Part("TutorialOverlay", null, typeof(TutorialManagerOverlay)).GetComponent<TutorialManagerOverlay>();
        // The overlay is hidden before the books are made under it. The books themselves are
        // active, so they show once the overlay is switched on.
        overlay.overlay = Part("Overlay", overlay.transform);
        overlay.overlay.SetActive(false);
        overlay.books = new GameObject[] { Part("TutorialBook", overlay.overlay.transform), Part("DiaryBook", overlay.overlay.transform) };
        for (int i = 0; i < 4; i++)
        {
            // i / 2 picks the book and i % 2 the page. That gives TutorialBookPage0,
            // TutorialBookPage1, DiaryBookPage0 and DiaryBookPage1, all with the TutorialPage art
            // at the screen centre.
            Icon(overlay.books[i / 2].name + "Page" + (i % 2), "TutorialPage", overlay.books[i / 2].transform, new Vector3(0.5f, 0.5f, 2f));
        }

        InterfaceManager interfaces = Part("InterfaceManager", null, typeof(InterfaceManager)).GetComponent<InterfaceManager>();
        interfaces.panel = Part("InterfacePanel", interfaces.transform);
        // The panel and the inventory bar both use the top edge, with their thresholds given as
        // fractions of the screen. The panel has 0.9 to show and 0.8 to hide; the bar has 0.5 to
        // hide.
        interfaces.direction = InterfaceManager.Direction.Top;
        interfaces.screenPercentToShow = 0.9f;
        interfaces.screenPercentToHide = 0.8f;
        // the inventory bar closes when the mouse leaves it downwards
        interfaces.directionInv = InterfaceManager.Direction.Top;
        interfaces.screenPercentToHideInv = 0.5f;
        // the panel's buttons along the top edge; the lock button shows while the panel is locked and unlocks it, the unlock button the other way round
        Transform panelBar = interfaces.panel.transform;
        // The five panel buttons sit 0.06 apart along y 0.95, from x 0.3 to 0.54. Each is an Icon
        // with its own art and button component.
        Icon("HighlightButton", "HighlightButton", panelBar, new Vector3(0.3f, 0.95f, 1f), typeof(HighlightButton));
        Icon("InventarButton", "InventarButton", panelBar, new Vector3(0.36f, 0.95f, 1f), typeof(InventarButton));
        Icon("DiaryButton", "DiaryButton", panelBar, new Vector3(0.42f, 0.95f, 1f), typeof(DiaryButton));
        Icon("TaskHelpButton", "TaskHelpButton", panelBar, new Vector3(0.48f, 0.95f, 1f), typeof(TaskHelpButton));
        Icon("MenuButton", "MenuButton", panelBar, new Vector3(0.54f, 0.95f, 1f), typeof(InterfaceMenuButton));
        // The locked and unlocked buttons share x 0.7. Each carries the opposite action of its
        // name: the locked one unlocks, the unlocked one locks.
        interfaces.lockedButton = Icon("LockedButton", "LockButton", panelBar, new Vector3(0.7f, 0.95f, 1f), typeof(LockInterfaceButton)).GetComponent<LockInterfaceButton>();
        interfaces.lockedButton.action = LockInterfaceButton.ButtonAction.Unlock;
        interfaces.unlockedButton = Icon("UnlockedButton", "UnlockButton", panelBar, new Vector3(0.7f, 0.95f, 1f), typeof(LockInterfaceButton)).GetComponent<LockInterfaceButton>();
        interfaces.unlockedButton.action = LockInterfaceButton.ButtonAction.Lock;
        // the pause shows as a text in the middle of the screen
        interfaces.pausePanel = Label("PausePanel", interfaces.transform, new Vector3(0.5f, 0.5f, 1f)).gameObject;
        // The pause label is a child of the InterfaceManager and shows a fixed text.
        interfaces.pausePanel.GetComponent<GUIText>().text = "Pause";
        // a button for each playable character, to switch to it
        interfaces.playerDisplayStart = new Vector3(0.05f, 0.95f, 1f);
        interfaces.playerDisplayOffset = new Vector3(0.06f, 0f, 0f);
        // The display count follows PlayableCharacters, so two are made here. Each starts at
        // playerDisplayStart and knows its character index; the offset is only stored.
        interfaces.playerDisplays = new GameObject[mgs.PlayableCharacters.Length];
        for (int i = 0; i < interfaces.playerDisplays.Length; i++)
        {
            interfaces.playerDisplays[i] = Icon("PlayerDisplay" + i, "PlayerDisplay", interfaces.transform, interfaces.playerDisplayStart, typeof(PlayerSwitchButton));
            interfaces.playerDisplays[i].GetComponent<PlayerSwitchButton>().playerIndex = i;
        }
        // interface 0: the diary's page and close buttons, shown with the diary
        InterfaceManager.InterfaceState diaryButtons = new InterfaceManager.InterfaceState();
        diaryButtons.name = "Diary";
        // The diary buttons are children of one object, stored as the interface state's
        // _interface.
        diaryButtons._interface = Part("DiaryButtons", interfaces.transform);
        Icon("DiaryLeft", "DiaryLeft", diaryButtons._interface.transform, new Vector3(0.1f, 0.5f, 1f), typeof(DiaryScrollButton)).GetComponent<DiaryScrollButton>().action = DiaryScrollButton._Action.Left;
        Icon("DiaryRight", "DiaryRight", diaryButtons._interface.transform, new Vector3(0.9f, 0.5f, 1f), typeof(DiaryScrollButton)).GetComponent<DiaryScrollButton>().action = DiaryScrollButton._Action.Right;
        Icon("DiaryClose", "DiaryClose", diaryButtons._interface.transform, new Vector3(0.9f, 0.85f, 1f), typeof(DiaryCloseButton));
        // The diary is the only permanent additional interface.
        interfaces.permanentAdditionalInterfaceObjects = new InterfaceManager.InterfaceState[] { diaryButtons };
        // a temporary interface that stays over scene switches: a script button that runs the Office's row 161, shown by setInterface(ScriptButton,true)
        GameObject scriptButton = Icon("161", "ScriptButton", interfaces.transform, new Vector3(0.95f, 0.5f, 1f), typeof(ScriptButton), typeof(NoDestroy), typeof(AdditionalInterface));
        // The button's internName is the name setInterface refers to.
        scriptButton.GetComponent<AdditionalInterface>().internName = "ScriptButton";

        // the diary: a book (MegaBook) under the GUI camera that slides up to be read
        DiaryModule diary = Part("DiaryModule", null, typeof(DiaryModule)).GetComponent<DiaryModule>();
        diary.bookParentObject = Part("BookParent", diary.transform);
        // transform.Find searches only direct children by name. Gui3DCam was made with a null
        // parent, so it is one.
        diary.referenceCam = transform.Find("Gui3DCam").gameObject;
        diary.offsetToCam = new Vector3(0f, 0f, 2f);
        diary.hidePosition = new Vector3(0f, -1.5f, 0f);
        // The diary holds two book builders under one parent: a source book and the real one.
        diary.srcBook = Part("DiarySourceBook", diary.bookParentObject.transform, typeof(MegaBookBuilder)).GetComponent<MegaBookBuilder>();
        diary.realBook = Part("Diary", diary.bookParentObject.transform, typeof(MegaBookBuilder)).GetComponent<MegaBookBuilder>();
        diary.theLight = Part("DiaryLight", diary.transform, typeof(Light));
        diary.fastTurnTime = 0.2f;

        ClickAction clicks = Part("ClickAction", null, typeof(ClickAction), typeof(ClickActionSequenceHandler)).GetComponent<ClickAction>();
        clicks.display = Part("ClickDisplay", clicks.transform, typeof(Position3DToGUI));
        // ClickAction and its sequence handler share one object, and CA_SH links them.
        clicks.CA_SH = clicks.GetComponent<ClickActionSequenceHandler>();
        // a click event's icon, timer and hints are cloned per event: 3D GUI quads on the UI layer, seen and clicked through the GUI cam
        clicks.mask = 1 << 5;
        // The background is a hidden child of ClickAction. The other quads lie under Prefabs; the
        // icon carries a BoxCollider so the mask's ray can hit it, and a ClickActionButton.
        clicks.background = GuiQuad("ClickBackground", clicks.transform, null);
        clicks.background.SetActive(false);
        clicks.icon = GuiQuad("ClickIcon", prefabs, "ClickIcon", typeof(BoxCollider), typeof(ClickActionButton));
        clicks.timerDisplay = GuiQuad("ClickTimer", prefabs, "ClickTimer");
        clicks.tapDisplay = GuiQuad("ClickTaps", prefabs, "ClickTaps");
        clicks.tapingHint = GuiQuad("ClickTapHint", prefabs, null);
        // The tap graphic is a child of the tap hint, so it is cloned with it.
        GuiQuad("ClickTapGraphic", clicks.tapingHint.transform, null);
        clicks.directionDisplay = GuiQuad("ClickDirection", prefabs, null);
        clicks.gamePadDisplay = GuiQuad("ClickGamePad", prefabs, null);
        // The chained assignment gives the keyboard and gamepad libraries the same success and
        // failure textures.
        clicks.keyboardTextures.successClickEvent = clicks.gamepadTextures.successClickEvent = (Texture2D)Resources.Load("Images/ClickEvents/ClickSuccess");
        clicks.keyboardTextures.failedClickEvent = clicks.gamepadTextures.failedClickEvent = (Texture2D)Resources.Load("Images/ClickEvents/ClickFailed");
        clicks.failSound = (AudioClip)Resources.Load("Sounds/Effects/ClickFail");

        PushAction push = Part("PushAction", null, typeof(PushAction)).GetComponent<PushAction>();
        push.display = Part("PushDisplay", push.transform, typeof(Position3DToGUI));
        push.icon = GuiQuad("PushIcon", push.transform, null);
        // Assigning fields of a foreach variable compiles only for a reference type. So the four
        // arrow textures land in both of PushAction's libraries.
        foreach (PushAction.TextureLibrary arrows in new PushAction.TextureLibrary[] { push.keyboardTextures, push.gamepadTextures })
        {
            arrows.leftDirection = (Texture2D)Resources.Load("Images/ClickEvents/PushLeft");
            arrows.rightDirection = (Texture2D)Resources.Load("Images/ClickEvents/PushRight");
            arrows.upDirection = (Texture2D)Resources.Load("Images/ClickEvents/PushUp");
            arrows.downDirection = (Texture2D)Resources.Load("Images/ClickEvents/PushDown");
        }

        // The point-and-click mask also leaves out the players' layer 9.
        Part("PointAndClickManager", null, typeof(PointAndClickManager)).GetComponent<PointAndClickManager>().mask = ~(1 << 9);
        DynamicInteraction_Manager dios = Part("DynamicInteraction_Manager", null, typeof(DynamicInteraction_Manager)).GetComponent<DynamicInteraction_Manager>();
        dios.colliderMask = ~(1 << 9);
        dios.hitTag = "DIO";
        // This copies the value os.selectionLayer holds right now, before ObjectSelection's
        // components have woken.
        dios.selectionLayer = os.selectionLayer;
        dios.highlight2D = Picture("DIOHighlight", prefabs, Vector3.zero);

        VideoManager_v2 video = Part("VideoManager", null, typeof(VideoManager_v2)).GetComponent<VideoManager_v2>();
        video.videoCam = Part("VideoCam", video.transform, typeof(Camera)).GetComponent<Camera>();
        video.pauseMenu = Part("VideoPauseMenu", video.transform);
        MenuSystem videoMenu = video.pauseMenu.AddComponent<MenuSystem>();
        // Neither text is given, so Button adds no label to these buttons. Only Skip's action is
        // set; Continue keeps the default action.
        videoMenu.Buttons = new MenuButton[] { Button("Continue", videoMenu.transform, new Vector3(0.5f, 0.55f, 4f), null, null, typeof(VideoMenuButton)),
            Button("Skip", videoMenu.transform, new Vector3(0.5f, 0.45f, 4f), null, null, typeof(VideoMenuButton)) };
        videoMenu.Buttons[1].GetComponent<VideoMenuButton>().action = VideoMenuButton.ActionType.Skip;
        foreach (MenuButton button in videoMenu.Buttons)
        {
            // button.name is the object name, so the textures come from Images/Video/Continue and
            // Images/Video/Skip.
            button.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Video/" + button.name);
        }
        // the plane each video is cloned from: AVPro's MediaPlayer, its events wired to MediaPlayerConnect as in the inspector
        GameObject vidPlane = Part("VidPlane", prefabs, typeof(MeshRenderer), typeof(MediaPlayer), typeof(ApplyToMaterial), typeof(MediaPlayerConnect));
        // The video plane lies under Prefabs. Its quad mesh is the same built-in mesh the other
        // planes use.
        vidPlane.AddComponent<MeshFilter>().sharedMesh = Resources.GetBuiltinResource<Mesh>("Quad.fbx");
        MediaPlayerConnect connect = vidPlane.GetComponent<MediaPlayerConnect>();
        // MediaPlayerConnect gets references to the plane's own player, material applier and
        // renderer, and its ready handler is added as a listener of the player's events.
        connect.mediaPlayer = vidPlane.GetComponent<MediaPlayer>();
        connect.atm = vidPlane.GetComponent<ApplyToMaterial>();
        connect.renderer = vidPlane.GetComponent<MeshRenderer>();
        connect.mediaPlayer.Events.AddListener(connect.OnReadyEvent);
        video.mediaPlayerPrefab = vidPlane;
        video.mainVidObjects = Part("VideoObjects", video.transform);
        // Reading renderer.material gives that renderer its own material instance.
        // video.vidMaterial holds that instance.
        video.vidMaterial = connect.renderer.material;
        video.videoSize = new Vector2(16f, 9f);

        Part("SpeechManager", null, typeof(SpeechManager));
        Blending blend = Part("Blending", null, typeof(Blending)).GetComponent<Blending>();
        // The blend plane and loading picture are set to scale one, so they cover the whole
        // screen, and are hidden until used. The blend text lies one step higher in z than the
        // plane.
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
        // Both script function parts are flagged permanent before they wake.
        Part("SIFunctions_System", null, typeof(SIFunctions_System)).GetComponent<SIFunctions_System>().permanent = true;
        Part("SIFunctions_MiniGames01", null, typeof(SIFunctions_MiniGames01)).GetComponent<SIFunctions_MiniGames01>().permanent = true;
        Data.SequenceHolder = Part("SequenceHolder", null);
        // The main menu system is the one flagged isActiveOnStart.
        Part("MainMenuSystem", null, typeof(MenuSystem)).GetComponent<MenuSystem>().isActiveOnStart = true;
        // Data stores the in-game menu, and the activation loop skips it, so it stays inactive.
        Data.inGameMenu = Part("InGameMenu", null, typeof(MenuSystem));
        MenuSystem inGame = Data.inGameMenu.GetComponent<MenuSystem>();
        // the save menu wakes with the others and hides itself in its Start
        SaveMenuScript saveMenu = Part("SaveMenu", null, typeof(SaveMenuScript)).GetComponent<SaveMenuScript>();
        saveMenu.abortMenu = inGame;
        saveMenu.title = Label("SaveMenuTitle", saveMenu.transform, new Vector3(0.3f, 0.9f, 1f));
        saveMenu.subtitle = Label("SaveMenuDate", saveMenu.transform, new Vector3(0.65f, 0.35f, 1f));
        saveMenu.subtitle.gameObject.AddComponent<GUI_SaP_Text>();
        // One label serves as the prefab for both normal and autosave slot texts. It gets
        // GUI_SaP_Text for scaling.
        saveMenu.buttonTextPrefab = saveMenu.autoSaveButtonTextPrefab = Label("SaveSlotText", saveMenu.transform, Vector3.zero);
        saveMenu.buttonTextPrefab.gameObject.AddComponent<GUI_SaP_Text>();
        saveMenu.buttonTextOffset = new Vector3(-0.1f, 0.02f, 1f);
        saveMenu.picture = Picture("SaveMenuPicture", saveMenu.transform, new Vector3(0.7f, 0.6f, 1f));
        saveMenu.picture.GetComponent<GUITexture>().pixelInset = new Rect(-80f, -60f, 160f, 120f);
        // There are slotCount + 1 buttons: the save slots, then the autosave button at index
        // slotCount.
        saveMenu.Buttons = new MenuButton[SaveGameManager.slotCount + 1];
        for (int i = 0; i <= SaveGameManager.slotCount; i++)
        {
            // i / slotCount is integer division: 0 for every slot and 1 only for the last button.
            // So with slotCount n, slot i lies at y 0.8 - 0.055i, and the autosave button lies
            // 0.06 further down at 0.8 - 0.055n - 0.06.
            saveMenu.Buttons[i] = Button("SaveSlot" + i, saveMenu.transform, new Vector3(0.3f, 0.8f - 0.055f * i - (i / SaveGameManager.slotCount) * 0.06f, 1f), null, null, typeof(MenuSaveLoadButton), typeof(GUI_SaP_ObjRelative));
            saveMenu.Buttons[i].index = i;
        }
        // the last button loads the autosave, under its header
        saveMenu.autoSaveButton = saveMenu.Buttons[SaveGameManager.slotCount].gameObject;
        saveMenu.autoSaveButton.GetComponent<MenuSaveLoadButton>().action = MenuSaveLoadButton.ActionType.AutoLoad;
        // The header is localized, German first, and scales with the other save menu texts.
        saveMenu.autoSaveButtonTextHeaderPrefab = Text("AutoSaveHeader", saveMenu.transform, new Vector3(0.2f, 0.3f, 1f), "Automatisch gespeichert:", "Saved automatically:");
        saveMenu.autoSaveButtonTextHeaderPrefab.gameObject.AddComponent<GUI_SaP_Text>();
        // The autosave display is a static field on SaveGameManager. It is a label under this root
        // with an Animation.
        SaveGameManager.autoSaveDisplay = Label("AutoSaveDisplay", null, new Vector3(0.9f, 0.1f, 1f)).gameObject;
        SaveGameManager.autoSaveDisplay.AddComponent<Animation>();

        // the parts wake up in the order they were made, as the prefab's did
        foreach (Transform part in transform)
        {
            // Iterating a transform visits its direct children in sibling order, which is the
            // order they were made here. Activating one runs the Awake of its components and of
            // its active children. Prefabs stays a clone source, and the in-game menu stays
            // hidden.
            if (part != prefabs && part.gameObject != Data.inGameMenu)
            {
                part.gameObject.SetActive(true);
            }
        }
        // FindCams is called only once the parts, cameras among them, are active.
        CameraManager.FindCams();

        // the in-game menu's sub menus and requester wait hidden until a button opens them
        MenuSystem options = Part("OptionsMenu", null, typeof(MenuSystem)).GetComponent<MenuSystem>();
        options.abortMenu = inGame;
        // The names match options registered by AddOption above. The first three get a selection
        // and the last four a bar, with German and English captions in matching rows.
        string[] optionNames = { "Language", "Subtitles", "Shadow", "OverallMusic", "OverallSound", "OverallSpeechSound", "Sensitivity" };
        string[,] optionTexts = { { "Sprache", "Language" }, { "Untertitel", "Subtitles" }, { "Schatten", "Shadows" }, { "Musik", "Music" }, { "Geräusche", "Sounds" }, { "Stimmen", "Voices" }, { "Mausgeschwindigkeit", "Mouse speed" } };
        options.Buttons = new MenuButton[optionNames.Length];
        for (int i = 0; i < optionNames.Length; i++)
        {
            Vector3 position = new Vector3(0.4f, 0.8f - 0.08f * i, 1f);
            options.Buttons[i] = Button("Option" + optionNames[i], options.transform, position, optionTexts[i, 0], optionTexts[i, 1]);
            if (i < 3)
            {
                MenuOptionSelection selection = options.Buttons[i].gameObject.AddComponent<MenuOptionSelection>();
                selection.optionName = optionNames[i];
                // Language offers Deutsch and English in both languages. Subtitles and Shadow
                // offer Aus and An, or Off and On in English.
                selection.valueNames = i == 0 ? new string[] { "Deutsch", "English" } : new string[] { "Aus", "An" };
                selection.englishValueNames = i == 0 ? selection.valueNames : new string[] { "Off", "On" };
                // The value label sits 0.2 to the right of its button.
                selection.display = Label("Option" + optionNames[i] + "Value", options.transform, position + new Vector3(0.2f, 0f, 0f));
            }
            else
            {
                MenuOptionBar optionBar = options.Buttons[i].gameObject.AddComponent<MenuOptionBar>();
                optionBar.optionName = optionNames[i];
                // Only Sensitivity, index 6, reaches 2; the others reach 1. All move in steps of
                // 0.05, so a bar from 0 to 1 has 20 steps.
                optionBar.maxValue = i == 6 ? 2f : 1f;
                optionBar.step = 0.05f;
                // The bar is a 200 by 10 pixel strip, 0.25 to the right of its button.
                optionBar.bar = Picture("Option" + optionNames[i] + "Bar", options.transform, position + new Vector3(0.25f, 0f, 0f)).GetComponent<GUITexture>();
                optionBar.bar.pixelInset = new Rect(-100f, -5f, 200f, 10f);
            }
        }

        EventMenuMain requester = Part("Requester", null, typeof(MenuSystem), typeof(EventMenuMain)).GetComponent<EventMenuMain>();
        requester.GetComponent<MenuSystem>().abortMenu = inGame;
        // The question and both buttons are localized texts under the requester, which stays
        // inactive and aborts to the in-game menu.
        Text("RequesterQuestion", requester.transform, new Vector3(0.4f, 0.6f, 1f), "Zurück zum Hauptmenü?", "Back to the main menu?");
        requester.GetComponent<MenuSystem>().Buttons = new MenuButton[] {
            Button("RequesterYes", requester.transform, new Vector3(0.4f, 0.5f, 1f), "Ja", "Yes", typeof(EventMenuButton)),
            Button("RequesterNo", requester.transform, new Vector3(0.6f, 0.5f, 1f), "Nein", "No", typeof(EventMenuButton)) };
        // requester.buttons holds the EventMenuButton components of the same two menu buttons, Yes
        // first.
        requester.buttons = new EventMenuButton[] { requester.GetComponent<MenuSystem>().Buttons[0].GetComponent<EventMenuButton>(), requester.GetComponent<MenuSystem>().Buttons[1].GetComponent<EventMenuButton>() };

        // Row i of the texts gets ActionType i, so the row order has to follow the order of the
        // enum's members.
        string[,] inGameTexts = { { "Weiter", "Continue" }, { "Speichern", "Save" }, { "Laden", "Load" }, { "Optionen", "Options" }, { "Hauptmenü", "Main menu" } };
        inGame.Buttons = new MenuButton[inGameTexts.GetLength(0)];
        for (int i = 0; i < inGame.Buttons.Length; i++)
        {
            // Casting i to the enum and concatenating it puts the member's name into the object
            // name, or the number if i has no member.
            inGame.Buttons[i] = Button("InGameMenu" + (InGameMenuButton.ActionType)i, inGame.transform, new Vector3(0.5f, 0.7f - 0.08f * i, 1f), inGameTexts[i, 0], inGameTexts[i, 1], typeof(InGameMenuButton));
            InGameMenuButton button = inGame.Buttons[i].GetComponent<InGameMenuButton>();
            button.action = (InGameMenuButton.ActionType)i;
            // Only Options opens the options menu; every other action gets the save menu as its
            // sub menu. The cast gives the conditional operator one common type.
            button.subMenu = button.action == InGameMenuButton.ActionType.Options ? options : (MenuSystemInterface)saveMenu;
            button.requester = requester;
        }
    }

    /// <summary>
    /// As an IEnumerator, Start runs as a coroutine.
    /// </summary>
    IEnumerator Start()
    {
        // the managers start first
        yield return null;
        // The defaults registered in Awake are already in optionTable when LoadOptions runs.
        Options.LoadOptions();
        // mouse and keyboard: the mouse points and clicks, as InputManager_LH2 pairs them when the mouse is used
        Options.ChangeControlType(Options.ControlTypes.PointNClick);
        Data.LoadLocalizedTexts();
        SaveGameManager.LoadSaveGameInfos();
        // The main menu scene is looked up by name in gameData. Its index is stored as a string,
        // which LoadScene takes along with false.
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
            // Only top-level parts start inactive, so the Awake of their components is deferred
            // until the activation loop. Children made under them are active themselves but stay
            // dormant with their parent.
            part.SetActive(false);
        }
        // A null parent means this object's own transform.
        part.transform.parent = parent != null ? parent : transform;
        foreach (Type component in components)
        {
            // Components are added in the order given. On an inactive part they get Awake only
            // when the part is activated.
            part.AddComponent(component);
        }
        return part;
    }

    /// <summary> A blank picture (GUITexture) at a viewport position, sized by its pixel inset. </summary>
    private GameObject Picture(string name, Transform parent, Vector3 position)
    {
        GameObject picture = Part(name, parent, typeof(GUITexture));
        picture.transform.position = position;
        // With x and y scale zero, a GUITexture's screen-relative size is zero and only its pixel
        // inset sizes it. A full-screen picture needs scale one, as the exit panel, blend plane
        // and loading screen get.
        picture.transform.localScale = new Vector3(0f, 0f, 1f);
        return picture;
    }

    /// <summary> A picture (GUITexture) 48 pixels square at a viewport position, with the art Resources "Images/Interface/art" and those components. </summary>
    private GameObject Icon(string name, string art, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject icon = Picture(name, parent, position);
        GUITexture picture = icon.GetComponent<GUITexture>();
        // Null art leaves the texture empty. Other art is loaded by name from Images/Interface.
        picture.texture = art != null ? Resources.Load<Texture2D>("Images/Interface/" + art) : null;
        // The inset (-24, -24, 48, 48) centres a 48-pixel square on the position.
        picture.pixelInset = new Rect(-24f, -24f, 48f, 48f);
        foreach (Type component in components)
        {
            icon.AddComponent(component);
        }
        return icon;
    }

    /// <summary> A quad of the 3D GUI (UI layer) showing a picture of Images/ClickEvents, with those components. </summary>
    private GameObject GuiQuad(string name, Transform parent, string picture, params Type[] components)
    {
        GameObject quad = Part(name, parent, components);
        // The quad goes on layer 5, which the ClickAction mask selects. The components are added
        // first, then the mesh and renderer.
        quad.layer = 5;
        quad.AddComponent<MeshFilter>().sharedMesh = Resources.GetBuiltinResource<Mesh>("Quad.fbx");
        // A null picture leaves the main texture null. Other pictures are loaded from
        // Images/ClickEvents.
        quad.AddComponent<MeshRenderer>().material.mainTexture = picture != null ? (Texture2D)Resources.Load("Images/ClickEvents/" + picture) : null;
        return quad;
    }

    /// <summary> An empty text (GUIText) at a viewport position. </summary>
    private GUIText Label(string name, Transform parent, Vector3 position)
    {
        GUIText label = Part(name, parent, typeof(GUIText)).GetComponent<GUIText>();
        // The label's position is in viewport coordinates, like the pictures'.
        label.transform.position = position;
        return label;
    }

    /// <summary> A text (GUIText) in German and English: a LocalizedText shows the one of the active text language. </summary>
    private GUIText Text(string name, Transform parent, Vector3 position, string german, string english)
    {
        GUIText label = Label(name, parent, position);
        // The text starts out German.
        label.text = german;
        LocalizedText loca = label.gameObject.AddComponent<LocalizedText>();
        loca.permanent = true;
        // keys and values are paired by index: "ge" goes with the German text and "en" with the
        // English. The text is marked permanent.
        loca.keys = new List<string> { "ge", "en" };
        loca.values = new List<LocaText> { new LocaText("German", german), new LocaText("English", english) };
        return label;
    }

    /// <summary> A menu button: a blank picture (GUITexture) that the mouse selects, with its action components and,
    /// when a text is given, a text on it (in German and English when both are given). </summary>
    private MenuButton Button(string name, Transform parent, Vector3 position, string german, string english, params Type[] components)
    {
        GameObject button = Picture(name, parent, position);
        // The button is a 240 by 30 pixel picture centred on its position, with the Button image
        // and a ButtonSelected highlight.
        button.GetComponent<GUITexture>().pixelInset = new Rect(-120f, -15f, 240f, 30f);
        button.GetComponent<GUITexture>().texture = Resources.Load<Texture2D>("Images/Menu/Button");
        MenuButton menuButton = button.AddComponent<MenuButton>();
        menuButton.highlightTexture = Resources.Load<Texture2D>("Images/Menu/ButtonSelected");
        foreach (Type component in components)
        {
            button.AddComponent(component);
        }
        // The text sits 0.08 left and 0.02 up of the button, one step higher in z so it draws over
        // the button.
        Vector3 textPosition = position + new Vector3(-0.08f, 0.02f, 1f);
        // With English given, the text is localized. With only German, it is a plain label, even
        // an empty one. With neither, the button gets no text child.
        if (english != null)
        {
            Text(name + "Text", button.transform, textPosition, german, english);
        }
        else if (german != null)
        {
            Label(name + "Text", button.transform, textPosition).text = german;
        }
        return menuButton;
    }

    /// <summary> The player prefab: a character on a NavMeshAgent, with its walking, interaction, gesture and face behaviours. </summary>
    private GameObject Player(string name)
    {
        // The walking player carries NavMeshAgent, Animator, CharacterController and Rigidbody
        // together with its behaviour components. It lies under Prefabs.
        GameObject player = Part(name, prefabs, typeof(CharacterSetup), typeof(NavMeshAgent), typeof(Animator), typeof(CharacterController),
            typeof(Rigidbody), typeof(AudioSource), typeof(CharacterBehavior_v2), typeof(WalkingBehavior), typeof(InteractionBehavior),
            typeof(GesticBehavior), typeof(FacialBehavior), typeof(CharacterGamePlay), typeof(BalanceHandler));
        player.tag = "Player";
        // Tag Player and layer 9 put it on the layer the selection masks leave out.
        player.layer = 9;
        CharacterSetup setup = player.GetComponent<CharacterSetup>();
        setup.HeadBone = Part("Head", player.transform);
        // The head sits 1.7 up. The flashlight light is its child, so it moves with the head.
        setup.HeadBone.transform.localPosition = new Vector3(0f, 1.7f, 0f);
        // the flashlight that the player switches on and off, a light at the head
        setup.components = new CharacterSetup.CharacterComponent[] { new CharacterSetup.CharacterComponent() };
        setup.components[0].name = "Flashlight";
        setup.components[0].objects = new GameObject[] { Part("Flashlight", setup.HeadBone.transform, typeof(Light)) };
        CharacterBehavior_v2 behavior = player.GetComponent<CharacterBehavior_v2>();
        // The behaviour gets an empty Root child as its skeleton root, and references to its
        // walking, interaction, gesture and face components.
        behavior.skeletonRoot = Part("Root", player.transform);
        WalkingBehavior walking = player.GetComponent<WalkingBehavior>();
        // Walk speed 7.5, run speed 20, stopping distance 0.1 and end-of-walk turning of 360 per
        // second go to WalkingBehavior.
        walking.walkSpeed = 7.5f;
        walking.runSpeed = 20f;
        walking.stopingDistance = 0.1f;
        walking.endWalkRotateSpeed = 360f;
        behavior.walkingBeh = player.GetComponent<WalkingBehavior>();
        behavior.interactBeh = player.GetComponent<InteractionBehavior>();
        behavior.gesticBeh = player.GetComponent<GesticBehavior>();
        behavior.facialBeh = player.GetComponent<FacialBehavior>();
        // the footsteps sound at the feet
        WalkingSound steps = Part("Feet", player.transform, typeof(WalkingSound)).GetComponent<WalkingSound>();
        // The feet object carries the footstep sounds, and the walking behaviour gets it as its
        // walking sound.
        steps.walkSound = Resources.Load<AudioClip>("Sounds/Effects/Footsteps/StepWalk");
        steps.runSound = Resources.Load<AudioClip>("Sounds/Effects/Footsteps/StepRun");
        player.GetComponent<WalkingBehavior>().walkingSound = steps;
        // A kinematic Rigidbody isn't moved by physics.
        player.GetComponent<Rigidbody>().isKinematic = true;
        behavior.extraCollider = ExtraCollider(player);
        ViewFrustums(player);
        return player;
    }

    /// <summary> The collider that stays on while the player walks on the NavMeshAgent with the CharacterController off
    /// (the behaviour switches it on when a walk starts and off when it ends): a box of the controller's size. </summary>
    private GameObject[] ExtraCollider(GameObject player)
    {
        // The extra collider is a 1 by 2 by 1 box on the players' layer 9. It starts inactive.
        GameObject extra = Part("ExtraCollider", player.transform, typeof(BoxCollider));
        extra.layer = 9;
        extra.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        extra.SetActive(false);
        // It is returned in a one-element array, the type both behaviours' extraCollider takes.
        return new GameObject[] { extra };
    }

    /// <summary> The view frustums (near and far) of a player: triggers in front of it, on the Frustum-Ignore layer. </summary>
    private void ViewFrustums(GameObject player)
    {
        CharacterGamePlay gamePlay = player.GetComponent<CharacterGamePlay>();
        // Each player gets two frustums, near at index 0 and far at index 1.
        gamePlay.ViewFrustum = new Collider[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject frustum = Part("ViewFrustum" + i, player.transform, typeof(BoxCollider), typeof(ViewFrustum));
            frustum.layer = 9;
            BoxCollider box = frustum.GetComponent<BoxCollider>();
            box.isTrigger = true;
            // Both boxes start at the player and reach forward along z. Frustum 0 is centred at 3
            // and 6 long, covering 0 to 6. Frustum 1 is centred at 6 and 12 long, covering 0 to
            // 12. Both are 6 wide and 2 high, centred 1 up.
            box.center = new Vector3(0f, 1f, 3f + 3f * i);
            box.size = new Vector3(6f, 2f, 6f + 6f * i);
            gamePlay.ViewFrustum[i] = box;
        }
    }

    /// <summary> The look of the inventory icons by their distance from the centre: size (and a fading alpha) per step; 0 hides. </summary>
    private static CombinedInventory.ImageChangeControl[] IconLooks(params float[] scales)
    {
        // Each scale gives a uniform scale vector and an alpha of half its value, so 1 gives alpha
        // 0.5 and 0 gives an invisible, zero-size icon.
        CombinedInventory.ImageChangeControl[] looks = new CombinedInventory.ImageChangeControl[scales.Length];
        for (int i = 0; i < scales.Length; i++)
        {
            looks[i] = new CombinedInventory.ImageChangeControl();
            looks[i].scale = Vector3.one * scales[i];
            looks[i].alpha = 0.5f * scales[i];
        }
        return looks;
    }

    /// <summary> A button's textures: normal, highlighted, pressed. </summary>
    private static Texture2D[] ButtonTextures(string name)
    {
        // For "LookAt" this loads Images/Interface/LookAt and LookAtSelected. The selected texture
        // fills both the highlighted and the pressed slot.
        Texture2D normal = Resources.Load<Texture2D>("Images/Interface/" + name);
        Texture2D selected = Resources.Load<Texture2D>("Images/Interface/" + name + "Selected");
        return new Texture2D[] { normal, selected, selected };
    }

    /// <summary> The second player prefab: a character on CharacterController, NavMeshAgent and Animator (CharacterBehavior_v1)
    /// who climbs and balances, with a rope as a component of its setup. </summary>
    private GameObject ClimbingPlayer(string name)
    {
        // The climbing player carries CharacterBehavior_v1, ClimbHandler and BalanceHandler, but
        // no walking, gesture or face behaviours.
        GameObject player = Part(name, prefabs, typeof(CharacterSetup), typeof(NavMeshAgent), typeof(Animator), typeof(CharacterController),
            typeof(Rigidbody), typeof(AudioSource), typeof(CharacterBehavior_v1), typeof(ClimbHandler), typeof(BalanceHandler), typeof(CharacterGamePlay));
        player.tag = "Player";
        player.layer = 9;
        player.GetComponent<Rigidbody>().isKinematic = true;
        // ClimbHandler is disabled, so its Update doesn't move the player until climbing enables
        // it.
        player.GetComponent<ClimbHandler>().enabled = false;
        Part("Body", player.transform, typeof(MeshRenderer));
        CharacterSetup setup = player.GetComponent<CharacterSetup>();
        setup.HeadBone = Part("Head", player.transform);
        // The head sits 1.6 up. The rope is the only component in its setup, a mesh renderer
        // child.
        setup.HeadBone.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        CharacterSetup.CharacterComponent rope = new CharacterSetup.CharacterComponent();
        rope.name = "Rope";
        rope.objects = new GameObject[] { Part("Rope", player.transform, typeof(MeshRenderer)) };
        setup.components = new CharacterSetup.CharacterComponent[] { rope };
        CharacterBehavior_v1 behavior = player.GetComponent<CharacterBehavior_v1>();
        behavior.skeletonRoot = Part("Root", player.transform);
        behavior.extraCollider = ExtraCollider(player);
        // Walk 10, run 20, sneak 5, sneak-run 10, run threshold 0.75 and external turning of 360
        // per second are set on the behaviour.
        behavior.walkSpeed = 10f;
        behavior.runSpeed = 20f;
        behavior.sneakSpeed = 5f;
        behavior.sneakRunSpeed = 10f;
        behavior.runTreshold = 0.75f;
        behavior.externRotationSpeed = 360f;
        ViewFrustums(player);
        return player;
    }

    /// <summary> A part of the touch control at a place before the touch camera: a joystick reads the touches on its plane and moves
    /// its stick; a touch button is hit on its own collider. </summary>
    private void TouchControl(GameObject control, GameObject cam, Vector3 position)
    {
        control.transform.position = position;
        // A joystick component marks a joystick. Anything else is taken to carry a TouchButton.
        VirtualJoystick_v2 joystick = control.GetComponent<VirtualJoystick_v2>();
        if (joystick != null)
        {
            joystick.cam = cam;
            joystick.xSensitive = 0.5f;
            joystick.ySensitive = 0.5f;
            // The joystick's click plane is a 4 by 4 box at its centre, and its stick is an empty
            // child.
            joystick.clickPlane = Part(control.name + "Plane", control.transform, typeof(BoxCollider));
            joystick.clickPlane.transform.localPosition = Vector3.zero;
            joystick.clickPlane.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.1f);
            joystick.Stick = Part(control.name + "Stick", control.transform);
        }
        else
        {
            control.GetComponent<TouchButton>().cam = cam;
            // A touch button gets the camera and a 1.5 by 1.5 box collider.
            control.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.1f);
        }
    }

    private static void AddOption(string name, Options.OptionType type, bool state, float value)
    {
        // The option gets its name, type, bool state and value, and is stored in optionTable under
        // its name.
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
        // On iPhone and Android the file is looked for in persistentDataPath.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            filePath = Application.persistentDataPath + "/";
        else
        {
            // The path is cut by five characters and then at the last slash. An editor path
            // ".../Project/Assets" loses "ssets" and then "/A", leaving ".../Project", so the
            // folder is .../Project/Documents/ExternResources/.
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/ExternResources/";
        }
        string screenplay;
        // A screenplay.txt found in that folder takes precedence. Otherwise the built-in asset is
        // read.
        if (File.Exists(filePath + "screenplay.txt"))
            screenplay = File.ReadAllText(filePath + "screenplay.txt");
        else
            screenplay = Encoding.UTF8.GetString(((TextAsset)Resources.Load("Screenplays/screenplay", typeof(TextAsset))).bytes);

        // Lines are split on '\n' alone.
        string[] texts = screenplay.Split("\n"[0]);
        string[] order = texts[0].Split(","[0]);
        Data.screenplayOrder = new int[order.Length];
        for (int j = 0; j < order.Length; j++)
        {
            if (order[j].Trim() != string.Empty)
                Data.screenplayOrder[j] = int.Parse(order[j].Trim());
            else
                Data.screenplayOrder[j] = j;
        }
        // Both tables have one row per line after the first, and 16 columns each.
        Data.aObj = new string[texts.Length - 1, 16];
        Data.aObjReset = new string[texts.Length - 1, 16];
        for (int j = 1; j < texts.Length; j++)
        {
            // Cells are split on tabs. Cells a line doesn't have stay null.
            string[] cells = texts[j].Split("\t"[0]);
            for (int k = 0; k < cells.Length; k++)
                Data.aObj[j - 1, k] = cells[k];
        }
        // scriptLength is the row count and cellCount the column count, 16.
        Data.scriptLength = Data.aObj.GetLength(0);
        Data.cellCount = Data.aObj.GetLength(1);
        // StoreFreshScript is called only after aObj is filled.
        Data.StoreFreshScript();
    }
}
