using System;
using System.Linq;
using ProtoSerializableClasses;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the scene files hold for the cooperative match. In the menu: the cooperative panel (its battle button) and
	/// the search timer with its background light template. In CooperativeScene (built on the level's setup,
	/// LevelScene.Prepare): the cooperative mode, the chat (ChatManager with its message lines, the chat panel's
	/// buttons firstBtn..sixthBtn opened by openMessagesBtn), the pause panel with its give-up button and the end panel
	/// (won, with its menuBtn, or lost, with its cancelBtn).
	/// </summary>
	public static class CooperativeScene
	{
		public const string Name = "CooperativeScene";

		/// <summary>
		/// The chat lines ChatManager shows.
		/// </summary>
		const int ChatLines = 3;

		/// <summary>
		/// Called by the scene filler once the roots of a scene are made and filled, before they wake.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject holder)
		{
			MenuPanels menu = Find<MenuPanels>(holder);
			if (menu != null)
			{
				filler.Fill(Panel(menu, "cooperativePanel", typeof(CooperativeMainInfoPanelControl)), 1);
				Component timer = Panel(menu, "findCooperativeTimerPanel", typeof(CooperativeTimerPanelControl));
				filler.Fill(timer, 1);
				TimerPanel(timer);
			}
			if (StandInPlayer.SceneName != Name)
				return;
			Set(Find<GameModeManager>(holder), "currentMode", GameModeEnum.Cooperative);
			// The server tells when the hero spawns (needSpawnMainHero) and spawns the enemies (the scene has no waves of its
			// own): its hero at the game's start stays off.
			Set(Find<HeroManager>(holder), "spawnHeroByStartGameEvent", false);

			// The match's route and spawn point are the level's (LevelScene.Prepare), not blank ones of their own.
			CooperativeModeManager cooperative = Find<CooperativeModeManager>(holder);
			foreach (string field in new[] { "route", "spawnPoint" })
			{
				Component own = (Component)Get(cooperative, field);
				if (own != null && own.transform.parent == cooperative.transform)
					UnityEngine.Object.DestroyImmediate(own.gameObject);
			}
			Set(cooperative, "route", holder.transform.Find("Route_1").GetComponent<Route>());
			Set(cooperative, "spawnPoint", holder.transform.Find("SpawnPoint_1").GetComponent<SpawnPoint>());

			GameObject chat = new GameObject("ChatManager");
			chat.transform.parent = holder.transform;
			ChatManager manager = chat.AddComponent<ChatManager>();
			var lines = (System.Collections.Generic.List<UILabel>)Get(manager, "messageLbls");
			for (int i = 0; i < ChatLines; i++)
				lines.Add(Child(chat, "messageLbl" + (i + 1)).AddComponent<UILabel>());

			// The match's HUD shows the shared base's health, not the waves' progress.
			Hud(filler, holder, typeof(CooperativeHUDPanelControl), Get(cooperative, "altar"));

			GamePanels panels = Find<GamePanels>(holder);
			if (panels != null)
			{
				filler.Fill(Panel(panels, "pausePanel", typeof(CooperativePausePanelControl)), 1);
				// The match's end panel shows the multiplayer won or lost panel, each with its way back to the menu (the level's
				// reads the adventure's stage and reward, the 1v1 match's won panel its rank).
				filler.Fill(Panel(panels, "endGamePanel", typeof(EndMultiplayerGamePanelControl)), 1);
				LevelScene.ResultPanels(filler, panels, typeof(DefeateMulitplayerGamePanelControl));
			}
			Log();
		}

		/// <summary>
		/// Tells on the console how the match goes: the role, the start, the base, heroes and enemies, chat lines, the result.
		/// </summary>
		static void Log()
		{
			Console.WriteLine("Cooperative game {0}, game server: {1}", RequestManager.GameId, RequestManager.CooperativeSettings.IsGameServer);
			// The handlers stay on the game's static events from one match to the next: each is added once.
			RequestManager.OnStartGame -= Started;
			RequestManager.OnStartGame += Started;
			RequestManager.OnGameServerChanged -= ServerChanged;
			RequestManager.OnGameServerChanged += ServerChanged;
			RequestManager.OnNeedSpawnMainBase -= BaseSpawned;
			RequestManager.OnNeedSpawnMainBase += BaseSpawned;
			RequestManager.OnNeedSpawnAllyHero -= AllySpawned;
			RequestManager.OnNeedSpawnAllyHero += AllySpawned;
			RequestManager.OnNeedSpawnEnemy -= EnemySpawned;
			RequestManager.OnNeedSpawnEnemy += EnemySpawned;
			RequestManager.OnNeedDestroyEnemy -= EnemyDestroyed;
			RequestManager.OnNeedDestroyEnemy += EnemyDestroyed;
			RequestManager.OnUpdateChatActivity -= Chat;
			RequestManager.OnUpdateChatActivity += Chat;
			EnemyManager.OnEnemyKilled -= EnemyKilled;
			EnemyManager.OnEnemyKilled += EnemyKilled;
		}

		static void Started() { Console.WriteLine("Cooperative game started"); }
		static void ServerChanged(bool server) { Console.WriteLine("Game server now: {0}", server); }
		static void BaseSpawned(int id) { Console.WriteLine("Cooperative base {0}", id); }
		// The cooperative mode makes the ally after this handler: it is told a frame later, with its abilities.
		static void AllySpawned(InProtoSpawnAllyHero ally) { CooperativeModeManager.Instance.StartCoroutine(AllyAppeared(ally.uniquePersonId)); }
		static void EnemySpawned(InProtoSpawnEnemy enemy) { Console.WriteLine("Cooperative enemy {0} appeared: {1}", enemy.uniquePersonId, enemy.enemyData); }
		static void EnemyDestroyed(int id) { Console.WriteLine("Cooperative enemy {0} died on the other side", id); }
		static void Chat(InProtoChatActivity line) { Console.WriteLine("Chat from {0}: {1}", line.userName, line.message); }
		static void EnemyKilled(Enemy enemy) { Console.WriteLine("Cooperative enemy {0} killed", enemy.PersonId); }

		static System.Collections.IEnumerator AllyAppeared(int id)
		{
			yield return null;
			Ally ally = UnityEngine.Object.FindObjectsOfType<Ally>().FirstOrDefault(a => a.PersonId == id);
			if (ally != null)
				Console.WriteLine("Ally hero {0} appeared with abilities: {1}", id, string.Join(", ", ally.Abilities.Select(a => a.Id + "=" + a.LevelData)));
		}
	}
}
