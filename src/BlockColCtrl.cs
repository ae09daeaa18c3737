/*
 * Makes a block ignore ordinary balls for noHitFrames physics steps each time this component is
 * enabled; Block.Collision checks IsNoHitFrame, and the component disables itself once the count
 * runs out.
 */
using UnityEngine;

public class BlockColCtrl : MonoBehaviour {

	[SerializeField]
	private int noHitFrames = 3;
	private int noHitCount;

	private bool flgHitOff;

	private void Awake()
	{
		flgHitOff = false;
	}

	private void OnEnable()
	{
		flgHitOff = true;
		noHitCount = noHitFrames;
		Debug.Log(gameObject.name + " flgHitOff is ON!!!!");
	}

	private void FixedUpdate()
	{
		noHitCount--;
		if( noHitCount <= 0 ) {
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
