/// <summary>
/// Serializable timed script step: command, value type, target point and values.
/// </summary>
[System.Serializable]
public struct GMActData {
	public float time;
	public GMScrCmd.Type cmd;
	public float cmdVal;
	public GMScrValType.Type valType;
	public float trgX;
	public float trgY;
	public float val;
}
