using UnityEngine;

public class BlockColCtrl : MonoBehaviour {

	[SerializeField]
	private int noHitFrames = 3;

	private bool flgHitOff;

	private void Awake()
	{
		flgHitOff = false;
	}

	private void OnEnable()
	{
		flgHitOff = true;
		Debug.Log(gameObject.name + " flgHitOff is ON!!!!");
	}

	private void FixedUpdate()
	{
		noHitFrames--;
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
