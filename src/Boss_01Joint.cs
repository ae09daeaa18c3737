/*
 * Sits on an arm segment and finds its Boss_01JointCtl in a parent on Awake. Ball-type hits
 * subtract random damage from the shared JointTotalHp, clamped at 0. It records its starting local
 * pose so reset can restore it.
 */
using UnityEngine;

public class Boss_01Joint : MonoBehaviour
{
	public Collider2D col;
	private Boss_01JointCtl jointCtl;
	private Vector3 defaultPos;
	private Quaternion defaultRot;

	void Awake()
	{
		jointCtl = GetComponentInParent<Boss_01JointCtl>();
		defaultPos = transform.localPosition;
		defaultRot = transform.localRotation;
	}

	// ボールが当たったら腕のHPを減らす(0ちょうどで破壊)
	void OnCollisionEnter2D(Collision2D other)
	{
		switch (other.gameObject.layer)
		{
			case SceneLayer.DEFAULT_BALL:
			case 19:
			case SceneLayer.REFLECTABLEBULLET:
				break;
			default:
				return;
		}
		// Hits on an arm that is already broken do nothing and play no sound.
		if (jointCtl.IsBrokenJoint)
		{
			return;
		}
		AudioManager.playSe("Effect117");
		// With a damage rate of 200, a hit removes between 1 and 3.
		float damage = Random.Range(0.5f, 1.5f) * UserData.PlayCharaInfo.getPowerDamageRate() / 100f;
		jointCtl.JointTotalHp = Mathf.Max(jointCtl.JointTotalHp - damage, 0f);
	}

	// 姿勢を初期に戻す
	public void reset()
	{
		transform.localPosition = defaultPos;
		transform.localRotation = defaultRot;
	}
}
