public class PotBonus {

	public void Init() {} // TODO fill
	public float GetBonus() { return 1.0f; } // TODO fill
	public new int GetType() { return 0; } // TODO fill
}
