using UnityEngine;
using System;

/* Script mgmt and document the TimerDisplay
 * Version 1.0
 * */

public class TimerDisplay : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Data.timerDisplay = this;

        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void StartDisplay(float _time, Vector3 position)
    {

    }

    public virtual void Display()
    {

    }

    public virtual void Show()
    {

    }

    public virtual void Skip()
    {

    }

    public virtual void Hide()
    {

    }

    public virtual void Pause()
    {

    }

    public virtual void Restart(bool music = false)
    {

    }
}
