/*
 * Holds debug switches and values set in the Unity inspector and shares them through the static
 * Instance. Awake makes the first DebugInfo to wake the shared one and destroys the GameObject of
 * any later one, so only one set of settings can be reached. Other code reads the public fields
 * through Instance. The tooltip calls isEnable a master switch, but nothing in this class applies
 * it to the other fields.
 */
using UnityEngine;

public class DebugInfo : MonoBehaviour {

	/// <summary>
	/// Set only by the first Awake and null before it runs, so code that reads Instance earlier
	/// gets null.
	/// </summary>
	private static DebugInfo instance;
	public static DebugInfo Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Read by callers, not here; turning it off changes the other fields only where the calling
	/// code checks it.
	/// </summary>
	[Header("--- デバッグフラグ有効化 ---")]
	[Tooltip("falseだと以下の全てが無効(false)になります")]
	public bool isEnable = false;

	[Header("--- プレイヤ ---")]
	[Tooltip("ボールが画面下で跳ね返るようになります")]
	public bool isNoDead = false;
	[Tooltip("ボールが作成されなくなります")]
	public bool isNoBall = false;
	[Tooltip("残機数を設定します")]
	public bool isSetPlayerRemainNum = false;

	[Header("--- ステージ ---")]
	public int stageTime = 0;
	[Tooltip("タイムアップしなくなります")]
	public bool isNoTimeUP = false;
	[Tooltip("リザルトに移行しなくなります")]
	public bool isNoClear = false;
	[Tooltip("ブロックを作成しなくなります")]
	public bool isNoCreateBlock = false;
	[Tooltip("ギミックを作成しなくなります")]
	public bool isNoCreateGimmick = false;

	[Tooltip("実行時の開始ステージを指定します")]
	[Header("--- ステージセレクト ---")]
	public int StartStageId = 0;

	[Tooltip("ワールド1～4の交換を行いません")]
	public bool NoStageShuffle = false;

	[Header("--- ADV---")]
	[Tooltip("ADVをスキップします")]
	public bool SkipAdv = false;

	[Tooltip("ボスを一撃で倒します")]
	[Header("--- ボス ---")]
	public bool BossOneShotKill = false;

	[Tooltip("指定IDのボスを生成すようになります")]
	public bool isSelectBossSpawn = false;
	[Tooltip("生成するボスID")]
	public int SelectBossId = 0;

	[Tooltip("魔女が出現しません")]
	[Header("--- マジョリーナ ---")]
	public bool isNoMajo = false;
	/// <summary>
	/// Values outside 0 to 8 are not rejected here; the range comes only from the tooltip's list.
	/// </summary>
	[Tooltip("魔女の出すアイテム番号を指定します\n" +
		"0:ゲーム側抽選になります\n" +
		"1:「ワイド」\n" +
		"2:「ハイパー」\n" +
		"3:「スピードダウン」\n" +
		"4:「マルチ」\n" +
		"5:「1UP」\n" +
		"6:「大魔法フリッパーパック強化」\n" +
		"7:「大魔法ショット」\n" + 
		"8:「大魔法マルチ」")]
	public int MajoItemNo = 0;
	[Tooltip("開始時に魔女が出現します(出現アイテムはMajoItemNoで指定します)")]
	public bool isStartMajo = false;

	[Header("--- ブロック破壊時のアイテム ---")]
	[Tooltip("ブロック破壊時のドロップアイテム番号を指定します\n" +
		"0:ゲーム側抽選になります\n" +
		"1:「ワイド」\n" +
		"2:「ハイパー」\n" +
		"3:「スピードダウン」\n" +
		"4:「マルチ」\n" +
		"5:「1UP」\n" +
		"6:「大魔法フリッパーパック強化」\n" +
		"7:「大魔法ショット」\n" + 
		"8:「大魔法マルチ」")]
	public int BlokBrokenDropItemNo = 0;
	[Tooltip("ブロック破壊時に必ずアイテムをドロップします")]
	public bool isBlokBrokenDropItem100Percent = false;

	[Header("--- ポーズ ---")]
	[Tooltip("チェックを入れると裏にいってもポーズにならなくなります")]
	public bool backPause = false;

	[Tooltip("指定[デバッグ用]のブロック情報ファイルを読み込みます")]
	[Header("--- ブロックファイル ---")]
    [Header("========================")]
    public bool isLoadBlockFile = false;
	[Tooltip("読み込むブロック情報のファイル名")]
	public string LoadBlockFileName = "st001.txt";

	[Tooltip("指定[デバッグ用]のギミック情報ファイルを読み込みます")]
	[Header("--- ギミックファイル ---")]
	public bool isLoadGimmickFile = false;
	[Tooltip("読み込むギミック情報のファイル名")]
	public string LoadGimmickFileName = "stGim001.txt";

	[Tooltip("指定[デバッグ用]の敵情報ファイルを読み込みます")]
	[Header("--- 敵 ---")]
	public bool isLoadSelectEncFile = false;
	[Tooltip("読み込むステージ敵情報のファイル名")]
	public string LoadEncFileName = "enc000.txt";
	
	[Tooltip("30FPSに変更(起動時のみ)")]
	[Header("--- FPS ---")]
	public bool isFPS30 = false;

	[Tooltip("指定したIDのキャラクター情報を読み込みます(-1で無効)")]
	public int loadCharaId = -1;
	[Tooltip("設定する残機数")]
	public int playerRemainNum = 3;

	void Awake()
	{
		// The first instance to wake becomes the shared one; every later instance takes the else
		// branch.
		if ( instance == null )
		{
			instance = this;
		} 
		else 
		{
			// Destroys the whole GameObject, not just this component, so other components on that
			// object are removed too.
			Destroy( gameObject );
		}
	}

	public bool IsInputGameClear()
    {
		bool res = false;
		return res;
	}

}
