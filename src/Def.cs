/// <summary>
/// Game modes. INGAME_STAGE takes its value from UserData.SM.STAGE, so the two enums share that
/// number.
/// </summary>
public class Def {
	public enum MODE {
		INGAME_STAGE = (int)UserData.SM.STAGE,
	}
}
