/*
 * Reports when the current state on Animator layer 0 has played through once, with normalized time
 * reaching 1.
 */
using UnityEngine;

// 有効になると Animator の既定ステートを再生し、終わると isEnd
public class AnmEndCtrl : MonoBehaviour {

	protected Animator anim;

	void Awake() {
		anim = GetComponent<Animator>();
	}

	public bool isEnd { get { return anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; } }
}
