// Stand-in for the MegaBook plug-in (the project's copy, with the field _minPageVal): MegaBookBuilder, MegaBookPage.
// A book that turns to the page it is set to, one page per turn time; its pages are empty GameObjects under it.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

[Serializable]
public class MegaBookPage
{
    public GameObject obj;
}

public class MegaBookBuilder : MonoBehaviour, ITick
{
    // a short book until the screenplay sets its pages (setDiaryPages)
    public int NumPages = 4;
    public bool rebuild;
    public float page;
    public float _minPageVal;
    public List<MegaBookPage> pages = new List<MegaBookPage>();

    float turnTime = 1f;
    float targetPage;

    void Awake() { BuildPages(); }

    public float GetTurnTime() { return turnTime; }
    public void SetTurnTime(float t) { turnTime = t; }

    public void SetPage(float val, bool force)
    {
        targetPage = Mathf.Clamp(val, _minPageVal, NumPages);
        if (force) page = targetPage;
    }

    public void NextPage() { SetPage(Mathf.Floor(targetPage) + 1, false); }
    public void PrevPage() { SetPage(Mathf.Ceil(targetPage) - 1, false); }

    public void BuildPageTextures() { }

    // one page, with its object under the book, for each of NumPages
    public void BuildPages()
    {
        while (pages.Count < NumPages) pages.Add(new MegaBookPage());
        for (int i = 0; i < pages.Count; i++)
        {
            if (pages[i].obj != null) continue;
            pages[i].obj = new GameObject("Page" + i);
            pages[i].obj.transform.SetParent(transform, false);
        }
    }

    void ITick.Tick()
    {
        if (rebuild)
        {
            rebuild = false;
            BuildPages();
        }
        page = Mathf.MoveTowards(page, targetPage, turnTime > 0f ? Time.deltaTime / turnTime : float.MaxValue);
    }
}
