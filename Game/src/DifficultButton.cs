/*
 * Difficulty button that starts locked. Once switched on, it shows its label instead of the lock
 * and passes itself to OnClickEvent on click. While it is off, clicks are ignored.
 */
using UnityEngine;
using System;

public class DifficultButton : CachedMonoBehaviour {

	public event Action<DifficultButton> OnClickEvent;

	[SerializeField]
	private GameObject lockObj;
	[SerializeField]
	private GameObject labelObj;
	[SerializeField]
	private DifficultyEnum difficult;
	public DifficultyEnum Difficult {
		get {
			return difficult;
		}
	}

	private bool isOn;

	public void SwitchState(bool state = true)
	{
		isOn = state;
		lockObj.SetActive(!isOn);
		labelObj.SetActive(isOn);
	}

	void OnClick()
	{
		if(OnClickEvent != null && isOn)
		{
			OnClickEvent(this);
		}
	}
}
