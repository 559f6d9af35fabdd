/*
 * On release, sends this object's name to the menu controller; on press, plays its sound if music
 * is on.
 */
using UnityEngine;

public class CreationaryMenuButton : MonoBehaviour {

	public CreationaryMenuController menuController;
	
	void Start () {
	
	}

    protected void OnMouseUp()
    {
        menuController.onButtonClick(name);
    }

    protected void OnMouseDown()
	{
		if(CreationaryMain.musicOn) audio.Play();
	}
}
