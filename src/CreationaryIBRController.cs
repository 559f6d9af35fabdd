public class CreationaryIBRController : UnityEngine.MonoBehaviour {
	public UnityEngine.Transform[] pages;
	
	int mCurrentPageNum;
	UnityEngine.Transform mCurrentPage;
	// Use this for initialization
	void Start () {
		UpdatePage();
	}
		
	/* @brief Changes the page that is being displayed
	 * @param pageNum The 0-based index of the page to display; better to use variant: GotoNextPage
	 */
	public void GotoPage(int pageNum) {
		if(pageNum < 0){
			pageNum = pages.Length -1;
		}else if(pageNum >= pages.Length){
			pageNum = 0;
		}
		mCurrentPageNum = pageNum;
		UpdatePage();
	}
	
	public void GotoNextPage() {
		GotoPage(mCurrentPageNum + 1);
	}
	
	public void GotoPrevPage() {
		GotoPage(mCurrentPageNum - 1);
	}
	
	/// <summary>
	/// Destroys the shown page before creating the new one, so only one page copy exists at a time.
	/// </summary>
	void UpdatePage() {
		if(mCurrentPage) {
			UnityEngine.GameObject.Destroy(mCurrentPage.gameObject);
			mCurrentPage = null;
		}
		
		for (int i = 0; i < pages.Length; ++i) {
			if(mCurrentPageNum == i) {
				mCurrentPage = (UnityEngine.Transform)UnityEngine.GameObject.Instantiate(pages[i]);
			}
		}
	}
	
	/* @brief Gets the 0-based index for the page that this IBR is currently displaying
	 */
	public int GetCurrentPageNum() { return mCurrentPageNum; }
		
	/// <summary>
	/// Clicking closes the help screen, removing the page and this controller.
	/// </summary>
	void OnMouseDown() {
		UnityEngine.GameObject.Destroy(mCurrentPage.gameObject);
		UnityEngine.GameObject.Destroy(gameObject);
	}
}
