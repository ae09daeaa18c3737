using UnityEngine;

// 消失演出: 有効になると Animator の既定ステートを再生し、終わると isEnd
public class GMBurn : MonoBehaviour {

	Animator anim;

	void Awake() {
		anim = GetComponent<Animator>();
	}

	public bool isEnd { get { return anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; } }

	public void Begin() {
		gameObject.SetActive(true);
		anim.Play(anim.GetCurrentAnimatorStateInfo(0).shortNameHash, -1, 0.0f);
	}
}
