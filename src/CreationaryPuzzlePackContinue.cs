/*
 * Continue button: pressing it shows the pressed image and plays a sound when music is on, and
 * releasing it triggers the pack controller's OnMouseDown.
 */
using UnityEngine;

public class CreationaryPuzzlePackContinue : MonoBehaviour
{
	public CreationaryPuzzlePackController controller;
	
	public Texture2D downState;
	
	void OnMouseUp()
	{
		controller.SendMessage("OnMouseDown");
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
