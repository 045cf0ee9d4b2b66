/*
 * Confirmation panel that InitFields fills with the opponent, difficulty, rune limit and end wave,
 * and with the actions for its two buttons.
 */
using System;
using UnityEngine;

public class ReadyToGamePanelControl : PanelControl 
{
	[SerializeField]
	private GameObject body;
	[SerializeField]
	private UILabel opponentLbl;
	[SerializeField]
	private UILabel difficultyLbl;
	[SerializeField]
	private UILabel runeLimitLbl;
	[SerializeField]
	private UILabel endWaveNumberLbl;

	[SerializeField]
	private UIButton positiveBtn;
	[SerializeField]
	private UIButton negativeBtn;

	private Action positioveCallBack;
	private Action negativeCallBack;

	public void InitFields(string opponentName, DifficultyEnum difficulty, int runeLimit, int endWaveNumber, Action positioveAction, Action negativeAction)
	{
		opponentLbl.text = opponentName;
		// Shows the enum name of the difficulty as it stands, without localization.
		difficultyLbl.text = difficulty.ToString();
		runeLimitLbl.text = runeLimit.ToString();
		endWaveNumberLbl.text = endWaveNumber.ToString();
		positioveCallBack = positioveAction;
		negativeCallBack = negativeAction;
	}

	public void Reset()
	{
		body.SetActive(false);
	}

	protected override void Init()
	{
		// The button handlers are added once and read the callback fields at click time, so each
		// InitFields call changes what the buttons do. A null callback makes the click do nothing.
		positiveBtn.onClick.Add(new EventDelegate(() => 
        {
			if (positioveCallBack != null)
			{
				positioveCallBack();
			}
		}));
		negativeBtn.onClick.Add(new EventDelegate(() => 
        {
			if (negativeCallBack != null)
			{
				negativeCallBack();
			}
		}));
	}
}
