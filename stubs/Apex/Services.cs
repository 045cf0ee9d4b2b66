// Stand-in for Apex Path (Apex.Services: GameServices, IHandleMessage<T>, the message bus): a plain in-process publish/subscribe bus.
using System;
using System.Collections.Generic;

namespace Apex.Services
{
	/// <summary>
	/// Receives messages of type T posted on the message bus.
	/// </summary>
	public interface IHandleMessage<T>
	{
		void Handle(T message);
	}

	/// <summary>
	/// Delivers posted messages to the subscribers of their type, in subscription order.
	/// </summary>
	public interface IMessageBus
	{
		void Subscribe<T>(IHandleMessage<T> subscriber);

		void Unsubscribe<T>(IHandleMessage<T> subscriber);

		void Post<T>(T message);
	}

	internal sealed class BasicMessageBus : IMessageBus
	{
		private readonly Dictionary<Type, List<object>> subscribers = new Dictionary<Type, List<object>>();

		public void Subscribe<T>(IHandleMessage<T> subscriber)
		{
			if (subscriber == null)
				return;

			List<object> list;
			if (!subscribers.TryGetValue(typeof(T), out list))
			{
				list = new List<object>();
				subscribers.Add(typeof(T), list);
			}

			if (!list.Contains(subscriber))
				list.Add(subscriber);
		}

		public void Unsubscribe<T>(IHandleMessage<T> subscriber)
		{
			List<object> list;
			if (subscriber != null && subscribers.TryGetValue(typeof(T), out list))
				list.Remove(subscriber);
		}

		public void Post<T>(T message)
		{
			List<object> list;
			if (!subscribers.TryGetValue(typeof(T), out list))
				return;

			// A copy, so handlers may subscribe or unsubscribe while the message is delivered.
			foreach (var subscriber in list.ToArray())
			{
				((IHandleMessage<T>)subscriber).Handle(message);
			}
		}
	}

	/// <summary>
	/// Process-wide services. Dispose drops the bus and its subscribers; the next access makes a new one.
	/// </summary>
	public static class GameServices
	{
		private static IMessageBus bus;

		public static IMessageBus messageBus
		{
			get
			{
				return bus ?? (bus = new BasicMessageBus());
			}
		}

		public static void Dispose()
		{
			bus = null;
		}
	}
}
