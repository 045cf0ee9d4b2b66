// Stand-in for the game server's matches: pairs waiting clients, relays in-match events between them and ends the match.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ProtoSerializableClasses;

namespace GameServer
{
	/// <summary>
	/// 1v1 (fastStartMultiplayerGame) and cooperative (fastStartCooperativeGame) searches pair the first two signed-in
	/// clients waiting for the same mode; a search unpaired after SearchSeconds is answered ...Failed. When both players
	/// sent readyToStartGame the match starts (startGame; in a cooperative match also the shared base and each player's
	/// hero ids). In-match events are passed to the other player under the name the client listens to. A 1v1 ends when a
	/// player's base is destroyed (that player loses), a player completes the match (that player wins) or leaves or
	/// disconnects (the other wins); a cooperative match is lost by both when the base falls and won by both when one
	/// completes it.
	/// </summary>
	public partial class Sockets
	{
		public const int SearchSeconds = 25;

		/// <summary>
		/// Events the client sends during a match -> the event the other client handles; payload fields agree.
		/// </summary>
		static readonly Dictionary<string, string> Relays = new Dictionary<string, string>
		{
			{ "personCreated", "needCreatePerson" },
			{ "personDestroyed", "needDestroyPerson" },
			{ "positionsChanged", "needUpdatePositions" },
			{ "healthValueChanged", "updateHealthValue" },
			{ "manaValueChanged", "updateManaValue" },
			{ "experienceValueChanged", "updateExperienceValue" },
			{ "levelValueChanged", "updateLevelValue" },
			{ "mainHeroSpawned", "needSpawnAllyHero" },
			{ "mainHeroIsDead", "needDestroyAllyHero" },
			{ "enemyIsDead", "needDestroyEnemy" },
			{ "attackTargetChanged", "setAttackTarget" },
			{ "aimOfPersecutionChanged", "setAimOfPersecution" },
			{ "moveDestinationChanged", "moveToDestination" },
			{ "attackHitResult", "attackResult" },
			{ "applyDamage", "setDamage" },
			{ "runAttackAnimation", "playAttackAnimation" },
			{ "heroUseAbility", "applyHeroAbility" },
			{ "effectActivated", "addEffect" },
			{ "effecDeactivated", "removeEffect" },
		};

		/// <summary>
		/// The match log events: noted, not answered.
		/// </summary>
		static readonly string[] LogEvents = { "logStartGameSession", "logStartEnemyWave", "logEndEnemyWave", "logSpawnEnemy", "logKillEnemy", "logKillHero" };

		readonly List<Search> searches = new List<Search>();

		readonly Dictionary<Connection, Match> matches = new Dictionary<Connection, Match>();

		readonly Dictionary<string, int> wins = new Dictionary<string, int>();

		int lastGameId;

		int lastPersonId = 1000;

		void AddMatchHandlers()
		{
			handlers.Add("fastStartMultiplayerGame", (c, p) => Find(c, false, Proto.Decode<OutProtoFindMultiplayerGame>(p).userInfo));
			handlers.Add("cancelFastStartMultiplayerGame", (c, p) => CancelSearch(c));
			handlers.Add("fastStartCooperativeGame", (c, p) => Find(c, true, Proto.Decode<OutProtoFindCooperativeGame>(p).userInfo));
			handlers.Add("cancelFastStartCooperativeGame", (c, p) => CancelSearch(c));
			handlers.Add("readyToStartGame", ReadyToStart);
			handlers.Add("sendCurrentGameId", (c, p) => Console.WriteLine("socket: " + Who(c) + " is in game " + Proto.Decode<OutProtoCurrentGameId>(p).gameId));
			handlers.Add("sendChatMessage", Chat);
			handlers.Add("tryActivateTrouble", ActivateTrouble);
			handlers.Add("baseHasBeenDestroyed", (c, p) => End(c, "base destroyed", false));
			handlers.Add("gameSessionComplete", (c, p) => End(c, "completed", true));
			handlers.Add("gameSessionLeave", (c, p) => End(c, "left", false, false));
			foreach (KeyValuePair<string, string> relay in Relays)
			{
				string target = relay.Value;
				handlers.Add(relay.Key, (c, p) => Relay(c, target, p));
			}
			foreach (string log in LogEvents)
				handlers.Add(log, (c, p) => { });
			AddCooperativeHandlers();
		}

		void Find(Connection connection, bool cooperative, ProtoUserInfo info)
		{
			if (!SignedIn(connection, cooperative ? "fastStartCooperativeGame" : "fastStartMultiplayerGame"))
				return;
			CancelSearch(connection);
			info = info ?? new ProtoUserInfo();
			info.rank = Rank(connection.UserId);

			Search partner = searches.FirstOrDefault(s => s.Cooperative == cooperative && s.Connection != connection);
			if (partner == null)
			{
				var search = new Search(connection, cooperative, info);
				search.Timeout = new Timer(state => SearchTimedOut(search), null, SearchSeconds * 1000, Timeout.Infinite);
				searches.Add(search);
				Console.WriteLine("socket: " + Who(connection) + " waits for a " + (cooperative ? "cooperative" : "1v1") + " partner");
				return;
			}

			searches.Remove(partner);
			partner.Timeout.Dispose();
			var match = new Match(++lastGameId, cooperative, new[] { partner.Connection, connection });
			foreach (Connection player in match.Players)
			{
				Match old;
				if (matches.TryGetValue(player, out old))
					old.Players.Remove(player);
				matches[player] = match;
			}
			ProtoUserInfo[] infos = { partner.Info, info };
			for (int i = 0; i < 2; i++)
			{
				if (cooperative)
					Send(match.Players[i], "runCooperativeGame", new InProtoRunCooperativeGame { gameId = match.Id, alliesInfo = new[] { infos[1 - i] }, opponentsInfo = new ProtoUserInfo[0], isGameServer = i == 0 });
				else
					Send(match.Players[i], "runMultiplayerGame", new InProtoRunMultiplayerGame { gameId = match.Id, opponentInfo = infos[1 - i] });
			}
			Console.WriteLine("socket: game " + match.Id + " (" + (cooperative ? "cooperative" : "1v1") + ") for " + Who(match.Players[0]) + " and " + Who(connection));
		}

		void SearchTimedOut(Search search)
		{
			lock (gate)
			{
				if (!searches.Remove(search))
					return;
				Send(search.Connection, search.Cooperative ? "fastStartCooperativeGameFailed" : "fastStartMultiplayerGameFailed", null);
				Console.WriteLine("socket: " + Who(search.Connection) + " found no partner");
			}
		}

		void CancelSearch(Connection connection)
		{
			foreach (Search search in searches.Where(s => s.Connection == connection).ToList())
			{
				search.Timeout.Dispose();
				searches.Remove(search);
			}
		}

		void ReadyToStart(Connection connection, byte[] payload)
		{
			Match match;
			if (!matches.TryGetValue(connection, out match) || match.Started)
				return;
			int gameId = Proto.Decode<OutProtoReadyToStart>(payload).gameId;
			if (gameId != match.Id)
			{
				Console.WriteLine("socket: " + Who(connection) + " is ready for game " + gameId + ", not its game " + match.Id);
				return;
			}
			match.Ready.Add(connection);
			if (match.Ready.Count < match.Players.Count)
				return;

			match.Started = true;
			string serverTime = DateTime.UtcNow.ToString("o");
			int baseId = ++lastPersonId;
			foreach (Connection player in match.Players)
			{
				Send(player, "startGame", new InProtoStartGame { serverTime = serverTime });
				if (match.Cooperative)
				{
					Send(player, "needSpawnMainBase", new InProtoSpawnMainBase { uniquePersonId = baseId });
					Send(player, "needSpawnMainHero", new InProtoSpawnMainHero { uniquePersonId = ++lastPersonId });
				}
			}
			if (match.Cooperative)
				StartCooperativeWave(match);
			Console.WriteLine("socket: game " + match.Id + " started");
		}

		void Relay(Connection connection, string eventName, byte[] payload)
		{
			Match match;
			if (!matches.TryGetValue(connection, out match))
				return;
			foreach (Connection other in match.Players.Where(p => p != connection))
				other.Send(UnitySocketIO.Client.BuildFrame(eventName, payload));
		}

		void Chat(Connection connection, byte[] payload)
		{
			Match match;
			if (!matches.TryGetValue(connection, out match))
				return;
			var data = Proto.Decode<OutProtoChatMessage>(payload);
			foreach (Connection player in match.Players)
				Send(player, "chatActivity", new InProtoChatActivity { userName = data.userName, message = data.message });
		}

		void ActivateTrouble(Connection connection, byte[] payload)
		{
			Match match;
			if (!matches.TryGetValue(connection, out match))
				return;
			var data = Proto.Decode<OutProtoActivateTrouble>(payload);
			foreach (Connection other in match.Players.Where(p => p != connection))
				Send(other, "activateTrouble", new InProtoActivateTrouble { troubleId = data.troubleId });
		}

		/// <summary>
		/// Ends the connection's match: won says whether this player won (a cooperative match is won or lost by all);
		/// a player who left has already ended its game and is not told the result.
		/// </summary>
		void End(Connection connection, string how, bool won, bool tellEnder = true)
		{
			Match match;
			if (!matches.TryGetValue(connection, out match))
				return;
			foreach (Connection player in match.Players)
			{
				if (player == connection && !tellEnder)
				{
					matches.Remove(player);
					continue;
				}
				bool winner = match.Cooperative || player == connection ? won : !won;
				if (winner)
				{
					if (player.UserId != null)
						wins[player.UserId] = Rank(player.UserId) + 1;
					Send(player, "youAreWin", new InProtoYouAreWin { currentMultiplayerRank = player.UserId != null ? Rank(player.UserId) : 0 });
				}
				else
				{
					Send(player, "youAreLose", null);
				}
				matches.Remove(player);
			}
			Console.WriteLine("socket: game " + match.Id + " over: " + Who(connection) + " " + how);
		}

		/// <summary>
		/// The user's rank: the matches won in this run.
		/// </summary>
		int Rank(string userId)
		{
			int count;
			return userId != null && wins.TryGetValue(userId, out count) ? count : 0;
		}

		/// <summary>
		/// A closed connection stops searching; a 1v1 it played is won by the other player, a cooperative one goes on.
		/// </summary>
		void ConnectionClosed(Connection connection)
		{
			CancelSearch(connection);
			Match match;
			if (!matches.TryGetValue(connection, out match))
				return;
			if (match.Cooperative)
			{
				match.Players.Remove(connection);
				matches.Remove(connection);
			}
			else
			{
				End(connection, "disconnected", false);
			}
		}

		class Search
		{
			public Search(Connection connection, bool cooperative, ProtoUserInfo info)
			{
				Connection = connection;
				Cooperative = cooperative;
				Info = info;
			}

			public Connection Connection { get; private set; }

			public bool Cooperative { get; private set; }

			public ProtoUserInfo Info { get; private set; }

			public Timer Timeout { get; set; }
		}

		class Match
		{
			public Match(int id, bool cooperative, Connection[] players)
			{
				Id = id;
				Cooperative = cooperative;
				Players = players.ToList();
			}

			public int Id { get; private set; }

			public bool Cooperative { get; private set; }

			public List<Connection> Players { get; private set; }

			public HashSet<Connection> Ready { get; } = new HashSet<Connection>();

			public bool Started { get; set; }
		}
	}
}
