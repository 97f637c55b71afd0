using UnityEngine;

/// <summary>
/// Footsteps of a walking character: loops the walk or run sound while it moves.
/// StopWalk lets the current step end, StopHard stops at once.
/// </summary>
[AddComponentMenu("Normal/Character/WalkingSound")]
public class WalkingSound : MonoBehaviour
{
    public AudioClip walkSound;
    public AudioClip runSound;
    public float volume = 1f;

    private AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    public void StartWalk()
    {
        Play(walkSound);
    }

    public void StartRun()
    {
        Play(runSound);
    }

    public void StopWalk()
    {
        source.loop = false;
    }

    public void StopHard()
    {
        source.loop = false;
        source.Stop();
    }

    private void Play(AudioClip clip)
    {
        if (source.clip == clip && source.loop && source.isPlaying)
        {
            return;
        }
        source.clip = clip;
        source.loop = true;
        source.volume = volume * Data.SoundM.overallSoundVolume;
        source.Play();
    }
}
