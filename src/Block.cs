/*
 * Runs one breakable block in a brick-breaker stage: it sorts each collision by layer, decides
 * whether the hit only damages the block or breaks it, and pays out score through the combo and
 * pot bonus objects held by GameSystem. Setup assigns info and HP; if Setup was not called before
 * Start, DbgSetup loads the blockTypeID entry instead. Update drives a small sprite animator with
 * NORMAL, LOOP and HIT modes, measured against an elapsedTime that stops while the game is paused.
 * On a break the block removes itself from BlockList before scoring, then spawns effects and
 * possibly an item, and uses the live block count to start the last-block effect or report stage
 * clear. BlockColCtrl supplies a short no-hit window that ordinary balls respect.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	[SerializeField]
	private GameObject blockLastEfcPrefab;
	[SerializeField]
	private Vector3 blockLastEfcAdjust;
	[SerializeField]
	private GameObject blockBrokenEfcPrefab;
	[SerializeField]
	private GameObject[] blockBrokenEfcPrefabList;
	[SerializeField]
	private GameObject hit2FearPrefab;

	[SerializeField]
	private Sprite spNormal;
	[SerializeField]
	private Sprite spNormal1;
	[SerializeField]
	private Sprite[] spLoopList;
	[SerializeField]
	private Sprite[] spHitList;

	[SerializeField]
	private float anmChgTime = 0.025f;
	[SerializeField]
	private float fearSec = 1.0f;

	[SerializeField]
	public bool isMagnification = false; // 拡大フラグ

	[SerializeField]
	private int createItemBlockLives = 5; // 何個ブロックが残っていたらドロップするか

	[SerializeField]
	private int blockTypeID; // ゲーム突入後テスト用

	private SpriteRenderer sr;
	private BlockColCtrl bcc;

	public BlockInfoTable.BlockInfo _info;
	/// <summary>
	/// The setter also derives penetType: an ETERNAL hpType gets SUPER and every other hpType gets
	/// NORMAL. Setup and DbgSetup both assign through it.
	/// </summary>
	public BlockInfoTable.BlockInfo info
	{
		set {
			_info = value;
			//
			var pt = PENETRATION_TYPE.Type.NORMAL;
			if( _info.hpType == (int)BlockEnum.HPType.ETERNAL ) { pt = PENETRATION_TYPE.Type.SUPER; }
			penetType = pt;
		}
		get { return _info; }
	}
	public BlockEnum.HPType hpType { get { return (BlockEnum.HPType)info.hpType; } }
	public BlockEnum.BlockType type { get { return (BlockEnum.BlockType)info.type; } }

	public enum AnmType {
		NORMAL,
		LOOP,
		HIT,
		NUM
	}
	private AnmType anmType = AnmType.NORMAL;
	private int anmIdx = 0;
	/// <summary>
	/// Frame count per AnmType, indexed by the enum value. It is filled only in InitAnime during
	/// Start, so until then every count is 0 and any SetAnim call falls back to NORMAL.
	/// </summary>
	private int[] anmNumList = new int[(int)AnmType.NUM];
	/// <summary>
	/// anmBeginTime is when the last frame advanced; anmBeginTimer is when the current LOOP began
	/// and is compared against anmSec.
	/// </summary>
	private float anmBeginTime = 0.0f;
	private float anmSec = 0.0f;
	private float anmBeginTimer = 0.0f;

	public bool isStageClear { get { return info.flgStageClear; } }
	public int hitScore { get { return info.hitScore; } }
	public int brokenScore { get { return info.brokenScore; } }
	public int brokenCreateId { get { return info.brokenCreateId; } }
	public string hitSEName { get { return info.hitSEName; } }
	public string brokenSEName { get { return info.brokenSEName; } }
	private string GetHitSE()
	{
		return hitSEName;
	}
	private string[] seBlockBrokenList = {
		"Effect31",
		"Effect31",
		"Effect32",
		"Effect33",
		"Effect34",
		"Effect35",
		"Effect36",
		"Effect37",
		"Effect38",
		"Effect39"
	};
	/// <summary>
	/// Block types other than NORMAL use their own brokenSEName. NORMAL blocks index
	/// seBlockBrokenList by cmb.Get(), clamped to the last entry: a value of 3 gives "Effect33",
	/// and 15 gives index 9, "Effect39". BrokenBlock calls this after cmb.Add(1).
	/// </summary>
	private string GetBrokenSE(Combo cmb)
	{
		if( type != BlockEnum.BlockType.NORMAL ) {
			return brokenSEName;
		}

		int idx = cmb.Get();
		if( idx >= seBlockBrokenList.Length ) { idx = seBlockBrokenList.Length - 1; }
		string se = seBlockBrokenList[idx];
		return se;
	}

	public int HP { get; set; }
	public PENETRATION_TYPE.Type penetType { get; set; }
	public int id { get; set; }

	private bool flgSetup = false;

	private float elapsedTime = 0.0f; // コンストラクタからの経過時間[Sec]
	private GameSystem.GameState oldState = GameSystem.GameState.PLAY;

	void Awake()
	{
		// HP starts at 1 so the block has a valid value before Setup or DbgSetup runs.
		Init();

		// コンポーネントのGet
		sr = GetComponent<SpriteRenderer>();
		bcc = GetComponent<BlockColCtrl>();
	}
	// Use this for initialization
	void Start()
	{
		SetAnim(AnmType.NORMAL);
		InitAnime();
		DbgSetup();
	}

	// Update is called once per frame
	void Update()
	{
		// elapsedTime does not advance during pause, so animation timers resume where they
		// stopped.
		if( pause() ) { return; }

		UpdateAnmTime();
		UpdateAnim();
		elapsedTime += Time.deltaTime;
	}
	void InitAnime()
	{
		anmNumList[(int)AnmType.NORMAL] = 1;
		anmNumList[(int)AnmType.LOOP] = spLoopList.Length;
		anmNumList[(int)AnmType.HIT] = spHitList.Length;
	}

	void UpdateAnmTime()
	{
		// Only a timed LOOP expires here. HIT ends itself in UpdateAnim after its last frame, and
		// an anmSec of 0 keeps LOOP running until another SetAnim call. With fearSec 1.0, NORMAL
		// returns after one second of unpaused time.
		if( anmType == AnmType.NORMAL ) { return; }
		if( anmType == AnmType.HIT ) { return; }
		if( anmSec == 0.0f ) { return; }

		float dif = elapsedTime - anmBeginTimer;
		if( dif >= anmSec ) {
			SetAnim(AnmType.NORMAL);
			anmSec = 0.0f;
		}
	}
	void UpdateAnim()
	{
		if( anmType == AnmType.NORMAL ) { return; }

		float dif = elapsedTime - anmBeginTime;
		// With anmChgTime 0.025 and a dif of 0.06, two frames advance in this call. The 0.01 left
		// over is not carried forward, because anmBeginTime is reset to elapsedTime.
		while( dif >= anmChgTime ) {
			anmIdx++;
			// LOOP wraps back to frame 0; HIT stops here and shows the static NORMAL sprite
			// instead.
			if( anmIdx >= GetAnmNum() ) {
				anmIdx = 0;
				if( anmType == AnmType.HIT ) {
					SetAnim(AnmType.NORMAL);
					return;
				}
			}
			sr.sprite = GetAnmSprite(anmIdx);

			dif -= anmChgTime;
			anmBeginTime = elapsedTime; // dif が大きい時の鈍重さを抑えるため本来の値より若干ズラす
		}
	}

	int GetAnmNum()
	{
		return anmNumList[(int)anmType];
	}

	Sprite GetAnmSprite(int anmIdx)
	{
		// In NORMAL mode, spNormal1 is shown while HP is above 1 and spNormal once HP is 1 or
		// less. Callers keep anmIdx below the current frame count.
		Sprite sprite = spNormal;
		if( anmType == AnmType.NORMAL ) {
			sprite = spNormal;
			if( HP > 1 ) {
				sprite = spNormal1;
			}
		}
		else if( anmType == AnmType.LOOP ) {
			sprite = spLoopList[anmIdx];
		}
		else {
			sprite = spHitList[anmIdx];
		}
		return sprite;
	}
	///<summary>
	///type:    アニメーションタイプ
	///anmSec:  type==AnmType.LOOPの場合、LOOP機能停止時間[Sec]
	///</summary>
	public void SetAnim(AnmType type, float anmSec = 0.0f)
	{
		anmType = type;
		anmIdx = 0;

		bool flg = false;
		if( anmType == AnmType.NORMAL ) { flg = true; }
		// A mode with no frames, such as an empty sprite list or a call before InitAnime, is
		// turned into NORMAL, so UpdateAnim never indexes an empty array.
		if( GetAnmNum() == 0 ) { flg = true; }
		if( flg ) {
			anmType = AnmType.NORMAL;

			sr.sprite = GetAnmSprite(0);

			return;
		}
		sr.sprite = GetAnmSprite(0);
		// Both the frame clock and the LOOP duration clock start at the current time.
		anmBeginTime = elapsedTime;
		this.anmSec = anmSec; // anmSec==0.0fならば、LOOPは無限に実施される
		anmBeginTimer = elapsedTime;
	}

	/*
		OnTrrigerEnter2D もしくは OnCollisionEnter2Dいずれかが呼ばれる。
		必要最小限の物を投げておきたいので、それぞれでパラメータを整理してCollisionを呼ぶ
	*/
	void OnTriggerEnter2D( Collider2D other )
	{
		Collision(other.gameObject);
	}
	void OnCollisionEnter2D( Collision2D col )
	{
		Collision(col.gameObject);
	}

	// 初期化
	public void Init()
	{
		id = 0;

		HP = 1;
	}

	/// <summary>
	/// Cannon bullets only trigger the LOOP animation and do no damage. Layers other than Ball,
	/// EBullet and LaserGun are logged and ignored, and a Ball with a parent transform is ignored.
	/// </summary>
	void Collision(GameObject hitGameObject)
	{
		// ねこ砲に対するスーパーレインボーか
		if( hitGameObject.layer == LayerMask.NameToLayer("CannonBullet") ) {
			SetAnim(AnmType.LOOP, fearSec);
			return;
		}

		if( hitGameObject.layer != LayerMask.NameToLayer("Ball") &&
			hitGameObject.layer != LayerMask.NameToLayer("EBullet") &&
			hitGameObject.layer != LayerMask.NameToLayer("LaserGun")
		) {
			Debug.Log("Error! invalid Layer!!!" + LayerMask.LayerToName(hitGameObject.layer));
			return;
		}

		// Ballでかつ子供
		if( hitGameObject.layer == LayerMask.NameToLayer("Ball") && hitGameObject.transform.parent != null ) { return; }

		/*
			ブロックが当たったのが攻撃オブジェクトだった場合
			一発ブロックを踏んだらCollisionは数フレームかかるようで、
			１発ブロックが２発削れるような状態になってしまう。
			そのため、当たり判定の最小のフレーム数を守るように当たり判定を止めてみる
		*/
		Ball ball = hitGameObject.GetComponent<Ball>();
		// For a ball whose FlgSuperMagic is eFlgSuperMagic_Not, the hit is dropped during
		// BlockColCtrl's no-hit window, or if this ball has already broken a block (counter of 1
		// or more). Super-magic balls skip both checks, so they can break several blocks in a row.
		// The counter is incremented after each break.
		int blockBroken = 0;
		if( ball != null ) {
			blockBroken = ball.GetBlockBroken();
			if( ball.FlgSuperMagic == Ball.eFlgSuperMagic_Not ) {
				if( bcc.IsNoHitFrame() ) { return; }

				if( blockBroken >= 1 ) { return; }
			}
		}
		//

		int plNo, score;
		score = 0;
		plNo = 0;
		// A true result means the block survives. For any hpType except ETERNAL, BrokenBlockScore
		// is passed through the combo's CalcScore without incrementing the combo; then the hit
		// sound and the HIT animation play.
		if( Hit2Damage(hitGameObject.layer, ball) ) {
			// ブロック削れペナルティ戦略攻撃に修正
			// スーパーレインボーの場合、耐久ブロックを貰えるスコアを消滅する
			if( hpType != BlockEnum.HPType.ETERNAL ) {
				score += BrokenBlockScore();
				var cmb = GameSystem.instance.GetCombo(plNo);
				score = cmb.CalcScore(score);
				GameSystem.instance.AddScore(plNo, score); // ペナルティ
			}

			string se = GetHitSE();
			AudioManager.playSe(se);
			SetAnim(AnmType.HIT);
			return;
		}
		// BrokenBlock returns true only when no live blocks remain; the object that made the hit
		// is then destroyed as well. On any other break, hit2FearPrefab is spawned 0.112 units
		// below the block.
		bool flgStageClear = BrokenBlock();
		if( flgStageClear ) {
			Destroy(hitGameObject); // 足場の場合がある
		}
		else {
			// 不死身ブロックのエフェクト処理
			Vector3 pos = gameObject.transform.position;
			pos.y = pos.y - 0.112f;
			Instantiate(hit2FearPrefab, pos, Quaternion.identity);
		}
		if( ball != null ) {
			ball.SetBlockBroken(blockBroken + 1);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Returns true when the block survives and false when it breaks. LaserGun always breaks the
	/// block, ETERNAL included. An ETERNAL block survives unless the ball is Cookie. Any other
	/// block loses 1 HP and breaks at 0. An Air or Cookie ball also breaks a block that still has
	/// HP, first adding BrokenBlockScore times the remaining HP: with HP 3 and a base of 100, HP
	/// becomes 2 and 200 goes through CalcScore before BrokenBlock scores the break itself.
	/// </summary>
	bool Hit2Damage(int layerId, Ball ball)
	{
		var flType = GamePlayer.GetFlipperPenetationType();

		if( layerId == LayerMask.NameToLayer("LaserGun") ) {
			return false;
		}

		if( hpType == BlockEnum.HPType.ETERNAL ) {
			if( ball != null ) {
				// スーパーレインボーの場合スコアを消滅する
				if( ball.FlgSuperMagic == Ball.eFlgSuperMagic_Cookie ) {
					return false;
				}
			}

			// スーパーレインボー以外はブロックを破壊しない
			return true;
		}

		HP--;
		
		if( HP >= 1 ) {
			if( ball != null ) {
				if( ball.FlgSuperMagic == Ball.eFlgSuperMagic_Air || ball.FlgSuperMagic == Ball.eFlgSuperMagic_Cookie ) {
					// スーパーレインボーの場合、耐久ブロックを貰えるスコアを消滅する
					int plNo = 0;
					int score = 0;
					score = BrokenBlockScore();
					score *= HP;
					var cmb = GameSystem.instance.GetCombo(plNo);
					score = cmb.CalcScore(score);
					GameSystem.instance.AddScore(plNo, score); // ペナルティ
					return false;
				}
			}
			return true;
		}
		return false;
	}

	bool BrokenBlock()
	{
		// Removing the block first keeps it out of the live counts that isCreateItem and
		// LastBlockEffect read.
		BlockList.instance.Broken(gameObject); // 先に取る

		int plNo = 0;
		int score = 0;
		score = BrokenBlockScore();
		PotBonus pb = GameSystem.instance.GetPotBonus(plNo);
		float bn = pb.GetBonus();
		// The pot bonus multiplier is applied before the combo, and the result is truncated to an
		// int: a base of 100 with a bonus of 1.5 gives 150.
		score = (int)(score * bn);

		var cmb = GameSystem.instance.GetCombo(plNo);
		cmb.Add(1); // 先にコンボカウンターをインクリメントしてから得点計算
		score = cmb.CalcScore(score);

		GameSystem.instance.AddScore(plNo, score);

		CreatePotBonusEfc( pb );
		CreateBrokenEfc();

		if( isCreateItem() ) {
			CreateItem();
		}

		// 大きくするブロックがあるなら作る
		if( brokenCreateId >= 0 ) {
			GameInit.instance.CreateBlockFromBig(gameObject);
		}

		bool flgGameClear = LastBlockEffect();

		string se = GetBrokenSE(cmb);
		AudioManager.playSe(se);

		return flgGameClear;
	}

	/// <summary>
	/// ScoreManagement's per-type values are used when tebleFlag is false, or when it is true and
	/// scoreOrBlock is true. These values are chosen by BlockType rather than hpType: ETERNAL gives
	/// blockUnbreakable, HIGH_HP or BIG gives blockSpecial, NORMAL gives block, and any other type
	/// gives 0. In every other case the table's hitScore is used.
	/// </summary>
	int BrokenBlockScore()
	{
		int score = 0;

		bool flg = false;
		if (ScoreManagement.Instance.tebleFlag == false)
		{
			flg = true;
		}
		else
		{
			if (ScoreManagement.Instance.scoreOrBlock == true)
			{
				flg = true;
			}
			else
			{
				flg = false;
			}
		}

		if( flg ) {
			if (type == BlockEnum.BlockType.ETERNAL)
			{
				score = ScoreManagement.Instance.blockUnbreakable;
			}
			else if (type == BlockEnum.BlockType.HIGH_HP || type == BlockEnum.BlockType.BIG)
			{
				score = ScoreManagement.Instance.blockSpecial;
			}
			else if (type == BlockEnum.BlockType.NORMAL)
			{
				score = ScoreManagement.Instance.block;
			}
		}
		else if( flg == false ) {
			score = hitScore;
		}

		return score;
	}

	/// <summary>
	/// Runs after this block has left BlockList. When exactly one block is left and no last effect
	/// exists yet, it spawns the effect on that block, starts the block's endless LOOP and plays
	/// Effect21, unless that block is BIG. When none are left, it destroys the effect and returns
	/// true.
	/// </summary>
	bool LastBlockEffect()
	{
		bool flgStageClear = false;
		int liveBlockNum = BlockList.instance.GetLiveBlokeNum();
		if( liveBlockNum == 1 ) {
			GameObject lastEfcObj = BlockList.instance.GetLastEfcObj();
			if( lastEfcObj == null ) {
				flgStageClear = true;
			}
		}
		if( flgStageClear ) {
			// クリアブロックが大きい場合、はじめからステージクリア演出を作らないようにする。
			var lastBlock = BlockList.instance.GetLastBlockObj();
			var block = lastBlock.GetComponent<Block>();
			if( block != null ) {
				if( block.type == BlockEnum.BlockType.BIG ) {
					return false;
				}
			}

			if( lastBlock != null ) {
				// マグニフィケーションをもとにして、エフェクト側に格納するスケールを求める。
				var scale = SpritePosition.GetScale();

				// エフェクトの当たり判定のバグをポジションを調整することで修正する
				Vector3 pos = lastBlock.transform.position;
				// The effect is placed at the remaining block's position plus blockLastEfcAdjust,
				// and SpritePosition.GetScale supplies its scale.
				pos = pos + blockLastEfcAdjust;

				GameObject eObj = Instantiate(blockLastEfcPrefab, pos, Quaternion.identity);
				eObj.transform.localScale = scale;
				BlockList.instance.SetLastEfcObj(eObj);
				var lastBlockComp = lastBlock.GetComponent<Block>();
				lastBlockComp.SetAnim(AnmType.LOOP);
				AudioManager.playSe("Effect21");
			}
		}
		bool flgGameClear = false;
		if( liveBlockNum == 0 ) {
			GameObject lastEfcObj = BlockList.instance.GetLastEfcObj();
			if( lastEfcObj != null ) {
				Destroy(lastEfcObj);
				BlockList.instance.SetLastEfcObj(null);
			}
			flgGameClear = true;
		}
		return flgGameClear;
	}

	///<summary>
	///ポット演出発生
	///pb: ポット演出情報
	///</summary>
	public void CreatePotBonusEfc( PotBonus pb )
	{
		var type = pb.GetType();
		GameObject prefab = GimmicMgr.instance.GetPotBonusPrefab( type );
		// When GimmicMgr has no prefab for this bonus type, no effect is created.
		if( prefab == null ) { return; }

		Vector3 pos = gameObject.transform.position;
		GameObject eObj = Instantiate( prefab, pos, Quaternion.identity);
		eObj.name = "PotBonus " + this.id;
	}

	///<summary>
	///ブロック破壊エフェクト作成
	///</summary>
	public void CreateBrokenEfc()
	{
		Vector3 pos = gameObject.transform.position;
		GameObject prefab = blockBrokenEfcPrefab;
		// Random.Range with int arguments excludes the upper bound, so any entry of a non-empty
		// list can be picked; an empty list falls back to blockBrokenEfcPrefab.
		if( blockBrokenEfcPrefabList.Length > 0 ) {
			int idx = Random.Range( 0, blockBrokenEfcPrefabList.Length );
			prefab = blockBrokenEfcPrefabList[idx];
		}
		GameObject eObj = Instantiate(prefab, pos, Quaternion.identity);
		eObj.transform.localScale = SpritePosition.GetScale();
        eObj.name = "BrokenEfc" + id;
    }

	// ゲーム突入時に設定
	public void Setup(Vector3 pos, BlockInfoTable.BlockInfo info, bool flgFall = true)
	{
		// flgSetup keeps DbgSetup in Start from overwriting these values when Setup runs first.
		this.info = info;
		HP = info.hp;

		flgSetup = true;
	}

	private void DbgSetup()
	{
		// Runs from Start only when Setup has not run; it takes info and HP from the blockTypeID
		// table entry.
		if( flgSetup ) { return; }

		var info = BlockInfoTable.Get(blockTypeID);
		this.info = info;
		HP = info.hp;
	}

	bool isCreateItem()
	{
		// ある程度残っていたらカウント
		int liveNum = BlockList.instance.GetLiveBlokeNum();
		// The live count already excludes this block. With createItemBlockLives 5, an item can
		// drop only while 5 or more blocks remain.
		if( liveNum < createItemBlockLives ) { return false; }

		bool flg = false;

		int per = ItemMgr.instance.blockItemPer;
		// Random.Range(0, 100) gives 0 to 99, so a blockItemPer of 30 succeeds for 30 of the 100
		// values. A value of 0 never drops an item, and 100 or more always does.
		int rslt = Random.Range(0, 100);
		if( rslt < per ) {
			flg = true;
		}

		return flg;
	}

	void CreateItem()
	{
		int type = ItemMgr.instance.CalcType();
		GameObject prefab = ItemMgr.instance.GetPrefab(type);

		Vector3 pos = gameObject.transform.position;

		GameObject eObj = Instantiate(prefab, pos, Quaternion.identity);
		var itm = eObj.GetComponent<Item>();
		// The same integer that picked the prefab is cast to ItemType.Type for the item's Setup.
		itm.Setup((ItemType.Type)type);
	}

    /// <summary>
    /// Removes the block with only the broken effect: no score, combo, item, sound or clear check.
    /// </summary>
    public void Term()
    {
        CreateBrokenEfc();
        BlockList.instance.Broken(gameObject);
		Destroy(gameObject);
    }

	private bool pause()
	{
		// Returns true while GameSystem reports PAUSE, which makes Update skip the whole frame.
		bool flg = false;
		var state = GameSystem.instance.GetGameStatus();
		if( state == GameSystem.GameState.PAUSE ) {
			flg = true;
		}

		oldState = state;

		return flg;
	}
}
