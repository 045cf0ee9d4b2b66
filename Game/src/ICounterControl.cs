/// <summary>
/// A control showing counters (gold, runes, ...) that CountersManager can switch to manual updates.
/// </summary>
public interface ICounterControl
{
	/// <summary>
	/// The counters follow their values by themselves again.
	/// </summary>
	void SetAutomaticalUpdateMode();

	/// <summary>
	/// The counters change only through UpdateManual.
	/// </summary>
	void SetManualUpdateMode();

	void UpdateManual(CouterValueType valueType);
}
