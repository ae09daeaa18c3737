using UnityEngine;

public class Boss_02 : BossStageEnemyBase
{
	// TODO fill

	public void SetDebugDead()
	{
		setDead();
		GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
	}
}
