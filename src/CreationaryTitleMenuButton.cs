using UnityEngine;

/// <summary>
/// A title-screen button. Pressing shows the over state; releasing reports the button's GameObject
/// name and restores the texture.
/// </summary>
public class CreationaryTitleMenuButton : MonoBehaviour
{
	public CreationaryTitleController titleController;
	
	public Texture2D overState;
	protected Texture2D normalState;
	
	protected void OnMouseUp()
	{
		// problem with OnMouseUp: If "continue" button is clicked and then mouse-button-up...OnMouseUp is called on NEW OBJECT!
		titleController.onButtonClick(name);
		OnMouseExit();
	}

	protected void OnMouseDown()
	{
		OnMouseEnter();
		
		// Bail out if music's off
		if(!CreationaryMain.musicOn)
			return;
			
		audio.Play();
	}
	
	protected void OnMouseEnter()
	{
		// The normal texture is captured on first hover, so it must already be set on the
		// GUITexture at that point.
		if (!normalState)
		{
			normalState = (Texture2D)guiTexture.texture;
		}
		
		guiTexture.texture = overState;
	}
	
	protected void OnMouseExit()
	{
		guiTexture.texture = normalState;
	}
}
