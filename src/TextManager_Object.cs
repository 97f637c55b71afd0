using UnityEngine;

/// <summary>
/// an internal part of the textmanager; controls the fading of the individual subtitles. Used, when more than one subtitle is used at the same time (to fade out)
/// </summary>
public class TextManager_Object : MonoBehaviour {
    /// <summary>
    /// the state of the text (in the fading period) - Fadein, or Fadeout.
    /// </summary>
    public enum State {
        /// <summary>
        /// text is not in the fading period
        /// </summary>
        None,
        /// <summary>
        /// fade in period, as its the case for the newest text in the front
        /// </summary>
        FadeIn,
        /// <summary>
        /// text is shown, thats the same, state None
        /// </summary>
        Show,
        /// <summary>
        /// fading out period, where a text has been shown and is hiding (with alpha 0 at the end generally)
        /// </summary>
        FadeOut
    }

    public TextManager manager;
    /// <summary>
    /// the timer of the text-fading
    /// </summary>
    public float timer;
    /// <summary>
    /// the time how long one fade-in/out takes
    /// </summary>
    public float fadeTime;
    /// <summary>
    /// the starting position of the subtitle (of the fade)
    /// </summary>
    public Vector3 startPosition;
    /// <summary>
    /// The destination position, where this subtitle is fading to (because it moves forward to the front, or backwards, which will all be done through fading)
    /// </summary>
    public Vector3 destinationPosition;
    /// <summary>
    /// the starting alpha value of the subtitle (the alpha value while it was faded)
    /// </summary>
    public float startAlpha;
    /// <summary>
    /// the alpha value, the subtitle will have, after it is faded in/out
    /// </summary>
    public float targetAlpha;
    /// <summary>
    /// the state of the subtitle
    /// </summary>
    public State state;
    /// <summary>
    /// the index, the subtitle has in TextManager, a GUIText-Group (since there migth be more than one text at the same time).
    /// </summary>
    public int index;

	void Start () {

	}

    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update () {
	    if (state == State.FadeIn || state == State.FadeOut) {
	        timer += Time.deltaTime;
            if (timer > fadeTime) {
                timer = fadeTime;
                SetValues();
                
	            if (state == State.FadeIn) {
	                state = State.Show;
               }
	            else {
	                state = State.None;
                    ReportEndOfFade();
	            }
	        }
	        else {
                SetValues();
	        }
        }
	}

    /// <summary>
    /// Sets the values of fading in/out on basis of the timer.
    /// </summary>
    public void SetValues() {
        transform.position = Vector3.Lerp(startPosition, destinationPosition, timer / fadeTime);
        Color tempColor = new Color(GetComponent<GUIText>().color.r, GetComponent<GUIText>().color.g, GetComponent<GUIText>().color.b, Mathf.Lerp(startAlpha, targetAlpha, timer / fadeTime));
        GetComponent<GUIText>().color = tempColor;
    }

    /// <summary>
    /// Starts the fading out.
    /// </summary>
    /// <param name="destination">Destination.</param>
    /// <param name="alpha">Alpha.</param>
    /// <param name="time">Time.</param>
    public void StartFadeOut(Vector3 destination, float alpha, float time) {
        targetAlpha = alpha;
        state = State.FadeOut;
        StartFade(destination, time);
    }

    /// <summary>
    /// Starts the fading in.
    /// </summary>
    /// <param name="destination">Destination.</param>
    /// <param name="time">Time.</param>
    public void StartFadeIn(Vector3 destination, float time) {
        targetAlpha = 1f;
        state = State.FadeIn;
        destinationPosition = destination;
        StartFade(destination, time);
    }

    /// <summary>
    /// Starts the fade.
    /// </summary>
    /// <param name="destination">Destination.</param>
    /// <param name="time">Time.</param>
    public void StartFade(Vector3 destination, float time) {
        timer = 0f;
        fadeTime = time;
        startPosition = transform.position;
        destinationPosition = destination;
        startAlpha = GetComponent<GUIText>().color.a;
    }

    /// <summary>
    /// Reports the end of fade.
    /// </summary>
    public void ReportEndOfFade() {
        manager.ReportEndOfFadeOut(index);
    }

}
