using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The TextManager handles every text in an object, the speach-bubbles (normal subtitles) and the flexible texts (such as scores and item-description)
/// </summary>
public class TextManager : MonoBehaviour {

    /// <summary>
    /// A template for templates, which can be used, if flexible texts are wished
    /// </summary>
    [System.Serializable]
    public class Template {
        /// <summary>
        /// the gui-text, which constitutes the template
        /// </summary>
        public GUIText GObject;
        /// <summary>
        /// an optional sound, used when using the seting flexible text: Character
        /// </summary>
        public AudioClip clip;
    }

    /// <summary>
    /// the state of the main-gameobject (main because TextMangers can also be objects of objects (as additional subtitles))
    /// </summary>
    public enum State {
        /// <summary>
        /// state is hide, can be left through SetText
        /// </summary>
        Hide,
        /// <summary>
        /// can be triggered by a Show (not by a SetText) - is changed to show after fading time
        /// </summary>
        ToShow,
        /// <summary>
        /// state is show - there can be some subtitles shown - but not necessarily
        /// </summary>
        Show,
        /// <summary>
        /// can be triggered by a Hide (not by a HideHard, nor by a HideSoft) - is changed to Hide after fading time
        /// </summary>
        ToHide
    }

    /// <summary>
    /// A flexible text that is currently shown, together with its timers.
    /// </summary>
    public class FlexibleText {
        public string name;
        public string text;
        public GUIText go;
        public FlexibleTextStyle style;
        public int template;
        /// <summary>
        /// For Fade, pairs 1, 2 and 3 are the fade-in, stay and fade-out times. For Character,
        /// time1 is the delay per typed character. The phases run in order, and each starts once
        /// the previous timer reaches 0. pointer is the next character to type.
        /// </summary>
        public float timer1;
        public float time1;
        public float timer2;
        public float time2;
        public float timer3;
        public float time3;
        public Color theColor;
        public int pointer;

        public void Update() {
            switch (style) {
                case (FlexibleTextStyle.Fade):
                    if (timer1 > 0f) {
                        timer1 -= Time.deltaTime;
                        if (timer1 < 0f) {
                            // The clamp makes the last fade-in frame reach alpha 1 exactly before
                            // the stay phase begins.
                            timer1 = 0f;
                        }

                        // Fade-in alpha rises from 0 to 1. With time1 = 2, after 0.5 s timer1 =
                        // 1.5 and alpha = 0.25. This branch only runs while timer1 > 0, and timer1
                        // starts equal to time1, so time1 is never 0 here.
                        go.color = new Color(theColor.r,
                            theColor.g,
                            theColor.b,
                            (time1 - timer1) / time1);
                    }
                    else if (timer2 > 0f) {
                        timer2 -= Time.deltaTime;
                        if (timer2 < 0f) {
                            timer2 = 0f;
                        }
                    }
                    else if (timer3 > 0f) {
                        timer3 -= Time.deltaTime;
                        if (timer3 < 0f) {
                            timer3 = 0f;
                            Data.TM.deleteNames.Add(name);
                        }

                        // Fade-out alpha falls from 1 to 0. With time3 = 2 and timer3 = 0.5, alpha
                        // = 0.25.
                        go.color = new Color(theColor.r,
                            theColor.g,
                            theColor.b,
                            timer3 / time3);
                    }
                    else {
                        // Reached when all timers are 0, including texts created with all three
                        // times at 0. The name is queued and removed at the end of the same frame.
                        Data.TM.deleteNames.Add(name);
                    }
                    break;
                case FlexibleTextStyle.Character:
                    if (timer1 > 0f) {
                        timer1 -= Time.deltaTime;
                        if (timer1 < 0f) {
                            // The timer is reset after each character, so time1 is the
                            // per-character delay. Only one character is typed per frame, however
                            // small time1 is.
                            timer1 = time1;
                            // In this style '$' becomes a line break as it is typed. The Fade
                            // style splits on '$' up front.
                            if (text[pointer] == '$') {
                                go.text += "\n";
                            }
                            else {
                                go.text += text[pointer];
                            }
                            pointer++;
                            if (pointer == text.Length) {
                                // -1 ends the typing phase, so the stay phase starts on the next
                                // frame.
                                timer1 = -1f;
                            }

                            // Each typed character plays the template's clip, if it has one.
                            if (Data.TM.textTemplates[template].clip != null) {
                                Data.SoundM.Start2DSound(Data.TM.textTemplates[template].clip);
                            }
                        }
                    }
                    else if (timer2 > 0f) {
                        timer2 -= Time.deltaTime;
                        if (timer2 < 0f) {
                            timer2 = 0f;
                        }
                    }
                    else if (timer3 > 0f) {
                        timer3 -= Time.deltaTime;
                        if (timer3 < 0f) {
                            timer3 = 0f;
                            Data.TM.deleteNames.Add(name);
                        }

                        go.color = new Color(theColor.r,
                            theColor.g,
                            theColor.b,
                            timer3 / time3);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The way in which a flexible text should be shown (flexible use of SetFlexText)
    /// </summary>
    public enum FlexibleTextStyle {
        /// <summary>
        /// a flexible text appears in a fading way
        /// </summary>
        Fade,
        /// <summary>
        /// actually not used, does nothing
        /// </summary>
        Blob,
        /// <summary>
        /// actually not used, does nothing
        /// </summary>
        Stay,
        /// <summary>
        /// Each letter of the text comes typed, also makes a sound if clip is not null
        /// </summary>
        Character,
    }

    /// <summary>
    /// -1 means no panel fade is running.
    /// </summary>
    private float showTimer = -1f;
    /// <summary>
    /// the time the fading of the panel takes
    /// </summary>
    public float showTime = 0.5f;
    /// <summary>
    /// the state of the TextManager object
    /// </summary>
    public State state;
    /// <summary>
    /// Whether the TextManager is paused
    /// </summary>
    public bool paused;
    /// <summary>
    /// Position of the whole text-panel
    /// </summary>
    public Vector3 destinationPosition;
    /// <summary>
    /// Position of the text
    /// </summary>
    public Vector3 textDestinationPosition;
    /// <summary>
    /// the position difference of a text, besides it the text is faded in/out
    /// </summary>
    public Vector3 fadeOffset;
    /// <summary>
    /// the hiding position of the whole text-panel
    /// </summary>
    public Vector3 hidePosition;
    /// <summary>
    /// the fading time of the text-fading in and out
    /// </summary>
	public float fadingTime = 1f;
    /// <summary>
    /// the minimum displaying time of a subtitle
    /// </summary>
    public float minimumTime = 0.5f;
    /// <summary>
    /// the minimum space which is left from a subtitle to the left and right border of the screen, and the text-box
    /// </summary>
    public float sideSpace;

    private bool _activateInterpreter;

    /// <summary>
    /// integer to count the texts shown
    /// </summary>
    public int count;
    /// <summary>
    /// the last text that was shown
    /// </summary>
    public string lastText;
    private float timer;
    private float fadingTimer;

    /// <summary>
    /// Keyed by name, so at most one flexible text exists per name.
    /// </summary>
    Hashtable flexTexts = new Hashtable();

    /// <summary>
    /// whether a flexible text should be deleted in the next update loop
    /// </summary>
    public List<string> deleteNames = new List<string>();
    /// <summary>
    /// a list of the gameobjects of the current showing texts (up to two)
    /// </summary>
    public List<GameObject> textObjects = new List<GameObject>();
    /// <summary>
    /// the alpha of a text while it is fading in/out
    /// </summary>
    public float startAlpha = 0.5f;

    /// <summary>
    /// whether subtitles should be shown. If false, the interpreter hides everything and works straight on.
    /// </summary>
    public bool subtitlesOn;

    /// <summary>
    /// an array of templates, which can constitute flexible text
    /// </summary>
    public Template[] textTemplates;
    /// <summary>
    /// the max amount of total displaying subtitles/texts
    /// </summary>
    public int maxAmountTexts = 2;
    float panelAlpha;
    /// <summary>
    /// this is an internal variable to signal, which of the subtitle/text is in the foreground
    /// </summary>
    public int activeIndex;

    /// <summary>
    /// whether returning to the interpreter is prevented
    /// </summary>
    public bool preventReturnToInterpreter;

    /// <summary>
    /// the independent interpreter which should be told to continue after the text has shown. Used for cutscenes of changing the presentation of the interpreter, fomr adventure to saidl for example.
    /// </summary>
    public IndependentSInterpreter interpreter;

	void Awake () {
        Data.TM = this;
        flexTexts = new Hashtable();
        // The panel's designed alpha is read in Awake, before Start calls Hide, which sets the
        // panel alpha to 0. Every later panel fade is scaled to this value, so it must be read
        // first.
        panelAlpha = panel.GetComponent<GUITexture>().color.a;
	}

    void Start() {
        Hide();
    }

    public GameObject text;
    public GameObject panel;

    void Update () {
        if (paused) {
            return;
        }

        // Subtitle display time. When it runs out, the subtitle is skipped.
        if (timer > 0f) {
            timer -= Time.deltaTime;
            if (timer <= 0f) {
                if (_activateInterpreter) {
                    Skip();
                }
                else {
                    Skip();
                }
            }
        }
        
        if (showTimer > 0f) {
            showTimer -= Time.deltaTime;
            if (state == State.ToHide) {
                if (showTimer <= 0f) {
                    Hide();
                }
                else {
                    // Fade-out alpha: with showTime 0.5, panelAlpha 0.8 and showTimer 0.25, alpha
                    // = 0.4.
                    panel.GetComponent<GUITexture>().color = new Color(panel.GetComponent<GUITexture>().color.r,
                                                                            panel.GetComponent<GUITexture>().color.g,
                                                                            panel.GetComponent<GUITexture>().color.b,
                                                                            showTimer / showTime * panelAlpha);
                }
            }
            else if (state == State.ToShow) {
                if (showTimer <= 0f) {
                    panel.GetComponent<GUITexture>().color = new Color(panel.GetComponent<GUITexture>().color.r,
                                                                            panel.GetComponent<GUITexture>().color.g,
                                                                            panel.GetComponent<GUITexture>().color.b,
                                                                            panelAlpha);
                    // The final step snaps to the full panelAlpha, because the last decrement can
                    // overshoot below 0.
                    state = State.Show;
                }
                else {
                    panel.GetComponent<GUITexture>().color = new Color(panel.GetComponent<GUITexture>().color.r,
                                                                            panel.GetComponent<GUITexture>().color.g,
                                                                            panel.GetComponent<GUITexture>().color.b,
                                                                            (1f - showTimer / showTime) * panelAlpha);
                }
            }
        }

        foreach (FlexibleText next in flexTexts.Values) {
            next.Update();
        }
            
        if (deleteNames.Count > 0) {
            // Names are removed here, after the update loop, and not inside FlexibleText.Update.
            // Removing an entry from the Hashtable while its Values are being enumerated would
            // throw, so each text only queues its own name in deleteNames.
            foreach (string name in deleteNames) {
                RemoveFlexText(name);
            }
            deleteNames = new List<string>();
        }
	}

    /// <summary>
    /// Sets the Text.
    /// </summary>
    /// <param name="inputText">Input text.</param>
    public float SetText(string inputText) {
        // About 0.05 s per character, with minimumTime as the floor. 30 characters give 1.5 s. 4
        // characters give 0.2 s, which is raised to 0.5.
        float time = inputText.Length * 0.05f;
        if (time < minimumTime) {
            time = minimumTime;
        }
        // This overload always activates the interpreter.
        SetText(inputText, time, true);
        return time;
    }

    /// <summary>
    /// Sets the Text.
    /// </summary>
    /// <param name="inputText">Input text.</param>
    /// <param name="startTimer">Not used.</param>
    public float SetText(string inputText, bool startTimer) {
        float time = inputText.Length * 0.05f;
        if (time < minimumTime) {
            time = minimumTime;
        }
        SetText(inputText, time, true);
        return time;
    }

    /// <summary>
    /// shows a subtitle on screen. If the subtitles are not shown, it continues work with the interpreter (without the speeech, but not sooner that the timing says)
    /// </summary>
    public float SetText(string inputText, bool startTimer, bool activateInterpreter) {
        float time = inputText.Length * 0.05f;
        if (time < minimumTime) {
            time = minimumTime;
        }
        SetText(inputText, time, activateInterpreter);
        return time;
    }

    /// <summary>
    /// shows a subtitle on screen, where you don`t have to wait for the automatic skipping of the subtitle. This is sometimes useful, when something happens while reading the subtitle, so it won`t be skipped automatically when the timer reaches it`s end. (a jump for example)
    /// </summary>
	public void SetText (string inputText, float time) {
        SetText(inputText, time, false);
	}

    /// <summary>
    /// shows a subtitle on screen, where you don`t have to wait for the automatic skipping of the subtitle. This is sometimes useful, when something happens while reading the subtitle, so it won`t be skipped automatically when the timer reaches it`s end. (a jump for example)
    /// Automatically activates the interpreter, so to be used by cutscenes.
    /// </summary>
    /// <param name="inputText">Input text.</param>
    /// <param name="time">Time.</param>
    /// <param name="activateInterpreter">If set to <c>true</c> activate interpreter. Otherwise subtitles won`t work properly.</param>
	public void SetText (string inputText, float time, bool activateInterpreter) {
        // The independent interpreter is cleared on every subtitle. SetIndependentInterpreter has
        // to be called after SetText for it to apply to that subtitle.
        interpreter = null;
        lastText = inputText;
        if (subtitlesOn) {
            // Skip sets this flag, so it is reset for each new subtitle. Otherwise ReturnToGame
            // would do nothing when this subtitle ends.
            preventReturnToInterpreter = false;

            Show();

            // Word wrap: candidate lines are written into the template text object and measured on
            // screen. When a line gets wider than Screen.width minus sideSpace on both sides, the
            // previous row is committed and the current word starts a new row. A single word wider
            // than the limit still gets its own row.
            string[] splittedText = inputText.Split(" "[0]); // Divides the text in sub texts, each while be filled in, if no available space left, it goes down
            string textWord = string.Empty;
            string textRow = string.Empty;
            string finalText = string.Empty;
            for (int i = 0; i < splittedText.Length; i++) {
                textWord = textWord + splittedText[i] + " ";
                // The template object is only a measuring scratch. The shown subtitle is the clone
                // made below.
                text.GetComponent<GUIText>().text = textWord;
                if (text.GetComponent<GUIText>().GetScreenRect().width > (Screen.width - sideSpace * 2)) {
                    finalText = finalText + textRow + "\n";
                    textWord = splittedText[i] + " ";
                }
                textRow = textWord;
            }
            finalText = finalText + textRow;

            GameObject temp = Instantiate(text);
            temp.transform.parent = transform;
            temp.GetComponent<GUIText>().text = finalText; // the text, which has it`s lines broken correctly
            // count is read before it is incremented, so index equals the object's position in
            // textObjects.
            temp.GetComponent<TextManager_Object>().index = count; 
            textObjects.Add(temp);
            print("NewText");
            count++;
            temp.GetComponent<TextManager_Object>().manager = this;

            activeIndex = count - 1;

            // The first subtitle appears in place without fading. Later ones start one fadeOffset
            // below at startAlpha and slide into textDestinationPosition over fadingTime.
            if (count == 1) {
                temp.transform.position = textDestinationPosition;
            }
            else {
                temp.transform.position = textDestinationPosition - fadeOffset;
                temp.GetComponent<GUIText>().color = new Color(temp.GetComponent<GUIText>().color.r,
                                                               temp.GetComponent<GUIText>().color.g,
                                                               temp.GetComponent<GUIText>().color.b,
                                                               startAlpha);
                temp.GetComponent<TextManager_Object>().StartFadeIn(textDestinationPosition, fadingTime);
                
                // The oldest texts are trimmed before the fade-out loop below, so the loop's
                // indices and count already refer to the trimmed list.
                if (count > maxAmountTexts) {
                    ClearToManyObjects();
                }

                // Each older text that is not already fading is pushed up by one fadeOffset per
                // newer text and fades to alpha 0. With count 2, text 0 moves to
                // textDestinationPosition + fadeOffset.
                for (int i=0;i<count-1;i++) {
                    if (textObjects[i].GetComponent<TextManager_Object>().state != TextManager_Object.State.FadeOut) {
                        textObjects[i].GetComponent<TextManager_Object>().StartFadeOut(textDestinationPosition + fadeOffset * (count - i - 1), 0f, fadingTime);
                        textObjects[i].GetComponent<TextManager_Object>().index = i;
                    }
                }
            }
        }
        print("SET_TEXT");
        // The timer is set even when subtitles are off, so Skip, and with it the return to the
        // interpreter, still waits for the computed time.
        timer = time;

        _activateInterpreter = activateInterpreter;
	}

    /// <summary>
    /// shows the subtitle (panel) - is used internally in the TextManager object. Used from SetText, so not necessarily needed for cutscenes. But might be useful for some purpose.
    /// </summary>
    public void Show() {
        if (state != State.Show) {
            // The fade-in resumes from the panel's current alpha. With showTime 0.5 and the panel
            // at half of panelAlpha, showTimer becomes 0.25. This matches the ToShow formula in
            // Update, so the panel does not jump.
            showTimer = showTime - (panel.GetComponent<GUITexture>().color.a / panelAlpha) * showTime;
            transform.position = destinationPosition;
            state = State.ToShow;
        }      
    }

    /// <summary>
    /// Sets the independent interpreter.
    /// </summary>
    /// <param name="_interpreter">Interpreter.</param>
    /// <returns>nothing, used by cutscenes</returns>
    public void SetIndependentInterpreter(IndependentSInterpreter _interpreter) {
        interpreter = _interpreter;
    }

    /// <summary>
    /// hides the subtitles - is used internally in the TextManager object. Hide, HideHard and HideSoft do nearly the same thing - except the time they take and the difference if the text will leave behind a faded copy - which feature is used by SetText if there is more than one subtitle at the same time.
    /// </summary>
    public void Hide() {
        HideHard();
    }

    /// <summary>
    /// hides the subtitles - is used internally in the TextManager object. Hide, HideHard and HideSoft do nearly the same thing - except the time they take and the difference if the text will leave behind a faded copy - which feature is used by SetText if there is more than one subtitle at the same time.
    /// </summary>
    public void HideSoft() {
        if (count == 0) {
            return;
        }
        // Only the newest text is faded out, and only when it is alone or the one below it is
        // already fading. Otherwise this does nothing.
        if (count == 1 || textObjects[count - 2].GetComponent<TextManager_Object>().state == TextManager_Object.State.FadeOut) {
            print("HideSoft");
            textObjects[count - 1].GetComponent<TextManager_Object>().StartFadeOut(textDestinationPosition + fadeOffset, 0f, fadingTime);
        }
    }

    /// <summary>
    /// hides the subtitles/texts immediately - is used internally in the TextManager object. Oppositely to HideSoft, HideHard and Hide, it removes all the traces completely. Used internally, when all symbols are removed in the skip-mode, so the remaining symbol-loading doesn`t take long to execute.
    /// </summary>
    public void HideHard() {
        // Hiding hard also calls ReturnToGame, so the interpreter resumes unless
        // preventReturnToInterpreter is set.
        ClearAllObjects();
        print("Hide");
        timer = -1f;
        text.GetComponent<GUIText>().text = string.Empty;
        transform.position = hidePosition;
        state = State.Hide;
        showTimer = -1f;
        panel.GetComponent<GUITexture>().color = new Color(panel.GetComponent<GUITexture>().color.r,
                                                                      panel.GetComponent<GUITexture>().color.g,
                                                                      panel.GetComponent<GUITexture>().color.b,
                                                                      0f);
        ReturnToGame();
    }

    /// <summary>
    /// quite internal function which is only used to set the show and hideprocedure in etiquette.
    /// </summary>
    public void HideMain() {
        // This always fades from full alpha over showTime, whatever the panel's current alpha.
        showTimer = showTime;
        state = State.ToHide;
    }

    /// <summary>
    /// hides the subtitles/texts immediately and automatically in the interpreter-mode, when all symbols are removed.
    /// </summary>
    public void HideVeryHard() {
        // Unlike HideHard, this keeps the text objects and does not return to the interpreter. It
        // also zeroes the panel's RGB.
        showTimer = -1f;
        timer = -1f;
        panel.GetComponent<GUITexture>().color = new Color(0, 0, 0, 0);
        state = State.Hide;
    }

    /// <summary>
    /// Pauses the TextManager object.
    /// To be used whenever nothing is to be showed, i.e. in-game.
    /// </summary>
    public void Pause() {
        paused = true;
    }

    /// <summary>
    /// Resumes the TextManager object.
    /// To be used whenever something is to be shown, i.e. pause-menu-screen, intro, outro or in-game whenever something is showed.
    /// </summary>
    public void Resume() {
        paused = false;
    }

    /// <summary>
    /// Skips the current subtitle: returns to the game and fades the text out.
    /// </summary>
    public void Skip() {
        showTimer = -1f;
        timer = -1f;
        ReturnToGame();
        // ReturnToGame runs before the flag is set, so a skip returns to the interpreter once.
        // Later calls, such as HideHard, do not signal again until the next SetText resets the
        // flag.
        preventReturnToInterpreter = true;
        HideSoft();
    }

    /// <summary>
    /// Returns to game - where all the things goes over as it is in normal gameplay. Used to return to the interpreter work, when the subtitle is shown in a cutscene or something.
    /// </summary>
    public void ReturnToGame() {
        print("ReturnToGame");
        // An independent interpreter takes priority. The static ScriptInterpreter is used only
        // when none is set.
        if (interpreter != null && !preventReturnToInterpreter) {
            interpreter.interpreterWorkSpeech = true;
            interpreter.interpreterWork = true;
        }
        else if (!preventReturnToInterpreter) {
            print("ReturnToGame2");
            ScriptInterpreter.interpreterWorkSpeech = true;
            ScriptInterpreter.StopSpeaker();
            // The game state is restored only for cutscenes not driven by an animation.
            if (!ScriptInterpreter.cutsceneIsFromAnimation && Data.gameState == Data.GameState.Cutscene) {
                print("ReturnToGame3");
                ScriptInterpreter.WantsToChangeGameState(Data.overallGameState);
            }
            ScriptInterpreter.cutsceneIsFromText = false;
        }
    }

    /// <summary>
    /// A Function which is automatically called, if the options of subtitles get changed, to take this fast effect into account.
    /// </summary>
    public void OptionsGotChanged() {
        // The option counts as on when its value is above 0.5.
        subtitlesOn = ((Options.Option)Options.optionTable["Subtitles"]).Value > 0.5f;
    }

    /// <summary>
    /// Deprecated function of SetFlexibleText - actually not in use further
    /// </summary>
    public void SetFlexText(string name, string text) {
    }

    /// <summary>
    /// creates a flexible text, like scores, hit points and item descriptions. Flexible means, that the text can contain variables - and are thus dynamical. In the text the + is for commas, the $ is a symbol for a new line.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetFlexText(string name, string text, FlexibleTextStyle style, int textTemplate, Vector3 position, float characterTimer, float stayTimer, float fadeOutTimer) {
        int numText = -1;
        // A text that is only digits is always taken as an index into Data.aText, so "12" shows
        // Data.aText[12]. Such a string cannot be shown literally.
        if (int.TryParse(text, out numText)) {
            text = Data.aText[numText];
        }
        text = text.Replace('+', ',');

        FlexibleText fText = new FlexibleText();

        fText.name = name;
        fText.style = FlexibleTextStyle.Character;
        fText.time1 = fText.timer1 = characterTimer;
        fText.time2 = fText.timer2 = stayTimer;
        fText.time3 = fText.timer3 = fadeOutTimer;
        fText.template = textTemplate;

        fText.go = Instantiate(textTemplates[textTemplate].GObject, position, Quaternion.identity);
        fText.go.text = string.Empty;
        fText.text = text;
        // The template colour is kept so that fades change only the alpha and keep its RGB.
        fText.theColor = fText.go.color;

        // A text with the same name replaces the old one. The old one is removed first because
        // Hashtable.Add throws on a duplicate key.
        if (flexTexts.ContainsKey(name)) {
            RemoveFlexText(name);
        }
        flexTexts.Add(name, fText);
    }

    /// <summary>
    /// creates a flexible text, like scores, hit points and item descriptions. Flexible means, that the text can contain variables - and are thus dynamical. In the text the + is for commas, the $ is a symbol for a new line.
    /// </summary>
    public void SetFlexText(string name, string text, int textTemplate, Vector3 position, float fadeInTimer, float stayTimer, float fadeOutTimer) {
        int numText = -1;
        if (int.TryParse(text, out numText)) {
            text = Data.aText[numText];
        }

        FlexibleText fText = new FlexibleText();

        text = text.Replace('+', ',');
        // '$' marks a line break: "A$B" becomes "A" and "B" on two lines.
        string[] tempText = text.Split("$"[0]);

        fText.name = name;
        fText.style = FlexibleTextStyle.Fade;
        fText.time1 = fText.timer1 = fadeInTimer;
        fText.time2 = fText.timer2 = stayTimer;
        fText.time3 = fText.timer3 = fadeOutTimer;
        fText.template = textTemplate;

        fText.go = Instantiate(textTemplates[textTemplate].GObject, position, Quaternion.identity);
        fText.go.text = fText.text = tempText[0];
        if (tempText.Length > 1) {
            for (int i = 1; i < tempText.Length; i++) {
                fText.go.text += "\n" + tempText[i];
                fText.text += "\n" + tempText[i];
            }
        }
        fText.theColor = fText.go.color;

        if (flexTexts.ContainsKey(name)) {
            RemoveFlexText(name);
        }
        flexTexts.Add(name, fText);
    }

    /// <summary>
    /// destroys the flexible text immediately
    /// </summary>
    public void RemoveFlexText(string name) {
        Destroy(((FlexibleText)flexTexts[name]).go);
        flexTexts.Remove(name);
    }

    /// <summary>
    /// an internal object to report the end of fading back from a TextManager_Object
    /// </summary>
    /// <param name="index">Index.</param>
    public void ReportEndOfFadeOut(int index) {
        // Only a report from index 0 is acted on, so texts are always removed oldest first. The
        // rest are reindexed to match their list positions. When the last one goes, the panel
        // fades out.
        if (index == 0) {
            Destroy(textObjects[index]);
            textObjects.RemoveAt(index);
            count--;
            for (int i = 0; i < count; i++) {
                textObjects[i].GetComponent<TextManager_Object>().index = i;
            }
            if (count == 0) {
                HideMain();
            }
        }
    }

    /// <summary>
    /// an internal object, that clears the subtitles up to the maximm text amount. For example: Wants the speaker to print the third subtitle and we permit only two subtitles - this will remove the first subtitles so only the last two will shown.
    /// </summary>
    public void ClearToManyObjects() {
        // This repeats until count is within maxAmountTexts. With a limit of 2 and count 4, two
        // texts are removed.
        ClearFirstObjects();
        if (count > maxAmountTexts) {
            ClearToManyObjects();
        }
    }

    /// <summary>
    /// an internal object to clear the first subtitle.
    /// </summary>
    public void ClearFirstObjects() {
        DestroyImmediate(textObjects[0]);
        textObjects.RemoveAt(0);
        count--;
        for (int i = 0; i < count; i++) {
            textObjects[i].GetComponent<TextManager_Object>().index = i;
        }
        if (count == 0) {
            HideMain();
        }
    }

    /// <summary>
    /// an internal function which clears all the subtitles.
    /// </summary>
    public void ClearAllObjects() {
        // Destroy takes effect at the end of the frame. The list and count are reset right away.
        for (int i = 0; i < count; i++) {
            Destroy(textObjects[i]);
        }
        textObjects = new List<GameObject>();

        count = 0;
    }
}
