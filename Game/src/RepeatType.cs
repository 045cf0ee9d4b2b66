/// <summary>
/// How Node.RunNode repeats a behaviour-tree node. AI data stores it as an int ("repeatType"), and a
/// composite node without the key gets 0.
/// </summary>
public enum RepeatType
{
	/// <summary>
	/// Started again after each Success.
	/// </summary>
	Default = 0,

	/// <summary>
	/// Runs once; its Success or Failure is kept until the node is reset.
	/// </summary>
	NoRepeat = 1,

	/// <summary>
	/// Started on every tick, even while running.
	/// </summary>
	Forever = 2,

	/// <summary>
	/// The same as NoRepeat.
	/// </summary>
	None = NoRepeat,
}
