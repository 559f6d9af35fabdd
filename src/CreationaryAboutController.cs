/*
 * Shows one page at a time from a list of page prefabs. Each change destroys the previous copy and
 * creates a fresh copy of the chosen page. GotoPage ignores out-of-range numbers, so next and
 * previous stop at the first and last pages. Clicking this object removes the shown page and then
 * the object itself.
 */
using UnityEngine;

public class CreationaryAboutController : MonoBehaviour
{
    public Transform[] pages;

    private int mCurrentPageNum;
    private Transform mCurrentPage;

	// Use this for initialization
	void Start () 
    {
        foreach (Transform page in pages)
            Destroy(page);
        UpdatePage();
	}

    public void GotoPage(int pageNum)
    {
        if (pageNum < 0 || pageNum >= pages.Length)
            return;
        mCurrentPageNum = pageNum;
        UpdatePage();
    }

    public void GotoNextPage()
    {
        GotoPage(mCurrentPageNum + 1);
    }

    public void GotoPrevPage()
    {
        GotoPage(mCurrentPageNum - 1);
    }

    private void UpdatePage()
    {
        if (mCurrentPage)
        {
            Destroy(mCurrentPage.gameObject);
            mCurrentPage = null;
        }

        // Instantiates only the prefab whose index matches the current page number.
        for (int i = 0; i < pages.Length; i++)
        {
            if (mCurrentPageNum == i)
            {
                mCurrentPage = (Instantiate(pages[i]) as Transform);
            }
        }
    }

    public int GetCurrentPageNum()
    {
        return mCurrentPageNum;
    }

    void OnMouseDown()
    {
        Destroy(mCurrentPage.gameObject);
        Destroy(gameObject);
    }
}
