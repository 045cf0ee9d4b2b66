using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The in-level user interface as the level scene files hold it: the managers the game panel and its HUD call
	/// (the in-game shops, the minimap, the session statistics), the pause panel's star goals, and the game speed
	/// button on the HUD. Its buttons are named for their fields: the HUD's pauseBtn, the pause panel's returnBtn,
	/// restartBtn and giveUpBtn, and timeSpeedBtn.
	/// </summary>
	public static class LevelUIScene
	{
		/// <summary>
		/// Runs once the scene's objects are made and filled, before they wake; does nothing outside the level scenes.
		/// </summary>
		public static void Wire(SceneFiller filler, GameObject holder)
		{
			UIGameManager ui = holder.GetComponentInChildren<UIGameManager>(true);
			if (ui == null)
				return;

			Root<ShopsManager>(filler, holder);
			Root<MapManager>(filler, holder);
			Root<StatisticManager>(filler, holder);

			foreach (GamePanels panels in holder.GetComponentsInChildren<GamePanels>(true))
			{
				PausePanel(panels.PausePanel as PausePanelControl);
				HUDPanelControl hud = panels.GamePanel == null ? null : (HUDPanelControl)Get(panels.GamePanel, "hudPanel");
				if (hud != null && hud.GetComponentInChildren<TimeSpeedPanelControl>(true) == null)
				{
					TimeSpeedPanelControl speed = Child(hud.gameObject, "timeSpeedPanel").AddComponent<TimeSpeedPanelControl>();
					filler.Fill(speed, 3);
				}
			}
		}

		/// <summary>
		/// The pause panel's three star goals, as on the start stage panel.
		/// </summary>
		static void PausePanel(PausePanelControl panel)
		{
			if (panel == null)
				return;
			var stars = new PausePanelControl.StarControl[AdventureModeManager.NUMBER_OF_STARS];
			for (int i = 0; i < stars.Length; i++)
			{
				GameObject row = Child(panel.gameObject, "star" + (i + 1));
				stars[i] = new PausePanelControl.StarControl();
				SceneFiller.Set(stars[i], "icon", Toggle<UISprite>(row, "icon"));
				SceneFiller.Set(stars[i], "label", Toggle<UILabel>(row, "label"));
				SceneFiller.Set(stars[i], "title", Child(row, "title").AddComponent<UILabel>());
				SceneFiller.Set(stars[i], "doneFormat", "[00FF00]{0}[-]");
			}
			SceneFiller.Set(panel, "star", stars);
		}

		/// <summary>
		/// A manager the level scene holds beside those of the shared list (made once).
		/// </summary>
		static T Root<T>(SceneFiller filler, GameObject holder) where T : Component
		{
			T existing = holder.GetComponentsInChildren<T>(true).FirstOrDefault();
			if (existing != null)
				return existing;
			T made = (T)SceneFiller.Add(Child(holder, typeof(T).Name), typeof(T));
			filler.Fill(made, 0);
			return made;
		}

		static ColorToggle Toggle<TWidget>(GameObject parent, string name) where TWidget : UIWidget
		{
			GameObject go = Child(parent, name);
			go.AddComponent<TWidget>();
			ColorToggle toggle = go.AddComponent<ColorToggle>();
			SceneFiller.Set(toggle, "normalColor", Color.white);
			SceneFiller.Set(toggle, "activeColor", Color.green);
			return toggle;
		}

		static object Get(object target, string field)
		{
			return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}
	}
}
