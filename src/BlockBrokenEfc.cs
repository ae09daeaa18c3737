/*
 * Removes its object once the animator's base layer state has almost finished playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockBrokenEfc : MonoBehaviour {

	public Animator anim;

	// Use this for initialization
	IEnumerator Start()
	{
		// WaitWhileのバグなのかフレーム１回待たないと効かない？
		yield return 0;

		// Polls each frame until normalized time reaches 0.99.
		yield return new WaitWhile(() => anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f);

		Destroy(gameObject);
	}
}
