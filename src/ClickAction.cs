/*
 * Runs timed input prompts: a caller starts one or more click events, either a single press or
 * repeated tapping toward a tap count, and can start a countdown as well. For each event the class
 * clones template display objects and places them in the viewport. InputClickDown, InputHorizontal
 * and InputVertical compare incoming input with the active events, while Update counts down timer1
 * and the fail, success and hold timers, each of which uses -1 as its idle value. Outcomes go
 * through Result, which reports a script object to ScriptInterpreter and, when a
 * ClickActionSequenceHandler is linked, lets it advance or close a chain of events. State passes
 * through fields rather than arguments, so the order of the start calls changes which timer,
 * anchor and failure target apply.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClickAction : MonoBehaviour {
    /// <summary>
    /// Last input that matched an active event; ShowSuccessTexture uses it to decide which event
    /// keeps its icon and gets the success texture, while every other icon is hidden.
    /// </summary>
    private Inputs hitInput;

    /// <summary>
    /// Default is replaced by defaultInput when an event starts; None in releaseNeeded means no
    /// press is being held.
    /// </summary>
    public enum Inputs { None, Left, Right, Up, Down, ButtonOne, ButtonTwo, Default }

    /// <summary>
    /// Tapping changes how hits and timeouts are handled; the other values take the single-press
    /// path.
    /// </summary>
    public enum Mode { Null, Once, Tapping}
    /// <summary>
    /// The first two values drive each event's cutoff graphic from Update; Analog hands the
    /// countdown to Data.timerDisplay instead.
    /// </summary>
    public enum TimeDirection { EmptyToFull, FullToEmpty, Analog}

    /// <summary>
    /// One on-screen prompt: the input it waits for, the script object reported on a hit, and the
    /// cloned objects that draw it. The icon, timer, direction and gamepad objects are parented
    /// under display, so destroying display removes them all.
    /// </summary>
    public class ClickEvent
    {
        public Inputs input;
        /// <summary>
        /// Script object index returned by InputIsActive and then handed to ScriptInterpreter when
        /// this event is hit.
        /// </summary>
        public int resultScriptbject;
        public bool isActive;
        public GameObject icon;
        public GameObject timerDisplay;
        public GameObject display;
        public GameObject gamePadDisplay;
        public GameObject directionDisplay;

        public ClickEvent()
        {
        }

        public ClickEvent(Inputs _input)
        {
            input = _input;
            isActive = false;
        }

    }
    /// <summary>
    /// Optional sequence handler; when set, Result lets it chain further events instead of
    /// finishing at once. Unity's implicit bool test on it serves as the null check.
    /// </summary>
    public ClickActionSequenceHandler CA_SH;
    /// <summary>
    /// These GameObjects are templates: the event-creating start methods clone them per event,
    /// while Start, ResetIcon and the float-time StartActionOnce overloads move or change the
    /// templates themselves.
    /// </summary>
    public GameObject display;
    public GameObject background;
    public GameObject icon;
    public GameObject timerDisplay;
    public GameObject tapDisplay;
    public GameObject tapingHint;
    public GameObject directionDisplay;
    public GameObject gamePadDisplay;
    public LayerMask mask;
    public Vector3 defaultViewportPosition = new Vector3(0.5f, 0.5f, 0);
    public TimeDirection TimeDisplayDirection = TimeDirection.EmptyToFull;
    public Mode mode = Mode.Null;
    private Inputs  activeInput;
    /// <summary>
    /// Input that must be released before another press counts; None means free. Both horizontal
    /// directions store Left and both vertical ones store Up, because ReleaseHorizontal and
    /// ReleaseVertical test only those two values.
    /// </summary>
    private Inputs releaseNeeded = Inputs.None;

    public bool waitForEarlierRelease;

    public Texture2D gamePadUpDirection;
    public Texture2D gamePadDownDirection;
    public Texture2D gamePadLeftDirection;
    public Texture2D gamePadRightDirection;
    public Texture2D[] additionalGraphics;

    public float timeForFailedDisplay = 0.4f;
    public float timeForSuccessDisplay = 0.4f;
    public float timeForHoldDisplay = 0.4f;
    /// <summary>
    /// Countdowns in seconds with -1 as idle: Update lowers them while positive and fires once when
    /// they drop to zero or below while still above -1, then sets them back to -1. failTimer leads
    /// to a failed Result, successTimer to a successful one, and successTimer2 to
    /// ShowSuccessTexture(true), which starts successTimer.
    /// </summary>
    float failTimer = -1;
    float successTimer = -1;
    float successTimer2 = -1;
    /// <summary>
    /// True while the current event accepts a press. The event-creating starts set it, and so does
    /// each tap that is not the last; it is cleared as soon as a hit is acted on or the event ends.
    /// </summary>
    bool needNewInput;

    public AudioClip failSound;
    /// <summary>
    /// With waitForTimeToRunOut set outside tapping, a correct press does not end the event:
    /// actionAfterTime records the hit and TimerAction1 runs Action once timer1 expires. If time
    /// runs out without actionAfterTime, the event fails.
    /// </summary>
    public bool waitForTimeToRunOut;
    public bool actionAfterTime;
    public List<ClickEvent> activeEvents = new List<ClickEvent>();
    public Inputs defaultInput = Inputs.ButtonOne;
    /// <summary>
    /// Viewport position for the analog timer when callers give none; StartTimeAction reads only
    /// its x and y.
    /// </summary>
    public Vector3 defaultAnalogPosition = new Vector3(0.5f, 0.85f, 10);
    /// <summary>
    /// Viewport anchor that event prompts are placed around, shifted per input by the offset fields
    /// below; an x of -1 means no anchor, and prompts then use their own position.
    /// </summary>
    public Vector3 timeForcedPosition = new Vector3(-1, 0, 0);
    /// <summary>
    /// With the default offsets and an anchor of (0.5, 0.85, 0), a ButtonOne prompt lands at (0.45,
    /// 0.85, 0) and an Up prompt at (0.5, 0.9, 0).
    /// </summary>
    public Vector3 offsetButtonOne = new Vector3(-0.05f, 0, 0);
    public Vector3 offsetButtonTwo = new Vector3(0.05f, 0, 0);
    public Vector3 offsetButtonLeft = new Vector3(-0.05f, 0, 0);
    public Vector3 offsetButtonRight = new Vector3(0.05f, 0, 0);
    public Vector3 offsetButtonUp = new Vector3(0, 0.05f, 0);
    public Vector3 offsetButtonDown = new Vector3(0, -0.05f, 0);


    /// <summary>
    /// result is reported on success; InputIsActive writes it through its out parameter, so a miss
    /// leaves it at -1. resultFail is reported on failure and is set by the start methods.
    /// </summary>
    int result = -1;
    int resultFail = -1;

    /// <summary>
    /// Main countdown for the current event; -1 is idle, and Action sets -2 so that the expiry
    /// branch in Update does not run.
    /// </summary>
    public float timer1 = -1;
    public float justShowTimer = -1;

    public float fixShowTime = 1;

    private TextureLibrary activeTextures;

    public TextureLibrary keyboardTextures;
    public TextureLibrary gamepadTextures;

    /// <summary>
    /// Full length of the last started countdown, used to turn timer1 into a 0 to 1 fraction for
    /// the cutoff graphics.
    /// </summary>
    float timeSave;
    /// <summary>
    /// Taps counted so far and the target; the single-press event start sets both to -1.
    /// </summary>
    public int taps = 0;
    int neededTaps = -1;

    bool createTappingHint = false;


    /// <summary>
    /// Icon textures for one control scheme; CheckOptions selects which library is active.
    /// </summary>
    [System.Serializable]
    public class TextureLibrary
    {
        public Texture2D actionButton1;
        public Texture2D actionButton2;
        public Texture2D leftDirection;
        public Texture2D rightDirection;
        public Texture2D upDirection;
        public Texture2D downDirection;
        public Texture2D failedClickEvent;
        public Texture2D successClickEvent;
    }

    /// <summary>
    /// Publishes this instance through Data.clickAction, moves the template display to x = 1000,
    /// selects the texture library and gives the sequence handler a back-reference.
    /// </summary>
    void Start()
    {
        Data.clickAction = this;
        display.transform.position = new Vector3(1000, 0, 0);
        CheckOptions();

        if (CA_SH != null)
            CA_SH.mainScript = this;
    }

    void Update () {


        // While timer1 runs, each active event's timer graphic is driven through the material's
        // _Cutoff value. Tapping mode skips this because VisualizeTap drives the same graphic from
        // the tap count. Analog has no case because StartTimeAction handed that countdown to
        // Data.timerDisplay.
        if(timer1>0)
        {
            timer1 -= Time.deltaTime;
            if (mode != Mode.Tapping)
            {
                switch (TimeDisplayDirection)
                {
                    case TimeDirection.EmptyToFull:
                        // InverseLerp gives the fraction of time left: with timeSave 2 and timer1
                        // 1.5 the cutoff is 0.75.
                        float remaining= Mathf.InverseLerp(0, timeSave, timer1);
                        foreach (ClickEvent ce in activeEvents)
                        {
                            ce.timerDisplay.GetComponent<Renderer>().material.SetFloat("_Cutoff", remaining);
                        }
                        break;
                    case TimeDirection.FullToEmpty:
                        // Mirror of the case above: with timeSave 2 and timer1 1.5, timer1 /
                        // timeSave is 0.75, and the cutoff is 0.25, the fraction already elapsed.
                        float elapsed = Mathf.Lerp(1, 0, timer1 / timeSave);
                        foreach (ClickEvent ce in activeEvents)
                        {
                            ce.timerDisplay.GetComponent<Renderer>().material.SetFloat("_Cutoff", elapsed);
                        }
                        break;
                }
            }
        }
        else if(timer1>-1)
        {
            timer1 = -1;
            TimerAction1();
        }
        if (failTimer > 0)
        {
            failTimer -= Time.deltaTime;
        }
        else if (failTimer > -1)
        {
            failTimer = -1;
            // Passing true also ends the linked sequence before the failure is reported.
            EndAllEvents(true);
            Result(false);
        } 

        if(successTimer>0)
        {
            successTimer -= Time.deltaTime;
        }
        else if(successTimer>-1)
        {
            successTimer = -1;

            Result(true);
        }
        if (successTimer2 > 0)
        {
            successTimer2 -= Time.deltaTime;
        }
        else if (successTimer2 > -1)
        {
            successTimer2 = -1;

            // End of the hold period after the last tap. Showing success with a fixed time starts
            // successTimer, so a completed tapping event reports success timeForHoldDisplay plus
            // timeForSuccessDisplay seconds after the final tap.
            ShowSuccessTexture(true);
        }
        if(justShowTimer>0)
        {
            justShowTimer -= Time.deltaTime;
            if(justShowTimer<0)
            {
                justShowTimer = -1;
            }
        }
	}

    
    /// <summary>
    /// Sets each event's graphic to the fraction of taps still missing. With 3 of 4 taps the cutoff
    /// is 0.25. Zero taps gives 1, clamped to 0.999, and 4 of 4 gives 0, clamped to 0.01, so the
    /// graphic never reaches either end exactly.
    /// </summary>
    public void VisualizeTap()
    {
        float cutoff = 1 - ((float)taps / (float)neededTaps);
        cutoff = Mathf.Clamp(cutoff, 0.01f, 0.999f);
        print(cutoff);
        foreach (ClickEvent ce in activeEvents)
        {
            ce.timerDisplay.GetComponent<Renderer>().material.SetFloat("_Cutoff", cutoff);
        }
    }

    /// <summary>
    /// Re-reads the control scheme so later texture lookups use the matching library.
    /// </summary>
    public void ControlsGotChanged()
    {
        CheckOptions();
    }

    /// <summary>
    /// Only the GamePad scheme selects gamepadTextures; keyboard, touch and any other value use
    /// keyboardTextures.
    /// </summary>
    private void CheckOptions()
    {
        switch(Options.GameControl)
        {
            case Options.Controls.Keyboard:
                activeTextures = keyboardTextures;
                break;
            case Options.Controls.GamePad:
                activeTextures = gamepadTextures;
                break;
            case Options.Controls.Touch:
                activeTextures = keyboardTextures;
                break;
            default:
                    activeTextures = keyboardTextures;
                    break;
        }
    }

    /// <summary>
    /// Shortest overload: no waiting for the timer, and the default analog position.
    /// </summary>
    public void StartTimeAction(float time, int resultIndex)
    {
        StartTimeAction(time, resultIndex, false);
    }

    public void StartTimeAction(float time, int resultIndex, bool waitForIt)
    {
        StartTimeAction(time, resultIndex, waitForIt, defaultAnalogPosition.x, defaultAnalogPosition.y);
    }
    /// <summary>
    /// Starts the main countdown and sets the failure target. StartActionOnce reads timer1 to
    /// decide whether to show the timer graphic, and it reads timeForcedPosition to place the
    /// prompt. In Analog mode Data.timerDisplay shows the countdown and its position becomes the
    /// prompts' anchor; in any other mode the anchor is cleared.
    /// </summary>
    public void StartTimeAction(float time, int resultIndex, bool waitForIt, float posX, float posY)
    {

        waitForTimeToRunOut = waitForIt;
        timer1 = timeSave = time;
        resultFail = resultIndex;
        createTappingHint = false;

        if (TimeDisplayDirection == TimeDirection.Analog)
        {
            Data.timerDisplay.StartDisplay(time, new Vector3(posX, posY, 0));
            timeForcedPosition = new Vector3(posX, posY, 0);
        }
        else
        {
            timeForcedPosition = new Vector3(-1, 0, 0);
        }
    }

    public void StartTappingTimeAction(float time, int resultIndex, int _neededTaps)
    {
        StartTappingTimeAction(time, resultIndex, _neededTaps, defaultAnalogPosition.x, defaultAnalogPosition.y);
    }

    /// <summary>
    /// Sets up the countdown for a tapping run: it resets taps, stores the tap target and sets both
    /// result targets. It does not set mode, so TimerAction1 applies the tap-count rule only after
    /// StartTapping has switched to Tapping.
    /// </summary>
    public void StartTappingTimeAction(float time, int resultIndex, int _neededTaps, float posX, float posY)
    {
        waitForTimeToRunOut = true;
        timer1 = timeSave = time;
        resultFail = result = resultIndex;
        neededTaps = _neededTaps;
        taps = 0;
        createTappingHint = true;
    }

    /// <summary>
    /// Called from Update when timer1 expires. In tapping mode the tap count alone decides the
    /// outcome. In any other mode the event fails, unless it was waiting for the timer and a
    /// correct press had been recorded in actionAfterTime; then the deferred Action runs now.
    /// </summary>
    void TimerAction1()
    {
        if (mode == Mode.Tapping)
        {
            print("TimerAction!");
            
            // Passing false keeps the linked sequence, leaving it to Result whether the sequence
            // continues or ends.
            EndAllEvents(false);

            failTimer = -1;
            timer1 = -1;
            waitForTimeToRunOut = false;
            actionAfterTime = false;
            needNewInput = false;
            if (taps >= neededTaps)
                Result(true);
            else
                Result(false);
        }
        else if (!waitForTimeToRunOut || !actionAfterTime)
        {
            print("TimerAction!");
            EndAllEvents(true);
            Result(false);
            failTimer = -1;
            timer1 = -1;
            waitForTimeToRunOut = false;
            actionAfterTime = false;
            needNewInput = false;
        }
        else
            Action();
    }

    /// <summary>
    /// Handles a horizontal axis value. It counts only while a press is expected, nothing is
    /// waiting for release and no hit is pending. Negative strength matches an active Left event
    /// and positive strength an active Right one; zero matches neither and counts as a miss.
    /// </summary>
    public void InputHorizontal(float strength)
    {
        if(needNewInput && releaseNeeded == Inputs.None && !actionAfterTime)
        {
            bool goOn = false;
             // Each InputIsActive check writes into result, a failed one setting it to -1, so
             // after a hit result holds the matched event's script object.
             if(InputIsActive(Inputs.Left, out result) && strength < 0)
            {
                goOn = true;
                hitInput = Inputs.Left;
            }
            else if(InputIsActive(Inputs.Right, out result) && strength > 0)
            {
                goOn = true;
                hitInput = Inputs.Right;
            }

            if(goOn)
            {
                // Both directions store Left because ReleaseHorizontal clears only that value; the
                // axis must be released before the next press counts.
                releaseNeeded = Inputs.Left;

                // Tapping counts every hit at once. Otherwise, with waitForTimeToRunOut set, the
                // hit is only shown and marked in actionAfterTime, and TimerAction1 completes it
                // when time is up.
                if (!waitForTimeToRunOut || mode == Mode.Tapping)
                {
                   
                        Action();
                }
                else
                {
                    ShowSuccessTexture();
                    actionAfterTime = true;
                }
                
            }
            else
            {
                // A wrong or unmatched input fails the event at once, except when the event waits
                // for the timer; then the expiry decides.
                if (!waitForTimeToRunOut)
                    Result(false);
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of InputHorizontal: positive strength matches Up, negative matches
    /// Down, and both store Up for ReleaseVertical.
    /// </summary>
    public void InputVertical(float strength)
    {
        if (needNewInput && releaseNeeded == Inputs.None && !actionAfterTime)
        {
            bool goOn = false;
            if (InputIsActive(Inputs.Up, out result) && strength > 0)
            {
                goOn = true;
                hitInput = Inputs.Up;
            }
            else if (InputIsActive(Inputs.Down, out result) && strength < 0)
            {
                goOn = true;
                hitInput = Inputs.Down;
            }

            if (goOn)
            {
                releaseNeeded = Inputs.Up;
                if (!waitForTimeToRunOut || mode == Mode.Tapping)
                {
                        Action();
                }
                else
                {
                    ShowSuccessTexture();
                    actionAfterTime = true;
                }
                
            }
            else
            {
                if (!waitForTimeToRunOut)
                    Result(false);
            }
        }
    }

    /// <summary>
    /// Button press with the same gate and outcome rules as the axis handlers. The pressed input
    /// itself goes into releaseNeeded, so only releasing that button frees the next press.
    /// </summary>
    public void InputClickDown(Inputs input)
    {
        if(needNewInput)
        {
            print("releaseNeeded");
            if (needNewInput && releaseNeeded == Inputs.None && !actionAfterTime)
            {
                print("InputClickDown");
                if (InputIsActive(input, out result))
                {
                    hitInput = input;
                    print("Right");
                    releaseNeeded = input;
                    if (!waitForTimeToRunOut || mode == Mode.Tapping)
                    {
                        Action();
                    }
                    else
                    {
                        ShowSuccessTexture();
                        actionAfterTime = true;
                    }

                }
                else
                {
                    if (!waitForTimeToRunOut)
                        Result(false);
                }
            }
        }
    }

    /// <summary>
    /// Frees the press gate when the released input is the one being held; with
    /// Options.DirectControl off, any release frees it.
    /// </summary>
    public void ReleaseClick(Inputs input)
    {
        print("ReleaseClick");
        if (input == releaseNeeded || !Options.DirectControl)
        {
            print("ClickReleased");
            releaseNeeded = Inputs.None;
        }
    }

    public void ReleaseHorizontal()
    {
        if (releaseNeeded == Inputs.Left)
        {
            releaseNeeded = Inputs.None;
        }
    }

    public void ReleaseVertical()
    {
        if (releaseNeeded == Inputs.Up)
        {
            releaseNeeded = Inputs.None;
        }
    }

    /// <summary>
    /// Applies an accepted hit; needNewInput is cleared first so that no second press counts while
    /// it runs.
    /// </summary>
    void Action()
    {
        needNewInput = false;
        print("Action");
        if (mode == Mode.Tapping)
        {
            // Each hit counts one tap, and since the input handler set releaseNeeded, a tap is a
            // full press and release. Reaching neededTaps stops the timers and starts the hold
            // period. Earlier taps report result to ScriptInterpreter with code 13 and open input
            // again.
            taps++;
            VisualizeTap();
            if (taps >= neededTaps)
            {
                waitForTimeToRunOut = false;
                actionAfterTime = false;
                needNewInput = false;
                failTimer = -1;
                timer1 = -1;
                
                // Marks column 3 of the result object's Data.aObj entry as end; the other branch
                // writes running.
                Data.aObj[result, 3] = "end";
                HoldTexture();
            }
            else
            {
                Data.aObj[result, 3] = "running";
                ScriptInterpreter.SetAction(result, 13);
                needNewInput = true;
            }
        }
        else
        {
            // -2 stops the countdown without firing the expiry branch in Update, which needs a
            // value above -1; ShowSuccessTexture then sets timer1 to -1.
            timer1 = -2;
            failTimer = -1;
            mode = Mode.Null;

            actionAfterTime = false;
            waitForTimeToRunOut = false;
            ShowSuccessTexture(true);
        }
    }
    void ShowSuccessTexture()
    {
        ShowSuccessTexture(false);
    }
    /// <summary>
    /// Hides the background and all timer, direction and gamepad graphics; the event matching
    /// hitInput keeps its icon with the success texture. With fixTime it also closes input, stops
    /// timer1 and starts successTimer, so Result(true) follows after timeForSuccessDisplay. Without
    /// fixTime the display changes and the countdown keeps running.
    /// </summary>
    void ShowSuccessTexture(bool fixTime)
    {
        background.SetActive(false);
        
        if(fixTime)
        {
            needNewInput = false;
            successTimer = timeForSuccessDisplay;
            timer1 = -1;
            actionAfterTime = false;
            waitForTimeToRunOut = false;
        }

        foreach (ClickEvent ce in activeEvents)
        {
            if (hitInput == ce.input)
            {
                ce.icon.GetComponent<Renderer>().material.mainTexture = activeTextures.successClickEvent;
                ce.timerDisplay.GetComponent<Renderer>().enabled = false;
                ce.directionDisplay.SetActive(false);
                ce.gamePadDisplay.SetActive(false);
            }
            else
            {
                ce.icon.GetComponent<Renderer>().enabled = false;
                ce.timerDisplay.GetComponent<Renderer>().enabled = false;
                ce.directionDisplay.SetActive(false);
                ce.gamePadDisplay.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Leaves the display unchanged: it closes input, stops timer1 and starts successTimer2, which
    /// later calls ShowSuccessTexture(true).
    /// </summary>
    void HoldTexture()
    {
        needNewInput = false;
        successTimer2 = timeForHoldDisplay;
        timer1 = -1;
        actionAfterTime = false;
        waitForTimeToRunOut = false;
    }

    void ShowFailedTexture()
    {
        needNewInput = false;
        failTimer = timer1;
        timer1 = -1;
        background.SetActive(false);
        actionAfterTime = false;
        waitForTimeToRunOut = false;

        foreach(ClickEvent ce in activeEvents)
        {
            
            ce.icon.GetComponent<Renderer>().material.mainTexture = activeTextures.failedClickEvent;
            ce.timerDisplay.GetComponent<Renderer>().enabled = false;
        }

        Data.SoundM.Start2DSound(failSound);
    }

    /// <summary>
    /// Moves only the template display to x = -10; cloned event displays stay where they are.
    /// </summary>
    void ResetIcon()
    {
        display.transform.position = new Vector3(-10, 0, 0);
    }

    /// <summary>
    /// STARTACTION - Call one of these functions
    /// standard for viewportPosition is (0.5,0.5,0)
    /// use only one input at a time
    /// </summary>
    public void StartActionOnce(Inputs input, float time)
    {
        // The float-time overloads set the template icon and timer graphic and move the template
        // display. They also clear the event list without adding a ClickEvent, so InputIsActive
        // matches nothing afterwards.
        StartActionOnce(input, time, defaultViewportPosition, -1);
    }

    /// <summary>
    /// A call with an int second argument binds to the int resultObject overload instead of this
    /// one; pass a float such as 2f to reach this one.
    /// </summary>
    public void StartActionOnce(Inputs input, float time, int addGraphic)
    {
        StartActionOnce(input, time, defaultViewportPosition, addGraphic);
    }

    public void StartActionOnce(Inputs input, float time, Vector3 pos, int addGraphic)
    {

        // Passing false removes existing prompts but keeps a linked sequence running.
        EndAllEvents(false);

        print("StartOne");
        if (input == Inputs.Default)
            input = defaultInput;
        activeInput = input;
        mode = Mode.Once;

        // A positive time starts timer1 directly, with the timer graphic hidden only in Analog
        // mode. Zero or a negative time clears both waiting flags, so no hit is deferred.
        if (time > 0)
        {
            timeSave = time;
            timer1 = time;
            if (TimeDisplayDirection != TimeDirection.Analog)
                timerDisplay.GetComponent<Renderer>().enabled = true;
            else
                timerDisplay.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            actionAfterTime = false;
            waitForTimeToRunOut = false;
        }
        // -1 takes the icon from the active texture library by input; any other value indexes
        // additionalGraphics. None has no case and keeps the previous texture.
        if (addGraphic == -1)

        {
            switch (input)
            {
                case Inputs.ButtonOne:
                    icon.GetComponent<Renderer>().material.mainTexture = activeTextures.actionButton1;
                    break;
                case Inputs.ButtonTwo:
                    icon.GetComponent<Renderer>().material.mainTexture = activeTextures.actionButton2;
                    break;
                case Inputs.Left:
                    icon.GetComponent<Renderer>().material.mainTexture = activeTextures.leftDirection;
                    break;
                case Inputs.Right:
                    icon.GetComponent<Renderer>().material.mainTexture = activeTextures.rightDirection;
                    break;
                case Inputs.Up:
                    icon.GetComponent<Renderer>().material.mainTexture = activeTextures.upDirection;
                    break;
                case Inputs.Down:
                    icon.GetComponent<Renderer>().material.mainTexture = activeTextures.downDirection;
                    break;
            }
        }
        else
        {
            icon.GetComponent<Renderer>().material.mainTexture = additionalGraphics[addGraphic];
        }
            

        // Position3DToGUI converts the viewport position, and 10 is added to the z it returns.
        pos = display.GetComponent<Position3DToGUI>().GetPosition(pos);
        display.transform.position = new Vector3(pos.x, pos.y, (pos.z + 10));
        background.SetActive(true);
    }

    /// <summary>
    /// Event-creating overload at the default viewport position.
    /// </summary>
    public void StartActionOnce(Inputs input, int resultObject, int addGraphic)
    {
        print("StartTwo");
        StartActionOnce(input, defaultViewportPosition, resultObject, addGraphic); 
    }

    /// <summary>
    /// Creates one ClickEvent: it clones the templates, parents them under a cloned display and
    /// adds the event to activeEvents so the input handlers can match it. result and resultFail are
    /// both set to resultObject, replacing a failure target from an earlier StartTimeAction.
    /// </summary>
    public void StartActionOnce(Inputs input, Vector3 pos, int resultObject, int addGraphic)
    {
        EndAllEvents(false);

        mode = Mode.Once;
        print("StartThree");
        if (input == Inputs.Default)
            input = defaultInput;

        neededTaps = -1;
        taps = -1;
        
        resultFail = result = resultObject;

        EndEvent(input);
        // Opens the gate for the input handlers.
        needNewInput = true;

        ClickEvent ce = new ClickEvent(input);

        ce.icon = Instantiate(icon);
        ce.display = Instantiate(display);
        ce.timerDisplay = Instantiate(timerDisplay);
        ce.directionDisplay = Instantiate(directionDisplay);
        ce.resultScriptbject = resultObject;
        ce.timerDisplay.transform.parent = ce.display.transform;
        ce.directionDisplay.transform.parent = ce.display.transform;
        ce.icon.transform.parent = ce.display.transform;
        ce.icon.transform.localPosition = new Vector3(0, 0, -2);
        ce.icon.GetComponent<ClickActionButton>().action = input;

        ce.timerDisplay.transform.localPosition = Vector3.zero;
        ce.directionDisplay.transform.localPosition = new Vector3(0, 0, -3);

        ce.gamePadDisplay = Instantiate(gamePadDisplay);
        ce.gamePadDisplay.transform.parent = ce.display.transform;
        ce.gamePadDisplay.transform.localPosition = new Vector3(0, 0, -2.5f);

        // The gamepad hint stays visible only under gamepad control.
        if (!Options.isGamepadControl())
            ce.gamePadDisplay.GetComponent<Renderer>().enabled = false;

        activeInput = Inputs.None;
        // Set Timer
        if (timer1 >= 0)
        {
            if (TimeDisplayDirection != TimeDirection.Analog)
            {
                ce.timerDisplay.SetActive(true);
            }
            else
                ce.timerDisplay.SetActive(true);
        }
        else
        {
            timeForcedPosition = new Vector3(-1, 0, 0);
            print("NoTime");
            ce.timerDisplay.SetActive(false);
            resultFail = resultObject;
        }
        activeEvents.Add(ce);

        // ButtonOne uses the Up rotation and texture, and ButtonTwo the Down ones; None has no
        // case and leaves the direction graphic as cloned.
        switch(input)
        {
            case Inputs.ButtonOne:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(270, -90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadUpDirection;
                break;
            case Inputs.ButtonTwo:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(90, -90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadDownDirection;
                break;
            case Inputs.Left:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(0, -90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadLeftDirection;
                break;
            case Inputs.Right:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(180, -90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadRightDirection;
                break;
            case Inputs.Up:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(270, -90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadUpDirection ;
                break;
            case Inputs.Down:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(90, -90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadDownDirection;
                break;
        }
        // An extra graphic replaces the direction texture and uses one fixed rotation whatever the
        // input.
        if (addGraphic != -1)
        {
            ce.directionDisplay.transform.localEulerAngles = new Vector3(90, -90, 90);
            ce.directionDisplay.GetComponent<Renderer>().material.mainTexture = additionalGraphics[addGraphic];
        }



        // With an anchor from an Analog StartTimeAction, the prompt sits at the anchor plus the
        // input's offset, 80 further along z. Without one it uses pos with z + 10, and pos is also
        // stored on the template display.
        if (timeForcedPosition.x != -1)
        {
            switch (input)
            {
                case Inputs.ButtonOne:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonOne) + new Vector3(0, 0, 80);
                    break;
                case Inputs.ButtonTwo:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonTwo) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Left:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonLeft) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Right:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonRight) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Up:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonUp) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Down:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonDown) + new Vector3(0, 0, 80);
                    break;
            }
        }
        else
        {
            display.GetComponent<Position3DToGUI>().viewportCoordinates = pos;
            pos = display.GetComponent<Position3DToGUI>().GetPosition(pos);
            ce.display.transform.position = new Vector3(pos.x, pos.y, (pos.z + 10));
        }

      
    }

    /// <summary>
    /// neededTaps is set only by StartTappingTimeAction, so that call supplies the tap target and
    /// countdown for these tapping events.
    /// </summary>
    public void StartTapping(Inputs input, int resultObject)
    {
        StartTapping(input, defaultViewportPosition, resultObject, -1);
    }

    public void StartTapping(Inputs input, int resultObject, int addGraphic)
    {
        StartTapping(input, defaultViewportPosition, resultObject, addGraphic);
    }

    /// <summary>
    /// Creates a tapping ClickEvent from the tapDisplay and tapingHint templates. It sets Tapping
    /// mode and opens input but does not touch timer1, taps or neededTaps. The tap graphic starts
    /// at cutoff 1, and VisualizeTap lowers it as taps arrive.
    /// </summary>
    public void StartTapping(Inputs input, Vector3 pos, int resultObject, int addGraphic)
    {
        EndAllEvents(false);

        mode = Mode.Tapping;

        EndEvent(input);
        needNewInput = true;

        ClickEvent ce = new ClickEvent(input);

        ce.icon = Instantiate(icon);
        ce.display = Instantiate(display);
        ce.timerDisplay = Instantiate(tapDisplay);
        ce.directionDisplay = Instantiate(tapingHint);
        ce.resultScriptbject = resultObject;
        ce.timerDisplay.transform.parent = ce.display.transform;
        ce.timerDisplay.transform.localPosition = Vector3.zero;

        ce.gamePadDisplay = Instantiate(gamePadDisplay);
        ce.gamePadDisplay.transform.parent = ce.display.transform;
        ce.gamePadDisplay.transform.localPosition = new Vector3(0, 0, -2.5f);
        ce.directionDisplay.transform.parent = ce.display.transform;


        ce.icon.transform.parent = ce.display.transform;
        ce.icon.transform.localPosition = Vector3.zero;
        ce.icon.transform.localPosition = new Vector3(0, 0, -2);
        ce.icon.GetComponent<ClickActionButton>().action = input;
        ce.directionDisplay.transform.localPosition = new Vector3(0, 0, -3);

        if (!Options.isGamepadControl())
            ce.gamePadDisplay.GetComponent<Renderer>().enabled = false;

        activeInput = Inputs.None;
        // Set Timer
        timeForcedPosition = new Vector3(-1, 0, 0);
        print("NoTime");
        ce.timerDisplay.SetActive(true);
        ce.timerDisplay.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1);
        resultFail = resultObject;
        activeEvents.Add(ce);
        

        switch (input)
        {
            case Inputs.ButtonOne:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(270, 180, 0);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadUpDirection;
                break;
            case Inputs.ButtonTwo:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(90, 0, 0);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadDownDirection;
                break;
            case Inputs.Left:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(0, 270, 270);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadLeftDirection;
                break;
            case Inputs.Right:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(0, 90, 90);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadRightDirection;
                break;
            case Inputs.Up:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(270, 180, 0);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadUpDirection;
                break;
            case Inputs.Down:
                ce.directionDisplay.SetActive(true);
                ce.directionDisplay.transform.localEulerAngles = new Vector3(90, 0, 0);
                ce.gamePadDisplay.GetComponent<Renderer>().material.mainTexture = gamePadDownDirection;
                break;
        }
        // Here the extra graphic goes onto the first child of the hint object, not the hint
        // itself.
        if (addGraphic != -1)
        {
            ce.directionDisplay.transform.GetChild(0).gameObject.GetComponent<Renderer>()
                .material.mainTexture = additionalGraphics[addGraphic] ;
        }

        if (timeForcedPosition.x != -1)
        {
            switch (input)
            {
                case Inputs.ButtonOne:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonOne) + new Vector3(0, 0, 80);
                    break;
                case Inputs.ButtonTwo:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonTwo) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Left:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonLeft) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Right:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonRight) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Up:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonUp) + new Vector3(0, 0, 80);
                    break;
                case Inputs.Down:
                    ce.display.transform.position = ce.display.GetComponent<Position3DToGUI>()
                        .GetPosition(timeForcedPosition + offsetButtonDown) + new Vector3(0, 0, 80);
                    break;
            }
        }
        else
        {
            display.GetComponent<Position3DToGUI>().viewportCoordinates = pos;
            pos = display.GetComponent<Position3DToGUI>().GetPosition(pos);
            ce.display.transform.position = new Vector3(pos.x, pos.y, (pos.z + 10));
        }
           }

    public void AddAction(Inputs input, Vector3 pos)
    {

    }



    /// <summary>
    /// Reports to ScriptInterpreter: code 13 with result on success, code 11 with resultFail on
    /// failure. If the sequence handler still has events left, success reports result and asks for
    /// the next event without clearing the prompts. If the sequence holds a result of its own, that
    /// result is reported and reset. Failure plays failSound, ends all events and stops timer1.
    /// </summary>
    void Result(bool success)
    {
        print("Result! " + result);
        if(success)
        {
            if (CA_SH && CA_SH.EventsLeft)
            {
                ScriptInterpreter.SetAction(result, 13);
                CA_SH.ReportNextClickEventToMain();
            }
            else if (CA_SH  && CA_SH.sequenceResult != -1)
            {
                EndAllEvents(true);
                ScriptInterpreter.SetAction(CA_SH.sequenceResult, 13);
                CA_SH.sequenceResult = -1;
            }
            else
            {
                if (CA_SH)
                    CA_SH.sequenceResult = -1;
                EndAllEvents(true);
                ScriptInterpreter.SetAction(result, 13);
            }
        }
        else
        {
            if (CA_SH)
                CA_SH.sequenceResult = -1;
            Data.SoundM.Start2DSound(failSound);
            EndAllEvents(true);
            timer1 = -1;
            ScriptInterpreter.SetAction(resultFail, 11);
        }
    }

    /// <summary>
    /// Acts only when timer1 is exactly -1: it resets the mode, moves the template display and
    /// calls ScriptInterpreter.EndClickEvent(false). Cloned event displays are not destroyed here.
    /// </summary>
    public void EndWithoutResult()
    {
        if (timer1 == -1)
        {
            mode = Mode.Null;
            ResetIcon();
            ScriptInterpreter.EndClickEvent(false);
        }
    }

    /// <summary>
    /// Same reset as EndWithoutResult, whatever the timer state, and without notifying
    /// ScriptInterpreter.
    /// </summary>
    public void EndHard()
    {
        mode = Mode.Null;
        ResetIcon();
    }

    /// <summary>
    /// Removes only the first event that waits for this input.
    /// </summary>
    public void EndEvent(Inputs input)
    {
        for(int i = 0; i < activeEvents.Count; i++)
        {
            if(input == activeEvents[i].input)
            {
                EndEvent(i);
                break;
            }
        }
    }

    /// <summary>
    /// Destroys only the icon of the event at index, then removes the entry; index must lie within
    /// activeEvents.
    /// </summary>
    public void EndEvent(int index)
    {
        ClickEvent ce = activeEvents[index];
        Destroy(ce.icon);
         activeEvents.RemoveAt(index);
    }

    /// <summary>
    /// Destroying each display also destroys the icon, timer, direction and gamepad objects
    /// parented under it. With killSequence true, the linked handler's EndAllEvents is called as
    /// well.
    /// </summary>
    public void EndAllEvents(bool killSequence)
    {
        while(activeEvents.Count>0)
        {
            Destroy(activeEvents[0].display);
            activeEvents.RemoveAt(0);
        }
        if (CA_SH && killSequence)
        {
            CA_SH.EndAllEvents();
        }
    }

    /// <summary>
    /// Finds the first event waiting for input and returns its script object through index, or -1
    /// if none matches. The handlers pass the field result here, so this call also sets what a
    /// successful Result reports.
    /// </summary>
    public bool InputIsActive(Inputs input, out int index)
    {
        for(int i = 0; i < activeEvents.Count; i++)
        {
            if(input == activeEvents[i].input)
            {
                index = activeEvents[i].resultScriptbject;
                return true;
            }
        }
        index = -1;
        return false;
    }
}
