/*
 * Menu button that sends its GameObject name to the controller on release, shows a hover texture,
 * and plays its audio on press when music is on.
 */
using UnityEngine;

public class CreationaryCTAMenuButton : MonoBehaviour 
{
    public CreationaryCTAController controller;
    
    public Texture2D overState;
    protected Texture2D normalState;

    protected void OnMouseUp()
    {
        // The controller receives only this name, so renaming the GameObject affects which action
        // runs.
        controller.onButtonClick(this.name);
    }
    
    protected void OnMouseDown()
    {
        OnMouseEnter();
        if (CreationaryMain.musicOn)
            audio.Play();
    }

    protected void OnMouseEnter()
    {
        if (!normalState)
            normalState = guiTexture.texture as Texture2D;
        guiTexture.texture = overState;
    }

    protected void OnMouseExit()
    {
        guiTexture.texture = normalState;
    }
}
