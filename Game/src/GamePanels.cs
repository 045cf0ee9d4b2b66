using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One layout (phone or tablet) of the in-game panels; UIGameManager uses one of them and shows one
/// panel at a time.
/// </summary>
public class GamePanels : MonoBehaviour
{
	[SerializeField]
	private GamePanelControl gamePanel;

	[SerializeField]
	private PanelControl endGamePanel;

	[SerializeField]
	private PanelControl pausePanel;

	public GamePanelControl GamePanel
	{
		get { return gamePanel; }
	}

	public PanelControl EndGamePanel
	{
		get { return endGamePanel; }
	}

	public PanelControl PausePanel
	{
		get { return pausePanel; }
	}

	/// <summary>
	/// The assigned panels of this layout.
	/// </summary>
	public PanelControl[] AllPanels
	{
		get
		{
			List<PanelControl> panels = new List<PanelControl>();
			if (gamePanel != null)
			{
				panels.Add(gamePanel);
			}
			if (endGamePanel != null)
			{
				panels.Add(endGamePanel);
			}
			if (pausePanel != null)
			{
				panels.Add(pausePanel);
			}
			return panels.ToArray();
		}
	}
}
