// Stand-in for the game server's socket side: the events the client sends and the answers it waits for (see stubs/UnitySocketIO/Client.cs for the frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using ProtoSerializableClasses;

namespace GameServer
{
	/// <summary>
	/// Sign-in sessions, the profiles the clients sent, pending orders and matches, for the run only.
	/// A connection is signed in by loginViaFacebook/hideLoginViaFacebook (a new token) or activateUser (a token this
	/// server gave); requests that need a user on a connection that has none are answered with authenticationError.
	/// Orders for a user come from a test's QueueOrder or the setting GAME_SERVER_ORDERS ("user:product:quantity;...").
	/// </summary>
	public partial class Sockets
	{
		public const string OrdersSetting = "GAME_SERVER_ORDERS";

		readonly object gate = new object();

		readonly List<Connection> connections = new List<Connection>();

		/// <summary>
		/// Token -> user id; tokens outlive connections, so a reconnecting client resumes with activateUser.
		/// </summary>
		readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

		readonly Dictionary<string, StoredProfile> profiles = new Dictionary<string, StoredProfile>();

		readonly Dictionary<string, List<InProtoNewOrder>> orders = new Dictionary<string, List<InProtoNewOrder>>();

		readonly List<string> handled = new List<string>();

		readonly Dictionary<string, Action<Connection, byte[]>> handlers;

		public Sockets()
		{
			handlers = new Dictionary<string, Action<Connection, byte[]>>
			{
				{ "applicationBackgroundActivity", ApplicationBackgroundActivity },
				{ "loginViaFacebook", LoginViaFacebook },
				{ "hideLoginViaFacebook", LoginViaFacebook },
				{ "logoutViaFacebook", Logout },
				{ "activateUser", ActivateUser },
				{ "profileChanged", ProfileChanged },
				{ "rewriteProfile", RewriteProfile },
				{ "getFriendsProgress", GetFriendsProgress },
				{ "confirmOrder", ConfirmOrder },
			};
			AddMatchHandlers();
			QueueOrdersFromSetting(Environment.GetEnvironmentVariable(OrdersSetting));
		}

		#region Calls for the console and tests

		/// <summary>
		/// Queues an order for the user; it is sent as processingNewOrder to each signed-in connection of the user now
		/// and at each later sign-in until the client confirms it.
		/// </summary>
		public void QueueOrder(string userId, string productId, int quantity)
		{
			var order = new InProtoNewOrder { productId = productId, quantity = quantity };
			lock (gate)
			{
				List<InProtoNewOrder> list;
				if (!orders.TryGetValue(userId, out list))
					orders.Add(userId, list = new List<InProtoNewOrder>());
				list.Add(order);
				foreach (Connection connection in connections.Where(c => c.UserId == userId))
					Send(connection, "processingNewOrder", order);
			}
			Console.WriteLine("socket: order " + productId + " x" + quantity + " queued for " + userId);
		}

		public int PendingOrders(string userId)
		{
			lock (gate)
			{
				List<InProtoNewOrder> list;
				return orders.TryGetValue(userId, out list) ? list.Count : 0;
			}
		}

		/// <summary>
		/// The profile the user's client last sent, or null.
		/// </summary>
		public ProtoPlayerProfile Profile(string userId)
		{
			lock (gate)
			{
				StoredProfile stored;
				return profiles.TryGetValue(userId, out stored) ? stored.Profile : null;
			}
		}

		/// <summary>
		/// The events handled so far, each as "eventName userId" (userId empty when the connection had no user).
		/// </summary>
		public string[] Handled()
		{
			lock (gate)
			{
				return handled.ToArray();
			}
		}

		/// <summary>
		/// Sends an event to every open connection.
		/// </summary>
		public void SendToAll(string eventName, object message)
		{
			lock (gate)
			{
				foreach (Connection connection in connections)
					Send(connection, eventName, message);
			}
		}

		/// <summary>
		/// Ends the user's sessions, as an expired sign-in: its tokens are forgotten and its connections have no user.
		/// </summary>
		public void EndSessions(string userId)
		{
			lock (gate)
			{
				foreach (string token in tokens.Where(pair => pair.Value == userId).Select(pair => pair.Key).ToList())
					tokens.Remove(token);
				foreach (Connection connection in connections.Where(c => c.UserId == userId))
					connection.UserId = null;
			}
		}

		/// <summary>
		/// Closes every connection, as a server restart or a lost network would; sessions (tokens) stay.
		/// </summary>
		public void DropConnections()
		{
			Connection[] open;
			lock (gate)
			{
				open = connections.ToArray();
			}
			foreach (Connection connection in open)
				connection.Abort();
		}

		void QueueOrdersFromSetting(string setting)
		{
			if (string.IsNullOrEmpty(setting))
				return;
			foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = entry.Split(':');
				int quantity;
				if (parts.Length == 3 && int.TryParse(parts[2], out quantity))
					QueueOrder(parts[0], parts[1], quantity);
				else
					Console.Error.WriteLine("socket: " + OrdersSetting + " entry '" + entry + "' is not user:product:quantity");
			}
		}

		#endregion

		#region Connections

		public async Task Serve(HttpListenerContext context)
		{
			WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
			var connection = new Connection(context, socket);
			lock (gate)
			{
				connections.Add(connection);
			}
			Console.WriteLine("socket: connection " + connection.Id + " opened");
			try
			{
				byte[] frame;
				while ((frame = await connection.Receive()) != null)
				{
					string eventName;
					byte[] payload;
					if (UnitySocketIO.Client.TryParseFrame(frame, out eventName, out payload))
						Dispatch(connection, eventName, payload);
				}
			}
			catch (WebSocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (OperationCanceledException)
			{
			}
			catch (HttpListenerException)
			{
			}
			finally
			{
				lock (gate)
				{
					connections.Remove(connection);
					ConnectionClosed(connection);
				}
				connection.Abort();
				Console.WriteLine("socket: connection " + connection.Id + " closed");
			}
		}

		void Dispatch(Connection connection, string eventName, byte[] payload)
		{
			Action<Connection, byte[]> handler;
			lock (gate)
			{
				if (!handlers.TryGetValue(eventName, out handler))
				{
					Console.WriteLine("socket: " + Who(connection) + " sent " + eventName + " (not served)");
					return;
				}
				try
				{
					handler(connection, payload);
				}
				catch (Exception exception)
				{
					Console.Error.WriteLine("socket: " + eventName + " from " + Who(connection) + " failed: " + exception);
				}
				handled.Add(eventName + " " + (connection.UserId ?? string.Empty));
			}
		}

		/// <summary>
		/// Queues the event on the connection; its sender writes frames in order.
		/// </summary>
		static void Send(Connection connection, string eventName, object message)
		{
			connection.Send(UnitySocketIO.Client.BuildFrame(eventName, Proto.Encode(message)));
		}

		static string Who(Connection connection)
		{
			return "connection " + connection.Id + (connection.UserId != null ? " (" + connection.UserId + ")" : string.Empty);
		}

		/// <summary>
		/// True when the connection has a user; otherwise answers authenticationError.
		/// </summary>
		static bool SignedIn(Connection connection, string eventName)
		{
			if (connection.UserId != null)
				return true;
			Console.WriteLine("socket: " + Who(connection) + " sent " + eventName + " without signing in");
			Send(connection, "authenticationError", new InProtoAuthenticationError { message = "Sign in before " + eventName });
			return false;
		}

		#endregion

		#region Sign-in

		void ApplicationBackgroundActivity(Connection connection, byte[] payload)
		{
			var data = Proto.Decode<OutProtoApplicationBackgroundActivity>(payload);
			Console.WriteLine("socket: " + Who(connection) + " went " + (data.state ? "to the background" : "to the foreground"));
		}

		/// <summary>
		/// Answers loginResult with the request key echoed: Success and a new token for a user id and access token,
		/// WrongCredentials (no token) when either is missing. On success the stored profile follows, then pending orders.
		/// </summary>
		void LoginViaFacebook(Connection connection, byte[] payload)
		{
			var data = Proto.Decode<OutProtoLoginViaFacebook>(payload);
			var result = new InProtoLoginResult { loginRequestKey = data.loginRequestKey ?? string.Empty };
			if (string.IsNullOrEmpty(data.fbUserId) || string.IsNullOrEmpty(data.fbAccessToken))
			{
				result.result = InProtoLoginResult.LoginResult.WrongCredentials;
				Console.WriteLine("socket: " + Who(connection) + " login refused: no user id or access token");
				Send(connection, "loginResult", result);
				return;
			}

			string token = Guid.NewGuid().ToString("N");
			tokens[token] = data.fbUserId;
			connection.UserId = data.fbUserId;
			result.result = InProtoLoginResult.LoginResult.Success;
			result.token = token;
			Console.WriteLine("socket: " + Who(connection) + " signed in, key " + result.loginRequestKey);
			Send(connection, "loginResult", result);
			SendProfile(connection);
			SendOrders(connection);
		}

		void Logout(Connection connection, byte[] payload)
		{
			var data = Proto.Decode<OutProtoLogoutViaFacebook>(payload);
			foreach (string token in tokens.Where(pair => pair.Value == data.fbUserId).Select(pair => pair.Key).ToList())
				tokens.Remove(token);
			if (connection.UserId == data.fbUserId)
				connection.UserId = null;
			Console.WriteLine("socket: " + Who(connection) + " signed out " + data.fbUserId);
		}

		/// <summary>
		/// A token this server gave resumes its user's session (Success, same token) and pending orders follow;
		/// any other token is InvalidToken.
		/// </summary>
		void ActivateUser(Connection connection, byte[] payload)
		{
			var data = Proto.Decode<OutProtoActivateUser>(payload);
			string userId;
			if (data.token == null || !tokens.TryGetValue(data.token, out userId))
			{
				Console.WriteLine("socket: " + Who(connection) + " activation refused: unknown token");
				Send(connection, "activateUserResult", new InProtoActivateUserResult { result = InProtoActivateUserResult.ActivateUserResult.InvalidToken });
				return;
			}

			connection.UserId = userId;
			Console.WriteLine("socket: " + Who(connection) + " session activated");
			Send(connection, "activateUserResult", new InProtoActivateUserResult { result = InProtoActivateUserResult.ActivateUserResult.Success, token = data.token });
			SendOrders(connection);
		}

		#endregion

		#region Profile, friends, orders

		/// <summary>
		/// The profile the user's client last sent with its change date; with none stored, a profile holding only the
		/// user id and no device id, which tells the client the server has no copy yet.
		/// </summary>
		void SendProfile(Connection connection)
		{
			StoredProfile stored;
			var update = new InProtoUpdatePlayerProfile();
			if (profiles.TryGetValue(connection.UserId, out stored))
			{
				update.profile = stored.Profile;
				update.lastChandeData = stored.LastChangeData;
			}
			else
			{
				update.profile = new ProtoPlayerProfile { fbId = connection.UserId };
			}
			Console.WriteLine("socket: " + Who(connection) + " sent the " + (stored != null ? "stored profile of " + stored.LastChangeData : "empty profile"));
			Send(connection, "updatePlayerProfile", update);
		}

		void ProfileChanged(Connection connection, byte[] payload)
		{
			if (!SignedIn(connection, "profileChanged"))
				return;
			var data = Proto.Decode<OutProtoPlayerProfileChanged>(payload);
			Store(connection, data.profile, data.lastChangeData, "changed");
			foreach (ProtoReason reason in (data.goldReasonList ?? new ProtoReason[0]).Concat(data.runeReasonList ?? new ProtoReason[0]))
				Console.WriteLine("socket: " + Who(connection) + " reason " + reason.reason);
		}

		void RewriteProfile(Connection connection, byte[] payload)
		{
			if (!SignedIn(connection, "rewriteProfile"))
				return;
			var data = Proto.Decode<OutProtoPlayerProfileRewrite>(payload);
			Store(connection, data.profile, data.lastChangeData, "rewritten");
		}

		void Store(Connection connection, ProtoPlayerProfile profile, string lastChangeData, string how)
		{
			if (profile == null)
				return;
			profiles[connection.UserId] = new StoredProfile(profile, lastChangeData);
			Console.WriteLine("socket: " + Who(connection) + " profile " + how + ": gold " + profile.goldCount + ", runes " + profile.runeCount + ", at " + lastChangeData);
		}

		/// <summary>
		/// Answers the stage each asked user has reached, for the users whose profile it holds.
		/// </summary>
		void GetFriendsProgress(Connection connection, byte[] payload)
		{
			if (!SignedIn(connection, "getFriendsProgress"))
				return;
			var data = Proto.Decode<OutProtoGetFriendsProgress>(payload);
			var list = new List<InProtoFriendsProgress.FriendProgress>();
			foreach (string friendId in (data.userFbIds ?? new string[0]).Distinct())
			{
				StoredProfile stored;
				if (friendId != null && profiles.TryGetValue(friendId, out stored))
					list.Add(new InProtoFriendsProgress.FriendProgress { userId = friendId, currentLevel = CurrentLevel(stored.Profile) });
			}
			Console.WriteLine("socket: " + Who(connection) + " friends' progress: " + string.Join(", ", list.Select(f => f.userId + " at " + f.currentLevel)));
			Send(connection, "updateFriendsProgress", new InProtoFriendsProgress { friendsList = list.ToArray() });
		}

		/// <summary>
		/// The profile's current level when it names one, else the last stage of its adventure progress
		/// ("id:stars|id:stars|...").
		/// </summary>
		static string CurrentLevel(ProtoPlayerProfile profile)
		{
			if (!string.IsNullOrEmpty(profile.curentLevel))
				return profile.curentLevel;
			string last = (profile.adventureProgress ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
			return last == null ? string.Empty : last.Split(':')[0];
		}

		void SendOrders(Connection connection)
		{
			List<InProtoNewOrder> list;
			if (!orders.TryGetValue(connection.UserId, out list))
				return;
			foreach (InProtoNewOrder order in list)
				Send(connection, "processingNewOrder", order);
		}

		/// <summary>
		/// Removes the user's first pending order of that product.
		/// </summary>
		void ConfirmOrder(Connection connection, byte[] payload)
		{
			if (!SignedIn(connection, "confirmOrder"))
				return;
			var data = Proto.Decode<OutProtoConfirmOrderDelivery>(payload);
			List<InProtoNewOrder> list;
			InProtoNewOrder order = orders.TryGetValue(connection.UserId, out list) ? list.FirstOrDefault(o => o.productId == data.productId) : null;
			if (order == null)
			{
				Console.WriteLine("socket: " + Who(connection) + " confirmed " + data.productId + ", which it has no order for");
				return;
			}
			list.Remove(order);
			Console.WriteLine("socket: " + Who(connection) + " confirmed delivery of " + data.productId);
		}

		#endregion

		class StoredProfile
		{
			public StoredProfile(ProtoPlayerProfile profile, string lastChangeData)
			{
				Profile = profile;
				LastChangeData = lastChangeData;
			}

			public ProtoPlayerProfile Profile { get; private set; }

			public string LastChangeData { get; private set; }
		}
	}
}
