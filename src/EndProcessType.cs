/// <summary>
/// Five end-process kinds with implicit values 0 to 4.
/// </summary>
public enum EndProcessType {
	Anchoring,
	Move,
	Fall,
	Run,
	Dead
}
