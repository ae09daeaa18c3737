/*
 * Base component for stage gimmicks. It holds the table id that selects the prefab, the
 * editor-placement and start-fall flags, and an elapsed-time counter that Setup resets. Subclasses
 * override Setup, which takes up to eight table values, and also Begin and Term. gimmickAddScore
 * feeds player 0's combo and score in GameSystem.
 */
using UnityEngine;

public class GMBase : MonoBehaviour {

	// GameInit がスケールを掛けない種類の id (この版にプレハブなし)。8 は GMTreasure.ProcDelete の宝箱
	public static class Type {
		public const int AMEBA = 9;
		public const int LASER = 10;
		public const int BLACK_HOLE = 11;
		public const int BLOCK_FALL = 12;
		public const int LUMP = 13;
		public const int IMPACT = 14;
		public const int GEEZER = 15;
		public const int BLOCK = 16;
	}

	[SerializeField] protected bool flgUseEditor = false;	// シーンに直接置かれた
	[SerializeField] int gimmickId = 0;		// テーブルの id (GimmicMgr のプレハブ番号)
	[SerializeField] bool flgStartFall = false;	// ステージ開始時にブロックと一緒に落ちてくる
	protected float elapsedTime = 0.0f;

	public bool IsUseEditor() {
		return flgUseEditor;
	}

	/// <summary>
	/// The new keyword hides object.GetType. Calls made through a GMBase reference return the
	/// gimmick id, while calls through an object reference still return the runtime Type.
	/// </summary>
	public new int GetType() { return gimmickId; }
	public bool IsStartFall() { return flgStartFall; }

	public virtual void Setup(float v0, float v1, float v2, float v3, float v4, float v5, float v6, float v7) {
		elapsedTime = 0.0f;
	}
	public virtual void Begin() {}
	public virtual void Term() {}

	/// <summary>
	/// Only the PAUSE state counts as paused; DEAD and STAGE_CLEAR do not.
	/// </summary>
	protected bool pause() {
		return GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE;
	}

	// flgDestroy: 壊した (コンボ加算) / 当たっただけ
	protected void gimmickAddScore(bool flgDestroy) {
		Combo cmb = GameSystem.instance.GetCombo(0);
		// The combo grows only when the gimmick is destroyed. In both cases, the gimmick base
		// score goes through the combo's CalcScore after any increment.
		if( flgDestroy ) { cmb.Add(1); }
		GameSystem.instance.AddScore(0, cmb.CalcScore(ScoreManagement.Instance.gimmick));
	}
}
