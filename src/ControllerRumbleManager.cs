/*
 * Keeps the gamepad motor strengths and a countdown: Rumble sets both, Update counts the time down
 * and StopRumble sets them back to zero; outside gamepad control Rumble does nothing.
 */
using UnityEngine;

/// <summary> Rumble of the gamepad (screenplay rumble(strength,time) / rumble(left,right,time) / rumble(false)). Only with gamepad control. </summary>
public class ControllerRumbleManager : MonoBehaviour
{
    public float leftMotor = 0f;
    public float rightMotor = 0f;
    /// <summary>
    /// Seconds left, or -1 while no rumble is timed; a time of 0 or less never counts down, so that
    /// rumble lasts until StopRumble.
    /// </summary>
    private float timer = -1f;

    void Awake()
    {
        Data.rumbleManager = this;
    }

    void Update()
    {
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                StopRumble();
            }
        }
    }

    public void Rumble(float strength, float time)
    {
        Rumble(strength, strength, time);
    }

    public void Rumble(float left, float right, float time)
    {
        if (!Options.isGamepadControl())
        {
            return;
        }
        leftMotor = left;
        rightMotor = right;
        timer = time;
    }

    public void StopRumble()
    {
        leftMotor = 0f;
        rightMotor = 0f;
        timer = -1f;
    }

    public void ControlsGotChanged()
    {
        if (!Options.isGamepadControl())
        {
            StopRumble();
        }
    }
}
