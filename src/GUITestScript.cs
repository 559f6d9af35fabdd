using UnityEngine;

/// <summary>
/// Draws a fixed block of text inside an IMGUI scroll view.
/// </summary>
public class GUITestScript : MonoBehaviour 
{
	public GUISkin customSkin;
	
	// Declare variables for the size and positions of the elements.
	Rect mScrollRect;
	Rect mTextRect;
	GUIContent mContent;
	
	// We also need a scroll position to track what the current scrolled position is.
	Vector2 mScrollPosition = Vector2.zero;
	
	public const string RULES_TEXT = "TEST TEXT\n\n\n" +
		"TEST TEXT\n\n\n" +
		"TEST TEXT\n\n\n" +
		"TEST TEXT\n\n\n\n\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT\n\n" +
		"TEST TEXT";
	
	// Use this for initialization
	void Start ()
	{
		mScrollRect = new Rect( 0,  0, 1024, 768 );
		mContent = new GUIContent( RULES_TEXT );
		// The content rect is a copy of the viewport, so the scrolled area is exactly 1024 × 768.
		mTextRect = new Rect( mScrollRect );	// 1024 seems a little wide for text, but ok for viewport
	}
	
	// Each time the view is rendered, the OnGUI function will get called.
	void OnGUI ()
	{
		
		// Begin the scroll view and save what it returns into the scrollPosition variable.
		mScrollPosition = GUI.BeginScrollView (mScrollRect, mScrollPosition, mTextRect);
		
		// We just add a single label to go inside the scroll view. Note how the
		// scrollbars will work correctly with wordwrap.
		GUI.Label (mTextRect, mContent);
		
		// When we are done, we need to end the scroll view and begin the next.
		GUI.EndScrollView();
	}
}
