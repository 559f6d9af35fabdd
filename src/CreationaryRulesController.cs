/*
 * Shows one rules page at a time by instantiating a copy of the chosen page and destroying the
 * previous copy; a click on this object closes the viewer.
 */
using UnityEngine;

public class CreationaryRulesController : MonoBehaviour
{
	// container for each of our gui images
	public Transform[] pages;
	
	private int mCurrentPageNum;
	private Transform mCurrentPage;
	
	void Start()
	{
		foreach (Transform page in pages)
		{
			Destroy(page.gameObject);
		}

		
		// mCurrentPageNum starts at 0, so the first page is shown.
		UpdatePage();
	}
	
	private void GotoPage(int pageNum)
	{
		// Out-of-range page numbers are ignored, so the current page stays shown.
		if (pageNum < 0 || pageNum >= pages.Length) return;
		
		mCurrentPageNum = pageNum;
		UpdatePage();
	}
	
	private void UpdatePage()
	{
		if (mCurrentPage)
		{
			Destroy(mCurrentPage.gameObject);
			mCurrentPage = null;
		}
		
		for (int i = 0; i < pages.Length; i++)
		{
			if (mCurrentPageNum == i)
			{
				mCurrentPage = (Transform)Instantiate(pages[i]);
			}
		}
	}
	
	public int GetCurrentPageNum()
	{
		return mCurrentPageNum;
	}
	
	void OnMouseDown()
	{
		// when we are hit, destroy the viewer then ourselves
		Destroy(mCurrentPage.gameObject);
		Destroy(gameObject);
	}
}
