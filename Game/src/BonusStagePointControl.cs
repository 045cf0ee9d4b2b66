/*
 * Shows a chest marker on a stage point and lets the player claim it. UpdateControl looks the
 * chest up by chestId in MapChestsManager and hides the icon when there is no chest or it is
 * already opened. A click on chestBtn, wired in Start, opens a finished chest, plays the effect,
 * credits the player and saves the chest data.
 */
using UnityEngine;

public class BonusStagePointControl : StagePointControl {

	[SerializeField]
	private string chestId;
	[SerializeField]
	private GameObject chestIcon;
	[SerializeField]
	private UIButton chestBtn;

	public event System.Action<string> OnClickChest;

	private Chest currentChest;

	public bool ChestUnlocked { get {return currentChest.IsDone;} }

	#region implemented abstract members of StagePointControl

	public override void UpdateControl ()
	{
		base.UpdateControl ();
		currentChest = SingletonMonoBehaviour<MapChestsManager>.Instance.GetChest(chestId);
		if(currentChest == null)
		{
			chestIcon.SetActive(false);
		}
		else
		{
			chestIcon.SetActive(!currentChest.IsOpened);
		}
	}

	#endregion

	#region implemented abstract members of CachedMonoBehaviour

	protected override void Start()
	{
		base.Start();

		chestBtn.onClick.Add(new EventDelegate(ChestClicked));
	}

	#endregion

	void ChestClicked()
	{
		// Only a chest that is done but not yet opened gets claimed.
		if(currentChest.IsDone && !currentChest.IsOpened)
		{
			currentChest.SetState(true);
			SingletonMonoBehaviour<ChestsEffectControl>.Instance.PlayChestAnimation(string.Empty, chestIcon.transform.position);
			chestIcon.SetActive(false);
			SingletonMonoBehaviour<PlayersManager>.Instance.AddChest(currentChest.id, 1);
			SingletonMonoBehaviour<MapChestsManager>.Instance.SaveChestsData();
		}
	}
}
