/*
 * A toggle button: clicking any of its own GUITextures flips its selected state and swaps
 * stateTexture between two images, and the pack controller reads and sets that state.
 */
using UnityEngine;

public class CreationaryPuzzlePackSelector : MonoBehaviour
{
	public Texture2D stateSelected;
	public Texture2D stateDeselected;
	
	public GUITexture stateTexture;
	public GUIText puzzlePackName;
	
	private bool mSelected;
	private bool mPressed;
	
	void Start()
	{
	}
	
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			foreach (GUITexture child in GetComponentsInChildren<GUITexture>(false))
			{
				if (child.HitTest(Input.mousePosition))
				{
					mPressed = true;
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			foreach (GUITexture child in GetComponentsInChildren<GUITexture>(false))
			{
				// A toggle needs both the press and the release over a child; releasing elsewhere
				// only clears mPressed.
				if (child.HitTest(Input.mousePosition) && mPressed)
				{
					SetSelected(!mSelected);
				}
			}
			mPressed = false;
		}
	}
	
	public void SetSelected(bool _value)
	{
		mSelected = _value;
		
		if (mSelected)
		{
			stateTexture.texture = stateSelected;
		}
		else
		{
			stateTexture.texture = stateDeselected;
		}
	}
	
	public bool GetSelected()
	{
		return mSelected;
	}
}
