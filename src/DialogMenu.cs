/*
 * Shows a choice menu of up to five dialog lines taken from the Data.aObj table, places the panels
 * horizontally, moves a marker between them and passes the chosen row to ScriptInterpreter.
 * StartDialog stores the first row and the placement, then DisplayDialog fills the panels. Scroll
 * and Select move curIndex, and ChooseOption acts on it. Update counts timer1 down and calls
 * TimerAction1, which works with Scroll as a scroll-repeat throttle through scrollMode. Panels and
 * marker are hidden by moving them to x = -10.
 */
using UnityEngine;


public class DialogMenu : MonoBehaviour
{
    public enum Positions { Center, Left, Right }

    public bool isActive = false;

    GameObject[] menuDialog = new GameObject[5];
    GameObject[] menuText = new GameObject[5];
    /// <summary>
    /// For each filled panel, the offset of its table row from startIndex, so skipped rows still
    /// count; ChooseOption adds it back to startIndex.
    /// </summary>
    int[] menuIndex = new int[5];
    GameObject menuDialogActive;

    /// <summary>
    /// curIndex -1 means no panel is marked; panelCount is the index of the last filled panel, not
    /// the number of panels.
    /// </summary>
    int startIndex, curIndex = -1, panelCount;
    /// <summary>
    /// 0 means idle, 1 means further scrolls are ignored until timer1 runs out, and 2 means a
    /// scroll is accepted at the shorter repeat delay.
    /// </summary>
    public int scrollMode;

    public float panelWidth = 802;

    float startPos;
    /// <summary>
    /// Marker y position for each panel, indexed by curIndex; it needs an entry for every panel
    /// that can be filled.
    /// </summary>
    public float[] panelPos;

    public bool menuStay = true;
    Positions dialogPosition;

    // Use this for initialization
    void Start()
    {
        Data.dialogMenu = this;
        for (int i = 0; i < 5; i++)
        {
            // Panels and texts are found by the names MenuDialog0..4 and MenuText0..4; a missing
            // object leaves a null entry that later loops dereference.
            menuDialog[i] = GameObject.Find("MenuDialog" + i);
        }
        for (int i = 0; i < 5; i++)
        {
            menuText[i] = GameObject.Find("MenuText" + i);
        }
        menuDialogActive = GameObject.Find("MenuDialogActive");

    }
    
    float timer1 = -1;

    // Update is called once per frame
    void Update()
    {

        // timer1 at -1 means idle; after it counts down past zero it is set back to -1 so
        // TimerAction1 fires once per countdown.
        if (timer1 > 0)
        {
            timer1 -= Time.deltaTime;
        }
        else if (timer1 > -1)
        {
            timer1 = -1;
            TimerAction1();

        }

    }

    public void StartDialog(int _startIndex)
    {
        StartDialog(_startIndex, Positions.Center);
    }

    public void StartDialog(int _startIndex, Positions _position)
    {
        print("startDialog = " + _startIndex + " " + _position);
        startIndex = _startIndex;
        dialogPosition = _position;
        // Clears the marker before the panels are laid out again.
        curIndex = -1;
        SetMarke(curIndex);
        isActive = true;
        DisplayDialog();
    }

    public void DisplayDialog()
    {
        HideDialog();
        isActive = true;
        int effectiveCount = 0, alphaIndex = 0;
        if (dialogPosition == Positions.Center)
        {
            // The pixel gap is turned into a fraction of screen width: with a width of 1602, (1602
            // - 802) / 1602 / 2 is about 0.25 for Center, and 800 / 1602 is about 0.5 for Right.
            startPos = Screen.width - panelWidth;
            startPos = (startPos / Screen.width) / 2;
        }
        else if (dialogPosition == Positions.Right)
        {
            startPos = Screen.width - panelWidth;
            startPos = startPos / Screen.width;
        }
        else if (dialogPosition == Positions.Left)
        {
            startPos = 0;
        }
        // Reads at most 20 rows and stops at the first row whose type is neither Dialog nor
        // DialogEnd. Only rows whose column 3 is "true" get a panel, and column 6 is their text.
        for (int i = startIndex; i < (startIndex + 20); i++)
        {
            if (int.Parse(Data.aObj[i, 0]) == (int)Data.ObjTypes.Dialog || int.Parse(Data.aObj[i, 0]) == (int)Data.ObjTypes.DialogEnd)
            {
                if (Data.aObj[i, 3] == "true")
                {
                    Vector3 vec = menuDialog[effectiveCount].transform.position;
                    menuDialog[effectiveCount].transform.position = new Vector3(startPos, vec.y, 0);
                    menuText[effectiveCount].GetComponent<GUIText>().text = Data.aObj[i, 6];
                    menuIndex[effectiveCount] = alphaIndex;
                    effectiveCount++;

                    if (int.Parse(Data.aObj[i, 0]) == (int)Data.ObjTypes.DialogEnd) //End of Block gefunden
                    {
                        break;
                    }
                    if (effectiveCount == 5) //mehr als 5 nicht anzeigbar
                    {
                        break;
                    }
                }
            }
            else
            {
                break;
            }
            alphaIndex++;
        }
        // If no row was shown, panelCount becomes -1.
        panelCount = effectiveCount - 1;
        print("panelCount = " + panelCount);
        SetMarke(curIndex);
    }

    /// <summary>
    /// A scroll starts a 1 s block in mode 1. When it runs out, mode 2 opens a 1 s window. A scroll
    /// inside that window moves at once and blocks for only 0.2 s. If the window passes unused, the
    /// mode returns to 0.
    /// </summary>
    void TimerAction1()
    {
        if (scrollMode == 1)
        {
            timer1 = 1.0f;
            scrollMode = 2;
        }
        else if (scrollMode == 2)
        {
            scrollMode = 0;
        }
    }

    public void Scroll(int direction)
    {
        if (scrollMode == 0 || scrollMode == 2)
        {
            // With nothing marked, the first scroll marks panel 0 whatever the direction. After
            // that the index wraps, so -1 from panel 0 goes to panelCount.
            if (curIndex == -1)
            {
                curIndex = 0;
            }
            else if (direction == -1)
            {
                curIndex--;
                if (curIndex < 0)
                {
                    curIndex = panelCount;
                }
            }
            else if (direction == 1)
            {
                curIndex++;
                if (curIndex > panelCount)
                {
                    curIndex = 0;
                }
            }
            SetMarke(curIndex);
        }

        if (scrollMode == 0)
        {
            timer1 = 1.0f;
            scrollMode = 1;
        }
        else if (scrollMode == 2)
        {
            timer1 = 0.2f;
            scrollMode = 1;
        }

    }

    void HideDialog()
    {

        for (int i = 0; i < 5; i++)
        {
            Vector3 vec = menuDialog[i].transform.position;
            menuDialog[i].transform.position = new Vector3(-10, vec.y, 0);
        }
        menuDialogActive.transform.position = new Vector3(-10, 0, 0);
        isActive = false;
    }

    void SetMarke(int index)
    {
        if (index == -1)
        {
            menuDialogActive.transform.position = new Vector3(-10, 0, 0);
        }
        else
        {
            // Only curIndex is clamped; the index used for panelPos below is not.
            if (curIndex > panelCount)
            {
                curIndex = panelCount;
            }
            menuDialogActive.transform.position = new Vector3(startPos, panelPos[index], 0);
        }
    }

    public void Select(int index)
    {
        curIndex = index;
        SetMarke(index);
    }

    public void ChooseOption()
    {
        if (curIndex != -1)
        {
            print(panelCount + " = " + curIndex);
            // Any panel but the last runs its row and queues displayDialog() so the menu is
            // rebuilt. The last panel runs its row, returns to GameState.Normal and closes. With
            // three panels, choices 0 and 1 reopen the menu and 2 closes it.
            if (curIndex < panelCount)
            {
                if (!menuStay)
                {
                    HideDialog();
                }
                // With startIndex 40 and menuIndex 2, row 42 is run.
                ScriptInterpreter.SetAction(startIndex + menuIndex[curIndex]);
                ScriptInterpreter.PushOrder(0, 0, 0, "displayDialog()", true);
                print("click auf " + (startIndex + menuIndex[curIndex]));
            }
            else
            {
                ScriptInterpreter.SetAction(startIndex + menuIndex[curIndex]);
                Data.ChangeGameState(Data.GameState.Normal);
                HideDialog();
                curIndex = -1;
            }
        }
        else
        {
            print("nichts markiert!");
        }
    }
}
