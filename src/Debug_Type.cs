public enum Debug_Type {
	ROW0,
}
