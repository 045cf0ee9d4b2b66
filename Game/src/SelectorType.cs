/// <summary>
/// Test a Selector node makes on a memory value. AI data stores it as an int ("selectorType"); a
/// missing key gives 1, the same as a new Selector.
/// </summary>
public enum SelectorType
{
	NullOrNot = 1,
	TrueFalse,
	Equals,
	Contains,
}
