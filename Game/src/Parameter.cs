/// <summary>
/// Transform value that an AnimateParameters track animates: absolute, or relative (Delta*) to the
/// value at the start.
/// </summary>
public enum Parameter
{
	Position,
	Rotation,
	Scale,
	DeltaPosition,
	DeltaRotation,
	DeltaScale,
}
