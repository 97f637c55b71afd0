/*
 * Handles text commands of the form setCrow(name,number) by finding the named scene object and
 * moving its CrowExecution to that number; SetOrder returns false for any other command.
 */
using UnityEngine;

public class SIFunctions_MiniGames01 : SIFunctions
{
    private WWW www;

    public override bool SetOrder(string para)
    {
        string[] tempString = para.Split("("[0]);
        switch (tempString[0])
        {
            case "setCrow":
                SetCrow(tempString[1]);
                return true;
            default:
                return false;
        }

    }

    void SetCrow(string para)
    {

        // Drops the closing parenthesis that is left after the split on "(", so "crowA,3)" becomes
        // "crowA,3".
        para = para.Substring(0, para.Length - 1);
        string[] tempString = para.Split(","[0]);
        print("SetCrow");
        GameObject tempCrow = Data.aSceneObj[tempString[0]] as GameObject;
        tempCrow.GetComponent<CrowExecution>().MoveTo(int.Parse(tempString[1]));
    }
}
