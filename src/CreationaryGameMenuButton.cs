/// <summary>
/// Works as the in-game menu button: pressing shows the down texture and plays a click when music
/// is on. Releasing spawns the menu, sets the shared menuDisplayed flag that the controller polls,
/// restores the up texture and pauses the controller if one was found.
/// </summary>
public class CreationaryGameMenuButton : UnityEngine.MonoBehaviour {
	public UnityEngine.Texture2D downState;
	
	public static bool menuDisplayed;
	
	private UnityEngine.Texture mUpState;
	private CreationaryGameController mController;

	// Use this for initialization
	void Start () {
		mUpState = guiTexture.texture;
		
		mController = (CreationaryGameController)UnityEngine.GameObject.FindObjectOfType(typeof(CreationaryGameController));
	}
	
	void OnMouseUp(){
		UnityEngine.GameObject.Instantiate(CreationaryMain.gameMenu);
		menuDisplayed = true;
		guiTexture.texture  = mUpState;
		if(mController){
			mController.PauseGame();
		}
	}
	
	void OnMouseDown(){
		guiTexture.texture  = downState;
		if (CreationaryMain.musicOn) {
			audio.Play();
		}
	}
}
