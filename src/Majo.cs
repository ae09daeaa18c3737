/*
 * Flies the witch from inPos to dropPos over moveSec and drops the chosen item there. It then
 * flies on to outPos over another moveSec and disables itself. Begin restarts the flight from
 * inPos with a new item, even in mid-flight. Update does not run while the component is disabled,
 * so enabled also serves as the in-flight flag that MajoMgr checks. Pausing freezes the witch in
 * place.
 */
using UnityEngine;

// 魔女: 画面外から飛んできてアイテムを落とし、反対側へ去る (飛行中だけ enabled)
public class Majo : MonoBehaviour {

	public static Majo instance = null;

	[SerializeField] Vector3 inPos = new Vector3(-3.0f, 2.8f, 0.0f);
	[SerializeField] Vector3 dropPos = new Vector3(0.0f, 2.8f, 0.0f);
	[SerializeField] Vector3 outPos = new Vector3(3.0f, 2.8f, 0.0f);
	[SerializeField] float moveSec = 1.0f;

	int itemNo;
	int step;
	float timer;
	bool flgDropItem = true;

	void Awake() {
		instance = this;
		enabled = false;
	}

	void Update() {
		if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE) {
			return;
		}
		timer += Time.deltaTime;
		// The rate is clamped to 1 so a long frame cannot overshoot the target. Example: moveSec 1
		// with timer 0.5 puts the witch halfway.
		float rate = Mathf.Min(timer / moveSec, 1.0f);
		if (step == 0) {
			transform.position = Vector3.Lerp(inPos, dropPos, rate);
			if (rate >= 1.0f) {
				DropItem();
				step = 1;
				timer = 0.0f;
			}
		} else {
			transform.position = Vector3.Lerp(dropPos, outPos, rate);
			if (rate >= 1.0f) {
				enabled = false;
			}
		}
	}

	void DropItem() {
		// Drops are suppressed after GameDead until StartStage turns them back on.
		if (!flgDropItem) {
			return;
		}
		// itemNo indexes ItemMgr's prefab list, and the same number is passed on as the ItemType.
		GameObject go = Instantiate(ItemMgr.instance.GetPrefab(itemNo), transform.position, Quaternion.identity);
		go.GetComponent<Item>().Setup((ItemType.Type)itemNo);
		Debug.Log("[majo] drop item " + (ItemType.Type)itemNo);
	}

	public void Begin(int itemNo) {
		this.itemNo = itemNo;
		step = 0;
		timer = 0.0f;
		transform.position = inPos;
		enabled = true;
	}

	public void SetDropItem(bool flgDrop) {
		flgDropItem = flgDrop;
	}
}
