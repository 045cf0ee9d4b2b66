using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the fingers on the screen and reports their phases. There is no touch screen here: a
/// touch is fed in with Touch(position, phase) (finger 0) or Touch(finger, position, phase),
/// e.g. by the program's start or a test, and the matching event is raised at once unless
/// BlockEvents is set. Readers see the phase that was fed in during the frame after it; from
/// the frame after that a Began finger reads as Moved (held) and an Ended or Over finger is gone.
/// </summary>
public static class TouchManager
{
	private class Finger
	{
		public int id;
		public Vector2 position;
		public Vector2 startPosition;
		public TouchPhaseEnum phase;
		public int phaseFrame;
	}

	private static readonly List<Finger> fingers = new List<Finger>();
	private static int lastTouchId = 0;

	public static event EventHandler<TouchManagerEventArgs> TouchBeganEvent;
	public static event EventHandler<TouchManagerEventArgs> TouchMoveEvent;
	public static event EventHandler<TouchManagerEventArgs> TouchEndedEvent;

	/// <summary>
	/// While true, Touch still updates the fingers but raises no events.
	/// </summary>
	public static bool BlockEvents
	{
		get;
		set;
	}

	public static int touchCount
	{
		get
		{
			Refresh();
			return fingers.Count;
		}
	}

	/// <summary>
	/// The first finger, or TouchItem.zero when no finger is down.
	/// </summary>
	public static TouchItem touchItem
	{
		get { return GetTouchItem(0); }
	}

	/// <summary>
	/// The finger at index (in the order the fingers went down), or TouchItem.zero when there are
	/// fewer fingers.
	/// </summary>
	public static TouchItem GetTouchItem(int index)
	{
		Refresh();

		if (index < 0 || index >= fingers.Count)
		{
			return TouchItem.zero;
		}

		return ToItem(fingers[index]);
	}

	public static void Touch(Vector2 position, TouchPhaseEnum phase)
	{
		Touch(0, position, phase);
	}

	/// <summary>
	/// Feeds a phase of the finger at index. Began adds a new finger (at the end when index is
	/// past the last one, else in place of that finger); Moved, Ended and Over move the finger
	/// there (a Moved for a missing finger begins one). Ended and Over for a missing finger do
	/// nothing.
	/// </summary>
	public static void Touch(int index, Vector2 position, TouchPhaseEnum phase)
	{
		Refresh();

		Finger finger = index >= 0 && index < fingers.Count ? fingers[index] : null;

		if (phase == TouchPhaseEnum.Began || (finger == null && phase == TouchPhaseEnum.Moved))
		{
			Finger added = new Finger();
			added.id = ++lastTouchId;
			added.position = position;
			added.startPosition = position;
			added.phase = TouchPhaseEnum.Began;
			added.phaseFrame = Time.frameCount;

			if (finger != null)
			{
				fingers[index] = added;
			}
			else
			{
				fingers.Add(added);
			}

			Raise(TouchBeganEvent, added);
			return;
		}

		if (finger == null)
		{
			return;
		}

		finger.position = position;
		finger.phase = phase;
		finger.phaseFrame = Time.frameCount;

		Raise(phase == TouchPhaseEnum.Moved ? TouchMoveEvent : TouchEndedEvent, finger);
	}

	private static void Raise(EventHandler<TouchManagerEventArgs> handler, Finger finger)
	{
		if (!BlockEvents && handler != null)
		{
			handler(null, new TouchManagerEventArgs(ToItem(finger)));
		}
	}

	private static TouchItem ToItem(Finger finger)
	{
		return new TouchItem(finger.id, finger.position, finger.startPosition, finger.phase);
	}

	/// <summary>
	/// Ages the fingers whose phase was fed in more than one frame ago.
	/// </summary>
	private static void Refresh()
	{
		int frame = Time.frameCount;

		for (int i = fingers.Count - 1; i >= 0; i--)
		{
			Finger finger = fingers[i];

			if (frame <= finger.phaseFrame + 1)
			{
				continue;
			}

			if (finger.phase == TouchPhaseEnum.Ended || finger.phase == TouchPhaseEnum.Over)
			{
				fingers.RemoveAt(i);
			}
			else if (finger.phase == TouchPhaseEnum.Began)
			{
				finger.phase = TouchPhaseEnum.Moved;
			}
		}
	}
}
