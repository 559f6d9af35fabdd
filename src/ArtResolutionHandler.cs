/*
 * Picks one of two textures for this object's GUITexture at wake-up, using a local flag, and drops
 * the reference to the texture it did not choose.
 */
using UnityEngine;

public class ArtResolutionHandler : MonoBehaviour
{
        public Texture2D highResArt;
        public Texture2D lowResArt;
	
        void Awake()
        {
                bool highRes = true;


                if (highRes)
                {
                        guiTexture.texture = highResArt;
                        lowResArt = null;
                }
                else
                {
                        guiTexture.texture = lowResArt;
                        highResArt = null;
                }	
        }
}
