/// <summary>
/// World id constants numbered from one, unlike the zero-based world ids that CStageData computes.
/// </summary>
public class GameDataManager {
	public const int WORLD_ID_01 = 1;
	public const int WORLD_ID_02 = 2;
	public const int WORLD_ID_03 = 3;
	public const int WORLD_ID_04 = 4;
}
