/*
 * Routes the input that the InputInterpreter gathers each frame to whichever subsystem owns the
 * current Data.gameState. Those subsystems are the menus, video and cutscene playback, mini-games,
 * player movement and camera, the inventory, dialogs, close-ups, click actions and push actions.
 * Start registers this instance in Data and caches the InputInterpreter from the same GameObject.
 * Update first runs the base class update and swallows a blocked left-button release, then
 * branches once on the game state. Most branches end with inputInterpreter.Reset. Because the
 * switch value is read only once, a state change made inside a branch takes effect from the next
 * frame on.
 */
using UnityEngine;


/// <summary>
/// Lists the component in Unity's Add Component menu under the Main/Input/Input Manager path.
/// </summary>
[AddComponentMenu("Main/Input/Input Manager")]
public class InputManager_LH2 : InputManager
{
    /// <summary>
    /// Unity calls Start once before the first Update, so the interpreter is cached before any
    /// dispatch reads it.
    /// </summary>
    void Start()
    {
        // Publishes this instance globally so other code can reach the input manager through
        // Data.inputManager.
        Data.inputManager = this;
        // Runs the base class's OptionsGotChanged once at startup, before the interpreter
        // reference is looked up.
        OptionsGotChanged();

        try
        {
            // The InputInterpreter is looked up only on this same GameObject, so it must be
            // attached next to this component.
            inputInterpreter = gameObject.GetComponent<InputInterpreter>();
        }
        catch (System.NullReferenceException)
        {
            // Turns a NullReferenceException raised during the lookup into a general exception
            // whose message says the interpreter has to be created during game initialisation.
            throw new System.Exception("Es wurde kein InputInterpreter initialisiert! Er muss in der GameInitialize erstellt werden!");
        }
    }

    /// <summary>
    /// Set true on every Normal-state frame that has a direction, and cleared on the first frame
    /// without one. Clearing it is paired with a single ReleaseMovement call, so the player is not
    /// sent a release on every idle frame.
    /// </summary>
    public bool directMoving = false;

    /// <summary>
    /// Orders Angle entries by their angle field, placing null entries before any non-null one. Two
    /// nulls compare equal. For example, null against an entry at 30 gives -1, and 30 against 10
    /// gives 1 through CompareTo. The signature fits a Comparison delegate.
    /// </summary>
    private static int CompareAngles(InputManager.Angle x, InputManager.Angle y)
    {
        if (x == null)
        {
            if (y == null) return 0;
            else return -1;
        }
        else
        {
            if (y == null) return 1;
            else return x.angle.CompareTo(y.angle);
        }
    }

    /// <summary>
    /// Runs once per frame and hands the interpreter's button edges and axes to the handler for the
    /// active game state.
    /// </summary>
    protected override void Update()
    {
        // The base class update runs before any of the dispatch below, so anything it does this
        // frame is already in place when the branches read their state.
        base.Update();
        // When blockClick is set, the next left-button release is rewritten to nothing and the
        // flag is cleared. Every branch below tests for up, so exactly one release is swallowed.
        if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up && blockClick)
        {
            inputInterpreter.leftButton = InputInterpreter.ButtonAction.nothing;
            blockClick = false;
        }


        // Data.gameState is evaluated once here. A branch that switches the state, for example
        // into Pause, does not run the new state's branch until the next frame.
        switch (Data.gameState)
        {
            #region Pause
            case Data.GameState.Pause:



                // The P key is read straight from Unity's Input rather than through the
                // interpreter, so the pause toggle works even though the interpreter has no pause
                // field.
                if (Input.GetKeyUp(KeyCode.P))
                {
                    // Unpausing is allowed when no SceneInfos exists or when it does not set
                    // blockPause. The negation uses Unity's object-to-bool conversion, so a
                    // missing or destroyed SceneInfos counts as not blocking.
                    if (!Data.sceneInfos || !Data.sceneInfos.blockPause)
                    {
                        // Restarts the script interpreter, the TM component and all sounds before
                        // the pause overlay is hidden and the state is restored.
                        ScriptInterpreter.Resume();
                        Data.TM.Resume();
                        Data.SoundM.ResumeAllSounds();

                        Data.interfaceManager.HidePause();
                        // Returns to the state that was saved in gameStateForPause when the pause
                        // was entered, not to a fixed state.
                        Data.ChangeGameState(Data.gameStateForPause);

                        print("This");
                        // Restores normal time flow. Anything scaled by Time.timeScale resumes
                        // from this frame on.
                        Time.timeScale = 1f;
                    }
                }
                break;
            #endregion

            #region MainMenu
            case Data.GameState.MainMenu:

                // A release of the switch-control button toggles between two fixed pairs: keyboard
                // with PointNClick, and gamepad with Direct.
                if (inputInterpreter.switchControl == InputInterpreter.ButtonAction.up)
                {
                    if (Options.GameControl == Options.Controls.Keyboard)
                    {
                        Options.ChangeControl(Options.Controls.GamePad);
                        Options.ChangeControlType(Options.ControlTypes.Direct);
                    }
                    else if (Options.GameControl == Options.Controls.GamePad)
                    {
                        Options.ChangeControl(Options.Controls.Keyboard);
                        Options.ChangeControlType(Options.ControlTypes.PointNClick);
                        // When switching to keyboard, the current mouse position is stored as the
                        // interpreter's lastMousePosition at the moment of the switch.
                        inputInterpreter.lastMousePosition = Input.mousePosition;

                    }

                    // Calls ChangeGameState with the state that is already active. Whatever that
                    // method does on entry is run again after the control scheme has changed.
                    Data.ChangeGameState(Data.gameState);
                }

                // Either a left-button release or a return-key release confirms the current menu
                // entry.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up || inputInterpreter.returnButton == InputInterpreter.ButtonAction.up)
                {
                    Data.menuSystem.ActionInput();
                }

                // The right button counts as back only in direct control. Escape triggers on the
                // press-down edge here, unlike most other states, which react to its release.
                if((Options.DirectControl && inputInterpreter.rightButton == InputInterpreter.ButtonAction.up) || inputInterpreter.escapeButton == InputInterpreter.ButtonAction.down)
                {
                    // The menu is first told it is being switched away from, and then asked to
                    // abort. The order is kept from the code as written.
                    Data.menuSystem.GotSwitchedFrom();
                    Data.menuSystem.AbortInput();
                }

                // A held direction is forwarded every frame, and the menu itself decides how often
                // to step.
                if (inputInterpreter.activeDirection != InputInterpreter.Direction.nothing)
                {
                    Data.menuSystem.InputDirection(inputInterpreter.activeDirection);
                }

                // On any frame without a direction the menu's delay is reset. A fresh press
                // therefore starts from a reset delay instead of continuing a previous one.
                if (inputInterpreter.activeDirection == InputInterpreter.Direction.nothing)
                {
                    Data.menuSystem.ResetDelay();
                }

                // Clears the interpreter after this state has read it.
                inputInterpreter.Reset();

                break;
            #endregion

            #region InGameMenu
            case Data.GameState.InGameMenu:

               

                // Closing is triggered by an escape release or, in direct control only, by a
                // right-button release.
                if ((inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up || (Options.DirectControl && inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)))
                {
                    // If a video is paused, the open menu is the video's pause menu. The menu is
                    // hidden, Data.menuSystem is cleared and the video, time scale, atmos, music,
                    // scripts, TM and sounds are all resumed.
                    if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Paused)
                    {
                        print("Action");
                        Data.videoManager2.pauseMenu.SetActive(false);
                        Data.menuSystem = null;
                        Data.videoManager2.PauseResumeVideo();

                        print("This");
                        Time.timeScale = 1f;

                        Data.SoundM.ResumeAllAtmos();
                        Data.SoundM.ResumeMusic();
                        ScriptInterpreter.Resume();
                        Data.TM.Resume();
                        Data.SoundM.ResumeAllSounds();
                    }
                    else if (Data.menuSystem.abortMenu == null)
                    {
                        if(Data.inGameMenu.GetComponent<MenuSystemInterface>() == Data.menuSystem)
                        {
                            // Re-applies the overall game state that is already stored. The
                            // in-game menu is then deactivated and the menu reference is cleared.
                            Data.ChangeOverallGameState(Data.overallGameState);
                            Data.inGameMenu.SetActive(false);
                            Data.menuSystem = null;

                            print("This");
                            // Restores time flow after the in-game menu has been closed.
                            Time.timeScale = 1f;
                        }
                    }
                    else
                    {
                        // A menu that has an abortMenu is asked to abort instead of being closed.
                        Data.menuSystem.AbortInput();
                    }
                }

                // Confirm uses the same two buttons as the main menu, return and left release.
                if (inputInterpreter.returnButton == InputInterpreter.ButtonAction.up || inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                {
                    Data.menuSystem.ActionInput();
                }

                // The direction is forwarded only while Data.menuSystem still exists. The close
                // paths above can set it to null during this same frame.
                if (inputInterpreter.activeDirection != InputInterpreter.Direction.nothing && Data.menuSystem)
                {
                    Data.menuSystem.InputDirection(inputInterpreter.activeDirection);
                }

                // Resets the menu delay on frames without a direction, again only while a menu
                // exists.
                if (inputInterpreter.activeDirection == InputInterpreter.Direction.nothing && Data.menuSystem)
                {
                    Data.menuSystem.ResetDelay();
                }

                inputInterpreter.Reset();

                break;
            #endregion

            
            #region Diary
            case Data.GameState.Diary:
                // The diary aborts on an escape press-down or a right-button release, in either
                // control mode.
                if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.down || inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)
                {
                    Data.diaryModule.AbortInput();
                }

                // R1 steps by -0.1 and R2 by +0.1, each only on the press-down edge. If both go
                // down in the same frame, R1 wins because of the else.
                if (inputInterpreter.R1Button == InputInterpreter.ButtonAction.down)
                {
                    Data.diaryModule.InputDirection(-0.1f);
                }
                else if (inputInterpreter.R2Button == InputInterpreter.ButtonAction.down)
                {
                    Data.diaryModule.InputDirection(0.1f);
                }

                // Clears the interpreter after the diary has read it.
                inputInterpreter.Reset();
                break;
            #endregion

            #region Cutscene
            case Data.GameState.Cutscene:

                // P pauses a playing video in place, together with atmos, music, TM, scripts and
                // sounds, without leaving the Cutscene state. With no video playing, P enters the
                // real Pause state instead, unless the scene blocks pausing.
                if (Input.GetKeyUp(KeyCode.P))
                {
                    if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Playing)
                    {
                        Data.videoManager2.PauseResumeVideo();
                        Data.SoundM.PauseAllAtmos();
                        Data.SoundM.PauseMusic();
                        Data.TM.Pause();
                        ScriptInterpreter.Pause();
                        Data.SoundM.PauseAllSounds();
                    }
                    else if (!Data.sceneInfos || !Data.sceneInfos.blockPause)
                    {
                        // Saves Cutscene as the state to return to. The Pause branch resumes into
                        // it later.
                        Data.gameStateForPause = Data.gameState;
                        Data.ChangeGameState(Data.GameState.Pause);
                        // Clears the interpreter right after the switch to Pause.
                        inputInterpreter.Reset();
                    }
                }

                //Mittel/Kleine Mouselook Cutscene
                if (CameraManager.ActiveCamhandler != null && CameraManager.ActiveCamhandler.GetComponent<MouseRelative>())
                {
                    // Horizontal and vertical mouselook values go to the active camera handler's
                    // MouseRelative component, each only when it is nonzero.
                    if (inputInterpreter.horizontal2Switch2 != 0)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseRelative>().inputHorizontal(inputInterpreter.horizontal2Switch2);
                    }
                    if (inputInterpreter.vertical2Switch2 != 0)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseRelative>().inputVertical(inputInterpreter.vertical2Switch2);
                    }
                }

                // Escape skips the whole cutscene when ScriptInterpreter flags it as skippable. A
                // playing or Dummy video is first scheduled to unload and end before the script
                // skip runs.
                if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up && ScriptInterpreter._cutsceneToSkip)
                {
                    if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Playing || Data.videoManager2.videoState == VideoManager_v2.VideoState.Dummy)
                        Data.videoManager2.UnloadAndEndVideoLater();
                    ScriptInterpreter.SkipCutscene();
                }
                else if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up ||
                            (((Options.DirectControl && inputInterpreter.rightButton == InputInterpreter.ButtonAction.up) ||
                            (!Options.DirectControl && (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up || inputInterpreter.rightButton == InputInterpreter.ButtonAction.up))) && (!ScriptInterpreter.interpreterWorkSpeech)))
                {
                    // This branch is reached on an escape release, or on a mouse release while no
                    // speech is running. The right button counts in direct control; in
                    // point-and-click both buttons count. With a playing video in a scene that
                    // blocks pausing, the input is ignored on purpose.
                    if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Playing && Data.sceneInfos && Data.sceneInfos.blockPause)
                    {
                    }
                    else
                    {
                        // A playing video is paused together with all audio, TM and scripts.
                        if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Playing)
                        {
                            Data.videoManager2.PauseResumeVideo();
                            Data.SoundM.PauseAllAtmos();
                            Data.SoundM.PauseMusic();
                            Data.TM.Pause();
                            ScriptInterpreter.Pause();
                            Data.SoundM.PauseAllSounds();

                        }
                        else if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Dummy)
                        {
                            // A Dummy video is skipped.
                            Data.videoManager2.SkipVideo();

                        }
                        else
                        {
                            // With no video in either of those states, the release skips the
                            // current speech line. For example, a left release in point-and-click
                            // with no video and no speech running ends up in SkipSpeech.
                            print("SKIP!");

                            ScriptInterpreter.SkipSpeech();
                        }
                    }

                }

                // Any left or right release pauses a playing video here as well, whatever the
                // control mode or speech flag. On the same release both this block and the one
                // above can reach PauseResumeVideo. Whether the second call happens depends on the
                // videoState left behind by the first.
                if(inputInterpreter.leftButton == InputInterpreter.ButtonAction.up || inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)
                {
                    if (Data.videoManager2.videoState == VideoManager_v2.VideoState.Playing)
                    {
                        Data.videoManager2.PauseResumeVideo();
                        Data.SoundM.PauseAllAtmos();
                        Data.SoundM.PauseMusic();
                        Data.TM.Pause();
                        ScriptInterpreter.Pause();
                        Data.SoundM.PauseAllSounds();

                    }
                }

                // Clears the interpreter after the cutscene has read it.
                inputInterpreter.Reset();
                break;
            #endregion

            #region MiniGame
            case Data.GameState.MiniGame:

                // Same control toggle as the main menu: keyboard with PointNClick, or gamepad with
                // Direct.
                if (inputInterpreter.switchControl == InputInterpreter.ButtonAction.up)
                {
                    if (Options.GameControl == Options.Controls.Keyboard)
                    {
                        Options.ChangeControl(Options.Controls.GamePad);
                        Options.ChangeControlType(Options.ControlTypes.Direct);
                    }
                    else if (Options.GameControl == Options.Controls.GamePad)
                    {
                        Options.ChangeControl(Options.Controls.Keyboard);
                        Options.ChangeControlType(Options.ControlTypes.PointNClick);
                        inputInterpreter.lastMousePosition = Input.mousePosition;

                    }

                    // Re-enters the current state so its entry logic runs again under the new
                    // control scheme.
                    Data.ChangeGameState(Data.gameState);
                }

                // Both main axes are passed to the mini-game every frame, including zero values,
                // so it always sees the stick return to rest.
                Data.activeMiniGame.HorizontalInput(inputInterpreter.horizontal);
                Data.activeMiniGame.VerticalInput(inputInterpreter.vertical);

                // In direct control the left button becomes ActionInput: true on press-down, false
                // on release.
                if (Options.DirectControl)
                {
                    if (Data.inputInterpreter.leftButton == InputInterpreter.ButtonAction.down)
                    {
                        Data.activeMiniGame.ActionInput(true);
                    }
                    else if (Data.inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                    {
                        Data.activeMiniGame.ActionInput(false);
                    }
                }
                else
                {
                    // In point-and-click the left button becomes PointInput at the relative cursor
                    // position, with true on press-down and false on release.
                    if (Data.inputInterpreter.leftButton == InputInterpreter.ButtonAction.down)
                    {
                        Data.activeMiniGame.PointInput(Data.mouse.cursorPositionRelative, true);
                    }
                    else if (Data.inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                    {
                        print("CLICK");
                        Data.activeMiniGame.PointInput(Data.mouse.cursorPositionRelative, false);
                    }

                    // The second vertical axis is forwarded only in point-and-click and only while
                    // a mini-game still exists. It is checked because the calls above may have
                    // ended it.
                    if (Data.activeMiniGame)
                        Data.activeMiniGame.Vertical2Input(inputInterpreter.vertical2);
                }

                // Right-release aborts only in direct control and only when the mini-game itself
                // allows abort through its abortInput flag.
                if (Options.DirectControl && inputInterpreter.rightButton == InputInterpreter.ButtonAction.up && Data.activeMiniGame.abortInput)
                {
                    Data.activeMiniGame.AbortInput();
                }

                // An escape release opens the general in-game menu from within the mini-game.
                if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up)
                {
                    Data.OpenGeneralInGameMenu();
                }

                // Pauses unless the scene blocks it. Saving MiniGame as gameStateForPause lets the
                // Pause branch return here.
                if (Input.GetKeyUp(KeyCode.P))
                {
                    if (!Data.sceneInfos || !Data.sceneInfos.blockPause)
                    {
                        Data.gameStateForPause = Data.gameState;
                        Data.ChangeGameState(Data.GameState.Pause);
                    }
                }


                // Clears the interpreter after the mini-game has read it.
                inputInterpreter.Reset();
                break;
            #endregion

            #region Normal
            case Data.GameState.Normal:

                // Same control toggle as in the other states, followed by re-entering the current
                // state.
                if (inputInterpreter.switchControl == InputInterpreter.ButtonAction.up)
                {
                    if (Options.GameControl == Options.Controls.Keyboard)
                    {
                        Options.ChangeControl(Options.Controls.GamePad);
                        Options.ChangeControlType(Options.ControlTypes.Direct);
                    }
                    else if (Options.GameControl == Options.Controls.GamePad)
                    {
                        Options.ChangeControl(Options.Controls.Keyboard);
                        Options.ChangeControlType(Options.ControlTypes.PointNClick);
                        inputInterpreter.lastMousePosition = Input.mousePosition;

                    }

                    Data.ChangeGameState(Data.gameState);
                }

                #region Button
                // Before the in-game menu opens, any walk in progress is stopped. Data.Player is
                // checked because a scene may have no player.
                if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up)
                {
                    if (Data.Player)
                    {
                        Data.Player.GetComponent<CharacterBehavior>().StopWalk();
                    }
                    Data.OpenGeneralInGameMenu();
                }
                // Opening help closes the drag-and-drop inventory first, then opens the tutorial
                // overlay and switches the overall state to Tutorial.
                if (inputInterpreter.gameHelpButton == InputInterpreter.ButtonAction.up)
                {
                    Data.Inventar.GetComponent<DragDropInventory>().Close();
                    Data.tutManagerOverlay.OpenTutorial();
                    Data.ChangeOverallGameState(Data.GameState.Tutorial);
                }
                // Toggles the flashlight through the player's CharacterGamePlay component.
                if (inputInterpreter.flashlightButton == InputInterpreter.ButtonAction.up)
                {
                    Data.Player.GetComponent<CharacterGamePlay>().SwitchFlashlight();
                }
                // Quick save and quick load are separate checks. If both are released in one
                // frame, the save runs before the load.
                if (inputInterpreter.quickSaveButton == InputInterpreter.ButtonAction.up)
                {
                    SaveGameManager.QuickSave(true);
                }
                if (inputInterpreter.quickLoadButton == InputInterpreter.ButtonAction.up)
                {
                    SaveGameManager.QuickLoad();
                }

                #endregion

                #region Movement
                // Movement runs when either the plain direction or the special direction is
                // active. Stick x maps to world x and stick y to world z. For example, horizontal
                // 0.5 and vertical 1 with run held gives Move((0.5, 0, 1), true).
                if (inputInterpreter.activeDirection != InputInterpreter.Direction.nothing || inputInterpreter.activeDirectionSpec != InputInterpreter.DirectionSpecial.nothing)
                {
                    // Running counts on both the press-down frame and the held frames of the run
                    // button.
                    if (inputInterpreter.runButton == InputInterpreter.ButtonAction.down || inputInterpreter.runButton == InputInterpreter.ButtonAction.press)
                    {
                        Data.Player.GetComponent<CharacterBehavior>().Move(new Vector3(inputInterpreter.horizontal, 0, inputInterpreter.vertical), true);
                        directMoving = true;
                    }
                    else
                    {
                        directMoving = true;
                        Data.Player.GetComponent<CharacterBehavior>().Move(new Vector3(inputInterpreter.horizontal, 0, inputInterpreter.vertical), false);
                    }
                }
                else if (directMoving)
                {
                    // The first frame without directional input clears the flag and releases
                    // movement once. Later idle frames skip this because directMoving is already
                    // false.
                    directMoving = false;
                    if (Data.Player)
                    {
                        Data.Player.GetComponent<CharacterBehavior>().ReleaseMovement();
                    }
                }
                // ToggleSneaking is called on the press-down frame and on every held frame.
                // DeToggleSneaking is called once on release.
                if (inputInterpreter.sneakButton == InputInterpreter.ButtonAction.down || inputInterpreter.sneakButton == InputInterpreter.ButtonAction.press)
                {
                    Data.Player.GetComponent<CharacterBehavior>().ToggleSneaking();
                }
                else if (inputInterpreter.sneakButton == InputInterpreter.ButtonAction.up)
                {
                    Data.Player.GetComponent<CharacterBehavior>().DeToggleSneaking();
                }
                #endregion

                #region Mouse/Cam
                // Camera panning applies only when a master camera exists and the camera manager
                // is in A3 dynamic mode.
                if (CameraManager.MasterCam != null && CameraManager.dynamicMode == CameraManager.DynamicMode.A3)
                {
                    //Cam Schwenk mit MouseLook/ Mausbewegung
                    if (inputInterpreter.horizontal2 != 0)
                    {
                        // The horizontal look value is negated and scaled by
                        // globalMouseSpeedFactor. For example, horizontal2 = 2 with a factor of
                        // 0.5 gives AdjustHorizontal(-1).
                        CameraManager.MasterCam.GetComponent<A3MasterCam>().AdjustHorizontal(-inputInterpreter.horizontal2 * globalMouseSpeedFactor);
                    }
                    else
                    {
                        // With no horizontal look input, both the player and the master camera are
                        // told there is no turn input this frame.
                        Data.Player.GetComponent<CharacterBehavior>().NoTurnInput();
                        CameraManager.MasterCam.GetComponent<A3MasterCam>().NoHorizontal();
                    }

                    if (inputInterpreter.vertical2 != 0)
                    {
                        // The vertical look value is scaled but not negated, and nothing is sent
                        // when it is zero.
                        CameraManager.MasterCam.GetComponent<A3MasterCam>().AdjustVertical(inputInterpreter.vertical2 * globalMouseSpeedFactor);
                    }
                }
                #endregion

                #region Select Object
                // A left-button release drives object selection, item use in the scene,
                // double-clicks and point-and-click movement.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                {
                    // Selectable objects must be named with their integer index. int.Parse throws
                    // a FormatException on any other name.
                    if (Data.objectSelectionScript.SelectedObject != null)
                    {
                        // Direct control while an inventory item is being used in the scene. The
                        // source item is the dragged item if the drag started outside, otherwise
                        // the focused inventory slot.
                        if (Options.DirectControl && Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.InSceneUse)
                        {
                            int kombi = -1;

                            if (Data.Inventar.GetComponent<CombinedInventory>().dragFromOutside)
                            {
                                kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().dragedItemIndex, int.Parse(Data.objectSelectionScript.SelectedObject.name));
                            }
                            else
                            {
                                kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().Fokus, int.Parse(Data.objectSelectionScript.SelectedObject.name));
                            }

                            //Beides leer
                            if(kombi == -2)
                            {
                                // In the -2 case the inventory is closed only under touch control
                                // with the drag-and-drop inventory in Touch behaviour.
                                if(Options.isTouchControl() && Data.Inventar.GetComponent<DragDropInventory>().behavior == DragDropInventory.Behavior.Touch)
                                {
                                    Data.Inventar.GetComponent<DragDropInventory>().Close();
                                }
                            }
                            else if (kombi != -1)
                            {
                                print("Kombi!");

                                // A valid combination is carried out only if the target object is
                                // combinable. The inventory is closed before the scripted action
                                // starts.
                                if (Data.isCombineable(int.Parse(Data.objectSelectionScript.SelectedObject.name)))
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                                    ScriptInterpreter.SetAction(kombi);
                                }
                            }
                            else
                            {
                                // With no combination, a failure sound plays and the drag is
                                // stopped.
                                print("Keine Kombination möglich");
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);

                                Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                            }

                            // dragFromOutside is cleared after every outcome, so the next use
                            // falls back to the focused slot.
                            Data.Inventar.GetComponent<CombinedInventory>().dragFromOutside = false;
                        }
                        else if (!Options.DirectControl && Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
                        {
                            // Point-and-click with an item dragged into the scene. The dropped-on
                            // object's index is parsed once and reused below.
                            int selectedObjectIndex = int.Parse(Data.objectSelectionScript.SelectedObject.name);
                            int kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().dragedItemIndex, selectedObjectIndex);

                            //Beides leer
                            if (kombi == -2)
                            {
                                // In the -2 case, only touch control stops the drag and closes the
                                // inventory.
                                if (Options.isTouchControl())
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                                }
                            }
                            else if (kombi != -1)
                            {
                                // For a combinable target, the inventory closes and pending script
                                // orders are cleared. Then either the player walks to the object
                                // first or the action starts on the spot.
                                if (Data.isCombineable(selectedObjectIndex))
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                                    ScriptInterpreter.ClearOrders();

                                    // The walk happens only when GetNeedToWalk says so and
                                    // Data.skipRunning is off. Otherwise the current walk is
                                    // stopped and the action runs immediately.
                                    if (Data.GetNeedToWalk(kombi, selectedObjectIndex, true) && !Data.skipRunning)
                                    {
                                        // Builds a GoTo script line for the player from column 4
                                        // of the object's row in Data.aObj. SetAction is then
                                        // called with true right after it.
                                        ScriptInterpreter.GoTo("player," + Data.aObj[selectedObjectIndex, 4] + ",dynamic,false)");
                                        ScriptInterpreter.SetAction(kombi, true);
                                    }
                                    else
                                    {
                                        if (Data.Player)
                                        {
                                            Data.Player.GetComponent<CharacterBehavior>().StopWalk();
                                        }

                                        ScriptInterpreter.SetAction(kombi, true);
                                    }
                                }
                                else
                                {
                                    // A valid combination on a non-combinable target ends the drag
                                    // and closes the inventory without any action.
                                    Data.Inventar.GetComponent<CombinedInventory>().StopDrag() ;
                                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                                }
                            }
                            else
                            {
                                
                                // With no combination a failure sound plays. Touch control ends
                                // the drag, and Touch-behaviour drag-and-drop inventories are
                                // closed.
                                print("Keine Kombination möglich");
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);

                                if (Options.isTouchControl())
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                                }
                                if (Data.Inventar.GetComponent<DragDropInventory>().behavior == DragDropInventory.Behavior.Touch)
                                {
                                    Data.Inventar.GetComponent<DragDropInventory>().Close();
                                }

                            }
                        }
                        else
                        {
                            // Plain interaction with double-click detection. The previous
                            // selection index is kept so a repeat click on the same object can be
                            // recognised.
                            int lastSelectionIndex = selectionIndex;
                            selectionIndex = int.Parse(Data.objectSelectionScript.SelectedObject.name);
                            // An index of -1 means no valid object and is ignored.
                            if (selectionIndex != -1)
                            {
                                // A second click on the same index while doubleClickTimer is still
                                // positive counts as a double click. Pending orders are cleared,
                                // the interpreter is marked busy and the object is used with the
                                // second flag true. Resetting selectionIndex to -1 keeps a third
                                // click from counting as another double.
                                if (selectionIndex == lastSelectionIndex && doubleClickTimer > 0)
                                {
                                    print("DOUBLECLICK");
                                    ScriptInterpreter.ClearOrders();
                                    ScriptInterpreter.interpreterWorkAnimation = true;
                                    ScriptInterpreter.interpreterWork = true;

                                    Data.objectSelectionScript.InteractWithObj(true, true);
                                    selectionIndex = -1;
                                }
                                else if (int.Parse(Data.aObj[selectionIndex, 0]) == (int)Data.ObjTypes.Door)
                                {
                                    // Only door objects, where column 0 of Data.aObj equals the
                                    // Door type, arm the timer and keep selectionIndex. For
                                    // example, clicking door 5 twice within doubleClickTime takes
                                    // the branch above. Any other object resets selectionIndex to
                                    // -1, so clicking it twice gives two single interactions.
                                    doubleClickTimer = doubleClickTime;
                                    Data.objectSelectionScript.InteractWithObj(true, false);
                                }
                                else
                                {
                                    Data.objectSelectionScript.InteractWithObj(true, false);
                                    selectionIndex = -1;
                                }
                            }
                        }
                    }
                    else if (!Options.DirectControl)
                    {
                        // A left release in point-and-click with nothing selected.
                        print("point&click");
                        // If an item is being dragged, a touch release only ends the drag.
                        // Otherwise the click is handed to the point-and-click manager with the
                        // cursor position and the active camera.
                        if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
                        {
                            if(Options.isTouchControl())
                            {
                                Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                            }
                        }
                        else
                        {
                            Data.pointNClickManager.HandleClick(Data.mouse.cursorPosition, CameraManager.ActiveCamSetting.GetComponent<Camera>());
                        }
                    }
                }
                #endregion
                #region Right Button
                // A right release cancels an in-scene item use (abort, then close) or closes a
                // drag. Otherwise it looks at the selected object, or highlights objects when
                // nothing is selected.
                if (inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)
                {
                    if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.InSceneUse)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().InputAbort();
                        Data.Inventar.GetComponent<CombinedInventory>().Close();
                    }
                    else if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().Close();
                    }
                    else if (Data.objectSelectionScript.SelectedObject != null)
                    {
                        Data.objectSelectionScript.LookAtObj(true);
                    }
                    else
                    {
                        Data.objectSelectionScript.HighlightObjects();
                    }
                }
                #endregion

                #region ScrollWheel
                // Exactly one of the three scroll calls runs each frame: reset on zero, up on
                // positive, down on negative.
                if (inputInterpreter.Scroll == 0)
                {
                    Data.objectSelectionScript.ResetPointer();
                }
                if (inputInterpreter.Scroll > 0)
                {
                    Data.objectSelectionScript.PointerUp();
                }
                if (inputInterpreter.Scroll < 0)
                {
                    Data.objectSelectionScript.PointerDown();
                }
                #endregion

                #region Inventar
                // The inventory button works only in direct control and only when the scene does
                // not block the interface.
                if (Options.DirectControl && inputInterpreter.inventarButton == InputInterpreter.ButtonAction.up)
                {
                    if (!Data.sceneInfos || !Data.sceneInfos.blockInterface)
                    {
                        // The inventory opens only from Closed and only if it holds at least one
                        // item. An empty inventory plays the failure sound instead. Before
                        // opening, script orders are cleared and the player stops walking.
                        if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.Closed)
                        {
                            if (Data.Inventar.GetComponent<InventoryData>().inv.Count > 0)
                            {
                                ScriptInterpreter.ClearOrders();
                                Data.Player.GetComponent<CharacterBehavior>().StopWalk();
                                Data.Inventar.GetComponent<CombinedInventory>().Open();
                                Data.ChangeOverallGameState(Data.GameState.Inventar);
                            }
                            else
                            {
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);
                            }
                        }
                    }
                }
                #endregion

                #region Loupe
                // The loupe button highlights objects in the scene.
                if (inputInterpreter.loupeButton == InputInterpreter.ButtonAction.up)
                {
                    Data.objectSelectionScript.HighlightObjects();
                }
                #endregion

                #region PlayerChangeButton
                // Switching player requires choosableBetweenPlayers. The overall state becomes
                // Cutscene before the switch is made.
                if (inputInterpreter.playerChangeButtonLeft == InputInterpreter.ButtonAction.up && Data.MGS.choosableBetweenPlayers)
                {
                    Data.ChangeOverallGameState(Data.GameState.Cutscene);
                    Data.MGS.SwitchOnlyPossiblePlayer();
                }
                #endregion

                // Pauses unless the scene blocks it. Saving Normal lets the Pause branch return
                // here.
                if (Input.GetKeyUp(KeyCode.P))
                {
                    if (!Data.sceneInfos || !Data.sceneInfos.blockPause)
                    {
                        Data.gameStateForPause = Data.gameState;
                        Data.ChangeGameState(Data.GameState.Pause);
                    }
                }

                // Clears the interpreter after all Normal-state input has been read.
                inputInterpreter.Reset();

                break;
            #endregion

            #region Tutorial
            case Data.GameState.Tutorial:
                // Either the help button or a right-button release closes the tutorial overlay.
                if (inputInterpreter.gameHelpButton == InputInterpreter.ButtonAction.up || inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)
                {
                    Data.tutManagerOverlay.Close();
                }

                // Under direct control, a scroll up selects book 1 and a scroll down selects book
                // 0.
                if (Options.DirectControl && inputInterpreter.Scroll > 0)
                {
                    Data.tutManagerOverlay.SwitchBook(1);
                }
                if (Options.DirectControl && inputInterpreter.Scroll < 0)
                {
                    Data.tutManagerOverlay.SwitchBook(0);
                }

                // Left and right directions page the tutorial by -1 and +1.
                if (inputInterpreter.activeDirection == InputInterpreter.Direction.left)
                {
                    Data.tutManagerOverlay.Scroll(-1, true);
                }
                if (inputInterpreter.activeDirection == InputInterpreter.Direction.right)
                {
                    Data.tutManagerOverlay.Scroll(1, true);
                }
                // Clears the interpreter after the tutorial has read it.
                inputInterpreter.Reset();
                break;
            #endregion

            #region Inventar
            case Data.GameState.Inventar:

                #region Button Right
                // In direct control a right release closes the inventory and restores the state
                // saved in lastGameState. In point-and-click it is passed to InputAbort instead.
                if (inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)
                {
                    if (Options.DirectControl)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().Close();
                        Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
                    }
                    else
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().InputAbort();
                    }

                    // After either path, an inventory that is now Closed gets its saved state
                    // restored and the interpreter cleared. This also covers an InputAbort that
                    // closed the inventory.
                    if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.Closed)
                    {
                        Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
                        inputInterpreter.Reset();
                    }
                }

                // The inventory button always closes the inventory and restores the previous
                // state.
                if (inputInterpreter.inventarButton == InputInterpreter.ButtonAction.up)
                {
                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                    Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
                    inputInterpreter.Reset();

                }
                #endregion

                #region Button Left
                // The meaning of a left release depends on the inventory's sub-state in direct
                // control. In point-and-click it only reports a mouse-up.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                {
                    if (Options.DirectControl)
                    {
                        // In LookAt, any walk is stopped and SetAction is called with the focused
                        // item and the fixed second argument 11.
                        if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.LookAt)
                        {
                            if (Data.Player != null)
                            {
                                Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
                            }

                            ScriptInterpreter.SetAction(Data.Inventar.GetComponent<CombinedInventory>().Fokus, 11);
                        }
                        else if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.ActionSelection &&
                                 Data.Inventar.GetComponent<CombinedInventory>().actionSelection == CombinedInventory.ActionSelection.Use)
                        {
                            // In Use selection, an item whose column 8 in Data.aObj holds the
                            // DirectUse flag closes the inventory, restores the state and runs its
                            // action with false.
                            if (int.Parse(Data.aObj[Data.Inventar.GetComponent<CombinedInventory>().Fokus, 8]) == (int)Data.SpecialFlags.DirectUse)
                            {
                                Data.Inventar.GetComponent<CombinedInventory>().Close();
                                Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
                                ScriptInterpreter.SetAction(Data.Inventar.GetComponent<CombinedInventory>().Fokus, false);
                            }
                            else if (Data.Inventar.GetComponent<CombinedInventory>().inSceneSelectedObject != -1)
                            {
                                // If an object in the scene is selected, the focused item is
                                // combined with it. The action runs only when the target is
                                // combinable. On success any walk is stopped and the saved state
                                // restored first.
                                int kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().Fokus,
                                                            Data.Inventar.GetComponent<CombinedInventory>().inSceneSelectedObject);
                                if (kombi != -1)
                                {


                                    if (Data.isCombineable(Data.Inventar.GetComponent<CombinedInventory>().inSceneSelectedObject))
                                    {
                                        print("HoldActive");


                                        if (Data.Player != null)
                                        {
                                            Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
                                        }

                                        Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);

                                        ScriptInterpreter.SetAction(kombi);
                                    }
                                }
                                else
                                {
                                    // A failed combination plays the failure sound and stops the
                                    // drag.
                                    print("Keine Kombination möglich");
                                    Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);

                                    Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                                }
                            }
                            else
                            {
                                // With no scene target selected, the item is taken out of the
                                // inventory and the previous state is restored.
                                Data.Inventar.GetComponent<CombinedInventory>().TakeObjectOut(true);

                                Data.ChangeOverallGameState(Data.Inventar.GetComponent<CombinedInventory>().lastGameState);
                            }
                        }
                        else if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.Combine &&
                                 Data.Inventar.GetComponent<CombinedInventory>().CombineIndexTwo != -1)
                        {
                            // In Combine, once a second item has been picked (CombineIndexTwo is
                            // not -1), the two inventory items are combined with each other.
                            int kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().CombineIndexOne,
                                                        Data.Inventar.GetComponent<CombinedInventory>().CombineIndexTwo);
                            // On success, walking stops and the combination action starts.
                            // AfterCombine and StopDrag then tidy up the inventory. On failure the
                            // failure sound plays and the drag stops.
                            if (kombi != -1)
                            {
                                if (Data.Player != null)
                                {
                                    Data.Player.GetComponent<CharacterBehavior_v2>().StopWalk();
                                }
                                print("HoldActive");
                                ScriptInterpreter.SetAction(kombi);

                                Data.Inventar.GetComponent<CombinedInventory>().AfterCombine();
                                Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                            }
                            else
                            {
                                print("Keine Kombination möglich");
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);

                                Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                            }
                        }
                        else
                        {
                            // Every other sub-state falls through to the inventory's own primary
                            // action.
                            Data.Inventar.GetComponent<CombinedInventory>().InputAction1();
                        }
                    }
                    else //Point&Click
                    {
                        // Point-and-click reports the mouse-up to both inventory components and
                        // clears the interpreter at once.
                        Data.Inventar.GetComponent<CombinedInventory>().ReportMouseUp();
                        Data.Inventar.GetComponent<DragDropInventory>().ReportMouseUp();
                        inputInterpreter.Reset();
                    }
                }
                #endregion

                #region Vertical % Horizontal %1
                // Outside LookAt, the main axes move the inventory cursor. Without axis input,
                // scroll moves it horizontally, with the sign flipped in point-and-click: scroll 1
                // there gives InputAxis(-1, 0). With no input at all the delay timer is restored.
                if (Data.Inventar.GetComponent<CombinedInventory>().state != CombinedInventory.State.LookAt)
                {
                    if (inputInterpreter.horizontal != 0 || inputInterpreter.vertical != 0)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().InputAxis(inputInterpreter.horizontal, inputInterpreter.vertical);
                    }
                    else if (inputInterpreter.Scroll > 0 || inputInterpreter.Scroll < 0)
                    {
                        print("Scroll");
                        if (Options.DirectControl)
                        {
                            Data.Inventar.GetComponent<CombinedInventory>().InputAxis(inputInterpreter.Scroll, 0);
                        }
                        else
                        {
                            Data.Inventar.GetComponent<CombinedInventory>().InputAxis(-inputInterpreter.Scroll, 0);
                        }
                    }
                    else
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().RestoreDelayTimer();
                    }
                }
                else
                {
                    // In LookAt, only the horizontalSwitch1 and verticalSwitch1 values are
                    // forwarded.
                    if (inputInterpreter.horizontalSwitch1 != 0 || inputInterpreter.verticalSwitch1 != 0)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().InputAxis(inputInterpreter.horizontalSwitch1, inputInterpreter.verticalSwitch1);
                    }
                }
                #endregion

                // Clears the interpreter after the inventory has read it.
                inputInterpreter.Reset();

                break;
            #endregion

            #region Dialog
            case Data.GameState.Dialog:
                // Confirm goes to the dialog menu when one exists, otherwise to the dialog
                // manager's active menu system.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up || inputInterpreter.returnButton == InputInterpreter.ButtonAction.up)
                {
                    if (Data.dialogMenu)
                    {
                        Data.dialogMenu.ChooseOption();
                    }
                    else
                    {
                        Data.dialogManager.activeMenuSystem.ActionInput();
                    }
                }

                // Up scrolls the dialog menu by -1 and down by +1.
                if (Data.dialogMenu && (inputInterpreter.activeDirection == InputInterpreter.Direction.up || inputInterpreter.activeDirection == InputInterpreter.Direction.down))
                {
                    Data.dialogMenu.Scroll(inputInterpreter.activeDirection == InputInterpreter.Direction.up ? -1 : 1);
                }

                // Pauses unless the scene blocks it. Saving Dialog lets the Pause branch return
                // here.
                if (Input.GetKeyUp(KeyCode.P))
                {
                    if (!Data.sceneInfos || !Data.sceneInfos.blockPause)
                    {
                        Data.gameStateForPause = Data.gameState;
                        Data.ChangeGameState(Data.GameState.Pause);
                    }
                }

                // Directions are also forwarded to Data.menuSystem, with a delay reset on idle
                // frames, the same way as in the main menu.
                if (inputInterpreter.activeDirection != InputInterpreter.Direction.nothing)
                {
                    Data.menuSystem.InputDirection(inputInterpreter.activeDirection);
                }

                if (inputInterpreter.activeDirection == InputInterpreter.Direction.nothing)
                {
                    Data.menuSystem.ResetDelay();
                }

                break;
            #endregion

            #region CloseUp
            case Data.GameState.CloseUp:

                // Same control toggle as the other states, followed by re-entering the current
                // state.
                if (inputInterpreter.switchControl == InputInterpreter.ButtonAction.up)
                {
                    if (Options.GameControl == Options.Controls.Keyboard)
                    {
                        Options.ChangeControl(Options.Controls.GamePad);
                        Options.ChangeControlType(Options.ControlTypes.Direct);
                    }
                    else if (Options.GameControl == Options.Controls.GamePad)
                    {
                        Options.ChangeControl(Options.Controls.Keyboard);
                        Options.ChangeControlType(Options.ControlTypes.PointNClick);
                        inputInterpreter.lastMousePosition = Input.mousePosition;

                    }

                    Data.ChangeGameState(Data.gameState);
                }

                // The close-up's look input is chosen in a fixed order. A MouseRelative camera
                // comes first. Next comes dynamic interaction with a hit object while no item is
                // dragged. Last comes a MouseLook camera.
                if (CameraManager.ActiveCamhandler.GetComponent<MouseRelative>())
                {
                    //Mittel/Kleine Mouselook Cutscene
                    if (inputInterpreter.horizontal2Switch2 != 0)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseRelative>().inputHorizontal(inputInterpreter.horizontal2Switch2);
                    }
                    if (inputInterpreter.vertical2Switch2 != 0)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseRelative>().inputVertical(inputInterpreter.vertical2Switch2);
                    }
                }
                else if (Data.Inventar.GetComponent<CombinedInventory>().state != CombinedInventory.State.DragInScene && Data.dynInteractManager.hitObject != null)
                {
                    // Dynamic interaction is driven only by a nonzero vertical2Switch2 value, and
                    // the horizontal value and cursor are passed along.
                    if (inputInterpreter.vertical2Switch2 != 0)
                    {
                        Data.dynInteractManager.MousePress(inputInterpreter.vertical2Switch2, inputInterpreter.horizontal2Switch2, Data.mouse.cursorPosition);
                    }
                }
                else if (CameraManager.ActiveCamhandler != null && CameraManager.ActiveCamhandler.GetComponent<MouseLook>())
                {
                    // Under touch control a left press-down starts the look drag and a release
                    // ends it. Every other frame moves it to the current cursor position.
                    if (Options.isTouchControl() && inputInterpreter.leftButton == InputInterpreter.ButtonAction.down)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseLook>().StartMovement(Data.mouse.cursorPosition);
                    }
                    else if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseLook>().EndMovement();
                    }
                    else if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.press)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseLook>().Move(Data.mouse.cursorPosition);
                    }
                    else
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseLook>().Move(Data.mouse.cursorPosition);
                    }

                    // In PointNClick, StartMovement is called on every frame after the move, at
                    // the cursor position.
                    if (Options.GameControlType == Options.ControlTypes.PointNClick)
                    {
                        CameraManager.ActiveCamhandler.GetComponent<MouseLook>().StartMovement(Data.mouse.cursorPosition);
                    }
                }

                // A held left button also sends MousePress. On a frame where the hit-object branch
                // above already sent one, MousePress is called twice.
                if(inputInterpreter.leftButton == InputInterpreter.ButtonAction.press)
                {
                    Data.dynInteractManager.MousePress(inputInterpreter.vertical2Switch2, inputInterpreter.horizontal2Switch2, Data.mouse.cursorPosition);
                }



                // An escape release in direct control triggers the ExitButton's action when one is
                // registered. Its action number is parsed from the interface object's name, so
                // that name must be an integer.
                if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up && Options.DirectControl && Data.interfaceManager.temporaryAdditionalInterfaceObjects.ContainsKey("ExitButton"))
                {
                    //Exit Button
                    ScriptInterpreter.SetAction(int.Parse(Data.interfaceManager.temporaryAdditionalInterfaceObjects["ExitButton"]._interface.name));
                }

                // Here the flashlight is the one attached to the camera, not the player's.
                if (inputInterpreter.flashlightButton == InputInterpreter.ButtonAction.up)
                {
                    Data.flashOnCam.SwitchFlashlight();
                }

                // Switching player here is not gated by choosableBetweenPlayers, unlike the Normal
                // state.
                if (inputInterpreter.playerChangeButtonLeft == InputInterpreter.ButtonAction.up)
                {
                    Data.ChangeOverallGameState(Data.GameState.Cutscene);
                    Data.MGS.SwitchOnlyPossiblePlayer();
                }

                // Press-down is taken from either the interpreter or Unity's raw left mouse
                // button, so a raw click reaches MouseDown even if the interpreter does not report
                // it.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.down || Input.GetMouseButtonDown(0))
                {
                    Data.dynInteractManager.MouseDown(Data.mouse.cursorPosition);
                }
                // MouseUp always reaches the dynamic interaction manager before any selection
                // handling.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                {
                    Data.dynInteractManager.MouseUp();

                    if (Data.objectSelectionScript.SelectedObject != null)
                    {
                        // Mirrors the Normal-state in-scene use. The difference is that a
                        // successful combination re-activates the dynamic interaction manager
                        // after the action starts.
                        if (Options.DirectControl && Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.InSceneUse)
                        {
                            int kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().Fokus,
                                                        int.Parse(Data.objectSelectionScript.SelectedObject.name));
                            if (kombi != -1)
                            {

                                if (Data.isCombineable(int.Parse(Data.objectSelectionScript.SelectedObject.name)))
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                                    ScriptInterpreter.SetAction(kombi);
                                    Data.dynInteractManager.Activate();
                                }
                            }
                            else
                            {
                                // With no combination a failure sound plays, and only touch
                                // control stops the drag. The inventory stays in InSceneUse.
                                print("Keine Kombination möglich");
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);

                                if (Options.isTouchControl())
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                                }
                            }
                        }
                        else if (!Options.DirectControl && Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
                        {
                            // Point-and-click drop onto a selected object. Success closes the
                            // inventory, starts the action and re-activates dynamic interaction.
                            int kombi = Data.GetKombination(Data.Inventar.GetComponent<CombinedInventory>().dragedItemIndex,
                                                        int.Parse(Data.objectSelectionScript.SelectedObject.name));
                            if (kombi != -1)
                            {
                                if (Data.isCombineable(int.Parse(Data.objectSelectionScript.SelectedObject.name)))
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().Close();
                                    ScriptInterpreter.SetAction(kombi);
                                    Data.dynInteractManager.Activate();
                                }
                            }
                            else
                            {
                                // A failed drop closes the inventory, stops the drag under touch
                                // control and still re-activates dynamic interaction.
                                print("Keine Kombination möglich");
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);
                                Data.Inventar.GetComponent<CombinedInventory>().Close();

                                if (Options.isTouchControl())
                                {
                                    Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                                }
                                Data.dynInteractManager.Activate();
                            }
                        }
                        else
                        {
                            // A plain interaction has no double-click handling in close-up.
                            Data.objectSelectionScript.InteractWithObj(true, false);
                            print("Interact");
                        }
                    }
                    else if (!Options.DirectControl && Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
                    {
                        // Dropping a dragged item where nothing is selected closes the inventory
                        // and re-activates dynamic interaction.
                        if (Options.isTouchControl())
                        {
                            Data.Inventar.GetComponent<CombinedInventory>().StopDrag();
                        }
                        Data.Inventar.GetComponent<CombinedInventory>().Close();
                        Data.dynInteractManager.Activate();
                    }
                }

                if (inputInterpreter.rightButton == InputInterpreter.ButtonAction.up)
                {
                    // A right release during in-scene use or a drag closes the inventory. Each of
                    // those paths re-activates dynamic interaction.
                    if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.InSceneUse)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().Close();
                        Data.dynInteractManager.Activate();
                    }
                    else if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.DragInScene)
                    {
                        Data.Inventar.GetComponent<CombinedInventory>().Close();
                        Data.dynInteractManager.Activate();
                    }
                    else if (Options.DirectControl)
                    {
                        //ExitButton

                        if (Data.interfaceManager.temporaryAdditionalInterfaceObjects.ContainsKey("ExitButton"))
                        {
                            // In direct control the right button triggers the ExitButton action
                            // when one exists. Otherwise it highlights both scene objects and
                            // dynamic interaction objects.
                            ScriptInterpreter.SetAction(int.Parse(Data.interfaceManager.temporaryAdditionalInterfaceObjects["ExitButton"]._interface.name));
                        }
                        else
                        {
                            Data.objectSelectionScript.HighlightObjects();
                            Data.dynInteractManager.HighlightObjects();
                        }
                    }
                    else
                    {
                        // In point-and-click the right button always highlights both object sets.
                        Data.objectSelectionScript.HighlightObjects();
                        Data.dynInteractManager.HighlightObjects();
                    }
                }

                // Same inventory opening as Normal: it needs Closed and a non-empty inventory, and
                // plays the failure sound when empty. Script orders and walking are not touched
                // here.
                if (Options.DirectControl && inputInterpreter.inventarButton == InputInterpreter.ButtonAction.up)
                {
                    if (!Data.sceneInfos || !Data.sceneInfos.blockInterface)
                    {
                        if (Data.Inventar.GetComponent<CombinedInventory>().state == CombinedInventory.State.Closed)
                        {
                            if (Data.Inventar.GetComponent<InventoryData>().inv.Count > 0)
                            {
                                Data.Inventar.GetComponent<CombinedInventory>().Open();
                                Data.ChangeOverallGameState(Data.GameState.Inventar);
                            }
                            else
                            {
                                Data.SoundM.Start2DSound(Data.objectSelectionScript.failedKombination);
                            }
                        }
                    }
                }
                // The loupe highlights both scene objects and dynamic interaction objects.
                if (inputInterpreter.loupeButton == InputInterpreter.ButtonAction.up)
                {
                    Data.objectSelectionScript.HighlightObjects();
                    Data.dynInteractManager.HighlightObjects();
                }

                // Pauses unless the scene blocks it. Saving CloseUp lets the Pause branch return
                // here.
                if (Input.GetKeyUp(KeyCode.P))
                {
                    if (!Data.sceneInfos || !Data.sceneInfos.blockPause)
                    {
                        Data.gameStateForPause = Data.gameState;
                        Data.ChangeGameState(Data.GameState.Pause);
                    }
                }

                // Clears the interpreter after the close-up has read it.
                inputInterpreter.Reset();

                break;
            #endregion

            #region Click
            case Data.GameState.Click:
                // Axis input reaches the click action only in direct, non-touch control. In that
                // mode a zero axis sends the matching release on every idle frame.
                if (inputInterpreter.horizontal != 0)
                {
                    if (Options.DirectControl && !Options.isTouchControl())
                    {
                        Data.clickAction.InputHorizontal(inputInterpreter.horizontal);
                    }
                }
                else if (Options.DirectControl && !Options.isTouchControl())
                {
                    Data.clickAction.ReleaseHorizontal();
                }

                if (inputInterpreter.vertical != 0)
                {
                    if (Options.DirectControl && !Options.isTouchControl())
                    {
                        Data.clickAction.InputVertical(inputInterpreter.vertical);
                    }
                }
                else if (Options.DirectControl && !Options.isTouchControl())
                {
                    Data.clickAction.ReleaseVertical();
                }

                // In direct, non-touch control a left press-down is ButtonOne. In every other mode
                // the press is resolved by a raycast against clickable buttons.
                if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.down)
                {
                    if (Options.DirectControl && !Options.isTouchControl())
                    {
                        Data.clickAction.InputClickDown(ClickAction.Inputs.ButtonOne);
                    }
                    else
                    {
                        print("CLICK!");
                        // Touch uses Unity's raw pointer position. Mouse point-and-click uses the
                        // game's cursor position instead.
                        Vector3 mousePos;
                        if (Options.isTouchControl())
                        {
                            mousePos = Input.mousePosition;
                        }
                        else
                        {
                            mousePos = Data.mouse.cursorPosition;
                        }
                        RaycastHit hit;
                        // Casts from the 2D GUI camera through that screen point, up to 1000
                        // units, against the click action's layer mask. Only a collider carrying a
                        // ClickActionButton sends its action.
                        if (Physics.Raycast(CameraManager.Gui2DCam.GetComponent<Camera>().ScreenPointToRay(mousePos), out hit, 1000, (int)Data.clickAction.mask))
                        {
                            print("HIT!");
                            if (hit.collider.gameObject.GetComponent<ClickActionButton>())
                            {
                                print("ACTION!");
                                Data.clickAction.InputClickDown(hit.collider.gameObject.GetComponent<ClickActionButton>().action);
                            }
                        }
                    }
                }
                else if (inputInterpreter.leftButton == InputInterpreter.ButtonAction.up)
                {
                    // The left release always releases ButtonOne, in any control mode, even when
                    // the press was a raycast button with a different action.
                    Data.clickAction.ReleaseClick(ClickAction.Inputs.ButtonOne);
                }

                // The right button maps to ButtonTwo only in direct, non-touch control, for both
                // press-down and release.
                if (inputInterpreter.rightButton == InputInterpreter.ButtonAction.down)
                {
                    if (Options.DirectControl && !Options.isTouchControl())
                    {
                        Data.clickAction.InputClickDown(ClickAction.Inputs.ButtonTwo);
                    }
                }
                else if (inputInterpreter.rightButton == InputInterpreter.ButtonAction.up && Options.DirectControl && !Options.isTouchControl())
                {
                    Data.clickAction.ReleaseClick(ClickAction.Inputs.ButtonTwo);
                }

                // Clears the interpreter after the click action has read it.
                inputInterpreter.Reset();

                break;
                #endregion

            #region Push
            case Data.GameState.Push:
                // Both axes go to the push action together. A frame with both at zero sends
                // ReleaseMovement instead, and this repeats every idle frame.
                if (inputInterpreter.horizontal != 0 || inputInterpreter.vertical != 0)
                {
                    Data.pushAction.Input(inputInterpreter.horizontal, inputInterpreter.vertical);
                }
                else
                {
                    Data.pushAction.ReleaseMovement();
                }
                // Aborts on an escape release, or on a right release in direct control only.
                if (inputInterpreter.escapeButton == InputInterpreter.ButtonAction.up || (Options.DirectControl && inputInterpreter.rightButton == InputInterpreter.ButtonAction.up))
                {
                    Data.pushAction.AbortInput();
                }
                // Clears the interpreter after the push action has read it.
                inputInterpreter.Reset();
                break;
            #endregion
        }
    }
}
