/*
 * Shows a stage entry's earned stars and raises OnClickEvent with itself when clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StageButton : CachedMonoBehaviour
{
	[SerializeField]
	private List<GameObject> inactiveStars;

	[SerializeField]
	private List<GameObject> activeStars;

	[SerializeField]
	private GameObject lockSprt;
	[SerializeField]
	private GameObject labelObj;

    StageInfo currentStage;
    public event Action<StageButton> OnClickEvent;

	#region Properties
    public StageInfo CurrentStage
    {
        get { return currentStage; }
    }
	#endregion Properties

	public void UpdateButton(StageInfo info)
	{
        currentStage = info;
        UnlockStars(info.StarsCount);
	}
	
	private void UnlockStars(int number)
	{
		// Clamps to 0 through the star count; with 3 stars and a count of 2, slots 0 and 1 show
		// active stars and slot 2 an inactive one.
		number = Mathf.Max(0, Mathf.Min(number, inactiveStars.Count));
		for(int i = 0; i < inactiveStars.Count; i++)
		{
			inactiveStars[i].SetActive(i + 1 > number);
            // activeStars must have at least as many entries as inactiveStars.
            activeStars[i].SetActive(i + 1 <= number);
		}
	}

	private void OnClick()
	{
        if (OnClickEvent != null)
            OnClickEvent(this);
	}
}
