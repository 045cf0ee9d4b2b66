using System;

/// <summary>
/// The touch whose phase changed, as it is after the change.
/// </summary>
public class TouchManagerEventArgs : EventArgs
{
	private readonly TouchItem touch;

	public TouchManagerEventArgs(TouchItem touch)
	{
		this.touch = touch;
	}

	public TouchItem Touch
	{
		get { return touch; }
	}
}
