using UnityEngine;

/// <summary>
/// An item laid out by WrapScrollItemContent.
/// </summary>
public interface IWrapContent
{
	Vector3 LocalPosition { get; set; }

	Transform Parent { get; set; }

	/// <summary>
	/// Width and height of the item's root widget.
	/// </summary>
	Vector2 Size { get; }

	UIWidget.Pivot Pivot { get; }

	GameObject GameObject { get; }
}
