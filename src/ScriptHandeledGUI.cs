/*
 * Fades a GUITexture in or out over one second by counting a timer down each frame and deriving
 * the alpha from it. Show can also swap the texture for the current control scheme. Show and Hide
 * each zero the opposite timer, so a new call cancels a fade in the other direction.
 */
using UnityEngine;

/* Script mgmt and document the ScriptHandeledGUI
 * Version 1.0
 * */

public class ScriptHandeledGUI : MonoBehaviour {

    public bool ControlDependency;      // loads Control Dependend Image

    public Texture2D GamePadGraphic;    // Control Dependend Image - GamePad
    public Texture2D KeyboardGraphic;   // Control Dependend Image - Keyboard

    public float fadeTimerIn = 0;      // Fadetimer to show by time
    public float fadeTimerOut = 0;       // Fadetimer to hide by time

    Color color;                        // Color of The Texture

    void Start()
    {
        // The colour is cached once; fades write this copy back, so changes made to the other
        // colour channels after Start are overwritten while a fade runs.
        color = gameObject.GetComponent<GUITexture>().color;
    }

    void Update()
    {
        if (fadeTimerIn > 0)
        {
            fadeTimerIn -= Time.deltaTime;
            if (fadeTimerIn < 0) fadeTimerIn = 0;

            // Example: 0.25 s left gives alpha 0.75.
            color.a = 1 - fadeTimerIn;
            gameObject.GetComponent<GUITexture>().color = color;

        }

        if (fadeTimerOut > 0)
        {
            fadeTimerOut -= Time.deltaTime;
            if (fadeTimerOut < 0) fadeTimerOut = 0;

            color.a = fadeTimerOut;
            gameObject.GetComponent<GUITexture>().color = color;
        }
    }

    public void Show(bool fade)
    {
        if (ControlDependency == true)
        {
            // Control schemes other than these two leave the texture unchanged.
            switch (Options.GameControl)
            {
                case Options.Controls.GamePad:
                    gameObject.GetComponent<GUITexture>().texture = GamePadGraphic;
                    break;
                case Options.Controls.Keyboard:
                    gameObject.GetComponent<GUITexture>().texture = KeyboardGraphic;
                    break;
            }
        }

        fadeTimerOut = 0;
        if (fade)
        {
            // Alpha is 1 minus the timer, so starting the timer at 1 gives a one-second fade.
            fadeTimerIn = 1;
        }
        else
        {
            Color col = gameObject.GetComponent<GUITexture>().color;
            col.a = 1;
            gameObject.GetComponent<GUITexture>().color = col;
        }
    }

    public void Hide(bool fade)
    {
        fadeTimerIn = 0;
        if (fade)
        {
            fadeTimerOut = 1;
        }
        else
        {
            Color col = gameObject.GetComponent<GUITexture>().color;
            col.a = 0;
            gameObject.GetComponent<GUITexture>().color = col;
        }
    }
}
