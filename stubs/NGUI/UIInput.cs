// Stand-in for NGUI (UIInput): an editable text field; holds the value, runs onChange when it changes and onSubmit on Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The input whose onChange or onSubmit list is running (null otherwise).
	/// </summary>
	public static UIInput current;

	/// <summary>
	/// The label that shows the value (optional).
	/// </summary>
	public UILabel label;
	public int characterLimit = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField]
	private string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit)
			{
				v = v.Substring(0, characterLimit);
			}
			if (v == mValue)
			{
				return;
			}
			mValue = v;
			if (label != null)
			{
				label.text = v;
			}
			Run(onChange);
		}
	}

	/// <summary>
	/// Ends the edit (the Return key): runs onSubmit.
	/// </summary>
	public void Submit()
	{
		Run(onSubmit);
	}

	private void Run(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = before;
		}
	}
}
