/// <summary>
/// Pins the object flush to the left screen edge when its x rounds to 0, otherwise to the right
/// edge, offset by half its width.
/// </summary>
public class CreationaryGameSidebar : UnityEngine.MonoBehaviour {
	// Use this for initialization
	void Start () {
		var position = transform.position;
	
		if (System.Math.Round(position.x) == 0) {
			position.x = 0 + transform.localScale.x / 2;
		} else {
			position.x = 1 - transform.localScale.x / 2;
		}
		
		transform.position = position;
	}
}
