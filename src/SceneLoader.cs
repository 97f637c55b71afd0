/*
 * Switches between Unity scenes for the script-driven game and rebuilds game state once the new
 * scene is loaded. LoadScene reads the target row of Data.aObj and stores the waypoint names and
 * flags in fields. It then tears down the current scene's managers and starts an asynchronous
 * load. When Unity reports the loaded level, OnLevelWasLoaded runs only if LoadScene set
 * levelWasLoaded. It then registers waypoints, places or restores the player, applies the stored
 * states of scene and global objects, and rebuilds lookup tables. Finally it restores cameras and
 * the game state and starts the scene's script actions. Data.sync is false from the start of
 * LoadScene until the end of that post-load pass.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// This component is for loading a level.
[AddComponentMenu("Main/Scene Loader")]
public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Makes sure only loads started through LoadScene run the rebuild in OnLevelWasLoaded; it is
    /// cleared once that pass finishes.
    /// </summary>
    private bool levelWasLoaded = false;
    public GameObject loadingScreen;
    /// <summary>
    /// If either flag is true, the player is placed from stored character data instead of at a
    /// waypoint.
    /// </summary>
    public bool gameWasLoaded, playerWasSwitched;
    /// <summary>
    /// Game state captured before the switch to Loading; it chooses between the loading, main menu
    /// and game-scene branches after the load.
    /// </summary>
    private Data.GameState nextGameState;
    private int o;
    private SceneInfos sceneInfos;

    /// <summary>
    /// Taken from the second and third comma fields of LoadScene's para: the arrival waypoint and a
    /// waypoint to walk to afterwards.
    /// </summary>
    private string nextWayPoint = string.Empty, nextWayPointTarget = string.Empty;
    private string currentSceneName = string.Empty;


    private void Awake()
    {
        // Registers this instance as the shared loader in Data.
        Data.sceneLoader = this;
    }

    private void Start()
    {
        if (loadingScreen)
        {
            loadingScreen.SetActive(false);
        }
    }

    /// <summary>
    /// All overloads lead to the four-argument version, with an empty forceName and playerSwitched
    /// false as defaults.
    /// </summary>
    public void LoadScene(string para, bool loaded)
    {
        LoadScene(para, loaded, false);
    }

    public void LoadScene(string forceName, string para, bool loaded)
    {
        LoadScene(forceName, para, loaded, false);
    }
    public void LoadScene(string para, bool loaded, bool playerSwitched)
    {
        LoadScene(string.Empty, para, loaded, playerSwitched);
    }

    public void LoadScene(string forceName, string para, bool loaded, bool playerSwitched)
    {
        print("GameState vor weshsel " + Data.gameState);
        print(forceName);
        Data.sync = false;

        gameWasLoaded = loaded;
        playerWasSwitched = playerSwitched;
        // para has the form "row[,waypoint[,target]]". For example, "42,Door,Table" loads row 42
        // with nextWayPoint "Door" and nextWayPointTarget "Table", while "42" alone clears both
        // names.
        string[] parameters = para.Split(","[0]);

        if (parameters.Length > 1)
        {
            nextWayPoint = parameters[1];
        }
        else
        {
            nextWayPoint = string.Empty;
        }
        if (parameters.Length > 2)
        {
            nextWayPointTarget = parameters[2];
        }
        else
        {
            nextWayPointTarget = string.Empty;
        }
        print(parameters[0]);
        int sceneIndex = int.Parse(parameters[0]);
        // Column 3 of the row at Data.MGS.currentSceneScreenplay receives the target scene's
        // column 1 name.
        Data.aObj[Data.MGS.currentSceneScreenplay, 3] = Data.aObj[sceneIndex, 1];
        string unitySceneName = Data.aObj[sceneIndex, 2];
        // The row's Unity scene name in column 2 is required even when forceName will replace it,
        // because this check comes first.
        if (unitySceneName == string.Empty)
        {
            throw new System.Exception("Der Szene wurde keine Unity_Szene zugewiesen! Trage den namen im Online-Tool ein.");
        }
        if (forceName != string.Empty)
        {
            unitySceneName = forceName;
        }
        // Saved before ChangeGameState(Loading), which is why OnLevelWasLoaded can still tell
        // which state the load was meant for.
        nextGameState = Data.gameState;
        print("GameState vor weshsel " + Data.gameState);
        // The loading screen appears only outside the main menu and only if one is assigned.
        if (Data.overallGameState != Data.GameState.MainMenu && loadingScreen)
        {
            Data.loadScreenManager.Show();
        }
        Data.ChangeGameState(Data.GameState.Loading);
        CameraManager.StoreCamHandler();
        Data.currentSceneIndex = sceneIndex;
        // Set before the asynchronous load starts, so the level-loaded callback knows to process
        // this load.
        levelWasLoaded = true;
        Data.SoundM.ClearSounds();
        Data.ResetInput();
        ScriptInterpreter.interpreterWorkAnimation = true;
        ScriptInterpreter.interpreterWorkSpeech = true;
        CameraManager.DestroyUnusedCamSettings();
        CameraManager.SetMasterCam(false);
        Data.dynInteractManager.UnloadSceneObjects();
        Data.TM.HideVeryHard();
        // When loading a save, the current player is destroyed; a fresh one is spawned from the
        // active prefab once Data.Player compares equal to null after destruction.
        if (loaded)
        {
            Destroy(Data.Player);
        }

        print(unitySceneName);

        // Temporary script libraries, stored sounds and asset bundles are cleared before the scene
        // load begins.
        ScriptInterpreter.ClearTemporaryLibrarys();
        Data.SoundM.StoreSoundObject();
        Data.assetBundleHandler.ClearAllBundles();
        SceneManager.LoadSceneAsync(unitySceneName);
    }

    void OnLevelWasLoaded()
    {
        if (levelWasLoaded)
        {
            // A one-shot request: options are applied once and the flag is reset.
            if (Data.loadOptions)
            {
                Data.loadOptions = false;
                Options.LoadOptions();
            }
            ScriptInterpreter.Reset();
            CameraManager.DestroyCamSettingSwitchToNormal();
            LocalizationOptionsManager.ClearTemporaryObjects();
            if (Data.materialManager)
            {
                Data.materialManager.isActive = false;
            }

            // Fresh tables replace the speaker and waypoint lookups, so references to the old
            // scene's objects are dropped.
            Data.speakerTable = new System.Collections.Hashtable();
            Data.Waypoints = new System.Collections.Hashtable();
            CameraManager.OptionsGotChanged();

            // A scene may have no "_SCENEINFOS" object; sceneInfos is then null, and default
            // quality settings and no per-scene overrides apply.
            GameObject sceneInformations = GameObject.Find("_SCENEINFOS");
            if (sceneInformations != null)
            {
                sceneInfos = sceneInformations.GetComponent<SceneInfos>();
            }
            else
            {
                sceneInfos = null;
            }

            GameObject[] wayPoints = GameObject.FindGameObjectsWithTag("WayPoint");
            foreach (GameObject wayPoint in wayPoints)
            {
                // Hashtable.Add throws on a repeated key, so waypoint names must be unique within
                // a scene. Each waypoint also needs a Renderer, which is hidden here.
                Data.Waypoints.Add(wayPoint.name, wayPoint);
                wayPoint.GetComponent<Renderer>().enabled = false;
            }
            // The scene's default waypoint is used only for a fresh entry where no waypoint came
            // with para.
            if ((!gameWasLoaded) && (!playerWasSwitched) && nextWayPoint == string.Empty && sceneInfos && sceneInfos.defaultWayPoint)
            {
                nextWayPoint = sceneInfos.defaultWayPoint.name;
            }
            if (sceneInfos)
            {
                if (sceneInfos.shadowSetting == SceneInfos.ShadowSetting.Override)
                {
                    QualitySettingsManager.SetShadowDistance(sceneInfos.shadowDistance);
                }
                else
                {
                    QualitySettingsManager.SetDefaultShadowDistance();
                }
            }

            else
            {
                QualitySettingsManager.SetDefault();
            }
            // A load meant for the Loading state only removes the player. The main menu also moves
            // the listener to the script object, looks for cameras and resets save info. Every
            // other state is treated as a playable scene.
            if (nextGameState == Data.GameState.Loading)
            {
                print("Loading");
                if (Data.Player)
                {
                    Destroy(Data.Player);
                }
            }
            else if (nextGameState == Data.GameState.MainMenu)
            {
                print("MainMenu");
                if (Data.Player)
                {
                    Destroy(Data.Player);
                }
                Data.SoundM.ChangeListener(SoundManager.Objects.ScriptObject);
                CameraManager.FindCams();
                SaveGameManager.ResetActiveSaveInfo();
            }
            else
            {
                print("SpielSzene");
                // HIER ERSTELLEN

                if (Data.MGS.switchPlayer)
                {
                    print("SwitchPlayer");
                    Destroy(Data.Player);
                    Data.MGS.switchPlayer = false;
                }

                if (Data.Player == null)
                {
                    print("INSTANTIATE PLAYER");
                    GameObject NewSpawn = Instantiate(Data.MGS.ActivePlayerPrefab);
                    Data.Player = NewSpawn;
                    Data.objectSelectionScript.BlockSelection();
                    // Instantiate appends "(Clone)" to the name, so the prefab name is restored
                    // for lookups by name.
                    Data.Player.name = Data.MGS.ActivePlayerPrefab.name;


                    Data.Player.GetComponent<CharacterSetup>().SetStateOfPlayableCharacter(true);

                    Data.SoundM.ChangeListener(SoundManager.Objects.Player);

                    // The component state snapshot is taken only the first time this character
                    // index is spawned; later spawns keep the stored snapshot.
                    if(Data.MGS.PlayableCharacters[Data.MGS.playerIndex].components == null)
                    {
                        Data.MGS.PlayableCharacters[Data.MGS.playerIndex].components = Data.Player.GetComponent<CharacterSetup>().GetComponentsToSaveBool(true);
                    }
                    Data.MGS.SetPlayerWalkMeshes();
                    if (!Data.MGS.choosableBetweenPlayers)
                    {
                        Data.MGS.OnlyActivePlayerChoosable();
                    }

                }
                Data.MGS.InitializeFlashlight();
                CameraManager.SetMasterCam();
                CameraManager.FindCams();

                if ((!gameWasLoaded) && (!playerWasSwitched))
                {
                    // Uses the script command syntax with its closing parenthesis. For example,
                    // nextWayPoint "Door" becomes "player,Door)".
                    ScriptInterpreter.SetToWaypoint("player," + nextWayPoint + ")");
                }
                else
                {
                    // A loaded or switched player takes the stored position and only the yaw;
                    // pitch and roll are set to zero.
                    Data.Player.transform.position = Data.MGS.PlayableCharacters[Data.MGS.playerIndex].position;
                    Data.Player.transform.eulerAngles = new Vector3(0, Data.MGS.PlayableCharacters[Data.MGS.playerIndex].eulerY, 0);
                    Data.Player.GetComponent<CharacterSetup>().LoadComponents(Data.MGS.PlayableCharacters[Data.MGS.playerIndex].components);

                }
            }

            if (sceneInfos && Data.Player)
            {
                // The enum's default value means no override. NormalDynamic maps to
                // WalkStyle.None; the others map to the style of the same name.
                if (sceneInfos.walkSetting != default(SceneInfos.WalkSetting))
                {
                    switch (sceneInfos.walkSetting)
                    {
                        case SceneInfos.WalkSetting.NormalDynamic:
                            Data.Player.GetComponent<CharacterBehavior>().ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.None);
                            break;
                        case SceneInfos.WalkSetting.Walk:
                            Data.Player.GetComponent<CharacterBehavior>().ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.Walk);
                            break;
                        case SceneInfos.WalkSetting.Sneak:
                            Data.Player.GetComponent<CharacterBehavior>().ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.Sneak);
                            break;
                        case SceneInfos.WalkSetting.Run:
                            Data.Player.GetComponent<CharacterBehavior>().ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.Run);
                            break;
                        case SceneInfos.WalkSetting.SneakRun:
                            Data.Player.GetComponent<CharacterBehavior>().ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.SneakRun);
                            break;
                    }
                }
                if (sceneInfos.runDistanceSetting == SceneInfos.RunDistance.Override)
                {
                    ScriptInterpreter.CharacterSettings("runDistance,player," + sceneInfos.runDistance + ")");
                }
            }

            System.Collections.ArrayList sceneObjects = new System.Collections.ArrayList();

            // With 16 columns per row, Length / 16 is the row count. For example, 3200 cells give
            // 200 rows.
            int rowCount = Data.aObj.Length / 16;
            Data.objectSelectionScript.LoadSceneObjects();

            // Starts at the screenplay position stored in column 15 of the current scene's row and
            // maps each position through Data.screenplayOrder to a table row. For example, column
            // 15 "120" with screenplayOrder[120] = 57 processes row 57 first.
            for (int f = int.Parse(Data.aObj[Data.currentSceneIndex, 15]); f < rowCount; f++)
            {
                int objIndex = Data.screenplayOrder[f];

                string objName = Data.aObj[objIndex, 1];
                bool move = true;

                // Rows flagged AllowDuplicates keep the inner loop running. Each object found is
                // renamed to its row index, so the next GameObject.Find with the same name returns
                // another copy, until none are left.
                bool dynamic = int.Parse(Data.aObj[objIndex, 10]) == (int)Data.SpecialFlags.AllowDuplicates;


                while (move)
                {
                    print(objName);
                    GameObject aktObj = GameObject.Find(objName.Trim());

                    //OBJEKY SUCHEN


                    if (aktObj == null && Data.sceneInfos && Data.sceneInfos.speakerTable)
                    {
                        aktObj = Data.sceneInfos.speakerTable.GetObject(objName);
                    }

                    if (aktObj != null)
                    {
                        bool staticObjectLoad = true;

                        // Player rows are removed from the selection candidates. If column 5
                        // matches the active player index, the scene copy is destroyed and renamed
                        // so Find cannot return it again, and the live player takes the row index
                        // as its name.
                        if (int.Parse(Data.aObj[objIndex, 0]) == (int)Data.ObjTypes.Player)
                        {
                            Data.objectSelectionScript.ObjectCandidates.Remove(aktObj);
                            if (int.Parse(Data.aObj[objIndex, 5]) == Data.MGS.playerIndex)
                            {
                                Destroy(aktObj);
                                aktObj.name = objIndex.ToString();
                                staticObjectLoad = false;
                                Data.Player.gameObject.name = objIndex.ToString();
                            }
                        }

                        if (staticObjectLoad)
                        {
                            Data.objectSelectionScript.CheckSceneObject(aktObj);

                            sceneObjects.Add(aktObj);
                            print(Data.aObj[objIndex, 1]);
                            // A missing collider or renderer is added so the state toggles below
                            // always have components to switch.
                            if (!aktObj.GetComponent<Collider>())
                            {
                                aktObj.AddComponent<BoxCollider>();
                            }
                            if (!aktObj.GetComponent<Renderer>())
                            {
                                aktObj.AddComponent<MeshRenderer>();
                            }
                            // Column 3 states: "true" means active, clickable and visible. "false"
                            // turns both off and deactivates the object. "show" is visible but not
                            // clickable, and "hide" is clickable but invisible. Any other value
                            // leaves the object as it is. The 2D collider is used when there is no
                            // 3D one.
                            if (Data.aObj[objIndex, 3] == "true")
                            {
                                aktObj.SetActive(true);
                                if (aktObj.gameObject.GetComponent<Collider>())
                                {
                                    aktObj.gameObject.GetComponent<Collider>().enabled = true;
                                }
                                else
                                {
                                    aktObj.gameObject.GetComponent<Collider2D>().enabled = true;
                                }
                                aktObj.gameObject.GetComponent<Renderer>().enabled = true;
                            }
                            else if (Data.aObj[objIndex, 3] == "false")
                            {
                                if (aktObj.gameObject.GetComponent<Collider>())
                                {
                                    aktObj.gameObject.GetComponent<Collider>().enabled = false;
                                }
                                else
                                {
                                    aktObj.gameObject.GetComponent<Collider2D>().enabled = false;
                                }
                                aktObj.gameObject.GetComponent<Renderer>().enabled = false;
                                aktObj.SetActive(false);
                            }
                            else if (Data.aObj[objIndex, 3] == "show")
                            {
                                aktObj.SetActive(true);
                                if (aktObj.gameObject.GetComponent<Collider>())
                                {
                                    aktObj.gameObject.GetComponent<Collider>().enabled = false;
                                }
                                else
                                {
                                    aktObj.gameObject.GetComponent<Collider2D>().enabled = false;
                                }
                                aktObj.gameObject.GetComponent<Renderer>().enabled = true;
                            }
                            else if (Data.aObj[objIndex, 3] == "hide")
                            {
                                aktObj.SetActive(true);
                                if (aktObj.gameObject.GetComponent<Collider>())
                                {
                                    aktObj.gameObject.GetComponent<Collider>().enabled = true;
                                }
                                else
                                {
                                    aktObj.gameObject.GetComponent<Collider2D>().enabled = true;
                                }
                                aktObj.gameObject.GetComponent<Renderer>().enabled = false;
                            }
                            if (aktObj.activeSelf)
                            {
                                if (Data.aObj[objIndex, 12] != null && Data.aObj[objIndex, 12] != string.Empty)
                                {
                                    print(objIndex);
                                    if (Data.aObj[objIndex, 12] != string.Empty)
                                    {
                                        // Column 12 is split on '$'. For example, "dio$0.5" sets a
                                        // dynamic value of 0.5. "open:1$Door" moves the object to
                                        // waypoint Door and loops clip "open", while "open:0$"
                                        // plays "open" and jumps to its end.
                                        string[] pos = Data.aObj[objIndex, 12].Split("$"[0]);

                                        // [0] = Animation, [1] = waypoint
                                        if (pos[0] == "dio")
                                        {
                                            aktObj.GetComponent<DynamicInteraction_ScriptObject>().SetValue(float.Parse(pos[1]));
                                        }
                                        else
                                        {
                                            if (pos[1] != string.Empty)
                                            {
                                                ScriptInterpreter.SetToWaypoint(aktObj, (GameObject)Data.Waypoints[pos[1]]);
                                            }
                                            print(pos[0]);
                                            if (pos[0] != string.Empty)
                                            {
                                                string[] ani = pos[0].Split(":"[0]);
                                                if (ani[1] == "1")
                                                {
                                                    aktObj.GetComponent<Animation>()[ani[0]].wrapMode = WrapMode.Loop;
                                                    aktObj.GetComponent<Animation>().Play(ani[0]);
                                                }
                                                else
                                                {
                                                    aktObj.GetComponent<Animation>().Play(ani[0]);
                                                    aktObj.GetComponent<Animation>()[ani[0]].normalizedTime = 1f;
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            // Object names become row indices, and the speaker table is keyed by
                            // the trimmed lowercase original name.
                            aktObj.gameObject.name = objIndex.ToString();
                            Data.speakerTable[objName.Trim().ToLower()] = aktObj;

                            if (!dynamic)
                            {
                                move = false;
                            }
                        }

                        if (!dynamic)
                        {
                            move = false;
                        }
                    }
                    else
                    {
                        move = false;

                    }
                }

                // The scan stops at the first Scene-type row other than the current scene, or when
                // f reaches rowCount - 3; setting f past the end ends the for loop.
                if ((objIndex != Data.currentSceneIndex && int.Parse(Data.aObj[objIndex, 0]) == (int)Data.ObjTypes.Scene) || f == rowCount - 3)
                {
                    f = rowCount + 1;
                }

            }

            //GLOBALE OBJEKTE


            print("GLOBAL");
            // Global objects are the rows after Data.MGS.globalScene up to the next Scene row.
            // They use the same state rules as above, but toggle only the 3D collider.
            for (int u = Data.MGS.globalScene + 1; u < rowCount; u++)
            {
                string objName = Data.aObj[u, 1];
                GameObject aktObj = GameObject.Find(objName);
                if ((u != Data.currentSceneIndex) && int.Parse(Data.aObj[u, 0]) == (int)Data.ObjTypes.Scene)
                {
                    u = rowCount + 1;
                    break;
                }

                if (aktObj != null)
                {
                    sceneObjects.Add(aktObj);

                    if (!aktObj.GetComponent<Collider>())
                    {
                        aktObj.AddComponent<BoxCollider>();
                    }
                    if (!aktObj.GetComponent<Renderer>())
                    {
                        aktObj.AddComponent<MeshRenderer>();
                    }
                    if (Data.aObj[u, 3] == "true")
                    {
                        aktObj.SetActive(true);
                        aktObj.gameObject.GetComponent<Collider>().enabled = true;
                        aktObj.gameObject.GetComponent<Renderer>().enabled = true;
                    }
                    else if (Data.aObj[u, 3] == "false")
                    {
                        aktObj.gameObject.GetComponent<Collider>().enabled = false;
                        aktObj.gameObject.GetComponent<Renderer>().enabled = false;
                        aktObj.SetActive(false);
                    }
                    else if (Data.aObj[u, 3] == "show")
                    {
                        aktObj.SetActive(true);
                        aktObj.gameObject.GetComponent<Collider>().enabled = false;
                        aktObj.gameObject.GetComponent<Renderer>().enabled = true;
                    }
                    else if (Data.aObj[u, 3] == "hide")
                    {
                        aktObj.SetActive(true);
                        aktObj.gameObject.GetComponent<Collider>().enabled = true;
                        aktObj.gameObject.GetComponent<Renderer>().enabled = false;
                    }
                    aktObj.gameObject.name = u.ToString();
                }
            }

            // Keys come from the renamed objects. Adjacent repeats get suffixes, so "57","57","57"
            // become "57","57_0","57_1". A repeat that is not adjacent reaches Hashtable.Add with
            // an existing key, which throws.
            Data.aSceneObj = new System.Collections.Hashtable();
            int id = -1;
            string tempName = string.Empty;

            for (int u = 0; u < sceneObjects.Count; u++)
            {
                if (tempName != ((GameObject)sceneObjects[u]).name)
                {
                    tempName = ((GameObject)sceneObjects[u]).name;
                    id = -1;
                }
                else
                {
                    id++;
                }
                if (id == -1)
                {
                    Data.aSceneObj.Add(tempName, (GameObject)sceneObjects[u]);
                }
                else
                {
                    Data.aSceneObj.Add(tempName + "_" + id.ToString(), (GameObject)sceneObjects[u]);
                }
            }

            if (loadingScreen)
            {
                Data.loadScreenManager.Hide();
            }

            // Leaves Loading by restoring the overall game state, not the snapshot taken in
            // LoadScene.
            Data.ChangeGameState(Data.overallGameState);
            levelWasLoaded = false;

            if (sceneInfos && sceneInfos.defaultCamSetting)
            {
                CameraManager.SwitchCamSetting(sceneInfos.defaultCamSetting.name);
            }
            if (sceneInfos && sceneInfos.defaultCameraHandler)
            {
                CameraManager.SwitchCam(sceneInfos.defaultCameraHandler);
            }
            Data.SoundM.StopAllAtmos();

            print("GESPEICHERTE CAM!? : " + CameraManager.nextExplicitCam);
            // A camera saved with the game is restored only on a loaded game, and its name is then
            // cleared so it applies once.
            if (gameWasLoaded)
            {
                if (CameraManager.nextExplicitCam != string.Empty)
                {
                    print("GetExplicitCam");
                    CameraManager.SwitchToSavedFixCam();
                    CameraManager.nextExplicitCam = string.Empty;
                }
            }
            if (Data.materialManager) {
                Data.materialManager.WaitToActivate(1f);
            }
            Data.speechManager.SetSystem(SpeechManager.SpeechSystem.BoneRotation);
            ScriptInterpreter.interpreterWork = true;
            Data.inputManager.DeBlockClick();
            Options.ChangeControlType(Options.GameControlType);
            if (sceneInfos && sceneInfos.kindOfScene == SceneInfos.KindOfScene.CloseUp_2D)
            {
                ScriptInterpreter.CloseUp();
            }

            // The scene row's own action runs first, then the save point's action when a save with
            // a save point was loaded.
            ScriptInterpreter.SetAction(Data.currentSceneIndex);
            if (gameWasLoaded && SaveGameManager.savePointIndex != -1)
            {
                ScriptInterpreter.SetAction(SaveGameManager.savePointIndex);
            }

            // After arriving, the player walks to the optional target waypoint using script
            // command syntax, for example "player,Table,walk,true)".
            if (Data.Player && nextWayPointTarget != string.Empty)
            {
                ScriptInterpreter.GoTo("player," + nextWayPointTarget + ",walk,true)");
            }
            Data.UI_MouseOver = false;

            Data.timerModule.RestartTimer(true);

            Data.blend.EndBlendOnScreenLoad();
            // Closes the window opened by Data.sync = false in LoadScene.
            Data.sync = true;
        }
    }

    /// <summary>
    /// Only waits for the given number of seconds.
    /// </summary>
    private IEnumerator MyLoadLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// Loads a scene by name asynchronously and logs once the operation completes.
    /// </summary>
    IEnumerator MyLevel(string name)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(name);
        yield return async;
        Debug.Log("Loading complete");
    }
}
