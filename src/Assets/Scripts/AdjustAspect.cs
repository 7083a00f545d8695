/*
 * Sets the camera to orthographic with a wide clip range. On screens taller than 3:2, it scales
 * the orthographic size by the excess height and shifts the camera along y.
 */
using UnityEngine;

public class AdjustAspect : MonoBehaviour {
	
	private void Awake () {
		
		transform.camera.isOrthoGraphic = true;
		transform.camera.backgroundColor = Color.black;
		transform.camera.nearClipPlane = -1000;
		transform.camera.farClipPlane = 1000;
		transform.localPosition = new Vector3(0, 0, 0);
		float originalSize = transform.camera.orthographicSize;
		float ratio = (float) Screen.height/Screen.width;
		// Example: a 1080x1920 screen gives a ratio of about 1.78, so the size grows by 1920/1620,
		// about 1.19. Ratios of 1.5 or less keep the original size.
		if(ratio > 1.5F) {	
			float baseHeight = Screen.width*1.5F;
			float scale = (float) Screen.height/baseHeight;
			float newsize = originalSize*scale;
			this.transform.camera.orthographicSize = newsize;
			float ty = originalSize*(ratio/1.5F-1) - 2;
			this.transform.camera.transform.Translate(0, ty, 0);
		}
		
	}
	
}
