/*
 * Moves a cannon bullet with its Rigidbody2D; it registers with PCBulletAndBallMgr in Start and
 * unregisters in OnDestroy. Setup gives the launch velocity and an optional after-image prefab,
 * spawned every aftEfcCreateTime seconds of unpaused time. The bullet destroys itself on any
 * collision, at y 5.0 or higher, or once it stops rising or nearly stops.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer sprRnd;

	[SerializeField]
	private Rigidbody2D rb;

	private GameObject afterEffectPrefab;
	private float aftEfcCreateTime; // 残像の生成間隔
	private float aeBeginTime;

	protected float elapsedTime; // コンストラクタからの経過時間[Sec]
	private GameSystem.GameState oldState = GameSystem.GameState.PLAY;
	private bool isPause = false;
	private bool backPause = false;

	public int afterImagePlayAnimationIdx; //残像の色を決める
	private float InitSpeed; // 初期速度
	private Vector2 pauseStartVelocity = Vector2.zero; // ポーズ開始時の速度

	void Start()
	{
		PCBulletAndBallMgr.Instance.AddCannonBulletList(gameObject);
	}

	void Update ()
	{
		if( pause() ) { return; }

		UpdateAfterEffect();

		if (transform.position.y >= 5.0f)
		{
			Destroy(gameObject);
		}
		// A y velocity of zero or below means the bullet is no longer rising; both components
		// under 0.01 catches a near stop.
		if (rb.velocity.y <= 0.0f || (Mathf.Abs(rb.velocity.x) < 0.01f && Mathf.Abs(rb.velocity.y) < 0.01f))
		{
			Destroy(gameObject);
		}
		elapsedTime += Time.deltaTime;
	}

	void UpdateAfterEffect()
	{
		if ( afterEffectPrefab == null) { return; }

		float dif = elapsedTime - aeBeginTime;

		if ( dif >= aftEfcCreateTime) {
			Vector3 pos = transform.position; // Bulletの場所に（自身の子にしない）

			// 残像生成
			GameObject afterEffect = Instantiate(afterEffectPrefab, pos, Quaternion.identity);
			Animator anim = afterEffect.GetComponent<Animator>();
			if ( anim != null) {
				// The state name pads the index to two digits, so 3 plays "PCBulletAfterImage_03".
				anim.Play("PCBulletAfterImage_" + afterImagePlayAnimationIdx.ToString("D2"));
			}

			aeBeginTime = elapsedTime; // dif が大きい時の鈍重さを抑えるため本来の値より若干ズラす
		}
	}

	void OnCollisionEnter2D( Collision2D col )
	{
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		PCBulletAndBallMgr.Instance.RemoveCannonBulletList(gameObject);
	}

	// 砲弾の初期加速
	// spd: 初速ベクトル
	// aftEfcPrefab: 残象に使用するプレファブ
	// aftEfcCreateTime: 残象生成頻度
	public void Setup( Vector3 spd, GameObject aftEfcPrefab, float aftEfcCreateTime )
	{
		InitSpeed = spd.magnitude; // 初期速を格納しておく

		rb.velocity = spd;

		this.afterEffectPrefab = aftEfcPrefab;
		this.aftEfcCreateTime = aftEfcCreateTime;
		this.aeBeginTime = elapsedTime; // 開始時間
	}

	/// <summary>
	/// backPause holds the previous frame's pause state. On the first paused frame the velocity is
	/// saved, it is held at zero while paused, and it is restored on the first unpaused frame.
	/// </summary>
	protected bool pause()
	{
		isPause = false;
		if( GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE ) { isPause = true; }
		if( isPause ) {
			// ポーズ開始時に速度ベクトルを格納する
			if( backPause == false ) {
				pauseStartVelocity = rb.velocity;
			}

			// ポーズ中は停止させる
			rb.velocity = Vector2.zero;

			backPause = true;
			return true;
		}

		// ポーズ解除された瞬間に速度を戻す
		if( backPause ) {
			rb.velocity = pauseStartVelocity;
		}

		backPause = false;
		return false;
	}
}
