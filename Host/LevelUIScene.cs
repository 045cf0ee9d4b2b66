using System;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// The in-level user interface as the level scene files hold it: the managers the game panel and its HUD call
	/// (the in-game shops, the minimap with its point templates, the session statistics), the panels' widgets down to
	/// the HUD's hero icon (buttons and listeners with their colliders, anchor toggles on their widgets), the game panel and HUD
	/// shown from the start, the pause panel's star goals, and the game speed button on the HUD. Its buttons are named
	/// for their fields: the HUD's pauseBtn, the pause panel's returnBtn, restartBtn and giveUpBtn, and timeSpeedBtn.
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
			Minimap(filler, holder);
			Root<StatisticManager>(filler, holder);

			foreach (GamePanels panels in holder.GetComponentsInChildren<GamePanels>(true))
			{
				// The panels' deeper widgets (the HUD's hero icon with its bars, ...) are set as well.
				foreach (PanelControl panel in panels.AllPanels)
					foreach (Component component in panel.GetComponentsInChildren<Component>(true))
						filler.Fill(component, 1);
				PausePanel(panels.PausePanel as PausePanelControl);
				HUDPanelControl hud = panels.GamePanel == null ? null : (HUDPanelControl)Get(panels.GamePanel, "hudPanel");
				// The game panel and its HUD are the level's screen: shown from the start, not hidden by their own Start.
				if (panels.GamePanel != null)
					Set(panels.GamePanel, "hideAtStart", false);
				if (hud != null)
					Set(hud, "hideAtStart", false);
				if (hud != null && hud.GetComponentInChildren<TimeSpeedPanelControl>(true) == null)
				{
					TimeSpeedPanelControl speed = Child(hud.gameObject, "timeSpeedPanel").AddComponent<TimeSpeedPanelControl>();
					filler.Fill(speed, 3);
				}
			}
			// A button or listener hears taps through its collider.
			foreach (UIButton button in ui.GetComponentsInChildren<UIButton>(true))
				if (button.GetComponent<Collider>() == null)
					button.gameObject.AddComponent<BoxCollider>();
			foreach (UIEventListener listener in ui.GetComponentsInChildren<UIEventListener>(true))
				if (listener.GetComponent<Collider>() == null)
					listener.gameObject.AddComponent<BoxCollider>();
			// A toggle that moves a widget's anchors stands on that widget.
			foreach (AncherToggle toggle in ui.GetComponentsInChildren<AncherToggle>(true))
				if (toggle.GetComponent<UIWidget>() == null)
					toggle.gameObject.AddComponent<UIWidget>();
			// The talent tree's shadow catches the taps behind the tree.
			foreach (TalentTreePanelControl tree in ui.GetComponentsInChildren<TalentTreePanelControl>(true))
			{
				TweensPlayer shadow = (TweensPlayer)Get(tree, "shadowFilter");
				if (shadow != null && shadow.GetComponent<Collider>() == null)
					shadow.gameObject.AddComponent<BoxCollider>();
			}
		}

		/// <summary>
		/// The minimap: its body, texture and the point templates it clones, one for each kind of point.
		/// </summary>
		static void Minimap(SceneFiller filler, GameObject holder)
		{
			MapManager map = Root<MapManager>(filler, holder);
			if (((Array)Get(map, "templatesPoint")).Length > 0)
				return;
			Array kinds = Enum.GetValues(typeof(MapManager.PointType));
			MapPoint[] templates = new MapPoint[kinds.Length];
			for (int i = 0; i < templates.Length; i++)
			{
				GameObject template = StandInPlayer.CreatePrefab("mapPoint" + kinds.GetValue(i));
				Child(template, "sprite").AddComponent<UISprite>();
				templates[i] = template.AddComponent<MapPoint>();
				Set(templates[i], "type", kinds.GetValue(i));
			}
			Set(map, "templatesPoint", templates);
		}

		/// <summary>
		/// The pause panel's three star goals, as on the start stage panel.
		/// </summary>
		static void PausePanel(PausePanelControl panel)
		{
			if (panel == null || ((Array)Get(panel, "star")).Length > 0)
				return;
			Set(panel, "star", StarRows<PausePanelControl.StarControl>(panel.gameObject));
		}

	}
}
