/*
 * Shows and hides a 3D diary book that is attached to a camera. The book slides between
 * hidePosition and showPosition in about one second, and the game state switches to Diary and
 * back. Show and Hide start the slide with page turns sped up to fastTurnTime. Update moves the
 * book and calls CompleteShow or CompleteHide, which restore turnTime and switch the interface and
 * light. AddPage moves pages from srcBook into realBook, and the save data holds the page count
 * and the last open page.
 */
using UnityEngine;

public class DiaryModule : MonoBehaviour
{
    public enum State { Hide, ToHide, ToShow, Show }
    public State state = State.Show;

    public GameObject bookParentObject;
    public GameObject referenceCam;
    public Vector3 offsetToCam;
    public Vector3 offsetRotationToCam;
    /// <summary>
    /// Position where the current slide began; Show and Hide set it before Update interpolates from
    /// it.
    /// </summary>
    Vector3 startPosition;
    public Vector3 hidePosition;
    public Vector3 showPosition;

    public MegaBookBuilder srcBook;
    public MegaBookBuilder realBook;

    public int pages;

    /// <summary>
    /// Page reopened by Show; Hide records it before closing the book.
    /// </summary>
    public int lastPage = 1;

    bool firstStart = true;

    public GameObject theLight;

    public bool reset = true;


    // Use this for initialization
    void Start()
    {
        Data.diaryModule = this;
        state = State.Hide;
        realBook.transform.localPosition = hidePosition;
        srcBook.gameObject.SetActive(false);
        // The normal turn time is read once here and restored after each show or hide animation.
        turnTime = realBook.GetTurnTime();
        realBook.gameObject.SetActive(false);
        Data.interfaceManager.SetPermanentAdditionalInterface(0, false);

        theLight.SetActive(false);

        // Parenting to the camera keeps the book at a fixed offset from the view.
        bookParentObject.transform.parent = referenceCam.transform;
        bookParentObject.transform.localPosition = offsetToCam;
        bookParentObject.transform.localEulerAngles = offsetRotationToCam;

        SetLayers();
    }

    public void Hide()
    {
        counter = 0;
        // A minimum of 0 lets the book close fully to page 0 while hiding; Show sets it back to 1.
        realBook._minPageVal = 0;
        startPosition = realBook.transform.localPosition;
        realBook.SetTurnTime(fastTurnTime);
        // A page value of 3.6 mid-turn is stored as 3.
        lastPage = (int)Mathf.Floor(realBook.page);
        realBook.SetPage(0, false);
        state = State.ToHide;
        // Returns to the state saved by Show.
        Data.ChangeGameState(lastGameState);

        Data.interfaceManager.SetPermanentAdditionalInterface(0, false);
    }

    public void Show()
    {
        realBook._minPageVal = 1;
        counter = 0;
        startPosition = realBook.transform.localPosition;
        realBook.SetTurnTime(fastTurnTime);
        realBook.SetPage(lastPage, false);
        realBook.transform.localPosition = Vector3.Lerp(startPosition, showPosition, 0);
        realBook.gameObject.SetActive(true);
        firstStart = false;
        state = State.ToShow;
        // Calling Show while already in Diary would otherwise store Diary, and Hide would then
        // return to Diary.
        if (Data.gameState != Data.GameState.Diary)
        {
            lastGameState = Data.gameState;
        }

        Data.ChangeGameState(Data.GameState.Diary);

        theLight.SetActive(true);

        SetLayers();
    }

    private Data.GameState lastGameState;

    void CompleteShow()
    {
        state = State.Show;
        realBook.SetTurnTime(turnTime);
        Data.interfaceManager.SetPermanentAdditionalInterface(0, true);
    }

    void CompleteHide()
    {
        realBook.gameObject.SetActive(false);
        state = State.Hide;
        realBook.SetTurnTime(turnTime);

        theLight.SetActive(false);
    }

    public float counter;
    public float turnTime;
    public float fastTurnTime;

    // Update is called once per frame
    void Update()
    {
        // counter counts seconds from 0, and Lerp clamps t at 1, so the book reaches its target
        // and the slide completes once counter passes 1.
        if (state == State.ToHide)
        {
            counter += Time.deltaTime;
            realBook.transform.localPosition = Vector3.Lerp(startPosition, hidePosition, counter);
            if (counter > 1)
            {
                CompleteHide();
            }
        }
        if (state == State.ToShow)
        {
            // Only page 0 is checked; a mismatch re-applies the parent's layer to every page
            // during the show.
            if (realBook.pages[0].obj.layer != bookParentObject.layer)
            {
                SetLayers();
            }
            counter += Time.deltaTime;
            realBook.transform.localPosition = Vector3.Lerp(startPosition, showPosition, counter);
            if (counter > 1)
            {
                CompleteShow();
            }
        }
    }

    public void SetPages(int pageCount)
    {
        realBook.NumPages = pageCount;
        realBook.rebuild = true;        
    }

    public void InputDirection(float dir)
    {
        if (dir > 0)
        {
            realBook.NextPage();
        }
        else if (dir < 0)
        {
            realBook.PrevPage();
        }
    }

    public void AddPage()
    {
        // pages is raised before it is used as an index, so with 2 pages srcBook.pages[3] is
        // moved. srcBook must hold at least that many pages.
        pages++;
        realBook.NumPages = pages;
        realBook.pages.Add(srcBook.pages[pages]);
        srcBook.pages[pages].obj.transform.parent = realBook.transform;
        realBook.BuildPageTextures();
        realBook.BuildPages();
    }

    public void AbortInput()
    {
        Hide();
    }

    public void SetLayers()
    {
        for (int i = 0; i < realBook.pages.Count; i++)
        {
            realBook.pages[i].obj.gameObject.layer = bookParentObject.layer;
        }
    }

    public string GetSaveData()
    {
        // The format is "count,lastPage", for example "6,3", and LoadFromSaveData reads the same
        // order.
        return realBook.NumPages + "," + lastPage;
    }

    public void LoadFromSaveData(string data)
    {
        // "," [0] is the char ',', which Split takes as a separator.
        string[] values = data.Split("," [0]);
        realBook.NumPages = int.Parse(values[0]);
        lastPage = int.Parse(values[1]);
        realBook.rebuild = true;
    }
}
