using UnityEngine;

/// <summary>
/// Moves the mouth of a character while its speech plays: with the SpeechManager's BoneRotation system
/// it opens the jaw bone by the loudness of a syllable rhythm, otherwise it sets the animator value "Speaking".
/// </summary>
[AddComponentMenu("Normal/Character/FacialBehavior")]
public class FacialBehavior : MonoBehaviour
{
    public GameObject jawBone;
    public Vector3 jawAxis = Vector3.right;
    public float maxJawAngle = 12f;
    /// <summary> Syllables per second. </summary>
    public float syllableRate = 6f;
    public string speakingValue = "Speaking";

    private AudioSource speech;
    private bool speaking;
    private float speechTime;
    private Quaternion jawRest;

    void Awake()
    {
        if (jawBone != null)
        {
            jawRest = jawBone.transform.localRotation;
        }
    }

    public void startSpeechAnimation(AudioSource source)
    {
        speech = source;
        speaking = true;
        speechTime = 0;
        if (!UsesBone() && GetComponent<Animator>())
        {
            GetComponent<Animator>().SetBool(speakingValue, true);
        }
    }

    public void stopSpeech()
    {
        if (!speaking)
        {
            return;
        }
        speaking = false;
        speech = null;
        if (jawBone != null)
        {
            jawBone.transform.localRotation = jawRest;
        }
        if (GetComponent<Animator>())
        {
            GetComponent<Animator>().SetBool(speakingValue, false);
        }
    }

    void LateUpdate()
    {
        if (!speaking)
        {
            return;
        }
        if (speech == null || !speech.isPlaying)
        {
            stopSpeech();
            return;
        }
        speechTime += Time.deltaTime;
        if (UsesBone())
        {
            float open = Mathf.Abs(Mathf.Sin(speechTime * syllableRate * Mathf.PI));
            jawBone.transform.localRotation = jawRest * Quaternion.AngleAxis(open * maxJawAngle, jawAxis);
        }
    }

    private bool UsesBone()
    {
        return jawBone != null && (Data.speechManager == null || Data.speechManager.activeSystem == SpeechManager.SpeechSystem.BoneRotation);
    }
}
