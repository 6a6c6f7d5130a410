/*
 * Stretches the object's x scale and x position by how much wider the screen is than an 800 by 480
 * reference, and forces landscape orientation.
 */
using UnityEngine;

public class Multires : MonoBehaviour
{
	float referenceWidth;
	float referenceHeight;
	SpriteRenderer render;
	void Start () 
	{
		this.referenceWidth = 800f;
		this.referenceHeight = 480f;
		float horizontalScreen = Screen.width;
		float verticalScreen = Screen.height;
		Screen.orientation = ScreenOrientation.Landscape;
		render = gameObject.GetComponent<SpriteRenderer>();
		float scaleX = this.transform.localScale.x;
		// Example: on 1920 by 1080 the factor is 1.778 / 1.667, about 1.067, so an x scale of 1
		// becomes about 1.067; on an 800 by 480 screen nothing changes. Screen size is read before
		// orientation is set.
		float x = (scaleX*referenceHeight/referenceWidth) *(horizontalScreen/verticalScreen);
		this.transform.localScale = new Vector3 (x, this.transform.localScale.y, this.transform.localScale.z);
		float pos = (this.transform.localPosition.x*referenceHeight/referenceWidth)*(horizontalScreen/verticalScreen);
		this.transform.localPosition = new Vector3 (pos, this.transform.localPosition.y, this.transform.localPosition.z);

	}
}
