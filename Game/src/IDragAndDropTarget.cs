/// <summary>
/// Something a dragged thing can be dropped on.
/// </summary>
public interface IDragAndDropTarget
{
	/// <summary>
	/// Whether a drop is accepted now.
	/// </summary>
	bool IsAvailable { get; }
}
