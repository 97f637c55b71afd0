using UnityEngine;

/// <summary>
/// Reads the click events of the screenplay and starts them in ClickAction (ClickAction.CA_SH).
/// One click event: "input,resultRow[,seconds[,taps]]", e.g. startClickEvent(ButtonOne,12,2):
///   input is a ClickAction.Inputs (Left, Right, Up, Down, ButtonOne, ButtonTwo, Default);
///   success runs column 13 of resultRow, failure or timeout column 11;
///   seconds limits the time; with taps the input must be tapped that often within the seconds (each tap before the last
///   runs column 13 of resultRow with its column 3 "running"; the last sets it to "end" before the success).
/// A sequence (startClickEventSequence(row,resultRow)) is the '#'-separated list of click events in column 13 of row;
/// they start one after another, each success runs column 13 of its own result row, the last one column 13 of resultRow.
/// </summary>
public class ClickActionSequenceHandler : MonoBehaviour
{
    public ClickAction mainScript;
    /// <summary> Row whose column 13 runs after the whole sequence, -1 without a sequence </summary>
    public int sequenceResult = -1;

    private string[] sequence;
    private int sequencePointer = 0;

    /// <summary> True while click events of the sequence are still to come. </summary>
    public bool EventsLeft
    {
        get { return sequence != null && sequencePointer < sequence.Length; }
    }

    public void SetSequence(string[] orders, string param)
    {
        sequence = orders;
        sequencePointer = 0;
        sequenceResult = int.Parse(param);
        ReportNextClickEventToMain();
    }

    /// <summary> Starts the next click event of the sequence. </summary>
    public void ReportNextClickEventToMain()
    {
        string order = sequence[sequencePointer];
        sequencePointer++;
        SetClickEvent(order);
    }

    public void SetClickEvent(string para)
    {
        string[] help = para.Split(',');
        ClickAction.Inputs input = (ClickAction.Inputs)System.Enum.Parse(typeof(ClickAction.Inputs), help[0].Trim());
        int resultRow = int.Parse(help[1]);

        if (help.Length > 3)
        {
            mainScript.StartTappingTimeAction(float.Parse(help[2]), resultRow, int.Parse(help[3]));
            mainScript.StartTapping(input, resultRow);
        }
        else
        {
            if (help.Length > 2)
            {
                mainScript.StartTimeAction(float.Parse(help[2]), resultRow);
            }
            mainScript.StartActionOnce(input, resultRow, -1);
        }
    }

    /// <summary> Ends the sequence (the events themselves are ended by ClickAction). </summary>
    public void EndAllEvents()
    {
        sequence = null;
        sequencePointer = 0;
    }
}
