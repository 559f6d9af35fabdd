using UnityEngine;

/// <summary>
/// The release is passed up to a parent's OnMouseDown, such as the rules viewer, which closes
/// itself.
/// </summary>
public class CreationaryRulesButton : MonoBehaviour
{
	public Texture2D downState;
	
	void OnMouseUp()
	{
		// problem with OnMouseUp: If "continue" button is clicked and then mouse-button-up...OnMouseUp is called on NEW OBJECT!
		SendMessageUpwards("OnMouseDown");
	}
	
	void OnMouseDown()
	{
		guiTexture.texture = downState;
		// Bail out if music's off
		if(!CreationaryMain.musicOn)
			return;
			
		audio.Play();
	}
}
