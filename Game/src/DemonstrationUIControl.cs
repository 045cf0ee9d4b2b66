using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Connects the demo's buttons to the characters. Each action button resets and then commands the
/// character currently shown by DemonstrationManager, as well as every entry in the serialized
/// currentPersons list. The next and previous buttons ask the manager to switch characters. Each
/// switch comes back through CurrentPersonChanged, which moves the new character to pivotPlace and
/// makes it the target of later clicks.
/// </summary>
public class DemonstrationUIControl : CachedMonoBehaviour
{
	#region public fields

	[SerializeField] private UIButton firstAbilityBtn;
	[SerializeField] private UIButton secondAbilityBtn;
	[SerializeField] private UIButton thirdAbilityBtn;
	[SerializeField] private UIButton attackBtn;
	[SerializeField] private UIButton nextPersonBtn;
	[SerializeField] private UIButton previousPersonBtn;

	[SerializeField] private UIButton idleBtn;
	[SerializeField] private UIButton walkBtn;
	[SerializeField] private UIButton deathBtn;
	[SerializeField] private UIButton stoneBtn;

	[SerializeField] private UIButton menuBtn;

	[SerializeField] private Transform pivotPlace;

	/// <summary>
	/// Characters that receive every command along with the selected one.
	/// </summary>
	[SerializeField] private List<DemoAnimation> currentPersons;

	#endregion

	#region private fields

	private DemoAnimation currentPerson;
	#endregion

	#region Public methods

	/// <summary>
	/// Runs for each CurrentPersonChanged. A transform without a DemoAnimation leaves currentPerson
	/// null, and the null checks in the click handlers then skip it.
	/// </summary>
	private void Init(Transform person)
	{
		person.position = pivotPlace.position;

		currentPerson = person.GetComponent<DemoAnimation>();
	}
	#endregion

	#region Mono behaviour

	private void Start()
	{
		// The subscription must come before the first NextPersonClick below, or the initial
		// selection would be neither placed nor stored.
		DemonstrationManager.Instance.CurrentPersonChanged += Init;

		firstAbilityBtn.onClick.Add(new EventDelegate(FirstAbilityClick));
		secondAbilityBtn.onClick.Add(new EventDelegate(SecondAbilityClick));
		thirdAbilityBtn.onClick.Add(new EventDelegate(ThirdAbilityClick));
		attackBtn.onClick.Add(new EventDelegate(AttackClick));
		nextPersonBtn.onClick.Add(new EventDelegate(NextPersonClick));
		previousPersonBtn.onClick.Add(new EventDelegate(PreviousClick));

		idleBtn.onClick.Add(new EventDelegate(IdleClick));
		walkBtn.onClick.Add(new EventDelegate(WalkClick));
		deathBtn.onClick.Add(new EventDelegate(DeathClick));
		stoneBtn.onClick.Add(new EventDelegate(StoneClick));

		// The manager's index starts at 0, so with several persons this first call shows the
		// second entry; with a single person it shows that one.
		NextPersonClick();
	}
	#endregion

	#region UI Events

	/// <summary>
	/// Same pattern as the other action handlers: Reset, then the command, first for the shown
	/// character and then for each list entry.
	/// </summary>
	private void FirstAbilityClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			currentPerson.Attack(AttackTypeEnum.First);
		}

		foreach(var person in currentPersons)
		{
			person.Reset();
			person.Attack(AttackTypeEnum.First);
		}
	}

	private void SecondAbilityClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			currentPerson.Attack(AttackTypeEnum.Second);
		}
		
		foreach(var person in currentPersons)
		{
			person.Reset();
			person.Attack(AttackTypeEnum.Second);
		}
	}

	private void ThirdAbilityClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			currentPerson.Attack(AttackTypeEnum.Third);
		}
		
		foreach(var person in currentPersons)
		{
			person.Reset();
			person.Attack(AttackTypeEnum.Third);
		}
	}

	private void AttackClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			currentPerson.Attack(AttackTypeEnum.Default);
		}
		
		foreach(var person in currentPersons)
		{
			person.Reset();
			person.Attack(AttackTypeEnum.Default);
		}
	}
	
	private void NextPersonClick()
	{
		DemonstrationManager.Instance.NextPerson();
	}

	private void PreviousClick()
	{
		DemonstrationManager.Instance.PreviousPerson();
	}

	private void IdleClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			// Zero speed makes the locomotion blend ease toward idle and CurrentState report Idle.
			currentPerson.currentSpeed = 0;
		}
		
		foreach(var person in currentPersons)
		{
			person.Reset();
			person.currentSpeed = 0;
		}
	}

	private void WalkClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			// Using maxSpeed gives a normalised speed of 1, the top of the walk blend.
			currentPerson.currentSpeed = currentPerson.maxSpeed;
		}
		
		foreach(var person in currentPersons)
		{
			person.Reset();
			person.currentSpeed = person.maxSpeed;
		}
	}

	private void DeathClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Reset();
			currentPerson.Death();
		}
		
		foreach(var person in currentPersons)
		{
			person.Reset();
			person.Death();
		}
	}

	/// <summary>
	/// No Reset here, because Stun toggles: a second click turns the stun off again.
	/// </summary>
	private void StoneClick()
	{
		if(currentPerson != null)
		{
			currentPerson.Stun();
		}
		
		foreach(var person in currentPersons)
		{
			person.Stun();
		}
	}
	#endregion
}
