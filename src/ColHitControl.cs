/*
 * Opens a no-hit window each time it is enabled, reported by IsNoHitFrame until enough physics
 * steps pass.
 */
using UnityEngine;

public class ColHitControl : MonoBehaviour {

	private int noHitFrames;
	public int noHitMaxFrames = 3;

	private bool flgHitOff;

	private void Awake()
	{
		flgHitOff = false;
	}

	private void OnEnable()
	{
		flgHitOff = true;
		noHitFrames = noHitMaxFrames;
	}

	private void FixedUpdate()
	{
		noHitFrames--;
		// With the default 3, the window closes on the third FixedUpdate.
		if( noHitFrames <= 0 ) {
			flgHitOff = false;
			enabled = false;
		}
	}

	public bool IsNoHitFrame()
	{
		return flgHitOff;
	}

	public void Setup()
	{
		enabled = true;
	}
}
