/// <summary>
/// Holds a nested Type enum that declares no members.
/// </summary>
public class GMGenType {
	public enum Type {
	}
}
