/*
 * Handles script commands written as name(args). SetOrder splits off the command name and passes
 * the rest, still ending in ')', to a handler that cuts off that last character. The system
 * command can wipe PlayerPrefs or save games, or start a download. A download parks its WWW
 * request in the www field, and LoadScreenPlay or LoadLoca then waits for it through Load. Both
 * loaders write the received UTF-16 text to a folder that depends on the platform and replace
 * shared tables in Data. Rating shows a native prompt until the rating flag is set, and the chosen
 * button index comes back to RatingAnswer.
 */
using UnityEngine;
using System.Collections;


using System;
using System.IO;
using System.Text;

public class SIFunctions_System : SIFunctions
{
    /// <summary>
    /// Passes the request from SystemAction to the loader coroutine; each loader copies it into a
    /// local before its first yield, so a later download that overwrites this field does not
    /// disturb a load already running.
    /// </summary>
    private WWW www;


    /// <summary>
    /// Expects para to contain '('; for example "print(hello)" splits into "print" and "hello)",
    /// and the closing parenthesis is removed by the handler. Any other command name returns false
    /// and is not handled here.
    /// </summary>
    public override bool SetOrder(string para)
    {
        string[] orderParts = para.Split("("[0]);
        switch (orderParts[0])
        {
            case "system":
                SystemAction(orderParts[1]);
                return true;
            case "print":
                MyPrint(orderParts[1]);
                return true;
            case "rating":
                Rating(orderParts[1]);
                return true;
            default:
                return false;
        }

    }

    #region Systemaktion
    void SystemAction(string para)
    {

        // Drops the trailing ')' left by SetOrder, then splits the arguments on commas; only the
        // first argument selects the action.
        para = para.Substring(0, para.Length - 1);
        string[] parameters = para.Split(","[0]);
        switch (parameters[0])
        {
            case "clearPlayerPrefs":
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();                
                return;
            case "deleteSaveGames":
                SaveGameManager.DeleteAllSaveGames();
                return;

            case "downloadScreenplay":
                print("StartDownload");
                // The request is stored before the coroutine starts, and Load's integer chooses
                // the loader: 1 for the screenplay, 2 for the localisation text.
                www = new WWW(Data.gameData.screenplayPath);
                StartCoroutine(Load(1));
                return;
            case "downloadLoca":
                www = new WWW(Data.gameData.locaPath);
                StartCoroutine(Load(2));
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Starts the chosen loader by its string name and waits until that nested coroutine finishes.
    /// </summary>
    public IEnumerator Load(int i)
    {
        print("LOAD");
        switch (i)
        {
            case 1:
                yield return StartCoroutine("LoadScreenPlay");
                break;
            case 2:
                yield return StartCoroutine("LoadLoca");
                break;

        }
    }
    public IEnumerator LoadScreenPlay()
    {
        WWW www = this.www;
        yield return www;
        // On a download error the coroutine ends quietly; nothing is written and Data keeps its
        // previous tables.
        if (!string.IsNullOrEmpty(www.error))
            yield break;
        string filePath = string.Empty;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filePath = Application.persistentDataPath + "/";
        }
        else
        {
            // On desktop the path drops the last five characters of dataPath and then everything
            // from the last '/'. For example, "/x/y/abcdefgh" becomes "/x/y/abc", then "/x/y", and
            // the result is "/x/y/Documents/ExternResources/".
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/ExternResources/";
        }

        // The bytes are decoded as UTF-16 little-endian, and that text is also what gets written
        // to disk.
        string screenplay = Encoding.Unicode.GetString(www.bytes);
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
        File.WriteAllText(filePath + "screenplay.txt", screenplay);
        // The first line holds the comma-separated screenplay order, and each later line is one
        // tab-separated table row. A trailing newline produces a final empty line, which gives a
        // row whose first cell is empty and whose other cells stay null.
        string[] texts = screenplay.Split("\n"[0]);
        string[] order = texts[0].Split(","[0]);
        Data.screenplayOrder = new int[order.Length];
        for (int j = 0; j < order.Length; j++)
        {
            if (order[j].Trim() != string.Empty)
            {
                Data.screenplayOrder[j] = int.Parse(order[j].Trim());
            }
            else
            {
                // Blank entries fall back to their own position. For example, "3,,5" gives the
                // order [3,1,5].
                Data.screenplayOrder[j] = j;
            }
        }
        // Each row has 16 columns, and row j-1 holds text line j. Any '\r' from CRLF line endings
        // stays on the last cell of the row.
        string[,] table = new string[texts.Length - 1, 16];
        for (int j = 1; j < texts.Length; j++)
        {
            string[] cells = texts[j].Split("\t"[0]);
            for (int k = 0; k < cells.Length; k++)
            {
                table[j - 1, k] = cells[k];
            }
            // Only columns 11 and 13 of the live object table are refreshed; its other columns
            // keep their current values.
            Data.aObj[j - 1, 11] = table[j - 1, 11];
            Data.aObj[j - 1, 13] = table[j - 1, 13];
        }
        // Array.Copy on a two-dimensional array copies in row-major order, so the reset table
        // receives all rows × 16 cells in the same layout.
        System.Array.Copy(table, Data.aObjReset, table.Length);
    }

    public IEnumerator LoadLoca()
    {
        WWW www = this.www;
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            yield break;
        string filePath = string.Empty;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filePath = Application.persistentDataPath + "/";
        }
        else
        {
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/ExternResources/";
        }
        string loca = Encoding.Unicode.GetString(www.bytes);
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }

        File.WriteAllText(filePath + "loca_ge.txt", loca);
        string[] texts = loca.Split("\n"[0]);
        // Replaces the whole text table; each line's index becomes its text index.
        Data.aText = texts;
    }

    #region SystemCalls
    public void MyPrint(string para)
    {
        para = para.Substring(0, para.Length - 1);

        int variableIndex = -1;
        // A numeric argument prints row N of Data.aObj using column 1, the object name SceneLoader
        // looks up, and column 3, its state. For example, "print(7)" prints row 7. Any other
        // argument is echoed as text.
        if (int.TryParse(para, out variableIndex))
        {
            print("VariablenAusgabe: " + Data.aObj[variableIndex, 1] + " = " + Data.aObj[variableIndex, 3]);
        }
        else
        {
            print("TestAusgabe: " + para);
        }
    }

    public void Rating(string para)
    {
        para = para.Substring(0, para.Length - 1);
        string[] tempString = para.Split(","[0]);

        // Once the rating flag is 1, the prompt is never shown again.
        if (PlayerPrefs.GetInt("rating", 0) == 1)
        {
            return;
        }
        // The German text is used only when the active text alias is "ge"; every other language
        // gets the English prompt.
        if (LocalizationOptionsManager.GetAliasOfActiveContent("text") == "ge")
        {
            NativeFunctionsManager.ShowAlert("Bewerten", "Bitte bewerten Sie Lost Horizon 2 im App Store!", RatingAnswer, new string[] { "Bewerten", "Nein, Danke.", "Später erinnern." });
        }
        else
        {
            NativeFunctionsManager.ShowAlert("Rating", "Please rate Lost Horizon 2 in the App Store!", RatingAnswer, new string[] { "Rate", "No, thanks.", "Remind me later." });
        }
    }

    public void RatingAnswer(string answer)
    {
        // The answer must be a numeric string, because int.Parse throws on anything else.
        RatingAnswer(int.Parse(answer), false);
    }

    public void RatingAnswer(int answer, bool intern, bool test = false)
    {

        // The cases follow the label order passed in Rating. Case 0 (rate) sets the flag,
        // autosaves and opens the store page. Case 1 (decline) only sets the flag. Case 2 (later)
        // leaves the flag unset, so the next Rating call asks again.
        switch (answer)
        {
            case 0:
                PlayerPrefs.SetInt("rating", 1);
                SaveGameManager.AutoSave();
                NativeFunctionsManager.OpenShopShowApp("YOUR_APP_STORE_ID");
                break;
            case 1:
                PlayerPrefs.SetInt("rating", 1);
                break;
            case 2:
                break;
        }
    }

    #endregion
    #endregion
}
