/*
 * Each click advances the time speed through TimerManager and relabels the button with the
 * resulting Time.timeScale, e.g. "x 2".
 */
using UnityEngine;

public class TimeSpeedPanelControl : MonoBehaviour
{
	[SerializeField]
	private UIButton timeSpeedBtn;

	[SerializeField]
	private UILabel iconLbl;

	void Start()
	{
		timeSpeedBtn.onClick.Clear();
		timeSpeedBtn.onClick.Add(new EventDelegate(OnClick));

		UpdateButton();
	}

	private void OnClick()
	{
		SingletonMonoBehaviour<TimerManager>.Instance.NextTimeSpeed();

		UpdateButton();
	}

	private void UpdateButton()
	{
		iconLbl.text = "x " + Time.timeScale.ToString();
	}
}
