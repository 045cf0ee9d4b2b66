/// <summary>
/// Phase of a TouchItem. Moved also stands for a finger held still after its first frame; Over
/// marks a touch that was cancelled, and TouchItem.zero (no touch).
/// </summary>
public enum TouchPhaseEnum
{
	Began,
	Moved,
	Ended,
	Over
}
