// Stand-in for Apex Path (Apex.Messages.UnitNavigationEventMessage): what a steered unit reports on the message bus.
using UnityEngine;

namespace Apex.Messages
{
	public class UnitNavigationEventMessage
	{
		public enum Event
		{
			None,
			NodeReached,
			DestinationReached,
			StoppedDestinationBlocked,
			StoppedNoRouteExists,
			StoppedRequestDecayed,
			Stuck
		}

		public UnitNavigationEventMessage(GameObject entity, Event eventCode)
		{
			this.entity = entity;
			this.eventCode = eventCode;
		}

		/// <summary>
		/// The unit (the object carrying the steering component) the event is about.
		/// </summary>
		public GameObject entity { get; private set; }

		public Event eventCode { get; private set; }
	}
}
