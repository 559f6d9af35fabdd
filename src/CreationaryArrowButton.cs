/*
 * Arrow button that turns pages on a controller when released, and shows a hover texture while the
 * pointer is over it or pressing it.
 */
using UnityEngine;

public class CreationaryArrowButton : MonoBehaviour
{
    public CreationaryIBRController controller;
    /// <summary>
    /// Positive values go to the next page, negative values to the previous page, and zero does
    /// nothing.
    /// </summary>
    public int direction;
    
    public Texture2D overState;
    protected Texture2D normalState;

    protected void OnMouseUp()
    {
        if (direction > 0)
            controller.GotoNextPage();
        else if (direction < 0)
            controller.GotoPrevPage();
        
        OnMouseExit();
    }

    protected void OnMouseDown()
    {
        OnMouseEnter();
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
