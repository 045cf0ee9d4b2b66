using System;
using UnityEngine;

/// <summary>
/// One finger on the screen, in screen pixels. deltaPosition is the way travelled since the touch
/// began (position - startPosition). Two items are equal when they are the same touch in the same
/// state; TouchItem.zero (no touch, phase Over) equals no real touch.
/// </summary>
public struct TouchItem : IEquatable<TouchItem>
{
	public static readonly TouchItem zero = new TouchItem(0, Vector2.zero, Vector2.zero, TouchPhaseEnum.Over);

	private readonly int id;
	private Vector2 currentPosition;
	private readonly Vector2 start;
	private readonly TouchPhaseEnum touchPhase;

	public TouchItem(int id, Vector2 position, Vector2 startPosition, TouchPhaseEnum phase)
	{
		this.id = id;
		this.currentPosition = position;
		this.start = startPosition;
		this.touchPhase = phase;
	}

	public Vector2 position
	{
		get { return currentPosition; }
		set { currentPosition = value; }
	}

	public Vector2 startPosition
	{
		get { return start; }
	}

	public Vector2 deltaPosition
	{
		get { return currentPosition - start; }
	}

	public TouchPhaseEnum phase
	{
		get { return touchPhase; }
	}

	public bool Equals(TouchItem other)
	{
		return id == other.id
			&& touchPhase == other.touchPhase
			&& currentPosition.x == other.currentPosition.x
			&& currentPosition.y == other.currentPosition.y
			&& start.x == other.start.x
			&& start.y == other.start.y;
	}

	public override bool Equals(object obj)
	{
		return obj is TouchItem && Equals((TouchItem)obj);
	}

	public override int GetHashCode()
	{
		return id * 397 ^ (int)touchPhase ^ currentPosition.x.GetHashCode() ^ (currentPosition.y.GetHashCode() << 2);
	}

	public static bool operator ==(TouchItem a, TouchItem b)
	{
		return a.Equals(b);
	}

	public static bool operator !=(TouchItem a, TouchItem b)
	{
		return !a.Equals(b);
	}

	public override string ToString()
	{
		return string.Format("TouchItem({0}, {1}, {2} -> {3})", id, touchPhase, start, currentPosition);
	}
}
