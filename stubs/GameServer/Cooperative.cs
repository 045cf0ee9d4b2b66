// Stand-in for the game server's cooperative waves: spawns a cooperative match's enemies in every game of it and ends the match won when all are dead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ProtoSerializableClasses;

namespace GameServer
{
	/// <summary>
	/// A started cooperative match gets one wave: each enemy kind of CooperativeWave in turn, CooperativeSpawnSeconds
	/// apart (the first after one second), sent to every player as needSpawnEnemy ("index,route,kind,seconds to the
	/// next" with one person id for all). The player who simulates an enemy reports its death (enemyIsDead), which goes
	/// to the others as needDestroyEnemy; when every enemy of the wave is dead, both win.
	/// </summary>
	public partial class Sockets
	{
		/// <summary>
		/// The enemy kinds of the wave, as the client's enemy types name them (MultiplayerEnemyTypes).
		/// </summary>
		public static readonly string[] CooperativeWave = { "melee", "melee", "ranged", "melee", "boss" };

		public const int CooperativeSpawnSeconds = 3;

		const int CooperativeRoute = 1;

		readonly Dictionary<Match, Wave> waves = new Dictionary<Match, Wave>();

		void AddCooperativeHandlers()
		{
			handlers["enemyIsDead"] = EnemyDead;
		}

		/// <summary>
		/// Starts the wave of a cooperative match that has just started.
		/// </summary>
		void StartCooperativeWave(Match match)
		{
			var wave = new Wave();
			waves[match] = wave;
			wave.Timer = new Timer(state => SpawnNext(match), null, 1000, CooperativeSpawnSeconds * 1000);
		}

		void SpawnNext(Match match)
		{
			lock (gate)
			{
				Wave wave;
				if (!waves.TryGetValue(match, out wave))
					return;
				if (!match.Players.Any(p => matches.ContainsKey(p) && matches[p] == match))
				{
					StopWave(match);
					return;
				}
				// The last enemy has spawned: only the spawning ends; the wave stays until its enemies are dead.
				if (wave.Spawned == CooperativeWave.Length)
				{
					wave.Timer.Dispose();
					return;
				}
				int id = ++lastPersonId;
				string data = string.Join(",", wave.Spawned, CooperativeRoute, CooperativeWave[wave.Spawned], CooperativeSpawnSeconds);
				wave.Spawned++;
				wave.Alive.Add(id);
				foreach (Connection player in match.Players)
					Send(player, "needSpawnEnemy", new InProtoSpawnEnemy { enemyData = data, parametersCoef = 1f, uniquePersonId = id });
				Console.WriteLine("socket: game " + match.Id + " enemy " + id + " (" + data + ")");
			}
		}

		void EnemyDead(Connection connection, byte[] payload)
		{
			Relay(connection, "needDestroyEnemy", payload);
			Match match;
			Wave wave;
			if (!matches.TryGetValue(connection, out match) || !waves.TryGetValue(match, out wave))
				return;
			wave.Alive.Remove(Proto.Decode<OutProtoEnemyIsDead>(payload).personId);
			if (wave.Spawned == CooperativeWave.Length && wave.Alive.Count == 0)
			{
				End(connection, "cleared the wave", true);
				StopWave(match);
			}
		}

		/// <summary>
		/// Stops the spawning of a match that is over.
		/// </summary>
		void StopWave(Match match)
		{
			Wave wave;
			if (!waves.TryGetValue(match, out wave))
				return;
			wave.Timer.Dispose();
			waves.Remove(match);
		}

		class Wave
		{
			public Timer Timer { get; set; }

			public int Spawned { get; set; }

			public HashSet<int> Alive { get; } = new HashSet<int>();
		}
	}
}
