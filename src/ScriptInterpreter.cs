using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Static script interpreter. Every piece of state is static, so all callers share one order queue
/// and one if/else layer stack. The component itself carries nothing per instance.
/// </summary>
[AddComponentMenu("Global/Script Interpreter")]
public class ScriptInterpreter : MonoBehaviour
{
    static private bool _interpreterWorkAnimation = true;
    static private bool _interpreterWorkSpeech = true;
    static private bool _interpreterWorkWait = true;

    /// <summary>
    /// Each flag setter recomputes interpreterWork from the new value and the two stored flags
    /// before storing its own. interpreterWork is therefore true only while animation, speech and
    /// wait are all released.
    /// </summary>
    public static bool interpreterWorkAnimation
    {
        get { return _interpreterWorkAnimation; }
        set
        {
            if (value == true && _interpreterWorkSpeech == true && _interpreterWorkWait == true)
            {
                print("Animation  true");
                interpreterWork = true;
            }
            else
            {
                print("Animation  false");
                interpreterWork = false;
            }
            _interpreterWorkAnimation = value;
        }
    }
    static public bool interpreterWorkSpeech
    {
        get { return _interpreterWorkSpeech; }
        set
        {
            if (_interpreterWorkAnimation == true && value == true && _interpreterWorkWait == true)
            {
                print("Speech  true");
                interpreterWork = true;
            }
            else
            {
                print("Speech  false");
                interpreterWork = false;
            }
            _interpreterWorkSpeech = value;
        }
    }
    static public bool interpreterWorkWait
    {
        get { return _interpreterWorkWait; }
        set
        {
            if (_interpreterWorkAnimation == true && value == true && _interpreterWorkSpeech == true)
            {
                print("Speech  true");
                interpreterWork = true;
            }
            else
            {
                print("Speech  false");
                interpreterWork = false;
            }
            _interpreterWorkWait = value;
        }
    }
    
    public static bool _cutsceneToSkip = false;
    public static bool _skipOrder = false;
    static LinkedList<string> aOrder = new LinkedList<string>();
    public static bool cutsceneIsFromText;
    public static bool _cutsceneIsFromAnimation;
    static public bool _interpreterWork = true;
    public static int layerCounter = 0;
    public static List<bool> aOrderActive = new List<bool>();
    public static bool orderActive = true;
    public static ArrayList independentInterpreter = new ArrayList();
    public static List<bool> aElseMerker = new List<bool>(); // Eintrag für die aktuelle Ebene; true heißt es wurde schon eine if-Bedingung wahr
    static private bool elseMerker = false;
    public static bool sideTextActive;
    //== Libraries ==========
    public static List<SIFunctions> permanentFunctionLibrarys = new List<SIFunctions>();
    public static List<SIFunctions> temporaryFunctionLibrarys = new List<SIFunctions>();
    public static Data.GameState gameStateAfterAllOrders = Data.GameState.Loading;
	    
    static string[] help;
    static string[] parameter;

    /// <summary>
    /// Setting this directly, as PlayVideo, LoadScene and GameOver do, leaves the three flags
    /// untouched. The next flag setter recomputes it from them.
    /// </summary>
    public static bool interpreterWork
    {
        get { return _interpreterWork; }
        set
        {
            _interpreterWork = value;
            print("Interpreter  " + interpreterWork);
        }
    }

    public static SInterpreterUpdate SI_Update;

    public static bool cutsceneIsFromAnimation
    {
        get { return _cutsceneIsFromAnimation; }
        set
        {
            print("CutsceneFromAnimation: " + value);
            _cutsceneIsFromAnimation = value;
        }
    }

    void Start()
    {
    }

    public static void Reset()
    {
        cutsceneIsFromText = false;
        cutsceneIsFromAnimation = false;
        Init();
    }

    /// <summary>
    /// Guarantees the base layer. It adds only when the lists are empty, so repeated calls do not
    /// grow them.
    /// </summary>
    public static void Init()
    {
        if (aElseMerker.Count == 0)
        {
            aElseMerker.Add(false);
        }
        if (aOrderActive.Count == 0)
        {
            aOrderActive.Add(true);
        }
    }
    
    public static void ClearTemporaryLibrarys() {
    	temporaryFunctionLibrarys.Clear ();
    }
    
    public static void ClearIndependentInterpreter(){
        foreach (IndependentSInterpreter c in independentInterpreter)
        {
        	Object.Destroy (c);
        }
    }

    public static void ClearOrders()
    {
        aOrder.Clear();
    }

    public static void Pause()
    {
        SI_Update.Pause();
    }

    public static void Resume()
    {
        SI_Update.Resume();
    }

    static int clickEventSuccess;
    static int clickEventFail;
    public static bool continueFromFX;
    public static AudioSource activeSpeaker;
    public static CharacterBehavior_v2 lastCharacter;

    public static void SetOrder()
    {
        while (aOrder.Count > 0)
        {
            if (interpreterWork == false) { break; }
            string sCurrentOrder;
            string _sOrder = aOrder.First.Value;
            aOrder.RemoveFirst();

            // Each order is "index#under#kombi#command", and only the fourth field is dispatched.
            // The other fields are carried but not read here.
            string[] help = _sOrder.Split('#');
            sCurrentOrder = help[3];

            // This first chain handles block structure even inside a skipped branch, so else,
            // endif and elseif can switch the current layer back on. It is deliberately a separate
            // if from the dispatch below, which then reads the updated layer state for this same
            // order.
            if (sCurrentOrder.Length == 4 && sCurrentOrder.Substring(0, 4) == "else")
            {
                SetElse();
            }
            else if (sCurrentOrder.Length == 5 && sCurrentOrder.Substring(0, 5) == "endif")
            {
                SetEndif();
            }
            else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "elseif(")
            {
                // Once a branch of this layer has been taken, later elseif branches stay off and
                // their condition is not evaluated.
                if (!aElseMerker[layerCounter])
                {
                    SetElseIf(sCurrentOrder.Substring(7));
                }
                else
                {
                    aOrderActive[layerCounter] = false;
                }
            }
            else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "return(")
            {
                Return();
            }
            else if (!aOrderActive[layerCounter] && sCurrentOrder.Length > 3 && sCurrentOrder.Substring(0, 3) == "if(")
            {
                // if in einem übersprungenen Zweig: eigene Ebene, die bis zu ihrem endif übersprungen bleibt
                layerCounter++;
                aOrderActive.Add(false);
                aElseMerker.Add(true);
            }
            if (aOrderActive[layerCounter])
            {
                // Control words were already handled above and land here as no-ops. Without these
                // empty branches they would fall through to the final else and be shown as text.
                if (sCurrentOrder.Length == 4 && sCurrentOrder.Substring(0, 4) == "else")
                {
                }
                else if (sCurrentOrder.Length == 5 && sCurrentOrder.Substring(0, 5) == "endif")
                {
                }
                else if (sCurrentOrder.Length > 6 && sCurrentOrder.Substring(0, 6) == "return")
                {
                }
                else if (sCurrentOrder.Length > 3 && sCurrentOrder.Substring(0, 3) == "if(")
                {
                    SetIf(sCurrentOrder.Substring(3));
                }
                else if (sCurrentOrder.Length >= 5 && sCurrentOrder.Substring(0, 5) == "skip(")
                {
                    _skipOrder = true;
                    _cutsceneToSkip = true;
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "elseif(")
                {
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "setVar(")
                {
                    SetVar(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 5 && sCurrentOrder.Substring(0, 5) == "jump(")
                {
                    Jump(sCurrentOrder.Substring(5));
                }
                else if (sCurrentOrder.Length > 6 && sCurrentOrder.Substring(0, 6) == "isInv(")
                {
                    IsInv(sCurrentOrder.Substring(6));
                }
                else if (sCurrentOrder.Length > 8 && sCurrentOrder.Substring(0, 8) == "compare(")
                {
                    Compare(sCurrentOrder.Substring(8));
                }
                else if (sCurrentOrder.Length > 3 && sCurrentOrder.Substring(0, 3) == "fx(")
                {
                    FX(sCurrentOrder.Substring(3));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "continue(")
                {
                    Continue();
                }
                else if (sCurrentOrder.Length > 6 && sCurrentOrder.Substring(0, 6) == "break(")
                {
                    Break();
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "editorBreak(")
                {
                    EditorBreak();
                }
                else if (sCurrentOrder.Length > 5 && sCurrentOrder.Substring(0, 5) == "wait(" && !_skipOrder)
                {
                    Wait(sCurrentOrder.Substring(5));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "startDialog(")
                {
                    StartDialog(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "displayDialog(")
                {
                    DisplayDialog();
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "endDialog(")
                {
                    EndDialog();
                }
                else if (sCurrentOrder.Length > 20 && sCurrentOrder.Substring(0, 20) == "activeDialogOptions(")
                {
                    ActiveDialogOptions(sCurrentOrder.Substring(20));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "switchPlayer(")
                {
                    SwitchPlayer(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 16 && sCurrentOrder.Substring(0, 16) == "setPlayerSwitch(")
                {
                    SetPlayerSwitch(sCurrentOrder.Substring(16));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "setPlayer(")
                {
                    SetPlayer(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 15 && sCurrentOrder.Substring(0, 15) == "activateEnemys(")
                {
                    ActivateEnemys(sCurrentOrder.Substring(15));
                }
                else if (sCurrentOrder.Length > 17 && sCurrentOrder.Substring(0, 17) == "deactivateEnemys(")
                {
                    DeactivateEnemys(sCurrentOrder.Substring(17));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "sneakMode(")
                {
                    SneakMode(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 16 && sCurrentOrder.Substring(0, 16) == "startClickEvent(")
                {
                    StartClickEvent(sCurrentOrder.Substring(16));
                }
                else if (sCurrentOrder.Length > 24 && sCurrentOrder.Substring(0, 24) == "startClickEventSequence(")
                {
                    StartClickEventSequence(sCurrentOrder.Substring(24));
                }
                else if (sCurrentOrder.Length > 18 && sCurrentOrder.Substring(0, 18) == "endAllClickEvents(")
                {
                    EndAllClickEvents();
                }
                else if (sCurrentOrder.Length > 15 && sCurrentOrder.Substring(0, 15) == "startPushEvent(")
                {
                    StartPushEvent(sCurrentOrder.Substring(15));
                }
                else if (sCurrentOrder.Length > 4 && sCurrentOrder.Substring(0, 4) == "set(")
                {
                    Set(sCurrentOrder.Substring(4));
                }
                else if (sCurrentOrder.Length > 8 && sCurrentOrder.Substring(0, 8) == "setFlag(")
                {
                    SetFlag(sCurrentOrder.Substring(8));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "startBalance(")
                {
                    StartBalance(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "endBalance(")
                {
                    EndBalance(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "startTimer(")
                {
                    StartTimer(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "stopTimer(")
                {
                    StopTimer();
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "isTimerActive(")
                {
                    IsTimerActive(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 17 && sCurrentOrder.Substring(0, 17) == "shootingSettings(")
                {
                    ShootingSettings(sCurrentOrder.Substring(17));
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "random(")
                {
                    RandomInt(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "setDiaryPages(")
                {
                    SetDiaryPages(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "setInterface(")
                {
                    SetInterface(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "addInv(")
                {
                    AddInv(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "subInv(")
                {
                    SubInv(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "switchInv(")
                {
                    SwitchInv(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "autoSave(")
                {
                    AutoSave(sCurrentOrder.Substring(9));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "resetGameData(")
                {
                    ResetGameData(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "setSavePoint(")
                {
                    SetSavePoint(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "startClimb(")
                {
                    StartClimb(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "startHang(")
                {
                    StartHang(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 16 && sCurrentOrder.Substring(0, 16) == "switchGameState(")
                {
                    SwitchGameState(sCurrentOrder.Substring(16));
                }
                else if (sCurrentOrder.Length > 8 && sCurrentOrder.Substring(0, 8) == "closeUp(")
                {
                    CloseUp(sCurrentOrder.Substring(8));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "endCloseUp(")
                {
                    EndCloseUp();
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "startTravel(")
                {
                    StartTravel(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 15 && sCurrentOrder.Substring(0, 15) == "travelSettings(")
                {
                    TravelSettings(sCurrentOrder.Substring(15));
                }
                else if (sCurrentOrder.Length > 19 && sCurrentOrder.Substring(0, 19) == "travelerSelfMoving(")
                {
                    TravelerSelfMoving(sCurrentOrder.Substring(19));
                }
                else if (sCurrentOrder.Length > 19 && sCurrentOrder.Substring(0, 19) == "permanentSelection(")
                {
                    PermanentSelection(sCurrentOrder.Substring(19));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "startMiniGame(")
                {
                    StartMiniGame(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "endMiniGame(")
                {
                    EndMiniGame();
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "switchCam(")
                {
                    SwitchCam(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 17 && sCurrentOrder.Substring(0, 17) == "switchCamSetting(")
                {
                    SwitchCamSetting(sCurrentOrder.Substring(17));
                }
                else if (sCurrentOrder.Length > 8 && sCurrentOrder.Substring(0, 8) == "holdCam(")
                {
                    HoldCam(sCurrentOrder.Substring(8));
                }
                else if (sCurrentOrder.Length > 5 && sCurrentOrder.Substring(0, 5) == "zoom(")
                {
                    Zoom(sCurrentOrder.Substring(5));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "zoomHard(")
                {
                    ZoomHard(sCurrentOrder.Substring(9));
                }
                else if (sCurrentOrder.Length > 20 && sCurrentOrder.Substring(0, 20) == "switchRenderSetting(")
                {
                    SwitchRenderSetting(sCurrentOrder.Substring(20));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "gameOver(")
                {
                    GameOver();
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "setQuest(")
                {
                    SetQuest(sCurrentOrder.Substring(9));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "setTutorial(")
                {
                    SetTutorial(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "setGameHelp(")
                {
                }
                else if (sCurrentOrder.Length > 16 && sCurrentOrder.Substring(0, 16) == "setFlexibleText(" && !_skipOrder)
                {
                    SetFlexibleText(sCurrentOrder.Substring(16));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "audioSettings(")
                {
                    AudioSetting(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "setFootsteps(")
                {
                    SetFootsteps(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 5 && sCurrentOrder.Substring(0, 5) == "goTo(")
                {
                    GoTo(sCurrentOrder.Substring(5));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "setWalkMesh(")
                {
                    SetWalkMesh(sCurrentOrder.Substring(12));
                }
				else if (sCurrentOrder.Length > 15 && sCurrentOrder.Substring(0, 15) == "setPerspective(")
				{
					SetPerspective(sCurrentOrder.Substring(15));
				}
                else if (sCurrentOrder.Length > 18 && sCurrentOrder.Substring(0, 18) == "characterSettings(")
                {
                    CharacterSettings(sCurrentOrder.Substring(18));
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "lookAt(" && !_skipOrder)
                {
                    LookAt(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 17 && sCurrentOrder.Substring(0, 17) == "setToOwnPosition(")
                {
                    SetToOwnPosition(sCurrentOrder.Substring(17));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "setToWaypoint(")
                {
                    SetToWaypoint(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "setTooltip(")
                {
                    SetTooltip(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "setToPosition(")
                {
                    SetToPosition(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "setToState(")
                {
                    SetToState(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "startCutscene(")
                {
                    StartCutscene(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "stopVideo(")
                {
                    StopVideo();
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "playVideo(" && !_skipOrder)
                {
                    PlayVideo(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 14 && sCurrentOrder.Substring(0, 14) == "startSequence(")
                {
                    StartSequence(sCurrentOrder.Substring(14));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "playExtraAni(")
                {
                    PlayExtraAni(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 17 && sCurrentOrder.Substring(0, 17) == "playMultipleAnis(")
                {
                    PlayMultipleAnis(sCurrentOrder.Substring(17));
                }
                else if (sCurrentOrder.Length > 8 && sCurrentOrder.Substring(0, 8) == "playAni(")
                {
                    PlayAni(sCurrentOrder.Substring(8));
                }
                else if (sCurrentOrder.Length > 16 && sCurrentOrder.Substring(0, 16) == "playInteraction(" && !_skipOrder)
                {
                    PlayInteraction(sCurrentOrder.Substring(16));
                }
                else if (sCurrentOrder.Length > 6 && sCurrentOrder.Substring(0, 6) == "blend(" && !_skipOrder)
                {
                    Blend(sCurrentOrder.Substring(6));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "timeScale(")
                {
                    TimeScale(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "changeMusic(")
                {
                    ChangeMusic(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "stopMusic(")
                {
                    StopMusic(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "play2DSound(" && !_skipOrder)
                {
                    Play2DSound(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "play3DSound(" && !_skipOrder)
                {
                    Play3DSound(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "play2DAtmo(")
                {
                    Play2DAtmo(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "play3DAtmo(")
                {
                    Play3DAtmo(sCurrentOrder.Substring(11));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "stopAtmo(")
                {
                    StopAtmo(sCurrentOrder.Substring(9));
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "stopAllAtmos(")
                {
                    StopAllAtmos();
                }
                else if (sCurrentOrder.Length > 13 && sCurrentOrder.Substring(0, 13) == "setComponent(")
                {
                    SetComponent(sCurrentOrder.Substring(13));
                }
                else if (sCurrentOrder.Length > 15 && sCurrentOrder.Substring(0, 15) == "setupMasterCam(")
                {
                    SetupMasterCam(sCurrentOrder.Substring(15));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "setLight(")
                {
                    SetLight(sCurrentOrder.Substring(9));
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "setLight2(")
                {
                    SetLight2(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "setGUI(")
                {
                    SetGUI(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "saveToStack(")
                {
                    SaveToStack();
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "lastScene(")
                {
                    LastScene();
                }
                else if (sCurrentOrder.Length > 10 && sCurrentOrder.Substring(0, 10) == "loadScene(")
                {
                    LoadScene(sCurrentOrder.Substring(10));
                }
                else if (sCurrentOrder.Length > 11 && sCurrentOrder.Substring(0, 11) == "backToMenu(")
                {
                    BackToMenu();
                }
                else if (sCurrentOrder.Length > 7 && sCurrentOrder.Substring(0, 7) == "rumble(" && !_skipOrder)
                {
                    Rumble(sCurrentOrder.Substring(7));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "achievement(")
                {
                    Achievement(sCurrentOrder.Substring(12));
                }
                else if (sCurrentOrder.Length > 16 && sCurrentOrder.Substring(0, 16) == "setSpeechSystem(")
                {
                    SetSpeechSystem(sCurrentOrder.Substring(16));
                }
				else if (sCurrentOrder.Length > 5 && sCurrentOrder.Substring(0, 5) == "text(" && !_skipOrder)
                {
                	// text( and stopForText( drop the closing parenthesis at the call site. Every
                	// other handler drops the last character itself. Example: "text(12)" passes
                	// "12".
                	SetText(sCurrentOrder.Substring(5, sCurrentOrder.Length - 6));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "sideText(" && !_skipOrder)
                {
                    SideText(sCurrentOrder.Substring(9));
                }
                else if (sCurrentOrder.Length > 12 && sCurrentOrder.Substring(0, 12) == "stopForText(" && !_skipOrder)
                {
                	StopForText(sCurrentOrder.Substring(12, sCurrentOrder.Length - 13));
                }
                else if (sCurrentOrder.Length > 9 && sCurrentOrder.Substring(0, 9) == "letSpeak(" && !_skipOrder)
                {
                    LetSpeak(sCurrentOrder.Substring(9));
                }
                else
                {
                	// Unmatched orders go to the function libraries first. Failing that, any
                	// non-empty order is shown as text, so a bare text or text index works as an
                	// order on its own. While _skipOrder is set, the skip-guarded commands above
                	// also end up here: they are offered to the libraries and otherwise only
                	// logged.
                	bool foundIncorporatedFunction = CheckFunctionLibrarys (sCurrentOrder);
                	if(!foundIncorporatedFunction){
	                    if (sCurrentOrder != string.Empty && !_skipOrder)
	                    {
	                        SetText(sCurrentOrder);
	                    }
	                    else if(!_skipOrder){
	                    	print ("not order found = " + sCurrentOrder);
	                    }else{
	                    	print ("skip order");
	                    }
                	}else{
                		print("Found Function in Extra Functions");
                	}
                }
            }
            
            // Loading stands for "no state change pending". A state requested through
            // WantsToChangeGameState is applied only once the queue has drained, and then the
            // request is cleared.
            if (aOrder.Count == 0 && Data.GameState.Loading != gameStateAfterAllOrders)
            {
                if (lastCharacter != null) {
                    lastCharacter.StopGestic();
                }
                Data.ChangeOverallGameState(gameStateAfterAllOrders);
                gameStateAfterAllOrders = Data.GameState.Loading;
            }
            
            // A command stops the loop by clearing one of the work flags. The remaining orders
            // stay in aOrder for a later pass.
            if (interpreterWork == false)
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// The first library whose SetOrder returns true consumes the order. Permanent libraries are
    /// asked before temporary ones.
    /// </summary>
    public static bool CheckFunctionLibrarys(string order){
    	print ("CHECKFOREXTRAFUNCTIONS");
    	if (permanentFunctionLibrarys != null) {
    		foreach(SIFunctions sif in permanentFunctionLibrarys){
    			if( sif.SetOrder(order) ){
    				return true;
    			}
    		}
    	}
    	if(temporaryFunctionLibrarys != null){
    		foreach(SIFunctions sif in temporaryFunctionLibrarys){
    			if( sif.SetOrder(order) ){
    				return true;
    			}
    		}
    	}
    	
    	
    	return false;
    }

    /// <summary>
    /// By default the script is read from column 13 of the object's row.
    /// </summary>
    public static void SetAction(int pIndex)
    {
        PushOrder(pIndex, pIndex, pIndex, Data.aObj[pIndex, 13], false);
    }

    public static void SetAction(int pIndex, bool enqueue)
    {
        PushOrder(pIndex, pIndex, pIndex, Data.aObj[pIndex, 13], enqueue);
    }

    public static void SetAction(int pIndex, int col)
    {
        PushOrder(pIndex, pIndex, pIndex, Data.aObj[pIndex, col], false);
    }

    public static void SetAction(int pIndex, int col, bool enqueue)
    {
        PushOrder(pIndex, pIndex, pIndex, Data.aObj[pIndex, col], enqueue);
    }

    /// <summary>
    /// The script comes from pIndKombi's row, while all three indexes are tagged onto each order.
    /// </summary>
    public static void SetAction(int pIndex, int pIndUnder, int pIndKombi, int col)
    {
        PushOrder(pIndex, pIndUnder, pIndKombi, Data.aObj[pIndKombi, col], false);
    }

    public static void SetAction(int pIndex, int pIndUnder, int pIndKombi, int col, bool enqueue)
    {
        PushOrder(pIndex, pIndUnder, pIndKombi, Data.aObj[pIndKombi, col], enqueue);
    }

    /// <summary>
    /// Turns one object script into queued orders "index#under#kombi#command". Example: object 3
    /// with "\"text(5)#wait(1)#" queues "3#3#3#text(5)" and "3#3#3#wait(1)", then runs them at once
    /// unless enqueue is set.
    /// </summary>
    public static void PushOrder(int pIndex, int pIndUnder, int pIndKombi, string s, bool enqueue)
    {
        // Carriage returns are removed entirely, because orders are separated by '#' and not by
        // lines.
        help = s.Split('\r');
        s = JoinArray(help);
        print(s);
        //skippe sideTexte wenn ein neues Objekt ausgelöst wird
        if (ScriptInterpreter.sideTextActive)
        {
            // A new script interrupts a running side text: its speech is skipped and any orders
            // still queued are dropped before the new ones are added.
            ScriptInterpreter.sideTextActive = false;
            ScriptInterpreter.SkipSpeech();
            ScriptInterpreter.ClearOrders();
        }
        // Only one leading quote is removed.
        if (s.Length > 0 && s.Substring(0, 1) == "\"") { s = s.Substring(1); }
        string[] scripts = s.Split('#');
        for (int i = 0; i < scripts.Length; i++)
        {
            // Empty pieces, as from "##" or a trailing '#', are not queued.
            if (scripts[i] != string.Empty) { aOrder.AddLast(pIndex + "#" + pIndUnder + "#" + pIndKombi + "#" + scripts[i]); }
        }
        // With enqueue the orders wait for a SetOrder pass that is already running or comes later.
        // Without it they run now, which can nest inside a running SetOrder.
        if (!enqueue)
        {
            SetOrder();
        }
    }

    /// <summary>
    /// With two values, column 3 is copied. "aniToAni" copies column 12. "aniToActive" stores the
    /// part of column 12 after '$': "idle:1$wp3" gives "wp3".
    /// </summary>
    private static void SetVar(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        if (parameter.Length > 2)
        {
            switch (parameter[2])
            {
                case "aniToAni":
                    Data.aObj[int.Parse(parameter[0]), 12] = Data.aObj[int.Parse(parameter[1]), 12];
                    break;
                case "aniToActive":
                    string[] help = Data.aObj[int.Parse(parameter[1]), 12].Split('$');
                    Data.aObj[int.Parse(parameter[0]), 3] = help[1];
                    print(parameter[0] + "  -  " + Data.aObj[int.Parse(parameter[1]), 12]);
                    break;
            }
        }
        else
        {
            Data.aObj[int.Parse(parameter[0]), 3] = Data.aObj[int.Parse(parameter[1]), 3];
        }
    }

    /// <summary>
    /// ClearOrders drops the rest of the current script. enqueue=true queues the target's column 13
    /// script without a nested SetOrder, so the running loop goes straight on into it.
    /// </summary>
    private static void Jump(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        ClearOrders();
        SetAction(int.Parse(parameter[0]), 13, true);
    }

    private static void IsInv(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        int playerIndex = Data.MGS.playerIndex;
        if (parameter.Length == 3)
        {
            playerIndex = int.Parse(parameter[2]);
        }
        bool isInInv = Data.Inventar.GetComponent<InventoryData>().IsInInv(playerIndex, int.Parse(parameter[0]));
        if (isInInv)
        {
            Data.aObj[int.Parse(parameter[1]), 3] = "true";
        }
        else
        {
            Data.aObj[int.Parse(parameter[1]), 3] = "false";
        }
    }

    /// <summary>
    /// If both values are integers, the target gets their difference: "7" and "3" give "4", "3" and
    /// "7" give "-4". If only the first parses, the target gets an empty string. If the first is
    /// not numeric, the exact strings decide "equal" or "different".
    /// </summary>
    private static void Compare(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        print("Compare");
        int wert1 = 0;
        int wert2 = 0;
        string resultWert = string.Empty;

        print("Vergleiche -" + Data.aObj[int.Parse(parameter[0]), 3] + "- mit -" + Data.aObj[int.Parse(parameter[1]), 3] + "-");
        if (int.TryParse(Data.aObj[int.Parse(parameter[0]), 3].Trim(), out wert1))
        {
            print("BAAAAM");
            if (int.TryParse(Data.aObj[int.Parse(parameter[1]), 3].Trim(), out wert2))
            {
                print("BUM");
                resultWert = (wert1 - wert2).ToString();
            }
        }
        else
        {
            if (Data.aObj[int.Parse(parameter[0]), 3] == Data.aObj[int.Parse(parameter[1]), 3])
            {
                resultWert = "equal";
            }
            else
            {
                resultWert = "different";
            }
        }
        Data.aObj[int.Parse(parameter[2]), 3] = resultWert;
    }

    /// <summary>
    /// Puts orders at the front of the queue so they run before anything already queued.
    /// "orders+a+b" inlines the listed commands. Any other argument inlines column 13 of that
    /// object row, followed by "return()". Example: "orders+blend(1)+wait(0.5)+backToMenu())" loses
    /// its last ')' and queues blend(1), wait(0.5), backToMenu().
    /// </summary>
    private static void FX(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');

        // Inline commands are separated by '+', because their own arguments use commas.
        string[] pushOrders = para.Split('+');
        if (pushOrders[0] == "orders")
        {
            print("orders");
            // Items are added to the front in reverse so they end up in the written order.
            for (int i = pushOrders.Length - 1; i > 0; i--)
            {
                aOrder.AddFirst("0#0#0#" + pushOrders[i]);
            }
        }
        else
        {
            string[] pushOrder = Data.aObj[int.Parse(parameter[0]), 13].Split('#');
            aOrder.AddFirst("0#0#0#return()");
            for (int i = pushOrder.Length - 1; i > -1; i--)
            {
                aOrder.AddFirst("0#0#0#" + pushOrder[i]);
            }
        }

    }

    private static void Continue()
    {
        print("continue");
    }

    private static void Return()
    {
    }

    /// <summary>
    /// Adds an IndependentSInterpreter to SequenceHolder and lists it for
    /// ClearIndependentInterpreter. Without a second value the loop flag keeps the component's
    /// default.
    /// </summary>
    public static void StartSequence(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        print("StartSequence");
        IndependentSInterpreter echoSI = Data.SequenceHolder.AddComponent<IndependentSInterpreter>();
        independentInterpreter.Add(echoSI);
        if (parameter.Length > 1)
        {
            if (parameter[1] == "loop")
            {
                echoSI.loop = true;
            }
            else
            {
                echoSI.loop = false;
            }
        }
        echoSI.StartSequence(int.Parse(parameter[0]));
    }

    public static void SetFlexibleText(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        switch (parameter[0])
        {
            case "fade":
                Vector3 colors = new Vector3(float.Parse(parameter[4]), float.Parse(parameter[5]), float.Parse(parameter[6]));
                Data.TM.SetFlexText(parameter[1], parameter[2], int.Parse(parameter[3]), colors, float.Parse(parameter[7]), float.Parse(parameter[8]), float.Parse(parameter[9]));
                break;
            case "character":
                colors = new Vector3(float.Parse(parameter[4]), float.Parse(parameter[5]), float.Parse(parameter[6]));
                Data.TM.SetFlexText(parameter[1], parameter[2], TextManager.FlexibleTextStyle.Character, int.Parse(parameter[3]), colors, float.Parse(parameter[7]), float.Parse(parameter[8]), float.Parse(parameter[9]));
                break;
        }
    }

    public static void AudioSetting(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        switch (parameter[0])
        {
            case "listener":
                Data.SoundM.ChangeListener((GameObject)Data.aSceneObj[parameter[1]]);
                break;
        }
    }


	public static void SetFootsteps(string para)
	{
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        switch (parameter[0])
        {
            case "true":
                Data.materialManager.isActive = true;
                break;
            case "false":
                Data.materialManager.isActive = false;
                break;
        }
	}

    /// <summary>
    /// Forms: "cut," prefix, then "path,&lt;pathObj&gt;," or "cycle,&lt;pathObj&gt;," prefix, then
    /// character, waypoint, walk style, "false" to block, and "early".
    /// </summary>
    public static void GoTo(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');

        bool isCut = false;
        string pathStyle = "normal";
        GameObject[] wp = new GameObject[1];

        if (parameter[0] == "cut")
        {
            isCut = true;
            // The "cut" flag is dropped by rebuilding the array one value shorter, for two to
            // eight values.
            switch (parameter.Length)
            {
                case 2:
                    parameter = new string[] { parameter[1]};
                    break;
                case 3:
                    parameter = new string[] { parameter[1], parameter[2]};
                    break;
                case 4:
                    parameter = new string[] { parameter[1], parameter[2], parameter[3]};
                    break;
                case 5:
                    parameter = new string[] { parameter[1], parameter[2], parameter[3], parameter[4]};
                    break;
                case 6:
                    parameter = new string[] { parameter[1], parameter[2], parameter[3], parameter[4], parameter[5]};
                    break;
                case 7:
                    parameter = new string[] { parameter[1], parameter[2], parameter[3], parameter[4], parameter[5], parameter[6]};
                    break;
                case 8:
                    parameter = new string[] { parameter[1], parameter[2], parameter[3], parameter[4], parameter[5], parameter[6], parameter[7]};
                    break;
            }
        }
        if (parameter[0] == "path" || parameter[0] == "cycle")
        {
            if (parameter[0] == "path")
            {
                pathStyle = "path";
            }
            else
            {
                pathStyle = "cycle";
            }
            wp = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<TravelPath_v2>().wayPoints;
            // The style and path object are removed. With seven values the array is left as it is.
            switch (parameter.Length)
            {
                case 3:
                    parameter = new string[] { parameter[2]};
                    break;
                case 4:
                    parameter = new string[] { parameter[2], parameter[3]};
                    break;
                case 5:
                    parameter = new string[] { parameter[2], parameter[3], parameter[4]};
                    break;
                case 6:
                    parameter = new string[] { parameter[2], parameter[3], parameter[4], parameter[5]};
                    break;
                case 7:
                    break;
            }
        }
        // A lone waypoint becomes a blocking, cut walk of the player: {"player", wp, "walk",
        // "false", "-1"}.
        if (parameter.Length == 1)
        {
            parameter = new string[] { "player", parameter[0], "walk", "false", "-1"};
            isCut = true;
        }
        GameObject character;
        if (parameter[0] == "player")
        {
            character = Data.Player;
        }
        else
        {
            character = (GameObject)Data.aSceneObj[parameter[0]];
        }
        if (parameter[1] == "stop")
        {
            character.GetComponent<CharacterBehavior>().StopWalk();
        }
        else
        {
            if (parameter.Length > 3)
            {
                if (parameter[3] == "false")
                {
                    // Blocks the interpreter until the walk releases the animation flag.
                    interpreterWorkAnimation = false;
                }
            }
            Data.inputInterpreter.Reset();

            // Path and cycle walks are also started from inside this loop, so they need at least
            // one object tagged WayPoint in the scene. An empty waypoint name takes the first one
            // found.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("WayPoint");
            foreach (GameObject g in gos)
            {
                if (pathStyle == "path")
                {
                    print("walkPath!");
                    if (!_skipOrder)
                    {
                        character.GetComponent<CharacterBehavior>().FollowWalkPath(wp, CharacterBehaviorEnums.MovementTask.Path, parameter[2], null, isCut);
                    }
                    else
                    {
                        // In skip mode the character is placed at the last path waypoint instead
                        // of walking.
                        SetToWaypoint(parameter[0] + "," + wp[wp.Length - 1].name + ")");
                    }
                }
                else if (pathStyle == "cycle")
                {
                    print("walkCycle!");
                    character.GetComponent<CharacterBehavior>().FollowWalkPath(wp, CharacterBehaviorEnums.MovementTask.Cycle, parameter[2], null, isCut);
                }
                else if (g.name == parameter[1] || parameter[1] == string.Empty)
                {
                    if (!_skipOrder && parameter.Length > 4 && parameter[4] == "early")
                    {
                        character.GetComponent<CharacterBehavior>().GoTo(g, parameter[2], null, isCut, true);
                    }
                    else if (!_skipOrder)
                    {
                        character.GetComponent<CharacterBehavior>().GoTo(g, parameter[2], null, isCut);
                    }
                    else
                    {
                        // In skip mode the character is placed at once, so the block set above is
                        // released again.
                        interpreterWorkAnimation = true;
                        SetToWaypoint(parameter[0] + "," + parameter[1] + ")");
                    }
                    break;
                }
            }
        }
    }



    /// <summary>
    /// "clear" removes all walk meshes. Otherwise script layer n maps to mask bit n+2, and
    /// walkMeshLayers records each layer at most once. Example: setWalkMesh(3,true) sets bit 5,
    /// value 32.
    /// </summary>
    public static void SetWalkMesh(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        if(parameter[0] == "clear")
        {
            Data.MGS.ClearWalkMeshes();
            return;
        }
        if (parameter[1] == "true")
        {
            NavMeshAgent agent = Data.Player.GetComponent<NavMeshAgent>();
            agent.walkableMask = agent.walkableMask | (1 << (int.Parse(parameter[0]) + 2));
            if(!Data.MGS.walkMeshLayers.Contains(int.Parse(parameter[0]) + 2))
            {
                Data.MGS.walkMeshLayers.Add(int.Parse(parameter[0]) + 2);
            }
        }
        else
        {
            NavMeshAgent agent = Data.Player.GetComponent<NavMeshAgent>();
            // Addition binds tighter than the shift, so this clears the same bit n+2 that the true
            // branch sets.
            agent.walkableMask = agent.walkableMask & ~(1 << int.Parse(parameter[0]) + 2);
            if (Data.MGS.walkMeshLayers.Contains(int.Parse(parameter[0]) + 2))
            {
                Data.MGS.walkMeshLayers.Remove(int.Parse(parameter[0]) + 2);
            }
        }
    }
    
	public static void SetPerspective(string para)
	{
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        
        if (Data.perspectiveManager != null)
        {
            Data.perspectiveManager.SetPerspective(parameter[0]);
        }
	}
	
	public static void CharacterSettings(string para)
{
    para = para.Substring(0, para.Length - 1);
    parameter = para.Split(',');
    switch (parameter[0])
    {
        case "setValue":
            CharacterBehavior char_SetValue;
            if (parameter[1] == "player")
            {
                char_SetValue = Data.Player.GetComponent<CharacterBehavior>();
            }
            else
            {
                char_SetValue = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<CharacterBehavior>();
            }
            // "true" and "false" become bool values "1" and "0". A value containing '.' is sent as
            // a float. Anything else is sent as an integer.
            if (parameter[3] == "true")
            {
                char_SetValue.SetAnimationExtern(CharacterBehaviorEnums.ValueType.Bool, parameter[2], "1");
            }
            else if (parameter[3] == "false")
            {
                char_SetValue.SetAnimationExtern(CharacterBehaviorEnums.ValueType.Bool, parameter[2], "0");
            }
            else if (parameter[3].Contains("."))
            {
                char_SetValue.SetAnimationExtern(CharacterBehaviorEnums.ValueType.Float, parameter[2], parameter[3]);
            }
            else
            {
                char_SetValue.SetAnimationExtern(CharacterBehaviorEnums.ValueType.Integer, parameter[2], parameter[3]);
            }
            break;
        case "footSteps":
            switch (parameter[1])
            {
                case "allTrue":
                    Data.materialManager.isActive = true;
                    break;
                case "allFalse":
                    Data.materialManager.isActive = false;
                    break;
            }
            break;
        case "distraction":
            CharacterBehavior char_Distraction = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<CharacterBehavior>();
            GameObject[] gos = GameObject.FindGameObjectsWithTag("WayPoint");
            foreach (GameObject g in gos)
            {
                if (g.name == parameter[2] || parameter[2] == string.Empty)
                {
                    char_Distraction.GiveDistraction(g, parameter[3], null, false);
                    break;
                }
            }
            break;
        case "setHoldPosition":
            CharacterBehavior char_Hold = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<CharacterBehavior>();
            GameObject[] gosu = GameObject.FindGameObjectsWithTag("WayPoint");
            // There is no break, so the last matching waypoint wins. With an empty name that is
            // the last object tagged WayPoint. "distraction" above takes the first match instead.
            foreach (GameObject g in gosu)
            {
                if (g.name == parameter[2] || parameter[2] == string.Empty)
                {
                    char_Hold.holdWaypoint = g;
                }
            }
            break;
        case "forceWalkStyle":
            CharacterBehavior char_FWS;
            if (parameter[1] == "player")
            {
                char_FWS = Data.Player.GetComponent<CharacterBehavior>();
            }
            else
            {
                char_FWS = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<CharacterBehavior>();
            }
            switch (parameter[2])
            {
                case "dynamic":
                    char_FWS.ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.None);
                    break;
                case "walk":
                    char_FWS.ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.Walk);
                    break;
                case "run":
                    char_FWS.ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.Run);
                    break;
                case "sneak":
                    char_FWS.ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.Sneak);
                    break;
                case "sneakRun":
                    char_FWS.ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.SneakRun);
                    break;
                case "false":
                    char_FWS.ForceWalkStyle(CharacterBehaviorEnums.WalkStyle.None);
                    break;
            }
            break;
        case "runDistance":
            CharacterBehavior char_RD;
            if (parameter[1] == "player")
            {
                char_RD = Data.Player.GetComponent<CharacterBehavior>();
            }
            else
            {
                char_RD = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<CharacterBehavior>();
            }
            if (char_RD.GetComponent<WalkingBehavior>())
            {
                char_RD.GetComponent<WalkingBehavior>().runTresholdDistance = float.Parse(parameter[2]);
            }
            else if (char_RD.GetComponent<CharacterBehavior_v1>())
            {
                char_RD.GetComponent<CharacterBehavior_v1>().runTresholdDistance = float.Parse(parameter[2]);
            }
            break;
        case "setGestic":
            CharacterBehavior_v2 char_setGestic;
            if (parameter[1] == "player")
            {
                char_setGestic = Data.Player.GetComponent<CharacterBehavior_v2>();
            }
            else
            {
                char_setGestic = ((GameObject)Data.aSceneObj[parameter[1]]).GetComponent<CharacterBehavior_v2>();
            }
            char_setGestic.gesticBeh.SetCategoryManuell(parameter[2]);
            break;
    }

}

	/// <summary>
	/// With MouseRelative, the target comes from aSceneObj and a speed is required. With
	/// CharacterBehavior, the target comes from Waypoints, and a missing target does nothing.
	/// Without either component an exception is thrown.
	/// </summary>
	public static void LookAt(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        print("LookAt");
        GameObject character;
        if (parameter[0] == "player")
        {
            character = Data.Player;
        }
        else
        {
            character = (GameObject)Data.aSceneObj[parameter[0]];
        }
        if (character.GetComponent<MouseRelative>())
        {
            GameObject target;
            if (parameter[1] == "player")
            {
                target = Data.Player;
            }
            else
            {
                target = (GameObject)Data.aSceneObj[parameter[1]];
            }
            character.GetComponent<MouseRelative>().LookAt(target, float.Parse(parameter[2]));
        }
        else if (character.GetComponent<CharacterBehavior>())
        {
            GameObject target;
            if (parameter[1] == "player")
            {
                target = Data.Player;
            }
            else
            {
                target = (GameObject)Data.Waypoints[parameter[1]];
            }
            if (target == null)
            {
                return;
            }
            if (parameter.Length > 2)
            {
                print("TURN?");
                print(parameter[2].Trim());
                switch (parameter[2].Trim())
                {
                    case "checkTurn":
                        
                        print("checkTurn");
                        // A last value of "false" selects the overload with the extra true
                        // argument.
                        if (parameter[parameter.Length - 1] == "false")
                        {
                            character.GetComponent<CharacterBehavior>().TurnTo(target, float.Parse(parameter[3]), true);
                        }
                        else
                        {
                            character.GetComponent<CharacterBehavior>().TurnTo(target, float.Parse(parameter[3]));
                        }
                        break;
                    case "turn":
                        print("turn");
                        if (parameter[parameter.Length - 1] == "false")
                        {
                            character.GetComponent<CharacterBehavior>().TurnTo(target, true);
                        }
                        else
                        {
                            character.GetComponent<CharacterBehavior>().TurnTo(target);
                        }
                        break;
                }
            }
            else
            {
                print("CharacterBehavior");
                character.GetComponent<CharacterBehavior>().TurnTo(target, true);
            }
        }
        else
        {
            throw new System.Exception("Charakter " + character.name + " soll zu einem Objekt gucken. Ihr fehlt das FacialAnimationScript!");
        }
    }

    public static void BackToMenuScript()
    {
        // The doubled ')' is needed because FX drops the last character. The current layer is
        // forced active so the queued orders are not skipped as part of an inactive branch.
        FX("orders+blend(1)+wait(0.5)+backToMenu())");
        aOrderActive[layerCounter] = true;
    }

    public static void BackToMenu()
    {
        print("This");
        // timeScale is reset before leaving so the menu does not inherit slow motion from
        // timeScale().
        Time.timeScale = 1;

        Data.LoadFreshScript();
        Data.interfaceManager.DeleteOnSceneSwitch();
        Data.Inventar.GetComponent<InventoryData>().ClearInv();
        Data.SoundM.ClearSounds();
        Data.SoundM.StopAllAtmos();
        Data.SoundM.StopMusic(0.5f);
        Data.timerModule.StopTimer();
        Data.objectSelectionScript.DeHighlightObjects();

        
        if(Data.Player)
        {
            Object.Destroy(Data.Player);
        }

        Data.ChangeOverallGameState(Data.GameState.MainMenu);
        Data.SoundM.StoreSoundObject();
        // Option value 1 loads the main menu scene with the "_en" suffix. Any other value loads by
        // index.
        if((Options.optionTable["Language"] as Options.Option).Value == 1)
        {
            Data.LoadScene(Data.menuSceneIndex, Data.gameData.mainMenuScene + "_en", false);
        }
        else
        {
            Data.LoadScene(Data.menuSceneIndex, false);
        }
    }

    public static void Rumble(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        if (parameter[0] == "false")
        {
            Data.rumbleManager.StopRumble();
        }
        else if (parameter.Length == 2)
        {
            Data.rumbleManager.Rumble(float.Parse(parameter[0]), float.Parse(parameter[1]));
        }
        else
        {
            Data.rumbleManager.Rumble(float.Parse(parameter[0]), float.Parse(parameter[1]), float.Parse(parameter[2]));
        }
    }

    public static void Achievement(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        NativeFunctionsManager.SetAchievement(parameter[0], 100);
    }

    public static void SetSpeechSystem(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        switch (parameter[0])
        {
            case "simple":
                Data.speechManager.SetSystem(SpeechManager.SpeechSystem.BoneRotation);
                break;
            case "advanced":
                Data.speechManager.SetSystem(SpeechManager.SpeechSystem.InterpolateAnimation);
                break;
        }
    }

    /// <summary>
    /// A number is looked up in Data.aText. The format is "&lt;text&gt;|&lt;speech path&gt;|s",
    /// where '+' in the text is turned back into ','.
    /// </summary>
    public static void SetText(string para)
    {
        print("HIIIIIIIIIIIIER: "  + para);
        int newParsedInt = -1;
    	if (int.TryParse(para, out newParsedInt)){
    		para = Data.aText[newParsedInt];
    	}
    	string[] speechs = para.Split('|');
    	speechs[0] = speechs[0].Replace('+', ',');

        // The cutscene state and cutsceneIsFromText let SkipSpeech end this state once the text is
        // gone.
        Data.ChangeGameState(Data.GameState.Cutscene);
        cutsceneIsFromText = true;
        print("Speech: " + para);
        if (speechs.Length > 1 && speechs[1].Trim() != string.Empty && !LocalizationOptionsManager.isActiveContentNone("speech"))
        {
            print("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + speechs[1]);
            string speaker = string.Empty;

            Debug.Log(speechs[1]);
            //SpeakerSearch
            string[] help = speechs[1].Split('/');
            // The speaker key is the first path segment in lower case: "guard/line01" gives
            // "guard".
            speaker = help[0].ToLower();
            AudioClip _audio = null;
            _audio = (AudioClip)Resources.Load("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + speechs[1]);
            if (_audio != null)
            {
                activeSpeaker = Data.SoundM.Start2DSpeech(_audio);
                
                print("Speaker:" + speaker);
                foreach (string k in Data.speakerTable.Keys){
                	Debug.Log (k);
                }
                // Speech blocks the interpreter for the clip length. Without a clip, it blocks for
                // the duration returned by TM.SetText.
                SI_Update.StartTimer("speech", _audio.length);
                print(_audio.length);
                interpreterWorkSpeech = false;
                Data.TM.SetText(speechs[0], _audio.length);

                // A missing third part, or a speaker without the component, throws inside this try
                // and is ignored, so the text and audio still run.
                try
                {
                    if (Data.speakerTable.ContainsKey(speaker.Trim()))
                    {
                        print("SPEAKER gefunden");
                        GameObject obj = (Data.speakerTable[speaker] as GameObject);
                        lastCharacter = obj.GetComponent<CharacterBehavior_v2>();
                        if (speechs[2] == "s" && lastCharacter != null)
                        {
                            print("SPEAKER speakt!");
                            lastCharacter.StartSpeechAnimation(activeSpeaker);
                            lastCharacter.StartGestic(-1);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                float introTime = Data.TM.SetText(speechs[0]);
                SI_Update.StartTimer("speech", introTime);
                interpreterWorkSpeech = false;
            }
        }
        else
        {
        	print("TEXT WITHOUT SPEAKER!\t");
            float introTime = Data.TM.SetText(speechs[0]);
            SI_Update.StartTimer("speech", introTime);
            interpreterWorkSpeech = false;
        }
    }

    /// <summary>
    /// Format "&lt;text&gt;|&lt;speech path&gt;,false". A side text blocks only when "false" is
    /// given. sideTextActive lets the next PushOrder cut it short.
    /// </summary>
    public static void SideText(string para)
    {
        para = para.Substring(0, para.Length - 1);
        string[] texts = para.Split(',');
        string[] speechs = texts[0].Split('|');
        speechs[0] = speechs[0].Replace('+', ',');
        sideTextActive = true;
        if (speechs.Length > 1 && speechs[1] != string.Empty)
        {
            try
            {
                AudioClip _audio = (AudioClip)Resources.Load("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + speechs[1]);
                activeSpeaker = Data.SoundM.Start2DSound(_audio);
                print("Speaker:" + activeSpeaker.gameObject.name);
                
                SI_Update.StartTimer("speech", _audio.length);
                Data.TM.SetText(speechs[0], _audio.length);
                if (texts.Length > 1 && texts[1] == "false")
                {
                    interpreterWorkSpeech = false;
                }
            }
            catch (System.Exception)
            {
                Data.TM.SetText(speechs[0]);
            }
        }
        else
        {
            Data.TM.SetText(speechs[0]);
        }
    }
    public static void StopForText(string para)
    {
        Data.ChangeOverallGameState(Data.GameState.Cutscene);
        SetText(para);
    }
    /// <summary>
    /// Arguments: scene object, text index, then "false" to block. A fourth value plays the clip in
    /// 3D at the object instead of in 2D.
    /// </summary>
    public static void LetSpeak(string para)
    {
        para = para.Substring(0, para.Length - 1);
        print (para);
        string[] texts = para.Split(',');
        texts[1] = Data.aText[int.Parse(texts[1])];
        string[] speechs = texts[1].Split('|');
        speechs[0] = speechs[0].Replace('+', ',');
        AudioClip _audio = null;
        if (speechs.Length > 1 && speechs[1] != string.Empty)
            _audio = (AudioClip)Resources.Load("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + speechs[1]);
        if (_audio != null)
        {
        	print("Localization/" + LocalizationOptionsManager.GetAliasOfActiveContent("speech") + "/speech/" + speechs[1]);
            if (texts.Length > 3)
            {
                activeSpeaker = Data.SoundM.Start3DSound((GameObject)Data.aSceneObj[texts[0]], _audio, 1);
            }
            else
            {
                print("Start Sound");
                activeSpeaker = Data.SoundM.Start2DSound(_audio);
            }

            print (texts[0]);
            if ((Data.aSceneObj.ContainsKey (texts [0])) && (Data.aSceneObj [texts [0]] as GameObject).GetComponent<FacialBehavior> ()) {
                print ("FacialBehavior gefunden");
                FacialBehavior fB = (Data.aSceneObj [texts [0]] as GameObject).GetComponent<FacialBehavior> ();
                fB.startSpeechAnimation (activeSpeaker);
            } else {
                print("Nicht vorhanden bei " + texts[0]);
            }

            if (texts.Length > 2 && texts[2] == "false")
            {
                print("false");

                SI_Update.StartTimer("speech", _audio.length);
                interpreterWorkSpeech = false;
                Data.TM.SetText(speechs[0], _audio.length);
            }
            else
            {
                print("true");
                Data.TM.SetText(speechs[0], _audio.length, false);
            }
        }
        else
        {
            float introTime = Data.TM.SetText(speechs[0], true, false);
            if (texts.Length > 2 && texts[2] == "false")
            {
                interpreterWorkSpeech = false;
                SI_Update.StartTimer("speech", introTime);
            }
            print("Keine AudioDatai zum Wiedergeben!!");

        }
    }

    public static void SetToOwnPosition(string para)
    {
        para = para.Substring(0, para.Length - 1);
        Data.Player.GetComponent<CharacterBehavior>().SetToOwnPosition();
    }

    /// <summary>
    /// The argument carries its closing parenthesis, so internal callers append ")". A single value
    /// moves the player. Walking is stopped and rigidbody velocities are zeroed so nothing carries
    /// the object on after the jump.
    /// </summary>
    public static void SetToWaypoint(string para)
    {
        para = para.Substring(0, para.Length - 1);
        string[] pos = para.Split(',');
        print(para);

        GameObject obj;
        string wpName;
        bool isOther = false;

        if (pos.Length == 1)
        {
            obj = Data.Player;
            wpName = pos[0];
        }
        else if (pos[0] == "player")
        {
            obj = Data.Player;
            wpName = pos[1];
        }
        else
        {
            obj = (GameObject)Data.aSceneObj[pos[0]];
            wpName = pos[1];
            isOther = true;
        }

        if (obj.GetComponent<CharacterBehavior>())
        {
            obj.GetComponent<CharacterBehavior>().StopWalk();
        }
        if (obj.GetComponent<Rigidbody>())
        {
            obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
            obj.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
        if (wpName == string.Empty)
        {
            // An empty waypoint name uses the first object found with tag WayPoint.
            GameObject gos = GameObject.FindGameObjectWithTag("WayPoint");

            obj.transform.position = gos.transform.position;
            // Only the yaw of the waypoint is taken over.
            obj.transform.eulerAngles = new Vector3(0, gos.transform.eulerAngles.y, 0);
        }
        else
        {
            obj.transform.position = ((GameObject)Data.Waypoints[wpName]).transform.position;
            obj.transform.eulerAngles = new Vector3(0, ((GameObject)Data.Waypoints[wpName]).transform.eulerAngles.y, 0);
        }
        // For another object the name is also its row, and the part of column 12 after '$' becomes
        // the waypoint. Example: "idle:1$wpA" becomes "idle:1$wpB", and an empty entry becomes
        // "$wpB".
        if (isOther)
        {
            string info = Data.aObj[int.Parse(pos[0]), 12];

            if (info != null && info != string.Empty)
            {
                string[] infoSplit = info.Split('$');
                Data.aObj[int.Parse(pos[0]), 12] = infoSplit[0] + "$" + pos[1];
            }
            else
            {
                Data.aObj[int.Parse(pos[0]), 12] = "$" + pos[1];
            }
        }
    }

    public static void SetToWaypoint(GameObject Obj, GameObject wp){
    	Obj.transform.position = wp.transform.position;
    	Obj.transform.eulerAngles = new Vector3(0, wp.transform.eulerAngles.y, 0);
    }

    public static void SetTooltip(string para)
    {
        para = para.Substring(0, para.Length - 1);
        string[] s = para.Split(',');
        print(para);
        Data.aObj[int.Parse(s[0]), 6] = Data.aText[int.Parse(s[1])];
    }

    /// <summary>
    /// "x" keeps that coordinate: setToPosition(player,x,0,x) changes only Y. Other objects are
    /// found by scene name, not through aSceneObj.
    /// </summary>
    public static void SetToPosition(string para)
    {
        para = para.Substring(0, para.Length - 1);
        string[] pos = para.Split(',');
        GameObject obj;
        if (pos[0] == "player")
        {
            obj = Data.Player;
        }
        else
        {
            // Here the object is found with GameObject.Find by name, unlike the other handlers
            // that use aSceneObj.
            obj = GameObject.Find(pos[0]);
        }
        if (pos[1] == "x") pos[1] = obj.transform.position.x.ToString();
        if (pos[2] == "x") pos[2] = obj.transform.position.y.ToString();
        if (pos[3] == "x") pos[3] = obj.transform.position.z.ToString();
        obj.transform.position = new Vector3(float.Parse(pos[1]), float.Parse(pos[2]), float.Parse(pos[3]));
    }

    /// <summary>
    /// Keyword forms on DynamicInteraction_Object are checked first. Any other second value on such
    /// an object is parsed as an integer for SetValue. Objects without it are tried against the
    /// other state components in the order below.
    /// </summary>
    private static void SetToState(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>() && help[1] == "active")
        {
            if (help[2] == "true")
            {
                ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().isActive = true;
            }
            else
            {
                ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().isActive = false;
            }
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>() && help[1] == "move")
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().AutomaticMove(float.Parse(help[2]), float.Parse(help[3]));
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>() && help[1] == "rotate")
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().AutomaticMove(new Vector3(float.Parse(help[2]), float.Parse(help[3]), float.Parse(help[4])), float.Parse(help[5]));
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>() && help[1] == "rotateInstant")
        {
            ((GameObject)Data.aSceneObj[help[0]]).transform.localEulerAngles = new Vector3(0, 0, 0);
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().rotationMade = 0;
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>() && help[1] == "resetRotate")
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().rotationMade = 0;
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<DynamicInteraction_Object>().SetValue(int.Parse(help[1]));
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<TransformStateChange>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<TransformStateChange>().SetToState(int.Parse(help[1]));
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<TextureOffsetStateChange>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<TextureOffsetStateChange>().SetToState(int.Parse(help[1]));
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtn01>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtn01>().SetPush();
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtn02>() && help.Length > 2)
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtn02>().Initialize(int.Parse(help[1]), int.Parse(help[2]), int.Parse(help[3]));
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtn02>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtn02>().SetPush();
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtnA>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtnA>().SetPush();
        }
        else if (((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtnB>())
        {
            ((GameObject)Data.aSceneObj[help[0]]).GetComponent<PuzzleTestBtnB>().SetPush();
        }
    }

    /// <summary>
    /// blend() uses 1. blend(t) fades. blend(t,text) shows text, which may be a text index, with
    /// '+' as ',' and '$' as a line break. blend(t,r,g,b) uses a colour.
    /// </summary>
    private static void Blend(string para)
    {
        print("Blend: " + para);
        
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        string textSpeed="";
        if (help.Length > 1)
        {
            if (help.Length > 2)
            {
                Color col = new Color(int.Parse(help[1]), int.Parse(help[2]), int.Parse(help[3]));
                Data.blend.startBlend(float.Parse(help[0]), textSpeed, col);
            }
            else
            {
                int txt = -1;
                if(int.TryParse(help[1], out txt)){
                	help[1] = Data.aText[txt];
                }
                help[1] = help[1].Replace('+', ',');
                help[1] = help[1].Replace('$', '\n');
                string[] strings = help[1].Split(' ');
                string testText = string.Empty;
                string oldText = string.Empty;
                textSpeed = string.Empty;
                GUIText guiText = Data.blend.text.GetComponent<GUIText>();
                // Manual word wrap: a word that pushes the measured GUIText width past
                // Screen.width - 10 starts a new line. The GUIText is cleared again after
                // measuring.
                for (int j = 0; j < strings.Length; j++)
                {
                    testText += strings[j] + " ";
                    guiText.text = testText;
                    if (guiText.GetScreenRect().width > Screen.width - 10)
                    {
                        textSpeed += oldText + "\n";
                        testText = strings[j] + " ";
                    }
                    oldText = testText;
                }
                guiText.text = string.Empty;
                textSpeed += oldText;
                Data.blend.startBlend(float.Parse(help[0]), textSpeed);
            }
        }
        else if (para.Trim() != string.Empty && help.Length == 1)
        {
            Data.blend.startBlend(float.Parse(help[0]));
        }
        else
        {
            Data.blend.startBlend(1f);
        }
    }

    /// <summary>
    /// The fixed step scales with timeScale, so physics steps per scaled second stay as at 0.02.
    /// Example: timeScale(0.5) gives 0.01.
    /// </summary>
    public static void TimeScale(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Time.timeScale = float.Parse(help[0]);
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
    }

    /// <summary>
    /// Default: other objects record the clip in column 12, and the third value "keep" prevents
    /// that. The player is never recorded, since "player" is not a row number.
    /// </summary>
    private static void PlayAni(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        GameObject character;
        bool hold = false;
        bool loop = false;
        if (help[0] == "player")
        {
            character = Data.Player;
            // The player is switched to the legacy Animation component so the clip can play.
            Data.Player.GetComponent<Animation>().enabled = true;
            Data.Player.GetComponent<Animator>().enabled = false;
        }
        else if (help.Length > 2)
        {
            if (help[2] == "keep")
            {
                character = (GameObject)Data.aSceneObj[help[0]];
                hold = false;
            }
            else
            {
                character = (GameObject)Data.aSceneObj[help[0]];
                hold = true;
            }
        }
        else
        {
            character = (GameObject)Data.aSceneObj[help[0]];
            hold = true;
        }
        // With only an object given, its default clip is played.
        if (help.Length == 1)
        {
            help = new string[2] {
				help[0],
				character.GetComponent<Animation>().clip.name
			};
        }
        if (help.Length > 2)
        {
            // "false" blocks the interpreter for the clip length. "loop" applies even in skip
            // mode, while plain plays are skipped.
            if (help[2] == "false" && !_skipOrder)
            {
                print("WaitForAnimation");
                SI_Update.StartTimer("Animation", character.GetComponent<Animation>()[help[1]].clip.length);
                interpreterWorkAnimation = false;
                loop = false;
                if (character.GetComponent<Animation>().isPlaying)
                {
                    print("Fade");
                    character.GetComponent<Animation>().CrossFade(help[1], 1.5f);
                }
                else
                {
                    character.GetComponent<Animation>().Play(help[1]);
                }

            }
            else if (help[2] == "loop")
            {
                loop = true;
                print(help[1]);
                character.GetComponent<Animation>()[help[1]].wrapMode = WrapMode.Loop;
                if (character.GetComponent<Animation>().isPlaying)
                {
                    character.GetComponent<Animation>().CrossFade(help[1], 1.5f);
                }
                else
                {
                    character.GetComponent<Animation>().Play(help[1]);
                }
            }
            else if (!_skipOrder)
            {
                loop = false;
                if (character.GetComponent<Animation>().isPlaying)
                {
                    character.GetComponent<Animation>().CrossFade(help[1], 1.5f);
                }
                else
                {
                    character.GetComponent<Animation>().Play(help[1]);
                }
            }
        }
        else if (!_skipOrder)
        {
            loop = false;
            if (character.GetComponent<Animation>().isPlaying)
            {
                character.GetComponent<Animation>().CrossFade(help[1], 1.5f);
            }
            else
            {
                character.GetComponent<Animation>().Play(help[1]);
            }
        }
        // Column 12 becomes "<clip>:<1 for loop, 0 otherwise>$<address>", and the address after
        // '$' is kept. Example: "walk:0$wp2" followed by playAni(7,idle,loop) gives "idle:1$wp2".
        if (hold)
        {
            string info = Data.aObj[int.Parse(help[0]), 12];
            if (info != null && info != string.Empty)
            {
                string[] infoSplit = info.Split('$');
                string adress = string.Empty;
                if (infoSplit.Length > 1)
                {
                    adress = infoSplit[1];
                }
                if (loop)
                {
                    Data.aObj[int.Parse(help[0]), 12] = help[1] + ":1" + "$" + adress;
                }
                else
                {
                    Data.aObj[int.Parse(help[0]), 12] = help[1] + ":0" + "$" + adress;
                }
            }
            else
            {
                if (loop)
                {
                    Data.aObj[int.Parse(help[0]), 12] = help[1] + ":1" + "$";
                }
                else
                {
                    Data.aObj[int.Parse(help[0]), 12] = help[1] + ":0" + "$";
                }
            }
        }
    }

    /// <summary>
    /// One value plays on the player. (obj,id,false) blocks and enters a cutscene. (obj,id,true)
    /// does not block. With four values, the fourth "false" blocks, and the third is passed on as a
    /// float.
    /// </summary>
    private static void PlayInteraction(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 1)
        {
            GameObject character;

            if (help[0] == "player")
            {
                character = Data.Player;
            }
            else
            {
                character = (GameObject)Data.aSceneObj[help[0]];
            }
            if (help[2] == "false")
            {
                character.GetComponent<CharacterBehavior>().PlayInteraction(int.Parse(help[1]), 0, true);
                interpreterWorkAnimation = false;
                Data.ChangeGameState(Data.GameState.Cutscene);
                cutsceneIsFromAnimation = true;
            }
            else if (help[2] == "true")
            {
                character.GetComponent<CharacterBehavior>().PlayInteraction(int.Parse(help[1]), 0, false);
            }
            else if (help.Length > 3)
            {
                if (help[3] == "false")
                {
                    Data.ChangeGameState(Data.GameState.Cutscene);
                    cutsceneIsFromAnimation = true;
                    interpreterWorkAnimation = false;
                    character.GetComponent<CharacterBehavior>().PlayInteraction(int.Parse(help[1]), float.Parse(help[2]), true);
                }
                else
                {

                    character.GetComponent<CharacterBehavior>().PlayInteraction(int.Parse(help[1]), float.Parse(help[2]), false);
                }
            }
            else
            {

                character.GetComponent<CharacterBehavior>().PlayInteraction(int.Parse(help[1]), float.Parse(help[2]), false);
            }
        }
        else
        {

            Data.Player.GetComponent<CharacterBehavior>().PlayInteraction(int.Parse(help[0]));
        }
    }

    private static void PlayMultipleAnis(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
    }
    /// <summary>
    /// Plays an additional animation outside the Multi-Animation system
    /// </summary>
    /// <param name="para">objekt,animationsname,oneShot?</param>
    public static void PlayExtraAni(string para){
    	para = para.Substring(0, para.Length - 1);
    	parameter = para.Split(',');
    	
        GameObject character;
        if (parameter[0] == "player")
        {
            character = Data.Player;
        }
        else
        {
            character = (GameObject)Data.aSceneObj[parameter[0]];
        }
        if(parameter.Length == 2 || (parameter.Length == 3 && parameter[2] == "true")){
        	character.GetComponent<CharacterBehavior>().SwitchAnimationSystem("legacy");
            character.GetComponent<Animation>().Play(parameter[1]);
        }else if(parameter.Length == 3){
        	character.GetComponent<CharacterBehavior>().SwitchAnimationSystem("legacy");
            character.GetComponent<Animation>().Play(parameter[1]);
            interpreterWorkAnimation = false;
            SI_Update.StartTimer("ExtraAnimation", character.GetComponent<Animation>()[parameter[1]].clip.length);
        }
    }
    
    public static void StartCutscene(string para)
    {
        para = para.Substring(0, para.Length - 1);

        parameter = para.Split(',');
        Data.ChangeOverallGameState(Data.GameState.Cutscene);
        Data.cutsceneManager.StartCutscene(parameter[0]);
        // The active camera setting's Camera is turned off while the cutscene runs.
        CameraManager.ActiveCamSetting.GetComponent<Camera>().enabled = false;
    }
    public static void StopVideo()
    {
        Data.videoManager2.EndVideo();
    }
	public static void PlayVideo(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        print("PLAY VIDEO");
        string sceneID = Data.aObj[Data.currentSceneIndex, 2];
        // The blend is shown unless the current scene's column 2 is "Video" or "PS_BikeChase".
        if (sceneID != "Video" && sceneID != "PS_BikeChase")
        {
            Data.blend.Show();
            print("BLEND");
        }
        // One value only shows the blend. "full,true" plays without stopping the interpreter.
        // "full,<seconds>" passes a time, and a fourth value "keep" is passed on. "dummy" shows a
        // texture for the given seconds. Two integers use videoManager when it exists.
        switch(parameter.Length){
        	case 1:
        		break;
        	case 2:
        		if(parameter[1] == "full"){
        			interpreterWork = false;
        			Data.videoManager2.PlayVideo(parameter[0], true);
        		}
        		break;
        	case 3:
			if (parameter[0] == "size")
        		{
        		    Data.videoManager2.SetVideoSize(new Vector2(float.Parse(parameter[1]), float.Parse(parameter[2])));
        		}else if (parameter[1] == "full")
        		{
        			if (parameter[2] == "true")
        			{
        				Data.videoManager2.PlayVideo(parameter[0], false);
        			}
				else
				{
					float videoTime = 0;
					if (float.TryParse(parameter[2], out videoTime))
					{
						interpreterWork = false;
						Data.videoManager2.PlayVideo(parameter[0], true, videoTime);
					}
					else
					{
						interpreterWork = false;
						Data.videoManager2.PlayVideo(parameter[0], true);
					}
				}
			}
			else if (parameter[1] == "dummy")
        		{
        			interpreterWork = false;
        			Texture dummy = (Texture)Resources.Load(parameter[0]);
        			Data.videoManager2.PlayDummy(dummy, float.Parse(parameter[2]));
        		}
        		else if (Data.videoManager != null)
        		{
        			interpreterWork = false;
        			Data.videoManager.PlayVideo(parameter[0], int.Parse(parameter[1]), int.Parse(parameter[2]));
        		}
        		break;
        	case 4:
        		if (parameter[1] == "full")
        		{
        			if (parameter[2] == "true")
        			{
        				Data.videoManager2.PlayVideo(parameter[0], false);
        			}
				else
				{
					float videoTime = 0;
					if (float.TryParse(parameter[2], out videoTime))
					{
						interpreterWork = false;
						if (parameter[3] == "keep")
						{
							Data.videoManager2.PlayVideo(parameter[0], true, videoTime, true);
						}
						else
						{
							Data.videoManager2.PlayVideo(parameter[0], true, videoTime);
						}
					}
					else
					{
						interpreterWork = false;
						Data.videoManager2.PlayVideo(parameter[0], true);
					}
				}
        		}
        		break;
        }
    }

    /// <summary>
    /// (name), (name,x), (volume,v), (name,loop,x), (volume,v,t), and (name,a,b), which calls
    /// CountdownToMusic(name, b, a).
    /// </summary>
    public static void ChangeMusic(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 1)
        {
            if (help.Length > 2)
            {
                if (help[1] == "loop")
                {
                    Data.SoundM.ChangeMusic(help[0], float.Parse(help[2]));
                }
                else
                {
                    if(help[0] == "volume")
                    {
                        Data.SoundM.ChangeMusicVolume(float.Parse(help[1]), float.Parse(help[2]));
                    }
                    else
                    {
                        Data.SoundM.CountdownToMusic(help[0], float.Parse(help[2]), float.Parse(help[1]));
                    }
                    
                }
            }
            else
            {
                if (help[0] == "volume")
                {
                    Data.SoundM.ChangeMusicVolume(float.Parse(help[1]));
                }
                else
                {
                    Data.SoundM.ChangeMusic(help[0], float.Parse(help[1]));
                }
            }
        }
        else
        {
            Data.SoundM.ChangeMusic(help[0]);
        }
    }

    public static void StopMusic(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 0 && help[0].Trim() != string.Empty)
        {
            Data.SoundM.StopMusic(float.Parse(help[0]));
        }
        else
        {
            Data.SoundM.StopMusic(1);
        }
    }

    public static void Play2DSound(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 1)
        {
            Data.SoundM.Start2DSound(help[0], float.Parse(help[1]));
        }
        else
        {
            Data.SoundM.Start2DSound(help[0]);
        }
    }

    public static void Play3DSound(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[0] == "player")
        {
            Data.SoundM.Start3DSound(Data.Player, help[1]);
        }
        else
        {
            Data.SoundM.Start3DSound((GameObject)Data.aSceneObj[help[0]], help[1]);
        }
    }

    public static void PauseAtmo(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.SoundM.PauseAtmo(help[0]);
    }

    public static void ResumeAtmo(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.SoundM.ResumeAtmo(help[0]);
    }

	/// <summary>
	/// Forms: (path), (path,volume), (id,path,volume) and (id,path). The first value is always
	/// passed as the id. Examples: play2DAtmo(rain,0.5) gives ("rain","rain",0.5), and
	/// play2DAtmo(a,rain) gives ("a","rain",1).
	/// </summary>
	public static void Play2DAtmo(string para)
	{
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');

        string atmoPath;
        float volume = 1;

        if (help.Length == 1)
        {
            print("atmo0");
            atmoPath = help[0];
            volume = 1;
        }
        else if (float.TryParse(help[1], out volume))
        {
            print("atmo1");
            atmoPath = help[0];
        }
        else if (help.Length > 2)
        {
            print("atmo2");
            atmoPath = help[1];
            volume = float.Parse(help[2]);
        }
        else
        {
            volume = 1;
            print("atmo3");
            atmoPath = help[1];
        }

		Data.SoundM.Start2DAtmo(help[0], atmoPath, volume);
	}

	/// <summary>
	/// With two values the second serves as both name and path. A fourth value is the volume.
	/// </summary>
	public static void Play3DAtmo(string para)
	{
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        string atmoPath;
        if (help.Length > 2)
		{
            atmoPath = help[2];
		}
		else
		{
            atmoPath = help[1];
        }
		if (help.Length > 3)
        {
			Data.SoundM.Start3DAtmo((GameObject)Data.aSceneObj[help[0]], help[1], atmoPath, float.Parse(help[3]));
        }
        else
        {
			Data.SoundM.Start3DAtmo((GameObject)Data.aSceneObj[help[0]], help[1], atmoPath);
        }
	}

	public static void StopAtmo(string para)
	{
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
		Data.SoundM.StopAtmo(help[0]);
	}

	public static void StopAllAtmos()
	{
		Data.SoundM.StopAllAtmos();
	}

	public static void SetComponent(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        GameObject character;
        if (help[0] == "player")
        {
            character = Data.Player;
        }
        else
        {
            character = (GameObject)Data.aSceneObj[help[0]];
        }
        if (help[1] == "show")
        {
            character.GetComponent<CharacterSetup>().Show();
        }
        else if (help[1] == "hide")
        {
            character.GetComponent<CharacterSetup>().Hide();
        }
        else if (help[2] == "true")
        {
            character.GetComponent<CharacterSetup>().SetComponent(help[1], true);
        }else
        {
            character.GetComponent<CharacterSetup>().SetComponent(help[1], false);
        }
    }

    /// <summary>
    /// "keep" and missing trailing values become -1. Example: setupMasterCam(2,keep,5) gives
    /// (2,-1,5,-1,-1,-1). More than six values match no case and do nothing.
    /// </summary>
    public static void SetupMasterCam(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[0] == "standard")
        {
            CameraManager.SetStandardMasterCam();
        }
        else
        {
            for (int i = 0; i < help.Length; i++)
            {
                if (help[i] == "keep")
                {
                    help[i] = "-1";
                }
            }
            switch (help.Length)
            {
                case 1:
                    CameraManager.SetupMasterCam(float.Parse(help[0]), -1, -1, -1, -1, -1);
                    break;
                case 2:
                    CameraManager.SetupMasterCam(float.Parse(help[0]), int.Parse(help[1]), -1, -1, -1, -1);
                    break;
                case 3:
                    CameraManager.SetupMasterCam(float.Parse(help[0]), int.Parse(help[1]), float.Parse(help[2]), -1, -1, -1);
                    break;
                case 4:
                    CameraManager.SetupMasterCam(float.Parse(help[0]), int.Parse(help[1]), float.Parse(help[2]), float.Parse(help[3]), -1, -1);
                    break;
                case 5:
                    CameraManager.SetupMasterCam(float.Parse(help[0]), int.Parse(help[1]), float.Parse(help[2]), float.Parse(help[3]), float.Parse(help[4]), -1);
                    break;
                case 6:
                    CameraManager.SetupMasterCam(float.Parse(help[0]), int.Parse(help[1]), float.Parse(help[2]), float.Parse(help[3]), float.Parse(help[4]), float.Parse(help[5]));
                    break;
            }
        }
    }

    public static void SetLight2(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if(help[1] == "true")
        {
            Data.lightHandler.SetLight(help[0], true);
        }else
        {
            Data.lightHandler.SetLight(help[0], false);
        }
    }

    public static void SetLight(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[1] == "true")
        {
            (Data.aSceneObj[help[0]] as GameObject).GetComponent<Light>().enabled = true;
            if((Data.aSceneObj[help[0]] as GameObject).GetComponent<Projector>())
            {
                (Data.aSceneObj[help[0]] as GameObject).GetComponent<Projector>().enabled = true;
            }
        }
        else
        {
            (Data.aSceneObj[help[0]] as GameObject).GetComponent<Light>().enabled = false;
            if ((Data.aSceneObj[help[0]] as GameObject).GetComponent<Projector>())
            {
                (Data.aSceneObj[help[0]] as GameObject).GetComponent<Projector>().enabled = false;
            }
        }
    

    }

    public static void SetGUI(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');

        GameObject obj = (GameObject)Data.aSceneObj[parameter[1]];

        if(parameter.Length < 3 || (parameter.Length >= 3 && parameter[2] == "false"))
        {
            if(parameter[0] == "show")
            {
                obj.GetComponent<ScriptHandeledGUI>().Show(false);
            }
            else
            {
                obj.GetComponent<ScriptHandeledGUI>().Hide(false);
            }
        }
        else
        {
            if(parameter[0] == "show")
            {
                obj.GetComponent<ScriptHandeledGUI>().Show(true);
            }
            else
            {
                obj.GetComponent<ScriptHandeledGUI>().Hide(true);
            }
        }

    }

    public static void ShootingSettings(string para)
    {

    }

    /// <summary>
    /// The int overload of Random.Range excludes the maximum: random(1,4,9) writes 1, 2 or 3 to row
    /// 9.
    /// </summary>
    private static void RandomInt(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        int min = int.Parse(parameter[0]);
        int max = int.Parse(parameter[1]);
        int toObjekt = int.Parse(parameter[2]);

        Data.aObj[toObjekt, 3] = UnityEngine.Random.Range(min, max).ToString();
    }

    private static void SetDiaryPages(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        Data.diaryModule.SetPages(int.Parse(parameter[0]));
    }

    private static void SetInterface(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        if (parameter[0] == "general")
        {
            if (parameter[1] == "true")
            {
                Data.interfaceManager.ResumeAll();
            }
            else
            {
                Data.interfaceManager.HideAll();
            }
            return;
        }
        switch (parameter[1])
        {
            case "true":
                Data.interfaceManager.SetTemporaryAdditionalInterface(parameter[0], true);
                break;
            case "false":
                Data.interfaceManager.SetTemporaryAdditionalInterface(parameter[0], false);
                break;
            case "delete":
                Data.interfaceManager.DeleteTemporaryAdditionalInterface(parameter[0]);
                break;
        }
    }

    /// <summary>
    /// (obj) and (obj,true) add with true, and (obj,false) adds with false. (obj,playerIndex) swaps
    /// MGS.playerIndex for the call so the item lands with that player, then restores it.
    /// </summary>
    private static void AddInv(string para)
    {
        print("AddInv");
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        int newPlayerInd = 0;
        if (help.Length > 1)
        {
            
            if (int.TryParse(help[1], out newPlayerInd))
            {
                int playerInd = Data.MGS.playerIndex;
                Data.MGS.playerIndex = newPlayerInd;
                Data.Inventar.GetComponent<InventoryData>().AddInvObj(int.Parse(help[0]), false);
                Data.MGS.playerIndex = playerInd;
                Data.Inventar.GetComponent<CombinedInventory>().UpdateScrollBar();
                Data.Inventar.GetComponent<DragDropInventory>().lastPlayerToOpenInvIndex = -1;
            }
            else if (help[1] == "false")
            {
                Data.Inventar.GetComponent<InventoryData>().AddInvObj(int.Parse(help[0]), false);
            }
            else
            {
                Data.Inventar.GetComponent<InventoryData>().AddInvObj(int.Parse(help[0]), true);
            }
        }
        else
        {
            Data.Inventar.GetComponent<InventoryData>().AddInvObj(int.Parse(help[0]), true);
        }
        if (Data.Inventar.GetComponent<DragDropInventory>() && Data.Inventar.GetComponent<DragDropInventory>().state != DragDropInventory.State.Closed)
        {
            Data.Inventar.GetComponent<DragDropInventory>().ArrangePanels();
        }
    }

    /// <summary>
    /// The second value swaps MGS.playerIndex for the call in the same way. "all" clears that
    /// player's inventory.
    /// </summary>
    private static void SubInv(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 1)
        {
            int newPlayerInd = int.Parse(help[1]);
            int playerInd = Data.MGS.playerIndex;
			Data.MGS.playerIndex = newPlayerInd;
			if (help [0] == "all") {
				Data.Inventar.GetComponent<InventoryData> ().ClearInv ();
			} else {
				Data.Inventar.GetComponent<InventoryData> ().SubInvObj (int.Parse (help [0]));
			}
			Data.MGS.playerIndex = playerInd;
        }
        else
        {
            Data.Inventar.GetComponent<InventoryData>().SubInvObj(int.Parse(help[0]));
        }
        if (Data.Inventar.GetComponent<DragDropInventory>() && Data.Inventar.GetComponent<DragDropInventory>().state != DragDropInventory.State.Closed)
        {
            Data.Inventar.GetComponent<DragDropInventory>().ArrangePanels();
        }
    }

    /// <summary>
    /// Two values move the object to the given player. Three values ending in "all" reconnect two
    /// whole inventories.
    /// </summary>
    private static void SwitchInv(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 2)
        {
            switch (help[2])
            {
                case "all":
                    Data.Inventar.GetComponent<InventoryData>().ReconnectInventory(int.Parse(help[0]), int.Parse(help[1]));
                    break;
            }
        }
        else
        {
            Data.Inventar.GetComponent<InventoryData>().SubInvObj(int.Parse(help[0]));
            Data.Inventar.GetComponent<InventoryData>().AddInvObj(int.Parse(help[0]), false, int.Parse(help[1]));
        }
    }

    /// <summary>
    /// "true" sets noSaveAllowed before saving, and any other single value clears it. "rewind"
    /// drops the queue, stops the interpreter, loads the autosave and resets the layer stack. Two
    /// or more values save without touching noSaveAllowed.
    /// </summary>
    private static void AutoSave(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        print("AutoSave!");
        if (help.Length == 1)
        {
            if (help[0] == "true")
            {
                SaveGameManager.noSaveAllowed = true;
                SaveGameManager.UpdateSaveGame(-2);
                SaveGameManager.AutoSave();
                SaveGameManager.LoadSaveGameInfos();

            }
            else if (help[0] == "rewind")
            {
                ScriptInterpreter.ClearOrders();
                ScriptInterpreter.aOrderActive[ScriptInterpreter.layerCounter] = false;
                ScriptInterpreter.interpreterWork = false;
                Data.ChangeOverallGameState(Data.GameState.Normal);
                SaveGameManager.LoadAutoSave();
                aOrderActive.Clear();
                layerCounter = 0;
                aOrderActive.Add(true);
            }
            else
            {
                SaveGameManager.UpdateSaveGame(-2);
                SaveGameManager.noSaveAllowed = false;
                SaveGameManager.AutoSave();
                SaveGameManager.LoadSaveGameInfos();

            }
        }
        else
        {
            SaveGameManager.UpdateSaveGame(-2);
            SaveGameManager.AutoSave();
            SaveGameManager.LoadSaveGameInfos();
        }
        print("AUTO SAVE");
    }
    
    private static void ResetGameData(string para)
    {
        Data.LoadFreshScript();
        SaveGameManager.DeleteTempDirectory();
    }

    private static void SetSavePoint(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[0] == "false")
        {
            SaveGameManager.savePointIndex = -1;
        }
        else
        {
            SaveGameManager.savePointIndex = int.Parse(help[0]);
        }
    }

    /// <summary>
    /// The state switches to Climb first. A second value other than true or false leaves the state
    /// at Climb without starting a climb. StartHang follows the same rule.
    /// </summary>
    private static void StartClimb(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.ChangeOverallGameState(Data.GameState.Climb);
        if (help.Length > 1)
        {
            if (help[1] == "true")
            {
                Data.Player.GetComponent<CharacterBehavior>().StartClimb((GameObject)Data.aSceneObj[help[0]], true);
            }
            else if (help[1] == "false")
            {
                Data.Player.GetComponent<CharacterBehavior>().StartClimb((GameObject)Data.aSceneObj[help[0]], false);
            }
            else
            {
            }
        }
        else
        {
            Data.Player.GetComponent<CharacterBehavior>().StartClimb((GameObject)Data.aSceneObj[help[0]], false);
        }
        Data.objectSelectionScript.UpdateObjectsInView();

    }

    private static void StartHang(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.ChangeOverallGameState(Data.GameState.Climb);
        if (help.Length > 1)
        {
            if (help[1] == "true")
            {
                Data.Player.GetComponent<CharacterBehavior>().StartHang((GameObject)Data.aSceneObj[help[0]], true);
            }
            else if (help[1] == "false")
            {
                Data.Player.GetComponent<CharacterBehavior>().StartHang((GameObject)Data.aSceneObj[help[0]], false);
            }
            else
            {
            }
        }
        else
        {
            Data.Player.GetComponent<CharacterBehavior>().StartHang((GameObject)Data.aSceneObj[help[0]], false);
        }
        Data.objectSelectionScript.UpdateObjectsInView();
    }

    private static void SwitchGameState(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        // Every state switch ends skip mode.
        _cutsceneToSkip = false;
        bool aC_SkipOrderIsTrue = false;
        if (_skipOrder)
        {
            aC_SkipOrderIsTrue = true;
        }
        _skipOrder = false;
        if (help[0] == "Normal")
        {
            Data.ChangeOverallGameState(Data.GameState.Normal);
            interpreterWorkAnimation = true;
            interpreterWorkSpeech = true;
            cutsceneIsFromAnimation = false;
            cutsceneIsFromText = false;

        }
        if (help[0] == "CloseUp")
        {
            Data.ChangeOverallGameState(Data.GameState.CloseUp);
            interpreterWorkAnimation = true;
            interpreterWorkSpeech = true;
            cutsceneIsFromAnimation = false;
            cutsceneIsFromText = false;
        }
        if (help[0] == "Cutscene")
        {
            if(Data.menuSystem)
            {
                Data.menuSystem.isActive = false;
            }
            Data.Inventar.GetComponent<CombinedInventory>().Close();
            Data.ChangeOverallGameState(Data.GameState.Cutscene);
            if (help.Length > 1)
            {
                if (help[1] == "true")
                {
                    _cutsceneToSkip = true;
                }
                else
                {
                    // When a skipped cutscene ends with "Cutscene,false", a wait(4) is put at the
                    // front before the following orders.
                    if (aC_SkipOrderIsTrue)
                    {
                        aOrder.AddFirst("0#0#0#wait(4)");
                        print("0#0#0#wait(4)");
                    }
                    print("Cutscene End");
                    _cutsceneToSkip = false;
                    _skipOrder = false;
                }
            }

        }
        if (help[0] == "Dialog")
        {
            Data.ChangeOverallGameState(Data.GameState.Dialog);
        }
        if (help[0] == "Travel")
        {
            Data.ChangeOverallGameState(Data.GameState.Travel);
        }
        if (help[0] == "InGameMenu")
        {
            Data.ChangeOverallGameState(Data.GameState.InGameMenu);
            if(Data.menuSystem)
            {
                Data.menuSystem.isActive = true;
            }
            Data.TM.HideHard();
        }
        if (help[0] == "Climb")
        {
            Data.ChangeOverallGameState(Data.GameState.Climb);
        }
        if (help[0] == "Driving")
        {
            Data.ChangeOverallGameState(Data.GameState.Driving);
        }
        if (help[0] == "Click")
        {
            Data.ChangeGameState(Data.GameState.Click);
        }
        // An explicit switch replaces any state that was deferred until the queue drained.
        gameStateAfterAllOrders = Data.GameState.Loading;
    }

    public static void EndCloseUp()
    {
        print(Data.activeCloseUp);
        Data.ChangeOverallGameState(Data.GameState.Normal);
        SetAction(Data.activeCloseUp, 11, false);
        Data.activeCloseUp = 0;
        if (Data.flashOnCam.flashlightOn)
        {
            Data.Player.GetComponent<CharacterGamePlay>().SetFlashlight(true);
        }
        Data.flashOnCam.SubFlashLight();
        SwitchCam("player)");
    }

    public static void CloseUp()
    {
        Data.mouse.SetToMiddle();
        Data.ChangeOverallGameState(Data.GameState.CloseUp);

        Data.Player.GetComponent<CharacterSetup>().Hide();
        Data.activeCloseUp = -1;
    }

    /// <summary>
    /// Arguments: object row, then optional camera name, then "false" to hide the player. The
    /// close-up's own script runs at once, inside the current SetOrder pass. EndCloseUp runs its
    /// column 11 script.
    /// </summary>
    private static void CloseUp(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.mouse.SetToMiddle();
        Data.ChangeOverallGameState(Data.GameState.CloseUp);
        string playerActive;
        
        if (help.Length > 2)
        {
            playerActive = help[2];
        }
        else
        {
            playerActive = help[1];
        }

        if (help.Length > 2)
        {
            // SwitchCam expects its closing parenthesis, so it is appended here. The camera
            // switches smoothly with value 1.
            SwitchCam(help[1] + ",true,1)");
        }
        Data.flashOnCam.SetNewFlashLight(CameraManager.ActiveCamhandler);
        if (Data.Player.GetComponent<CharacterSetup>().ContainsComponent("Flashlight") &&  Data.Player.GetComponent<CharacterSetup>().ComponentValue("Flashlight"))
        {
            Data.flashOnCam.SwitchFlashlight(true);
            Data.Player.GetComponent<CharacterGamePlay>().SetFlashlight(false);
        }
        if (playerActive == "false")
        {
            Data.Player.GetComponent<CharacterSetup>().Hide();
        }
        else {
  
            Data.Player.GetComponent<CharacterSetup>().Show();
        }

        // This is the same first value as help[0]. It is parsed again after the camera and
        // flashlight setup.
        Data.activeCloseUp = int.Parse(para.Split(',')[0]);
        SetAction(Data.activeCloseUp);
    }

    private static void StartTravel(string para)
    {
    }

    private static void TravelSettings(string para)
    {
    }

    private static void TravelerSelfMoving(string para)
    {
    }

    private static void PermanentSelection(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[0] == "false")
        {
            Data.objectSelectionScript.DeactivatePermanentSelection();
            Data.ChangeOverallGameState(Data.overallGameState);
        }
        else
        {
            Data.objectSelectionScript.PermanentSelection((GameObject)Data.aSceneObj[help[0]]);
        }
    }

    private static void StartMiniGame(string para)
    {
        print("StartMINIGame");
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if ((Data.aSceneObj[help[0]] as GameObject).GetComponent<LikeAHeroScr>())
        {
            (Data.aSceneObj[help[0]] as GameObject).GetComponent<LikeAHeroScr>().letsStart();
        }
        else
        {
            (Data.aSceneObj[help[0]] as GameObject).GetComponent<MiniGame>().enabled = true;
            Data.activeMiniGame = (Data.aSceneObj[help[0]] as GameObject).GetComponent<MiniGame>();
            Data.ChangeOverallGameState(Data.GameState.MiniGame);

            if (help.Length > 1 && help[1] == "true")
            {
                Data.activeMiniGame.closeable = true;
            }
            else
            {
                Data.activeMiniGame.closeable = false;
            }
            Data.activeMiniGame.StartGame();
        }



    }

    private static void EndMiniGame()
    {
        print("END OF MINIGAME");
        Data.activeMiniGame.CloseHard(true);
        Data.activeMiniGame = null;
    }

    public static void StartDialog(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        string text_help = string.Empty;
        float time_help = 0;
        if (help.Length > 1)
        {
            text_help = Data.aObj[int.Parse(help[1]), 6];
        }
        if (help.Length > 2)
        {
            time_help = float.Parse(help[2]);
        }
        // When dialogMenu exists, only the dialog index is used.
        if (Data.dialogMenu)
        {
            Data.dialogMenu.StartDialog(int.Parse(help[0]));
            Data.ChangeOverallGameState(Data.GameState.Dialog);
            return;
        }
        print("StartDialog ScriptInterpreter");
        Data.dialogManager.StartDialog(int.Parse(help[0]), text_help, time_help, false);
        Data.ChangeOverallGameState(Data.GameState.Dialog);
    }

    public static void DisplayDialog()
    {
        if (Data.dialogMenu)
        {
            Data.dialogMenu.DisplayDialog();
            return;
        }
        Data.dialogManager.UpdateDialog();
    }

    public static void EndDialog()
    {
        Data.dialogManager.EndDialog();
    }

    /// <summary>
    /// Looks at no more than 20 rows from dialogIndex. It stops at the first row that is not Dialog
    /// or DialogEnd, or after counting an active DialogEnd. Example: Dialog true, Dialog false,
    /// DialogEnd true gives 2.
    /// </summary>
    public static void ActiveDialogOptions(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        int dialogIndex = int.Parse(help[0]);
        int activeOptions = 0;
        for (int i = dialogIndex; i < dialogIndex + 20; i++)
        {
            int number = int.Parse(Data.aObj[i, 0]);
            if (number == (int)Data.ObjTypes.Dialog || number == (int)Data.ObjTypes.DialogEnd)
            {
                if (Data.aObj[i, 3] == "true")
                {
                    activeOptions++;
                    if (int.Parse(Data.aObj[i, 0]) == (int)Data.ObjTypes.DialogEnd)
                    {
                        break;
                    }
                }

            }
            else
            {
                break;
            }
        }
        Data.aObj[int.Parse(help[1]), 3] = activeOptions.ToString();
    }

    public static void SwitchPlayer(string para)
    {
        SwitchPlayer(para, false);
    }

    /// <summary>
    /// Stores the current player's components, position, rotation and scene unless samePlayer is
    /// set. "now" tears down the running script and loads the new player's scene. A third value
    /// switches once more, to that player.
    /// </summary>
    public static void SwitchPlayer(string para, bool samePlayer)
    {
        para = para.Substring(0, para.Length - 1);
        print(para);
        help = para.Split(',');
        string nextPlayer = string.Empty;
        if (help.Length > 2)
        {
            print(help[2]);
            nextPlayer = help[2];
        }

        if (Data.Player && !samePlayer)
        {
            Data.MGS.PlayableCharacters[Data.MGS.playerIndex].components = Data.Player.GetComponent<CharacterSetup>().GetComponentsToSaveBool();
            Data.MGS.PlayableCharacters[Data.MGS.playerIndex].position = Data.Player.transform.position;
            Data.MGS.PlayableCharacters[Data.MGS.playerIndex].eulerY = Data.Player.transform.eulerAngles.y;
            Data.MGS.PlayableCharacters[Data.MGS.playerIndex].sceneIndex = Data.currentSceneIndex;
        }
        if (help.Length > 1)
        {
            if (help[1] == "now")
            {
                Data.objectSelectionScript.DeHighlightObjects();
                if (CameraManager.MasterCam != null)
                {
                    CameraManager.MasterCam.GetComponent<A3MasterCam>().cam.transform.parent = CameraManager.MasterCam.GetComponent<A3MasterCam>().adjuster.transform;
                }
                ClearOrders();
                // The layer is switched off so nothing else in the current script runs. It is
                // re-enabled at the end of the method.
                aOrderActive[layerCounter] = false;
                interpreterWork = false;
                Data.Inventar.GetComponent<CombinedInventory>().Reset();
                Data.Inventar.GetComponent<CombinedInventory>().Close();

                print("SWITCHPALYER " + Data.gameState);
                Data.MGS.SwitchPlayer(int.Parse(help[0]), true);
                print("GameState vor weshsel "+Data.gameState);
                Data.ChangeOverallGameState(Data.GameState.Normal);
                Data.interfaceManager.DeleteOnSceneSwitch();
                gameStateAfterAllOrders = Data.GameState.Loading;
                Data.LoadSceneOfOtherPlayer(Data.MGS.PlayableCharacters[Data.MGS.playerIndex].sceneIndex);
            }
        }
        else
        {
            Data.MGS.SwitchPlayer(int.Parse(help[0]), true);
        }
        if (help.Length > 2)
        {
            Data.MGS.SwitchPlayer(int.Parse(nextPlayer), true);
        }
        // Restores the layer that the "now" branch switched off, so later scripts start from an
        // active layer.
        aOrderActive[layerCounter] = true;
        CameraManager.SetMasterCam();

    }

    public static void SetPlayerSwitch(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        bool erlaubt;
        if (parameter[1] == "true")
        {
            erlaubt = true;
        }
        else
        {
            erlaubt = false;
        }
        Data.MGS.SetPlayerChooseable(int.Parse(parameter[0]), erlaubt);
    
        if (Data.interfaceManager.isActive)
        {
            Data.interfaceManager.ResumeAll();
        }
    }
    public static void SetPlayer(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        int playerIndex = int.Parse(parameter[0]);
        int sceneIndex = int.Parse(parameter[1]);
        Vector3 coordinate = new Vector3(float.Parse(parameter[2]), float.Parse(parameter[3]), float.Parse(parameter[4]));
        Data.MGS.PlayableCharacters[playerIndex].sceneIndex = sceneIndex;
        Data.MGS.PlayableCharacters[playerIndex].position = coordinate;
        if (parameter.Length > 5)
        {
            float rotation = float.Parse(parameter[5]);
            Data.MGS.PlayableCharacters[playerIndex].eulerY = rotation;
        }
    }

    private static void ActivateEnemys(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        for (int i = 1; i < help.Length; i++)
        {
            (Data.aSceneObj[help[i]] as GameObject).GetComponent<SearchingEnemy>().isActive = true;
            (Data.aSceneObj[help[i]] as GameObject).GetComponent<SearchingEnemy>().foundResult = int.Parse(help[0]);
        }
    }

    private static void DeactivateEnemys(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        foreach (string s in help)
        {
            (Data.aSceneObj[s] as GameObject).GetComponent<SearchingEnemy>().isActive = false;
        }

    }

    private static void SneakMode(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[0] == "true")
        {
            Data.Player.GetComponent<CharacterBehavior>().sneaking = true;
        }
        else
        {
            Data.Player.GetComponent<CharacterBehavior>().sneaking = false;
        }
    }

    public static void StartClickEventSequence(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');

        if (help[0] == "reset")
        {
            Data.clickAction.CA_SH.sequenceResult = -1;
        }
        else
        {
            para = Data.aObj[int.Parse(help[0]), 13];
            parameter = para.Split('#');
            print(parameter.Length);
            Data.clickAction.CA_SH.SetSequence(parameter, help[1]);
        }

    }
    public static void StartClickEvent(string para)
    {
        para = para.Substring(0, para.Length - 1);
        Data.clickAction.CA_SH.SetClickEvent(para);
    }

    /// <summary>
    /// Arguments: object, script row, direction, start waypoint, end waypoint, optional speed, with
    /// 0.5 as default. The player is set to the start waypoint first. Success and failure both
    /// start as the same row.
    /// </summary>
    public static void StartPushEvent(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        clickEventFail = clickEventSuccess = int.Parse(parameter[1]);
        Data.ChangeGameState(Data.GameState.Push);
        SetToWaypoint(parameter[3] + ")");
        // Internal calls keep the closing parenthesis the handler strips.
        PlayInteraction("2)");
        ClickAction.Inputs direction = ClickAction.Inputs.Down;
        switch (parameter[2])
        {
            case "left":
                direction = ClickAction.Inputs.Left;
                break;
            case "right":
                direction = ClickAction.Inputs.Right;
                break;
            case "up":
                direction = ClickAction.Inputs.Up;
                break;
            case "down":
                direction = ClickAction.Inputs.Down;
                break;
            default:
                break;
        }
        if (parameter.Length > 5)
        {
            Data.pushAction.StartAction(Data.aSceneObj[parameter[0]] as GameObject, direction, Data.Waypoints[parameter[3]] as GameObject, Data.Waypoints[parameter[4]] as GameObject, float.Parse(parameter[5]));
        }
        else
        {
            Data.pushAction.StartAction(Data.aSceneObj[parameter[0]] as GameObject, direction, Data.Waypoints[parameter[3]] as GameObject, Data.Waypoints[parameter[4]] as GameObject, 0.5f);
        }
    }

    public static void EndAllClickEvents()
    {
        Data.clickAction.EndAllEvents(true);
    }

    public static void EndClickEvent(bool solved)
    {
        Data.ChangeOverallGameState(Data.overallGameState);

        if (solved)
        {
            SetAction(clickEventSuccess);
        }
        else
        {
            // If success and failure are the same row, failure runs that row's column 11 script
            // instead of column 13.
            if (clickEventFail == clickEventSuccess)
            {
                SetAction(clickEventFail, 11);
            }
            else
            {
                SetAction(clickEventFail);
            }
        }
    }

    /// <summary>
    /// '+' adds to and '-' subtracts from the stored integer, '&gt;' appends text, anything else
    /// assigns. Examples: "set(12,+3)" on "4" gives "7", and "set(12,&gt;ab)" on "x" gives "xab". A
    /// leading '-' always subtracts, so a negative number cannot be assigned directly.
    /// </summary>
    public static void Set(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        print(help[0]);
        int objNumber = int.Parse(help[0]);
        if (help[1][0] == '+')
        {
            help[1] = help[1].Substring(1, help[1].Length - 1);
            Data.aObj[objNumber, 3] = (int.Parse(Data.aObj[objNumber, 3]) + int.Parse(help[1])).ToString();
        }
        else if (help[1][0] == '-')
        {
            help[1] = help[1].Substring(1, help[1].Length - 1);
            Data.aObj[objNumber, 3] = (int.Parse(Data.aObj[objNumber, 3]) - int.Parse(help[1])).ToString();
        }
        else if (help[1][0] == '>')
        {
            help[1] = help[1].Substring(1, help[1].Length - 1);
            Data.aObj[objNumber, 3] = Data.aObj[objNumber, 3] + help[1];
        }
        else
        {
            Data.aObj[objNumber, 3] = help[1];

            // Only Object, Button and Door rows also toggle their scene objects. Other types just
            // store the value.
            int objTyp = int.Parse(Data.aObj[objNumber, 0]);
            if (objTyp == (int)Data.ObjTypes.Object || objTyp == (int)Data.ObjTypes.Button || objTyp == (int)Data.ObjTypes.Door)
            {
                // With AllowDuplicates the same value is also applied to "<row>_1", "<row>_2" and
                // so on, until a name is missing. Without it only "<row>" is handled.
                bool joinSameNamedObjects = (int.Parse(Data.aObj[objNumber, 10]) == (int)Data.SpecialFlags.AllowDuplicates);
                bool repeat = true;
                int count = 0;
                while (repeat)
                {
                    GameObject objekt;
                    if (count == 0)
                    {
                        objekt = Data.aSceneObj[help[0]] as GameObject;
                    }
                    else
                    {
                        objekt = Data.aSceneObj[help[0] + "_" + count.ToString()] as GameObject;
                    }
                    if (objekt != null)
                    {
                        // true is active, collider on and visible. show is visible with the
                        // collider off. hide keeps the collider on with the renderer off. false
                        // deactivates. Collider2D is used when there is no 3D collider.
                        if (help[1] == "true")
                        {
                            objekt.SetActive(true);
                            if (objekt.GetComponent<Collider>())
                            {
                                objekt.GetComponent<Collider>().enabled = true;
                            }
                            else
                            {
                                objekt.GetComponent<Collider2D>().enabled = true;
                            }
                            objekt.GetComponent<Renderer>().enabled = true;
                            if (objekt.GetComponent<Background>())
                            {
                                objekt.GetComponent<Background>().createBackground();
                            }

                        }
                        else if (help[1] == "show")
                        {
                            objekt.SetActive(true);
                            if (objekt.GetComponent<Collider>())
                            {
                                objekt.GetComponent<Collider>().enabled = false;
                            }
                            else
                            {
                                objekt.GetComponent<Collider2D>().enabled = false;
                            }
                            objekt.GetComponent<Renderer>().enabled = true;
                            if (Data.objectSelectionScript.SelectedObject == objekt)
                            {
                                Data.objectSelectionScript.RemoveFromSelection(objekt);
                            }
                            if (objekt.GetComponent<Background>())
                            {
                                objekt.GetComponent<Background>().createBackground();
                            }
                        }
                        else if (help[1] == "hide")
                        {
                            objekt.SetActive(true);
                            if (objekt.GetComponent<Collider>())
                            {
                                objekt.GetComponent<Collider>().enabled = true;
                            }
                            else
                            {
                                objekt.GetComponent<Collider2D>().enabled = true;
                            }
                            objekt.GetComponent<Renderer>().enabled = false;
                        }
                        else if (help[1] == "false")
                        {
                            objekt.SetActive(false);
                            if (objekt.GetComponent<Collider>())
                            {
                                objekt.GetComponent<Collider>().enabled = false;
                            }
                            else
                            {
                                objekt.GetComponent<Collider2D>().enabled = false;
                            }
                            objekt.GetComponent<Renderer>().enabled = false;
                            if (Data.objectSelectionScript.SelectedObject == objekt)
                            {
                                Data.objectSelectionScript.RemoveFromSelection(objekt);
                            }
                        }
                        if (!joinSameNamedObjects)
                        {
                            repeat = false;
                        }
                    }
                    else
                    {
                        repeat = false;
                    }

                    count++;
                }
                if (Data.objectSelectionScript != null)
                {
                    Data.objectSelectionScript.UpdateObjectsInView();
                }
            }
        }
    }

    /// <summary>
    /// Rules for sets flags:
    /// Variables can change the flag in every Data.GameState while an Order can only change it in Normal Data.GameState
    /// </summary>
    /// <param name="para"></param>
    private static void SetFlag(string para)
    {
        // Four values: combination flag. Column 14 of the row lists combination rows, separated by
        // commas.
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        if (parameter.Length == 4)
        {
            bool found = false;
            int j = 0;
            int kombiIndex = 0;
            string[] kombinationen = Data.aObj[int.Parse(parameter[0]), 14].Split(',');
            // Stops at the first listed row that is not a scene or inventory combination. The
            // first row whose column 12 equals the third value gets column 3 set: "true" clears
            // it, anything else writes "1". If none matches, an exception is thrown.
            for (; j > -1; j++)
            {
                kombiIndex = int.Parse(kombinationen[j]);
                print("Still Looking for Kombination: " + kombiIndex);
                if (int.Parse(Data.aObj[kombiIndex, 0]) != (int)Data.ObjTypes.SceneKombination && int.Parse(Data.aObj[kombiIndex, 0]) != (int)Data.ObjTypes.InvKombination)
                {
                    // -2 becomes -1 after the loop's j++, which ends the loop.
                    j = -2;
                }
                else
                {
                    if (Data.aObj[kombiIndex, 12] == parameter[2])
                    {
                        if (parameter[3] == "true")
                        {
                            Data.aObj[kombiIndex, 3] = string.Empty;
                        }
                        else
                        {
                            Data.aObj[kombiIndex, 3] = "1";
                        }
                        j = -2;
                        found = true;
                    }
                    else
                    {
                        print(Data.aObj[kombiIndex, 12] + " != " + parameter[2]);
                    }
                }
            }
            if (!found)
            {
                throw new System.Exception(" Kombinationsflag in " + parameter[0] + " sollte gesetzt werden.. keine Kombination mit " + parameter[2] + " angegeben!");
            }
        }
        else
        {
            if (parameter[1] == "Interact")
            {
                if (parameter[2] == "Everything")
                {
                    Data.aObj[int.Parse(parameter[0]), 8] = "2";
                }
                else if (parameter[2] == "NoInteract")
                {
                    Data.aObj[int.Parse(parameter[0]), 8] = "0";
                }
                else if (parameter[2] == "OnlyTooltip")
                {
                    Data.aObj[int.Parse(parameter[0]), 8] = "1";
                }
                else
                {
                    print("Fehler in 'SetFlag' bei ObjektIndex :" + parameter[0]);
                }

            }
            else if (parameter[1] == "Walk")
            {
                if (parameter[2] == "NoWalk")
                {
                    Data.aObj[int.Parse(parameter[0]), 9] = "0";
                }
                else if (parameter[2] == "Walk")
                {
                    Data.aObj[int.Parse(parameter[0]), 9] = "1";
                }
                else
                {
                    print("Fehler in 'SetFlag' bei ObjektIndex :" + parameter[0]);
                }
            }
            else if (parameter[1] == "Special")
            {
                if (parameter[2] == "OnMouseCombi")
                {
                    Data.aObj[int.Parse(parameter[0]), 10] = "1";
                }
                else if (parameter[2] == "Normal")
                {
                    Data.aObj[int.Parse(parameter[0]), 10] = "0";
                }
                else if (parameter[2] == "EarlyAction")
                {
                    Data.aObj[int.Parse(parameter[0]), 10] = "5";
                }
                else
                {
                    print("Fehler in 'SetFlag' bei ObjektIndex :" + parameter[0]);
                }
            }
            else
            {
                print("Falsches Flag angesprochen mit \"" + parameter[0] + "\"");
            }
        }
    }

    public static void StartBalance(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        print("StartBalance");
        Data.ChangeOverallGameState(Data.GameState.Balance);
        if (help.Length > 1)
        {
            Data.Player.GetComponent<BalanceHandler>().StartBalance((GameObject)Data.aSceneObj[help[0]], int.Parse(help[1]));
        }
        else
        {
            Data.Player.GetComponent<BalanceHandler>().StartBalance((GameObject)Data.aSceneObj[help[0]], 0);
        }

    }
    public static void EndBalance(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.Player.GetComponent<BalanceHandler>().Deactivate();
    }

    /// <summary>
    /// Arguments: index, seconds, and an optional style, with "invisible" as the default.
    /// </summary>
    public static void StartTimer(string para)
    {
        print("StartTimer");
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help.Length > 2)
        {
            Data.timerModule.StartTimer(float.Parse(help[1]), help[2], int.Parse(help[0]));
        }
        else
        {
            Data.timerModule.StartTimer(float.Parse(help[1]), "invisible", int.Parse(help[0]));
        }
    }

    public static void StopTimer()
    {
        Data.timerModule.StopTimer();
    }

    public static void IsTimerActive(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');
        if (Data.timerModule.IsActive())
        {
            Data.aObj[int.Parse(parameter[0]), 3] = "true";
        }
        else
        {
            Data.aObj[int.Parse(parameter[0]), 3] = "false";
        }
    }

    private static void SaveToStack()
    {
        print("SaveToStack");
        Data.MGS.SaveToPlayerStack(Data.MGS.playerIndex, Data.currentSceneIndex, Data.Player.transform.position, Data.Player.transform.eulerAngles.y);
    }

    /// <summary>
    /// true skips the block in SwitchPlayer that copies the live player's transform into
    /// PlayableCharacters, so the player's stored entry is not overwritten by the current position.
    /// </summary>
    private static void LastScene()
    {
        Data.MGS.GetLastSceneForPlayer(Data.MGS.playerIndex);
        SwitchPlayer(Data.MGS.playerIndex + ",now)", true);
        ClearOrders();
    }

    /// <summary>
    /// The argument keeps its closing parenthesis here, so every ')' is removed instead of only the
    /// last character. Example: "Level2)" becomes "Level2".
    /// </summary>
    private static void LoadScene(string para)
    {
        help = para.Split(')');
        para = JoinArray(help);
        help = para.Split(',');
        ClearOrders();
        aOrderActive[layerCounter] = false;
        // Without an active blend, the order requeues itself behind blend(1) and wait(0.5), so the
        // switch happens after the fade. The layer must be active again for those orders to run.
        if (!Data.blend.isActive)
        {
            // FX strips one of the two closing parentheses, leaving "loadScene(<para>)" in the
            // queue.
            FX("orders+blend(1)+wait(0.5)+loadScene(" + para + "))");
            aOrderActive[layerCounter] = true;
            return;
        }

        interpreterWork = false;
        _cutsceneToSkip = false;
        gameStateAfterAllOrders = Data.GameState.Loading;
        _skipOrder = false;
        Data.objectSelectionScript.DeHighlightObjects();
        Data.interfaceManager.DeleteOnSceneSwitch();
        if (Options.DirectControl)
        {
            Data.Inventar.GetComponent<CombinedInventory>().Close();
        }
        else
        {
            Data.Inventar.GetComponent<DragDropInventory>().Close();
        }
        if (help.Length > 1 && help[1] == "Menu")
        {
            Object.Destroy(Data.Player);
            Data.ChangeOverallGameState(Data.GameState.MainMenu);
            Data.LoadScene(help[0], false);
        }
        else
        {
            Data.ChangeOverallGameState(Data.GameState.Normal);
            Data.LoadScene(para, false);
        }
        // After a scene load the layer stack is back to one active base layer, dropping any
        // if-nesting of the script that was running.
        aOrderActive.Clear();
        layerCounter = 0;
        aOrderActive.Add(true);
    }

    /// <summary>
    /// "player" becomes "normal" only when a player exists, and then the audio listener follows the
    /// camera mode. In skip mode every switch is taken without a smooth transition.
    /// </summary>
    public static void SwitchCam(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        if (help[0] == "player")
        {
            if (Data.Player)
            {
                help[0] = "normal";
                if (CameraManager.MasterCam)
                {
                        CameraManager.MasterCam.GetComponent<A3MasterCam>().isActive = true;
                        CameraManager.MasterCam.GetComponent<A3MasterCam>().SetBehindPlayer();
                }
                if (CameraManager.dynamicMode == CameraManager.DynamicMode.Normal)
                {
                    Data.SoundM.ChangeListener(SoundManager.Objects.Player);
                }
                else
                {
                    Data.SoundM.ChangeListener(SoundManager.Objects.MainCamera);
                }
            }
        }
        if (help.Length > 1)
        {
            if (help[1] == "true" && !_skipOrder)
            {
                if (help.Length > 2)
                {
                    print("Camera: " + help[0]);
                    if (help.Length > 3)
                    {
                        if (help[3] != "play")
                        {
                            CameraManager.SwitchCam(help[0], true, float.Parse(help[2]), help[3]);
                        }else
                        {
                            CameraManager.SwitchCam(help[0], true, float.Parse(help[2]), "play");
                        }
                    }else
                    {
                        CameraManager.SwitchCam(help[0], true, float.Parse(help[2]));
                    }
                }
                else
                {
                    CameraManager.SwitchCam(help[0], true, 1);
                }
            }else
            {
                if (help.Length > 2)
                {
                    if(help[2] == "play")
                    {
                        CameraManager.SwitchCam(help[0], false, 0, "play");
                    }
                    else
                    {
                        CameraManager.SwitchCam(help[0], false, 0, help[2]);
                    }
                }else
                {
                    CameraManager.SwitchCam(help[0], false, 0);
                }
            }
        }else
        {
            CameraManager.SwitchCam(help[0], false, 0);
        }
        // Any other camera uses frustum 1. "normal" also returns the game to the Normal state.
        if (Data.Player != null)
        {   if (help[0] != "normal")
            {

                Data.objectSelectionScript.ChangeFrustum(1);
            }
            else {
                if (CameraManager.dynamicMode == CameraManager.DynamicMode.Normal)
                {
                    Data.objectSelectionScript.ChangeFrustum(0);
                }
                else
                {
                    Data.objectSelectionScript.ChangeFrustum(1);
                }
                Data.ChangeOverallGameState(Data.GameState.Normal);
            }

        }
    }

    /// <summary>
    /// Order: switch the setting, tell the sound manager, then reinitialize the previous setting.
    /// </summary>
    public static void SwitchCamSetting(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        CameraManager.SwitchCamSetting(help[0]);
        Data.SoundM.CamSettingSwitched();
        CameraManager.ReInitializeOldCamSetting();
    }

    public static void HoldCam(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.ChangeGameState(Data.GameState.Cutscene);
        CameraManager.HoldCam();
    }

    /// <summary>
    /// ScrollCamera takes precedence over ZoomCamera. For ZoomCamera, "false" resets the factor to
    /// 1. Otherwise the second value is "lock" or a target name, the third is lock, free or
    /// freeRotate, and the fourth and fifth are speeds, where "default" keeps the current speed.
    /// </summary>
    public static void Zoom(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');

        if (CameraManager.ActiveCamSetting.GetComponent<ScrollCamera>())
        {
            ScrollCamera cam = CameraManager.ActiveCamSetting.GetComponent<ScrollCamera>();
            if (help[0] == "false")
            {
                cam.ZoomBack(0);
            }
            else if (help[0] == "player")
            {
                cam.GetZoomPoint(Data.Player, float.Parse(help[2]), float.Parse(help[1]));
            }
            else
            {
                cam.GetZoomPoint(Data.aSceneObj[help[0]] as GameObject, float.Parse(help[2]), float.Parse(help[1]));
            }
        }
        else if (CameraManager.ActiveCamSetting.GetComponent<ZoomCamera>())
        {
            ZoomCamera zoomCam = CameraManager.ActiveCamSetting.GetComponent<ZoomCamera>();
            ConstraintCamera consCam = null;
            if (CameraManager.ActiveCamhandler.GetComponent<ConstraintCamera>())
            {
                consCam = CameraManager.ActiveCamhandler.GetComponent<ConstraintCamera>();
            }
            if (help[0] == "false")
            {
                zoomCam.desiredZoomFactor = 1;
                if (consCam != null)
                {
                    consCam.Resume();
                }
            }
            else
            {
                zoomCam.desiredZoomFactor = float.Parse(help[0]);
                if (consCam != null && help.Length>1)
                {
                    if (help[1] == "lock")
                    {
                        float firstSpeed = consCam.followSpeed;
                        float secondSpeed = consCam.rotateSpeed;

                        if (help.Length > 3 && help[3] != "default")
                        {
                            firstSpeed = float.Parse(help[3]);
                        }
                        if (help.Length > 4 && help[4] != "default")
                        {
                            secondSpeed = float.Parse(help[4]);
                        }
                        consCam.LockTemporary(firstSpeed, secondSpeed);
                    }
                    else
                    {
                        if (help.Length>2)
                        {
                            float firstSpeed = consCam.followSpeed;
                            float secondSpeed = consCam.rotateSpeed;

                            if (help.Length > 3 && help[3] != "default")
                            {
                                firstSpeed = float.Parse(help[3]);
                            }
                            if (help.Length > 4 && help[4] != "default")
                            {
                                secondSpeed = float.Parse(help[4]);
                            }
                            if (help[2] == "lock")
                            {
                                consCam.LockTemporary(firstSpeed, secondSpeed);
                            }
                            else if (help[2] == "free")
                            {
                                consCam.FreeTemporary(firstSpeed, secondSpeed);
                            }
                            else if (help[2] == "freeRotate")
                            {
                                consCam.FreeRotateTemporary(firstSpeed, secondSpeed);
                            }

                        } 
                        consCam.SetTargetType(ConstraintCamera.TargetType.Object, (GameObject)Data.aSceneObj[help[1]]);
                    }
                }
            }
        }
        else
        {
            throw new System.Exception("Keine ZoomCamera vorhanden! Immer anlegen?");
        }
    }
    /// <summary>
    /// Same arguments as zoom, but both zoom and constraint snap to their target at once. There is
    /// no ScrollCamera branch.
    /// </summary>
    public static void ZoomHard(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');

        if (CameraManager.ActiveCamSetting.GetComponent<ZoomCamera>())
        {
            ZoomCamera zoomCam = CameraManager.ActiveCamSetting.GetComponent<ZoomCamera>();
            ConstraintCamera consCam = null;
            if(CameraManager.ActiveCamhandler.GetComponent<ConstraintCamera>())
            {
                consCam = CameraManager.ActiveCamhandler.GetComponent<ConstraintCamera>();
            }
            if (help[0] == "false")
            {
                zoomCam.desiredZoomFactor = 1;
                if(consCam != null)
                {
                    consCam.Resume();
                }
                
                zoomCam.SetToDesiredZoomFactor();
                if (consCam != null)
                {
                    consCam.SetImmediate();
                }
            }
            else
            {
                zoomCam.desiredZoomFactor = float.Parse(help[0]);
                if (consCam != null)
                {
                    if(help.Length>1)
                {
                    if (help[1] == "lock")
                    {
                        float firstSpeed = consCam.followSpeed;
                        float secondSpeed = consCam.rotateSpeed;

                        if (help.Length > 3 && help[3] != "default")
                        {
                            firstSpeed = float.Parse(help[3]);
                        }
                        if (help.Length > 4 && help[4] != "default")
                        {
                            secondSpeed = float.Parse(help[4]);
                        }
                        consCam.LockTemporary(firstSpeed, secondSpeed);
                    }
                    else
                    {
                        if (help.Length > 2)
                        {
                            float firstSpeed = consCam.followSpeed;
                            float secondSpeed = consCam.rotateSpeed;

                            if (help.Length > 3 && help[3] != "default")
                            {
                                firstSpeed = float.Parse(help[3]);
                            }
                            if (help.Length > 4 && help[4] != "default")
                            {
                                secondSpeed = float.Parse(help[4]);
                            }
                            if (help[2] == "lock")
                            {
                                consCam.LockTemporary(firstSpeed, secondSpeed);
                            }
                            else if (help[2] == "free")
                            {
                                consCam.FreeTemporary(firstSpeed, secondSpeed);
                            }
                            else if (help[2] == "freeRotate")
                            {
                                consCam.FreeRotateTemporary(firstSpeed, secondSpeed);
                            }  

                        }
                        consCam.SetTargetType(ConstraintCamera.TargetType.Object, (GameObject)Data.aSceneObj[help[1]]);
                    }
                    }
                    zoomCam.SetToDesiredZoomFactor();
                    consCam.SetImmediate();
                }
            }

        }
    }

    public static void SwitchRenderSetting(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        Data.renderSettingsHandler.SetRenderSetting(help[0]);
    }

    public static void GameOver()
    {
        interpreterWork = false;
        print("GameOver");
        Data.SoundM.Start2DSound("Interface/GameOverJingle", 0.6f);
        Data.GameOverText.SetActive(true);
        CameraManager.StoreCamSetting();
        // The field of view is read before the switch and written back afterwards, so the view
        // keeps the same zoom.
        float fov = CameraManager.ActiveCamSetting.GetComponent<Camera>().fieldOfView;
        CameraManager.SwitchCamSetting("normal");
        CameraManager.ActiveCamSetting.GetComponent<Camera>().fieldOfView = fov;
        Camera.main.gameObject.GetComponent<ScreenOverlay>().enabled = true;
        Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().enabled = true;
        Camera.main.gameObject.GetComponent<Animation>().Play("CamGameOver");
    }

    public static void SetQuest(string para)
    {
        para = para.Substring(0, para.Length - 1);
        help = para.Split(',');
        switch (help.Length)
        {
            case 1:
                if (help[0] == "fade")
                {
                    Data.questManager.HideFromScript();
                }
                else if (help[0] == "false")
                {
                    Data.questManager.HideFromScriptHard();
                }
                else
                {
                    Data.questManager.SetNewQuest(help[0], false, QuestManager.Style.FadeOut);
                }
                break;
            case 2:
                if (help[1] == "false")
                {
                    Data.questManager.SetNewQuest(help[0], false, QuestManager.Style.FadeOut);
                }
                else
                {
                    Data.questManager.SetNewQuest(help[0], true, QuestManager.Style.FadeOut);
                }
                break;
            case 3:
                if (help[1] == "false")
                {
                    if (help[2] == "stay")
                    {
                        Data.questManager.SetNewQuest(help[0], false, QuestManager.Style.Stay);
                    }
                    else
                    {
                        Data.questManager.SetNewQuest(help[0], false, QuestManager.Style.FadeOut);
                    }
                }
                else
                {
                    if (help[2] == "stay")
                    {
                        Data.questManager.SetNewQuest(help[0], true, QuestManager.Style.Stay);
                    }
                    else
                    {
                        Data.questManager.SetNewQuest(help[0], true, QuestManager.Style.FadeOut);
                    }
                }
                break;
        }
    }

    public static void SetTutorial(string para)
    {
        para = para.Substring(0, para.Length - 1);
        parameter = para.Split(',');

        if (parameter[0] == "false")
        {
            Data.tutManager.DeleteForced();
            Data.tutManager.Hide();
        }
        else
        {
            if (parameter.Length > 1)
            {
                Data.tutManager.ShowTutorial(parameter[0], true);
            }
            else
            {
                Data.tutManager.ShowTutorial(parameter[0]);
            }
        }
    }

    /// <summary>
    /// Every if pushes its own layer whether or not it is taken. aElseMerker records whether a
    /// branch of this layer has already run, which is what else and elseif consult.
    /// </summary>
    private static void SetIf(string para)
    {
        para = para.Substring(0, para.Length - 1);

        layerCounter++;
        aOrderActive.Add(true);
        aElseMerker.Add(false);

        if (auswert(para))
        {
            aOrderActive[layerCounter] = true;
            aElseMerker[layerCounter] = true;
        }
        else
        {
            aOrderActive[layerCounter] = false;
            aElseMerker[layerCounter] = false;
        }
    }

    private static void SetElseIf(string para)
    {
        para = para.Substring(0, para.Length - 1);
        if (!aElseMerker[layerCounter] && auswert(para))
        {
            aOrderActive[layerCounter] = true;
            aElseMerker[layerCounter] = true;
        }
        else
        {
            aOrderActive[layerCounter] = false;
        }
    }

    /// <summary>
    /// The branch turns on only when no earlier branch of the layer was taken. Example: in
    /// "if(false) a, else b, endif", SetIf leaves the layer off with the marker false, so else
    /// switches it on. After "if(true)" the marker is true and else switches the layer off.
    /// </summary>
    private static void SetElse()
    {
        if (aElseMerker[layerCounter])
        {
            aOrderActive[layerCounter] = false;
        }
        else if (aOrderActive[layerCounter])
        {
            aOrderActive[layerCounter] = false;
        }
        else
        {
            aOrderActive[layerCounter] = true;
        }

    }

    /// <summary>
    /// Pops one layer and re-enables the layer below. At top level layerCounter clamps to 0 and
    /// nothing is removed, so an unmatched endif only re-enables the base layer.
    /// </summary>
    private static void SetEndif()
    {
        aOrderActive[layerCounter] = true;
        aElseMerker[layerCounter] = false;
        layerCounter--;
        if (layerCounter < 0) { layerCounter = 0; }

        if (aOrderActive.Count > layerCounter + 1) { aOrderActive.RemoveAt(layerCounter + 1); }
        if (aElseMerker.Count > layerCounter + 1) { aElseMerker.RemoveAt(layerCounter + 1); }

    }

    /// <summary>
    /// Resolves parentheses inside out. Each pass replaces a group that has no '(' before its ')'
    /// with "true" or "false", then hands the flat string to undOder. Example: "(3&amp;&amp;4)||!5"
    /// becomes "true||!5" or "false||!5". At most ten groups are replaced, and an empty condition
    /// counts as true.
    /// </summary>
    private static bool auswert(string s)
    {
        bool order = false;
        int bracketBegin;
        int bracketEnd = 0;
        if (s.Trim() != string.Empty)
        {
            // Ten is the upper bound on parenthesized groups resolved in one condition.
            for (int i = 0; i < 10; i++)
            {
                bracketBegin = -1;
                for (int j = bracketEnd; j < s.Length; j++)
                {
                    if (s[j] == '(')
                    {
                        bracketBegin = j + 1;
                        for (int k = bracketBegin; k < s.Length; k++)
                        {
                            if (s[k] == '(') { break; }
                            else if (s[k] == ')')
                            {
                                bracketEnd = k;
                                string ifBedingung = s.Substring(bracketBegin, bracketEnd - bracketBegin);
                                string replace;
                                if (undOder(ifBedingung))
                                {
                                    replace = "true";
                                }
                                else
                                {
                                    replace = "false";
                                }
                                s = s.Substring(0, bracketBegin - 1) + replace + s.Substring(bracketEnd + 1, s.Length - bracketEnd - 1);
                                break;
                            }
                        }
                    }
                }
                if (bracketBegin == -1) { break; }
            }
            order = undOder(s);
        }
        else
        {
            order = true;
        }
        return order;
    }

    /// <summary>
    /// A single group may use either &amp;&amp; or || but not both. "1&amp;&amp;2||3" splits on
    /// &amp;&amp; into "1" and "2||3", and "2||3" is then read as one boolean operand, which yields
    /// false. Mix the two only by using parentheses.
    /// </summary>
    private static bool undOder(string inputString)
    {
        bool order = false;
        string[] help;
        int richtig = 0;

        string[] variab = new string[] { "&&" };
        help = inputString.Split(variab, System.StringSplitOptions.None);

        if (help.Length > 1)
        {
            for (int i = 0; i < help.Length; i++)
            {
                if (varWertBool(help[i])) richtig++;
            }
            if (help.Length == richtig)
            {
                order = true;
            }
            else
            {
                order = false;
            }
        }
        else
        {

            variab = new string[] { "||" };
            help = inputString.Split(variab, System.StringSplitOptions.None);

            if (help.Length > 1)
            {
                for (int i = 0; i < help.Length; i++)
                {
                    if (varWertBool(help[i])) richtig++;
                }
                if (richtig > 0)
                {
                    order = true;
                }
                else
                {
                    order = false;
                }
            }
            else
            {
                // "===" must be tested before "==", because "5===6" also splits on "==" into "5"
                // and "=6". It compares the stored values of two rows, while "==" compares a row's
                // value with a literal.
                variab = new string[] { "===" };
                help = inputString.Split(variab, System.StringSplitOptions.None);

                if (help.Length == 2)
                {
                    if (varWertString(help[0]) == varWertString(help[1])) { order = true; }
                }
                else
                {
                    // Example: "5==open" is true when row 5 column 3, trimmed, equals "open".
                    variab = new string[] { "==" };
                    help = inputString.Split(variab, System.StringSplitOptions.None);

                    if (help.Length == 2)
                    {
                        print(" == - Test mit " + help[0] + " und " + help[1]);
                        print("alias " + varWertString(help[0]) + " und " + help[1]);
                        if (varWertString(help[0]).Trim() == help[1].Trim()) { order = true; }
                    }
                    else
                    {
                        // Only the left side goes through varWertString and is trimmed. The
                        // literal on the right is compared exactly as written, spaces included.
                        variab = new string[] { "!=" };
                        help = inputString.Split(variab, System.StringSplitOptions.None);
                        if (help.Length == 2)
                        {
                            if (varWertString(help[0]) != help[1])
                            {
                                order = true;
                            }
                        }
                        else
                        {
                            // ">>" compares two rows as integers and must be tested before '>'. A
                            // single '>' or '<' compares a row with an integer literal. Example:
                            // "5>3" is true when row 5 holds 4 or more.
                            variab = new string[] { ">>" };
                            help = inputString.Split(variab, System.StringSplitOptions.None);
                            if (help.Length == 2)
                            {
                                if (varWertInt(help[0]) > varWertInt(help[1])) { order = true; }
                            }
                            else
                            {
                                help = inputString.Split('>');
                                if (help.Length == 2)
                                {
                                    if (varWertInt(help[0]) > int.Parse(help[1])) { order = true; }
                                }
                                else
                                {
                                    variab = new string[] { "<<" };
                                    help = inputString.Split(variab, System.StringSplitOptions.None);

                                    if (help.Length == 2)
                                    {
                                        if (varWertInt(help[0]) < varWertInt(help[1])) { order = true; }
                                    }
                                    else
                                    {
                                        help = inputString.Split('<');

                                        if (help.Length == 2)
                                        {
                                            if (varWertInt(help[0]) < int.Parse(help[1])) { order = true; }
                                        }
                                        else if (varWertBool(help[0])) { order = true; }

                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
        return order;
    }

    /// <summary>
    /// A number reads column 3 of that row. The names platform_x, platform and test are built-ins.
    /// Any other text yields an empty string, so "a===b" with two unknown names compares equal.
    /// </summary>
    private static string varWertString(string s)
    {
        print(s);
        s = s.Trim();
        string order = string.Empty;
        int i = -1;

        if (int.TryParse(s, out i))
        {
            order = Data.aObj[i, 3];
        }
        else if (s == "platform_x")
        {
            // Editors report as a target platform: the OSX editor as mobile or ios, the Windows
            // editor as pc. Unlisted platforms give an empty string.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    order = "mobile";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    order = "mobile";
                    break;
                case RuntimePlatform.OSXEditor:
                    order = "mobile";
                    break;
                case RuntimePlatform.WindowsEditor:
                    order = "pc";
                    break;
                case RuntimePlatform.WindowsPlayer:
                    order = "pc";
                    break;
                default:
                    order = string.Empty;
                    break;
            }
        }
        else if (s == "platform")
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    order = "android";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    order = "ios";
                    break;
                case RuntimePlatform.OSXEditor:
                    order = "ios";
                    break;
                case RuntimePlatform.WindowsEditor:
                    order = "pc";
                    break;
                case RuntimePlatform.WindowsPlayer:
                    order = "pc";
                    break;
                default:
                    order = string.Empty;
                    break;
            }
        }
        else if (s == "test")
        {
            if (Data.testMode)
            {
                order = "true";
            }
            else
            {
                order = "false";
            }
        }
        return order;
    }

    /// <summary>
    /// A negative row number yields 0 without a lookup. Otherwise column 3 must hold an integer, or
    /// int.Parse throws.
    /// </summary>
    private static int varWertInt(string s)
    {
        int order = 0;
        int i = int.Parse(s);
        if (i > -1)
        {
            order = int.Parse(Data.aObj[i, 3]);
        }
        return order;
    }

    /// <summary>
    /// An empty operand is true. A leading '!' inverts the result for a row number.
    /// </summary>
    private static bool varWertBool(string s)
    {
        if (s.Trim() != string.Empty)
        {
            bool order = false;
            bool invert = false;

            if (s.Substring(0, 1) == "!")
            {
                s = s.Substring(1, s.Length - 1);
                invert = true;
            }

            if (s == "true")
            {
                return true;
            }
            if (s == "false")
            {
                return false;
            }
            if (s == "!true")
            {
                return false;
            }
            if (s == "!false")
            {
                return true;
            }

            int i = -1;
            // Only the exact stored text "true" counts as true. "1", "yes" or an empty value count
            // as false.
            if (int.TryParse(s, out i) && i > -1)
            {
                if (Data.aObj[i, 3] == "true")
                {
                    if (!invert)
                    {
                        order = true;
                    }
                    else
                    {
                        order = false;
                    }
                }
                else
                {
                    if (!invert)
                    {
                        order = false;
                    }
                    else
                    {
                        order = true;
                    }
                }
            }
            else
            {
                if (s == "test")
                {
                    if (Data.testMode)
                    {
                        order = true;
                    }
                    else
                    {
                        order = false;
                    }
                }
                else
                {
                    order = false;
                }
            }
            return order;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Drops the rest of the queue and closes one layer, as an endif would.
    /// </summary>
    private static void Break()
    {
        ClearOrders();
        SetEndif();
    }
    private static void EditorBreak()
    {
        if (Data.enableEditorBreak)
        {
            ClearOrders();
            SetEndif();
        }

    }

    private static void Wait(string para)
    {
        para = para.Substring(0, para.Length - 1);

        // The "wait" timer gets the seconds. Clearing the wait flag stops SetOrder at the end of
        // this pass, and the rest of the queue stays in aOrder.
        SI_Update.StartTimer("wait", float.Parse(para));
        interpreterWorkWait = false;
    }

    /// <summary>
    /// The "speech" timer gets -2. If the text is already hidden and the cutscene did not come from
    /// an animation, the overall state is requested back, which is deferred while orders remain.
    /// </summary>
    public static void SkipSpeech()
    {
        print("SKIP!");
        SI_Update.StartTimer("speech", -2);
        if (activeSpeaker)
        {
            print("SKIP - ACTIVESPEAKER!");
            activeSpeaker.enabled = false;
            StopSpeaker();
            Data.SoundM.SkipSpeech();
        }
        interpreterWorkSpeech = true;
        if (Data.TM.state != TextManager.State.Hide)
        {
            Data.TM.Skip();
        }
        else
        {
            interpreterWorkSpeech = true;
            if (!cutsceneIsFromAnimation && Data.gameState == Data.GameState.Cutscene)
            {
                WantsToChangeGameState(Data.overallGameState);
            }
            cutsceneIsFromText = false;
        }

    }

    public static void StopSpeaker()
    {
        if(lastCharacter!= null)
        {
            lastCharacter.StopSpeech();
	        lastCharacter.StopGestic();
        }
    }

    /// <summary>
    /// The three AddFirst calls run in reverse, so the queue front reads blend(1), wait(0.6),
    /// skip(). skip() then sets _skipOrder, and the guarded commands after it are passed over.
    /// Releasing wait first keeps a pending wait from blocking these orders.
    /// </summary>
    public static void SkipCutscene()
    {
        print("EndWait");
        interpreterWorkWait = true;
        interpreterWork = true;
        aOrder.AddFirst("0#0#0#skip()");
        aOrder.AddFirst("0#0#0#wait(0.6)");
        aOrder.AddFirst("0#0#0#blend(1)");
        SI_Update.StopTimerHard("wait");
        SkipSpeech();
    }

    static string JoinArray(string[] input)
    {
        string s = string.Empty;
        foreach (string i in input)
        {
            s += i;
        }
        return s;
    }

    /// <summary>
    /// With orders still queued the change is only recorded. SetOrder applies it once the queue is
    /// empty.
    /// </summary>
    static public void WantsToChangeGameState(Data.GameState gameState)
    {
        print("Wants To Change GameState");
        if (aOrder.Count == 0)
        {
            Data.ChangeOverallGameState(gameState);
            if (lastCharacter != null)
            {
	            lastCharacter.StopGestic();
            }
        }
        else
        {
            gameStateAfterAllOrders = gameState;
        }
    }
}
