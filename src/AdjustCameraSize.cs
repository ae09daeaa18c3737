/*
 * Enlarges an orthographic camera's size on screens taller than 1.7 times their width, so the
 * horizontal view of the base aspect still fits.
 */
using UnityEngine;

public class AdjustCameraSize : MonoBehaviour
{

	[SerializeField] private Camera camera;
	[SerializeField] private Vector2 baseAspect = new Vector3 (7f, 10f);
	[SerializeField] private float defaultSize = 5f;

	public float rate = 1.0f;

	public void adjustCamera()
	{
		if (camera == null) {
			camera =  this.gameObject.GetComponent<Camera>();
			if (camera == null) {
				return;
			}
		}

		float width = 0f;
		float height = 0f;

		width = 	Screen.width;
		height = Screen.height;

		// Wider screens leave the camera size and rate unchanged.
		if (height / width > 1.7f) {
			float baseRadio = baseAspect.x / baseAspect.y;
			float radio = (width / height);
			// For 1080x2160 with base 7:10, rate is 0.7/0.5 = 1.4, so a default size of 5 becomes
			// 7.
			rate = 1f / (radio / baseRadio);
			camera.orthographicSize = defaultSize * rate;
		} 
	}
}
