/*
 * Toggles the global music flag on click, starts or stops title music when a title controller is
 * in the scene, and swaps the button texture to match. The texture present at Start is taken as
 * the on image.
 */
using UnityEngine;

public class CreationaryMenuSoundButton : MonoBehaviour {

    public Texture offState;

    Texture mOnState;

	// Use this for initialization
	void Start () 
    {
        mOnState = guiTexture.texture;
        DetectSoundState();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void DetectSoundState()
    {
        if( CreationaryMain.musicOn )
        {
            guiTexture.texture = mOnState;
        }
        else
        {
            guiTexture.texture = offState;
        }
    }

    void OnMouseUp()
    {
        CreationaryMain.musicOn = !CreationaryMain.musicOn;
        // When no title controller is found, only the flag and texture change.
        CreationaryTitleController _title = (CreationaryTitleController) FindObjectOfType( typeof(CreationaryTitleController) );
        if( _title )
        {
            if( CreationaryMain.musicOn )
            {
                _title.StartMusic();
            }
            else
            {
                _title.StopMusic();
            }
        }
        
        DetectSoundState();
    }
    
    protected void OnMouseDown()
	{
		if(CreationaryMain.musicOn) audio.Play();
	}
}
