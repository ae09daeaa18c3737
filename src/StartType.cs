public class StartType {
	public enum Type {	// 0..3
	}
}
