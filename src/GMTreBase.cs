using UnityEngine;

public class GMTreBase : MonoBehaviour {

	protected void Start() {} // TODO fill
	protected void Update() {} // TODO fill

	protected bool isRemainTime() { return false; } // TODO fill
	protected void SetRemainTime() {} // TODO fill

	public virtual void Setup(float v0, float v1, float v2) {} // TODO fill
}
