using UnityEngine;

public class GMBase : MonoBehaviour {

	public static class Type {
		public const int AMEBA = 0;
		public const int LASER = 1;
		public const int BLACK_HOLE = 2;
		public const int BLOCK_FALL = 3;
		public const int LUMP = 4;
		public const int IMPACT = 5;
		public const int GEEZER = 6;
		public const int BLOCK = 7;
	}

	protected bool flgUseEditor = false;	// シーンに直接置かれた
	protected float elapsedTime = 0.0f;

	public bool IsUseEditor() {
		return flgUseEditor;
	}

	public new int GetType() { return 0; } // TODO fill
	public bool IsStartFall() { return false; } // TODO fill

	public virtual void Setup(float v0, float v1, float v2, float v3, float v4, float v5, float v6, float v7) {} // TODO fill
	public virtual void Begin() {} // TODO fill
	public virtual void Term() {} // TODO fill

	protected bool pause() {
		return GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE;
	}

	protected void gimmickAddScore(bool flg) {} // TODO fill
}
