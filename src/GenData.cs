/// <summary>
/// Serializable timed generation entry: command, generation type, id and four values.
/// </summary>
[System.Serializable]
public struct GenData {
	public float time;
	public GMScrCmd.Type cmd;
	public GMGenType.Type type;
	public int id;
	public float val0;
	public float val1;
	public float val2;
	public float val3;
}
