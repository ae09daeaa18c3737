// OPERATION.cs would clash with Operation.cs on case-insensitive file systems
public class OPERATION {
	public enum OPERATION_TYPE {
		SCREEN_BUTTON = 5,	// 0..4: 旧操作案
	}
}
