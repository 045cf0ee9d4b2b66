/// <summary>
/// Holds a value and its change and serializes both as comma-separated text, e.g. 10 and -3 give
/// "10,-3".
/// </summary>
public class ReasonChange {
	private readonly int currentValue;
	private readonly int changeAmount;

	public ReasonChange(int currentValue, int changeAmount) {
		this.currentValue = currentValue;
		this.changeAmount = changeAmount;
	}

	public virtual string Serialize {
		get {
			return currentValue + "," + changeAmount;
		}
	}
}
