// Stand-in for the game server's client connection: one WebSocket, its signed-in user and its ordered outgoing frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public class Connection
	{
		static int lastId;

		readonly HttpListenerContext context;

		readonly WebSocket socket;

		readonly Queue<byte[]> outgoing = new Queue<byte[]>();

		bool sending;

		public Connection(HttpListenerContext context, WebSocket socket)
		{
			this.context = context;
			this.socket = socket;
			Id = Interlocked.Increment(ref lastId);
		}

		public int Id { get; private set; }

		/// <summary>
		/// The signed-in user, null before sign-in and after sign-out.
		/// </summary>
		public string UserId { get; set; }

		/// <summary>
		/// The next whole binary message, null once the socket is closed.
		/// </summary>
		public async Task<byte[]> Receive()
		{
			byte[] buffer = new byte[8192];
			using (MemoryStream message = new MemoryStream())
			{
				while (true)
				{
					WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (result.MessageType == WebSocketMessageType.Close)
					{
						await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
						return null;
					}
					message.Write(buffer, 0, result.Count);
					if (!result.EndOfMessage)
						continue;
					if (result.MessageType == WebSocketMessageType.Binary)
						return message.ToArray();
					message.SetLength(0);
				}
			}
		}

		/// <summary>
		/// Queues a frame; frames go out one at a time in queued order on a pool thread.
		/// </summary>
		public void Send(byte[] frame)
		{
			lock (outgoing)
			{
				outgoing.Enqueue(frame);
				if (sending)
					return;
				sending = true;
			}
			Task.Run(SendQueued);
		}

		async Task SendQueued()
		{
			while (true)
			{
				byte[] frame;
				lock (outgoing)
				{
					if (outgoing.Count == 0 || socket.State != WebSocketState.Open)
					{
						outgoing.Clear();
						sending = false;
						return;
					}
					frame = outgoing.Dequeue();
				}
				try
				{
					await socket.SendAsync(new ArraySegment<byte>(frame), WebSocketMessageType.Binary, true, CancellationToken.None);
				}
				catch (Exception exception)
				{
					Console.Error.WriteLine("socket: send to connection " + Id + " failed: " + exception.Message);
				}
			}
		}

		/// <summary>
		/// Drops the connection at once, without a closing handshake.
		/// </summary>
		public void Abort()
		{
			socket.Abort();
			context.Response.Abort();
		}
	}
}
