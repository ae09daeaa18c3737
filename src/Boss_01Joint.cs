using UnityEngine;

public class Boss_01Joint : MonoBehaviour
{
	public Collider2D col;

	public void reset() {} // TODO fill
}
