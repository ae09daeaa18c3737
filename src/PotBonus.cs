/// <summary>
/// Pot bonus state: a type that selects its prefab and a score multiplier, which Init resets to 1.
/// </summary>
public class PotBonus {

	int type;		// 0: ボーナスなし (GimmicMgr.GetPotBonusPrefab の番号)
	float bonus = 1.0f;	// スコア倍率

	public void Init() {
		type = 0;
		bonus = 1.0f;
	}
	public float GetBonus() { return bonus; }
	public new int GetType() { return type; }
}
