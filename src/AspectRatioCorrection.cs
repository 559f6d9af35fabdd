using UnityEngine;


public class AspectRatioCorrection : MonoBehaviour
{
	public static Vector2 NATIVE_RESOLUTION = new Vector2(1024f, 768f);
	private static float ASPECT_RATIO = 0f;
	private static float ORIGINAL_ASPECT_RATIO = 0f;
	public bool scaleX = true;
	public bool scaleY = false;
	private Vector3 mOriginalScale;
	
	void Awake()
	{
		// The ratios are static, so they are computed once by the first instance and shared by
		// every later one.
		if (ASPECT_RATIO == 0)
		{
			ORIGINAL_ASPECT_RATIO = NATIVE_RESOLUTION.x / NATIVE_RESOLUTION.y;
			ASPECT_RATIO = ((float) Screen.width) / ((float) Screen.height);
		}

		// No need to scale if the ratio is the same.
		if (ORIGINAL_ASPECT_RATIO != ASPECT_RATIO)
		{
			mOriginalScale = transform.localScale;
			Vector3 scale = transform.localScale;
			Vector3 position = transform.position;

			// Will stretch the object.
			if (scaleX) {
				// Divides out the screen-to-native ratio change; on a 1280x800 screen (1.6) a
				// native 1024x768 (1.333) scale of 1 becomes about 0.833.
				float meshScaleX = ((mOriginalScale.x * ORIGINAL_ASPECT_RATIO) / ASPECT_RATIO);
				scale.x = meshScaleX;
			}

			// Need to move the object to keep it aligned with the top.
			if (scaleY) {
				float meshScaleY = ((scale.y * ASPECT_RATIO) / ORIGINAL_ASPECT_RATIO);
				scale.y = meshScaleY;

				// Move it to a multiple of 1 so we can match edges.
				float offsetY;
				// An object whose rounded y is zero is shifted up by half its new height; any
				// other is shifted down by half, so the edge sits on a whole unit.
				if (Mathf.Round(position.y) == 0) {
					offsetY = Mathf.Round(position.y) + meshScaleY/2;
				} else {
					offsetY = Mathf.Round(position.y) - meshScaleY/2;
				}
				position.y = offsetY;
			}

			transform.localScale = scale;
			transform.position = position;
		}
	}
}
