/*
 * Interface button whose action hides the shared diary module through Data.
 */
using UnityEngine;

public class DiaryCloseButton : InterfaceButton
{
    public override void Action()
    {
        Data.diaryModule.Hide();
    }
}
