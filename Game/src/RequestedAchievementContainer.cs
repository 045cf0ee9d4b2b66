/*
 * Holds a confirm and a reject callback for one achievement request; each trigger method calls its
 * callback only when one was given, and the parameterless constructor leaves both empty.
 */
using System;

public class RequestedAchievementContainer
{
	private Action positiveRequest;

	private Action negativeRequest;

	public RequestedAchievementContainer(Action positive, Action negative)
	{
		positiveRequest = positive;
		negativeRequest = negative;
	}

	public RequestedAchievementContainer()
	{
		positiveRequest = null;
		negativeRequest = null;
	}

	public void AchievementConfirmed()
	{
		if (positiveRequest != null)
		{
			positiveRequest();
		}
	}

	public void AchievementRejected()
	{
		if (negativeRequest != null)
		{
			negativeRequest();
		}
	}
}
