/*
 * Keeps a cyclic list of demo characters and shows one at a time. Stepping the index forward or
 * back wraps around the list. The selected transform's object is activated and the previous one
 * deactivated, and CurrentPersonChanged subscribers receive the new transform.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


public class DemonstrationManager : SingletonMonoBehaviour<DemonstrationManager>
{
	#region private fields
	private Transform currentPerson;
	private int currentPersonIndex;

	[SerializeField] private List<Transform> persons = new List<Transform>();
	#endregion

	#region Properties

	public int CurrentPersonIndex
	{
		get
		{
			return currentPersonIndex;
		}
		set
		{
			// Wraps into the range 0 to Count minus 1: with three persons, 3 becomes 0 and -1
			// becomes 2.
			currentPersonIndex = (int)Mathf.Repeat(value, persons.Count);
		}
	}
	#endregion

	#region Public methods

	public void NextPerson()
	{
		CurrentPersonIndex++;
		CurrentPerson = persons[CurrentPersonIndex];
	}

	public void PreviousPerson()
	{
		CurrentPersonIndex--;
		CurrentPerson = persons[CurrentPersonIndex];
	}

	#endregion

	#region Events

	public event System.Action<Transform> CurrentPersonChanged;

	public Transform CurrentPerson
	{
		get
		{
			return currentPerson;
		}
		protected set
		{
			// Reselecting the same transform leaves it active instead of turning it off and on.
			if(currentPerson != null && !currentPerson.Equals(value))
			{
				currentPerson.gameObject.SetActive(false);
			}
			currentPerson = value;
			currentPerson.gameObject.SetActive(true);

			OnCurrentPersonChanged(currentPerson);
		}
	}

	protected virtual void OnCurrentPersonChanged(Transform person)
	{
		if(CurrentPersonChanged != null)
		{
			CurrentPersonChanged(person);
		}
	}

	#endregion
}
