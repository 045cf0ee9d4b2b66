/*
 * Shows gold and rune amounts and forwards button clicks through OnClickGold and OnClickRune;
 * Start assigns onClick, replacing any earlier listener.
 */
using UnityEngine;
using System;

public class EconomicsButtonsConrol : CachedMonoBehaviour {

	[SerializeField]
	private UILabel goldLbl;
	[SerializeField]
	private UIEventListener goldBtn;

	[SerializeField]
	private UILabel runeLbl;
	[SerializeField]
	private UIEventListener runeBtn;

	public event Action OnClickGold;
	public event Action OnClickRune;

	#region implemented abstract members of CachedMonoBehaviour

	void Start ()
	{
		goldBtn.onClick = delegate (GameObject t) {
			if(OnClickGold != null)
				OnClickGold();
		};
		runeBtn.onClick = delegate (GameObject t) {
			if(OnClickRune != null)
				OnClickRune();
		};
	}

	#endregion

	public void UpdateGold(int value)
	{
		// Spaces group the digits and Trim removes the leftover padding; for example 1234567 gives
		// "1 234 567" and 950 gives "950".
		goldLbl.text = value > 0 ? 
			value.ToString("### ### ###").Trim() :
				"0";
	}

	public void UpdateRune(int value)
	{
		runeLbl.text = value > 0 ? 
			value.ToString("### ### ###").Trim() :
				"0";
	}
}
