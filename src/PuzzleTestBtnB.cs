using UnityEngine;

/// <summary>
/// A push button of a puzzle (screenplay setToState(obj)): SetPush pushes it in, or out again, by pushOffset.
/// </summary>
public class PuzzleTestBtnB : MonoBehaviour
{
    public bool pushed;
    public Vector3 pushOffset = new Vector3(0, 0, -0.02f);

    public void SetPush()
    {
        pushed = !pushed;
        transform.localPosition += pushed ? pushOffset : -pushOffset;
    }
}
