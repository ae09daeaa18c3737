using UnityEngine;

// 消失演出: 有効になると Animator の既定ステートを再生し、終わると isEnd
public class GMBurn : AnmEndCtrl {

	public void Begin() {
		gameObject.SetActive(true);
		anim.Play(anim.GetCurrentAnimatorStateInfo(0).shortNameHash, -1, 0.0f);
	}
}
