/*
 * Stretches a sprite's x scale and x position from an 800 by 480 design to the current screen's
 * aspect ratio, once at start.
 */
using UnityEngine;

public class Multires : MonoBehaviour {

	private float designWidth;
	private float designHeight;
	private SpriteRenderer render = null;
	void Start ()
	{
		designWidth = 800f;
		designHeight = 480f;
		float width = Screen.width;
		float height = Screen.height;

		Screen.orientation = ScreenOrientation.AutoRotation;

		render = GetComponent<SpriteRenderer>();


		float w = transform.localScale.x;
		
		// With w = 1 on a 1920 by 1080 screen, the factor is 0.6 × 1.778 ≈ 1.067. On an 800 by 480
		// screen it stays at 1.
		float XScale = ((w*designHeight)/designWidth)* (width/height);   // Scale Factor
		transform.localScale = new Vector3 (XScale, transform.localScale.y, transform.localScale.z);
				
		
		float xposAdjust =  (transform.localPosition.x * designHeight)/designWidth  * (width/height); 
		transform.localPosition = new Vector3 (xposAdjust, transform.localPosition.y, transform.localPosition.z);

	}
}
