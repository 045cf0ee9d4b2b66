/*
 * Opens a dialog. Closing it removes the movement barrier and shows the path, and the quest
 * completes when the current wave ends.
 */
using UnityEngine;

public class KillTrollBossQuest : TutorialQuest
{
	[SerializeField]
	private LightingPath path;

	[SerializeField]
	private GameObject limitMove;

	public override void Activate()
	{
		SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.TutorialDialog, iconName, PersonName, Info, RunQuest);
		base.Activate();
	}

	public override void Relese()
	{
		path.Hide();
		// The one-second delay leaves time for the fade that Hide starts.
		Object.Destroy(path.gameObject, 1f);
		base.Relese();
	}

	private void RunQuest()
	{
		Object.Destroy(limitMove);
		WavesManager.OnEndWave += WaveEnded;
		path.Show();
	}

	private void WaveEnded(Wave endedWave)
	{
		WavesManager.OnEndWave -= WaveEnded;
		Done();
	}
}
