/*
 * Interface button that steps the shared diary module in one direction, set per instance by
 * action.
 */
using UnityEngine;

public class DiaryScrollButton : InterfaceButton
{
    public enum _Action { Left, Right}
    public _Action action;

    public override void Action()
    {
        // Left sends -1 and Right sends +1; any other enum value sends nothing.
        switch (action)
        {
            case _Action.Left:
                Data.diaryModule.InputDirection(-1);
                break;

            case _Action.Right:
                Data.diaryModule.InputDirection(1);
                break;
        }
    }
}
