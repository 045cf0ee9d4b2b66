// Stand-in for UnitySocketIO (UnitySocketIO.Client): a small socket client over WebSocketSharp that sends and receives protobuf events.
//
// Wire format (the game server stand-in speaks the same):
//   * The client connects to the WebSocket form of the http URL it is given, with "/socket" added to its
//     path: http://127.0.0.1:8080 -> ws://127.0.0.1:8080/socket (https -> wss).
//   * Each event is one WebSocket binary frame:
//       [2 bytes: length N of the event name in UTF-8, big-endian][N bytes: event name, UTF-8][payload bytes]
//     The payload is the protobuf encoding of the emitted object (protobuf-net, no length prefix);
//     an emitted null gives an empty payload. The same frame shape is used in both directions.
//   * Text frames and malformed binary frames are ignored.
//
// Threading: connecting, sending and receiving run on background threads. Received events, "open",
// "close" and "error" are queued and handed out on the main thread by DequeuReceivedMessages(max):
// to the handlers added with AddOn for the event name, else to MessageReceived. "open" also raises
// ConnectionOpened, "close" raises ConnectionClosed.
// Emit queues the frame; the sender sends what is queued while the socket is open, highest priority first
// (equal priorities in emit order). Frames emitted while not open wait for the next open connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnitySocketIO.Messages;
using WebSocketSharp;

namespace UnitySocketIO
{
	public class Client : IDisposable
	{
		public const string OpenEvent = "open";
		public const string CloseEvent = "close";
		public const string ErrorEvent = "error";

		/// <summary>
		/// Pause between two failed connection attempts of one Connect.
		/// </summary>
		private const int RETRY_DELAY_MILLISECONDS = 1000;

		private readonly object gate = new object();

		private readonly Dictionary<string, List<Action<IMessage>>> handlers = new Dictionary<string, List<Action<IMessage>>>();

		private readonly Queue<IMessage> received = new Queue<IMessage>();

		private readonly List<Outgoing> outgoing = new List<Outgoing>();

		private readonly int connectAttempts;

		private WebSocket socket;

		private WebSocketState state = WebSocketState.Closed;

		private Thread senderThread;

		private int connectGeneration;

		private bool disposed;

		public event Action<Client> ConnectionOpened;

		public event Action<Client> ConnectionClosed;

		public event Action<Client, IMessage> MessageReceived;

		/// <param name="url">The server's http(s) URL.</param>
		/// <param name="connectAttempts">How many times one Connect tries to open the socket before it reports "error".</param>
		public Client(string url, int connectAttempts)
		{
			Url = url;
			this.connectAttempts = Math.Max(1, connectAttempts);
		}

		public string Url { get; private set; }

		/// <summary>
		/// The ws:// address the client connects to.
		/// </summary>
		public string SocketUrl
		{
			get
			{
				return ToSocketUrl(Url);
			}
		}

		/// <summary>
		/// Closed before Connect; Connecting while connecting; Open; Closing after Disconnect until closed.
		/// </summary>
		public WebSocketState ReadyState
		{
			get
			{
				lock (gate)
				{
					return state;
				}
			}
		}

		public static string ToSocketUrl(string url)
		{
			var uri = new Uri(url);
			string scheme = uri.Scheme == "https" || uri.Scheme == "wss" ? "wss" : "ws";
			string path = uri.AbsolutePath.TrimEnd('/');
			return scheme + "://" + uri.Authority + path + "/socket";
		}

		/// <summary>
		/// Adds a handler run on the main thread for each received eventName ("open" and "close" too).
		/// </summary>
		public void AddOn(string eventName, Action<IMessage> handler)
		{
			if (eventName == null || handler == null)
				return;

			lock (gate)
			{
				List<Action<IMessage>> list;
				if (!handlers.TryGetValue(eventName, out list))
				{
					list = new List<Action<IMessage>>();
					handlers.Add(eventName, list);
				}
				list.Add(handler);
			}
		}

		/// <summary>
		/// Starts connecting on a background thread; does nothing while connecting or open.
		/// </summary>
		public void Connect()
		{
			int generation;
			lock (gate)
			{
				if (disposed || state == WebSocketState.Open || state == WebSocketState.Connecting)
					return;

				state = WebSocketState.Connecting;
				generation = ++connectGeneration;
			}

			var connectThread = new Thread(() => ConnectLoop(generation));
			connectThread.IsBackground = true;
			connectThread.Name = "UnitySocketIO connect";
			connectThread.Start();
		}

		/// <summary>
		/// Closes the connection (or stops connecting); "close" follows once it is closed.
		/// </summary>
		public void Disconnect()
		{
			WebSocket toClose;
			lock (gate)
			{
				connectGeneration++;
				toClose = socket;
				if (state == WebSocketState.Open)
				{
					state = WebSocketState.Closing;
				}
				else if (state == WebSocketState.Connecting)
				{
					state = WebSocketState.Closed;
					socket = null;
				}
			}

			// WebSocket.CloseAsync relies on delegate BeginInvoke, which .NET does not have: close on a pool thread.
			if (toClose != null)
				ThreadPool.QueueUserWorkItem(state => CloseQuietly(toClose));
		}

		/// <summary>
		/// Sends eventName with protoObject's protobuf encoding (empty for null).
		/// </summary>
		public void Emit(string eventName, object protoObject, int priority)
		{
			byte[] payload;
			if (protoObject == null)
			{
				payload = new byte[0];
			}
			else
			{
				using (var stream = new MemoryStream())
				{
					ProtoBuf.Serializer.NonGeneric.Serialize(stream, protoObject);
					payload = stream.ToArray();
				}
			}

			var frame = BuildFrame(eventName, payload);
			lock (gate)
			{
				if (disposed)
					return;

				outgoing.Add(new Outgoing(priority, frame));
				Monitor.PulseAll(gate);
			}
			EnsureSender();
		}

		/// <summary>
		/// Hands up to max queued messages to their handlers; call it on the main thread (each frame).
		/// </summary>
		public void DequeuReceivedMessages(int max)
		{
			for (int i = 0; i < max; i++)
			{
				IMessage message;
				Action<IMessage>[] eventHandlers = null;
				lock (gate)
				{
					if (received.Count == 0)
						return;

					message = received.Dequeue();
					List<Action<IMessage>> list;
					if (handlers.TryGetValue(message.EventName, out list) && list.Count > 0)
						eventHandlers = list.ToArray();
				}

				Dispatch(message, eventHandlers);
			}
		}

		public void Dispose()
		{
			Disconnect();
			lock (gate)
			{
				disposed = true;
				handlers.Clear();
				received.Clear();
				outgoing.Clear();
				Monitor.PulseAll(gate);
			}
			ConnectionOpened = null;
			ConnectionClosed = null;
			MessageReceived = null;
		}

		/// <summary>
		/// Frame layout: 2-byte big-endian name length, UTF-8 name, payload.
		/// </summary>
		public static byte[] BuildFrame(string eventName, byte[] payload)
		{
			var name = Encoding.UTF8.GetBytes(eventName ?? string.Empty);
			if (name.Length > ushort.MaxValue)
				throw new ArgumentException("event name too long", "eventName");

			payload = payload ?? new byte[0];
			var frame = new byte[2 + name.Length + payload.Length];
			frame[0] = (byte)(name.Length >> 8);
			frame[1] = (byte)(name.Length & 0xFF);
			Buffer.BlockCopy(name, 0, frame, 2, name.Length);
			Buffer.BlockCopy(payload, 0, frame, 2 + name.Length, payload.Length);
			return frame;
		}

		/// <summary>
		/// Splits a frame into event name and payload; false when it is malformed.
		/// </summary>
		public static bool TryParseFrame(byte[] frame, out string eventName, out byte[] payload)
		{
			eventName = null;
			payload = null;
			if (frame == null || frame.Length < 2)
				return false;

			int nameLength = (frame[0] << 8) | frame[1];
			if (2 + nameLength > frame.Length)
				return false;

			eventName = Encoding.UTF8.GetString(frame, 2, nameLength);
			payload = new byte[frame.Length - 2 - nameLength];
			Buffer.BlockCopy(frame, 2 + nameLength, payload, 0, payload.Length);
			return true;
		}

		private void Dispatch(IMessage message, Action<IMessage>[] eventHandlers)
		{
			try
			{
				if (eventHandlers != null)
				{
					foreach (var handler in eventHandlers)
					{
						handler(message);
					}
				}

				if (message.Type == SocketIOMessageTypes.Connect)
				{
					if (ConnectionOpened != null)
						ConnectionOpened(this);
				}
				else if (message.Type == SocketIOMessageTypes.Disconnect)
				{
					if (ConnectionClosed != null)
						ConnectionClosed(this);
				}
				else if (eventHandlers == null && MessageReceived != null)
				{
					MessageReceived(this, message);
				}
			}
			catch (Exception exception)
			{
				UnityEngine.Debug.LogException(exception);
			}
		}

		private void Enqueue(IMessage message)
		{
			lock (gate)
			{
				if (!disposed)
					received.Enqueue(message);
			}
		}

		private bool IsCurrent(int generation)
		{
			lock (gate)
			{
				return !disposed && generation == connectGeneration;
			}
		}

		private void ConnectLoop(int generation)
		{
			string socketUrl;
			try
			{
				socketUrl = SocketUrl;
			}
			catch (UriFormatException exception)
			{
				Fail(generation, "bad server URL '" + Url + "': " + exception.Message);
				return;
			}

			string lastError = "connection refused";
			for (int attempt = 0; attempt < connectAttempts; attempt++)
			{
				if (!IsCurrent(generation))
					return;

				if (attempt > 0)
					Thread.Sleep(RETRY_DELAY_MILLISECONDS);

				var ws = new WebSocket(socketUrl);
				ws.Log.Output = (data, path) => { };
				var opened = false;
				string error = null;

				ws.OnOpen += (sender, args) =>
				{
					opened = true;
					lock (gate)
					{
						if (generation != connectGeneration || disposed)
							return;
						socket = ws;
						state = WebSocketState.Open;
						Monitor.PulseAll(gate);
					}
					Enqueue(new SocketMessage(SocketIOMessageTypes.Connect, OpenEvent, null));
					EnsureSender();
				};
				ws.OnMessage += (sender, args) =>
				{
					string eventName;
					byte[] payload;
					if (args.IsBinary && TryParseFrame(args.RawData, out eventName, out payload))
						Enqueue(new SocketMessage(SocketIOMessageTypes.Event, eventName, payload));
				};
				ws.OnError += (sender, args) =>
				{
					error = args.Message;
				};
				ws.OnClose += (sender, args) =>
				{
					if (!opened)
						return;

					lock (gate)
					{
						if (socket != ws)
							return;
						socket = null;
						state = WebSocketState.Closed;
					}
					Enqueue(new SocketMessage(SocketIOMessageTypes.Disconnect, CloseEvent, null));
				};

				try
				{
					ws.Connect();
				}
				catch (Exception exception)
				{
					error = exception.Message;
				}

				if (opened)
				{
					// A Disconnect or a newer Connect may have come meanwhile.
					if (!IsCurrent(generation))
						CloseQuietly(ws);
					return;
				}

				lastError = error ?? lastError;
			}

			Fail(generation, "could not connect to " + socketUrl + ": " + lastError);
		}

		private static void CloseQuietly(WebSocket ws)
		{
			try
			{
				ws.Close();
			}
			catch (Exception exception)
			{
				UnityEngine.Debug.LogError("UnitySocketIO: close failed: " + exception.Message);
			}
		}

		private void Fail(int generation, string reason)
		{
			lock (gate)
			{
				if (generation != connectGeneration || disposed)
					return;
				state = WebSocketState.Closed;
			}
			Enqueue(new SocketMessage(SocketIOMessageTypes.Error, ErrorEvent, Encoding.UTF8.GetBytes(reason)));
		}

		private void EnsureSender()
		{
			lock (gate)
			{
				if (senderThread != null || disposed)
					return;

				senderThread = new Thread(SendLoop);
				senderThread.IsBackground = true;
				senderThread.Name = "UnitySocketIO send";
				senderThread.Start();
			}
		}

		private void SendLoop()
		{
			while (true)
			{
				WebSocket ws;
				Outgoing next;
				lock (gate)
				{
					while (!disposed && (state != WebSocketState.Open || socket == null || outgoing.Count == 0))
					{
						Monitor.Wait(gate);
					}

					if (disposed)
					{
						senderThread = null;
						return;
					}

					int best = 0;
					for (int i = 1; i < outgoing.Count; i++)
					{
						if (outgoing[i].Priority > outgoing[best].Priority)
							best = i;
					}
					next = outgoing[best];
					outgoing.RemoveAt(best);
					ws = socket;
				}

				try
				{
					ws.Send(next.Frame);
				}
				catch (Exception exception)
				{
					UnityEngine.Debug.LogError("UnitySocketIO: send failed: " + exception.Message);
				}
			}
		}

		private struct Outgoing
		{
			public Outgoing(int priority, byte[] frame)
			{
				Priority = priority;
				Frame = frame;
			}

			public readonly int Priority;

			public readonly byte[] Frame;
		}
	}
}
