/*
 * In a web player build, removes this button unless the onKewlbox flag is set.
 */
using UnityEngine;

public class CreationaryMenuVideosButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        if( Application.isWebPlayer )
        {
            if( !CreationaryMain.onKewlbox )
            {
                Destroy( gameObject );
            }
        }
	}
}
