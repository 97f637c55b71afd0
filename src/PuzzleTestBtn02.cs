using UnityEngine;

/// <summary>
/// A turning button of a puzzle with several states (screenplay setToState(obj[,state,first,last])):
/// Initialize sets its state and range, SetPush turns it on to the next state (after the last comes the first).
/// </summary>
public class PuzzleTestBtn02 : MonoBehaviour
{
    public int state;
    public int firstState;
    public int lastState = 3;
    public Vector3 anglePerState = new Vector3(0, 0, 90);

    private Quaternion startRotation;

    void Awake()
    {
        startRotation = transform.localRotation;
    }

    public void Initialize(int _state, int _firstState, int _lastState)
    {
        state = _state;
        firstState = _firstState;
        lastState = _lastState;
        ShowState();
    }

    public void SetPush()
    {
        state++;
        if (state > lastState)
        {
            state = firstState;
        }
        ShowState();
    }

    private void ShowState()
    {
        transform.localRotation = startRotation * Quaternion.Euler(anglePerState * (state - firstState));
    }
}
