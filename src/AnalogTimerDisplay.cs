using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown shown as a rotating pointer and a radial fill. The music changes as the remaining time
/// crosses 45, 30 and 15 seconds.
/// </summary>
public class AnalogTimerDisplay : TimerDisplay
{
    // configurations

    public float time = 0f;                                     // timer duration time
    public float timer = 0f;                                    // current timer time

    public Vector2 bgScale;
    public Vector2 pointerScale;
    public Vector2 colorDisplayScale;

    public Vector3 canvasScale = Vector3.one;

    public GameObject bg;
    public GameObject Cam2D;
    public GameObject canvas;
    public Vector3 canvasOffset;
    public GameObject pointer;
    public GameObject colorDisplay;

    public AudioClip tick;
    public AudioClip level1;                                    // music while more than 45 seconds remain
    public AudioClip level2;                                    // sound, when between 45 and 30 seconds
    public AudioClip level3;                                    // sound, when between 30 and 15 seconds
    public AudioClip level4;                                    // sound, when between 15 and 0 seconds
    public float volume = 1f;                                   // volume for all sound effects

    public float minSoundTime = 4f;
    public float soundTimer = 0f;
    
    public Vector3 viewportPosition;

    public int level = -1;                                      // last played level of time
    public int newLevel = -1;                                   // new level of time, which will be played

    public bool pause = false;                                  // pause timer, to hide it for cutscense
    public bool isActive = false;


    // Use this for initialization
    void Awake()
    {
    }
    void Update()
    {
        if (isActive == false) return;

        if (!pause)
        {
            // Counting only runs while time remains. The first frame that takes the timer below
            // zero hides the display instead of drawing it.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    Hide();
                }
                else
                {
                    Display();
                }
            }

            // Each branch only checks the next threshold. StartSound then picks the music from the
            // remaining time, so a large frame step can skip a level.
            if(level == 1 && timer < 45)
            {
                newLevel = 2;
                StartSound();
            } else if (level == 2 && timer < 30)
            {
                newLevel = 3;
                StartSound();
            } else if (level == 3 && timer < 15)
            {
                newLevel = 4;
                StartSound();
            }
        }

        
    }

    // public functions

    // --- StartDisplay
    // ++ _time -> timer duration time
    // ++ position -> Position of the Timer on Screen in 2D World
    public override void StartDisplay(float _time, Vector3 position)
    {
        // time is the full span of the dial. Durations from 10 to 60 seconds use a 60 second dial.
        // For example, 30 seconds starts the pointer at half a turn.
        if (_time > 60)
        {
            time = _time;
        }
        else if (_time < 10)
        {
            time = _time;
        } else
        {
            time = 60f;
        }
        
        
        timer = _time;
        // -2 never matches a level, so StartSound always chooses music here.
        newLevel = -2;
        StartSound();
        Show();

        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        canvas.GetComponent<RectTransform>().localScale = Vector3.zero;
        canvas.GetComponent<RectTransform>().localScale = canvasScale;
    }

    // --- Display
    public override void Display()
    {
        // Example: 15 of 60 seconds gives perc 0.25, a 90 degree pointer and a fill of about 0.75.
        // The fill grows as time runs out.
        float perc = timer / time;


        float deg = perc * 360;
        float col = perc;

        pointer.transform.localEulerAngles = new Vector3(0, 0, deg);
        colorDisplay.GetComponent<Image>().fillAmount = Mathf.Lerp(0.9999999f, 0f, col);
    }

    // --- Show
    public override void Show()                                // Shows elements of the Timer
    {
        gameObject.SetActive(true);
        isActive = true;
    }

    // --- Skip
    public override void Skip()
    {
        Hide();
    }

    // --- Hide
    public override void Hide()                                 // Hides the Element of the Timer
    {
        isActive = false;

        soundTimer = 0f;                                        // reset Sound Timer

        gameObject.SetActive(false);

        // Music is stopped on every hide, including Skip.
        Data.SoundM.StopMusic(1f);
    }

    public override void Pause()
    {
        pause = true;
    }

    public override void Restart(bool music = false)
    {
        pause = false;

        // The pause is cleared even when inactive. Music restarts only for an active timer.
        if (isActive == false) return;

        if(music == true)
        {
            newLevel = -2;
            StartSound();
        }
    }

    public void StartSound()
    {
        // Skipped when the wanted level is already playing.
        if (level == newLevel) return;

        // The comparisons are strict, so exactly 45 seconds left selects level 2.
        if(timer > 45)
        {
            level = 1;
            Data.SoundM.ChangeMusic("timerLevel", level1, volume, -1);
        } else if (timer > 30)
        {
            level = 2;
            Data.SoundM.ChangeMusic("timerLevel2", level2, volume, -1);
        } else if (timer > 15)
        {
            level = 3;
            Data.SoundM.ChangeMusic("timerLevel3", level3, volume, -1);
        } else
        {
            level = 4;
            Data.SoundM.ChangeMusic("timerLevel4", level4, volume, -1);
        }
    }
}
