// Stand-in for UnitySocketIO (UnitySocketIO.Messages: IMessage and its message types): one received socket event.
using System;

namespace UnitySocketIO.Messages
{
	public enum SocketIOMessageTypes
	{
		/// <summary>The connection opened (event name "open").</summary>
		Connect,
		/// <summary>The connection closed (event name "close").</summary>
		Disconnect,
		/// <summary>An event the server sent.</summary>
		Event,
		/// <summary>The client could not connect (event name "error", data = the reason in UTF-8).</summary>
		Error
	}

	public interface IMessage
	{
		string EventName { get; }

		SocketIOMessageTypes Type { get; }

		/// <summary>
		/// The payload bytes (protobuf for events); empty, never null, when there are none.
		/// </summary>
		byte[] GetData();
	}

	public class SocketMessage : IMessage
	{
		private readonly byte[] data;

		public SocketMessage(SocketIOMessageTypes type, string eventName, byte[] data)
		{
			Type = type;
			EventName = eventName ?? string.Empty;
			this.data = data ?? new byte[0];
		}

		public string EventName { get; private set; }

		public SocketIOMessageTypes Type { get; private set; }

		public byte[] GetData()
		{
			return data;
		}
	}
}
