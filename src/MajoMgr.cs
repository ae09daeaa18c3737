/*
 * Decides when the witch appears. UpdateMajo takes the remaining stage seconds and acts only when
 * that value changes. It skips while the per-stage cap is reached or a witch is already flying.
 * Otherwise, it rolls the first chance row that matches the current start type and covers that
 * second. A miss raises a counter, and once the counter reaches noCreateTimeCountMax the witch
 * appears anyway. The item comes from the start type's item list, weighted by the row covering the
 * same second.
 */
using UnityEngine;

// 魔女の出現管理: 残り秒が変わるごとに魔女テーブルで抽選する
public class MajoMgr : MonoBehaviour {

	public static MajoMgr instance = null;

	StartType.Type startType;	// 魔女テーブルの rangeType もこの番号
	int oldSec;
	int createNum;
	int noCreateCount;

	void Awake() {
		instance = this;
	}

	public void StartStage(bool flgEndArea, int stageSec) {
		startType = flgEndArea ? StartType.Type.END_AREA : StartType.Type.NORMAL;
		// Starting from the stage's full seconds means a first call with that same value does
		// nothing.
		oldSec = stageSec;
		createNum = 0;
		noCreateCount = 0;
		Majo.instance.SetDropItem(true);
	}

	// ステージ開始時のエクステンド (EXTEND リストの先頭)
	public void MajoStartStageExtend() {
		Majo.instance.Begin(MajoDataTable.GetStartList(StartType.Type.EXTEND).itemIdList[0]);
	}

	public void UpdateMajo(int remainSec) {
		if (remainSec == oldSec) {
			return;
		}
		oldSec = remainSec;
		if (createNum >= MajoDataTable.instance.createMax || Majo.instance.enabled) {
			return;
		}
		foreach (CMajoPer majoPer in MajoDataTable.GetMajoPerList()) {
			if (majoPer.rangeType != (int)startType || remainSec < majoPer.rangeMin || remainSec > majoPer.rangeMax) {
				continue;
			}
			// Example: per 30 gives a 30% chance on that second; per 100 always succeeds.
			bool flgCreate = Random.Range(0, 100) < majoPer.per;
			if (!flgCreate) {
				noCreateCount++;
				// Only rolls on matching rows count as misses. Example: with a maximum of 3, the
				// third consecutive miss forces a spawn.
				flgCreate = noCreateCount >= MajoDataTable.instance.noCreateTimeCountMax;
			}
			if (flgCreate) {
				noCreateCount = 0;
				createNum++;
				Majo.instance.Begin(CalcItemNo(remainSec));
			}
			// Only the first matching row is used, whether or not it spawned a witch.
			return;
		}
	}

	// 出現アイテム群(StartList)の中から残り秒の確率表で選ぶ
	int CalcItemNo(int remainSec) {
		CMajoStartList startList = MajoDataTable.GetStartList(startType);
		// If no row matches, the first item in the list is used.
		int idx = 0;
		foreach (CMajoItemPer itemPer in MajoDataTable.GetItemPerList()) {
			if (itemPer.rangeType != (int)startType || remainSec < itemPer.rangeMin || remainSec > itemPer.rangeMax) {
				continue;
			}
			int total = 0;
			for (int i = 0; i < startList.num; ++i) {
				total += itemPer.perList[i];
			}
			int rnd = Random.Range(0, total);
			// The last item is taken without a subtraction. Example: weights [50, 30, 20] with rnd
			// 65 give 15 after the first weight and -15 after the second, so idx is 1.
			for (idx = 0; idx < startList.num - 1; ++idx) {
				rnd -= itemPer.perList[idx];
				if (rnd < 0) { break; }
			}
			break;
		}
		return startList.itemIdList[idx];
	}
}
