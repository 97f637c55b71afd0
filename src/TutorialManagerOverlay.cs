using UnityEngine;

/// <summary> Overlay with the tutorial / diary books: each book is an object whose children are its pages. Opened by the game help button. </summary>
public class TutorialManagerOverlay : MonoBehaviour
{
    /// <summary> Root object of the overlay </summary>
    public GameObject overlay;
    /// <summary> Books; the children of a book are its pages </summary>
    public GameObject[] books;
    private int activeBook = 0;
    private int[] pages;
    private Data.GameState lastGameState = Data.GameState.Normal;

    void Awake()
    {
        Data.tutManagerOverlay = this;
    }

    public void OpenTutorial()
    {
        lastGameState = Data.overallGameState;
        overlay.SetActive(true);
        ShowPage();
    }

    public void Close()
    {
        overlay.SetActive(false);
        Data.ChangeOverallGameState(lastGameState);
    }

    public void SwitchBook(int book)
    {
        activeBook = Mathf.Clamp(book, 0, books.Length - 1);
        ShowPage();
    }

    /// <summary> Turns the pages of the active book by direction; loop goes from the last page to the first and back. </summary>
    public void Scroll(int direction, bool loop)
    {
        CheckPages();
        int count = books[activeBook].transform.childCount;
        int page = pages[activeBook] + direction;
        if (loop)
        {
            page = (page % count + count) % count;
        }
        pages[activeBook] = Mathf.Clamp(page, 0, count - 1);
        ShowPage();
    }

    /// <summary> Active book and the page of each book, e.g. "0,2,1". </summary>
    public string GetSaveData()
    {
        CheckPages();
        string data = activeBook.ToString();
        for (int i = 0; i < pages.Length; i++)
        {
            data += "," + pages[i];
        }
        return data;
    }

    public void LoadFromSaveData(string data)
    {
        CheckPages();
        if (data == string.Empty)
        {
            return;
        }
        string[] values = data.Split(","[0]);
        activeBook = int.Parse(values[0]);
        for (int i = 1; i < values.Length && i <= pages.Length; i++)
        {
            pages[i - 1] = int.Parse(values[i]);
        }
    }

    private void CheckPages()
    {
        if (pages == null || pages.Length != books.Length)
        {
            pages = new int[books.Length];
        }
    }

    private void ShowPage()
    {
        CheckPages();
        for (int b = 0; b < books.Length; b++)
        {
            books[b].SetActive(b == activeBook);
            for (int p = 0; p < books[b].transform.childCount; p++)
            {
                books[b].transform.GetChild(p).gameObject.SetActive(p == pages[b]);
            }
        }
    }
}
