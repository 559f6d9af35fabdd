// Simple script to turn iPhone touch into mouse messages.  Sends same message as Unity OnMouse* functions
using UnityEngine;

public class iPhoneMouseHandler : MonoBehaviour {
	bool mMouseDown = false;
	
	void Update () {
		if( Input.touchCount < 1 ) return;
		
		// Only the first touch is tracked; other fingers are ignored.
		if(guiTexture.HitTest(Input.GetTouch(0).position)) {
			// If the finger is on the element, forward press and release
			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				mMouseDown = true;
				SendMessage( "OnMouseDown" );
			}
			
			else if(Input.GetTouch(0).phase == TouchPhase.Ended && mMouseDown) {
				mMouseDown = false;
				SendMessage( "OnMouseUp" );
			}
		}
		
		else if(Input.GetTouch(0).phase == TouchPhase.Ended && mMouseDown) {
			mMouseDown = false;
			SendMessage( "OnMouseExit" );
		}
	}
}
