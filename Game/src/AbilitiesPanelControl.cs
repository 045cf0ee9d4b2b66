/*
 * Binds the current hero's abilities to a fixed list of on-screen ability buttons and rebuilds
 * that binding each time a hero spawns. For each bound ability, a nested bridge pairs it with one
 * button. The bridge passes clicks back to the panel, draws cooldown and lock progress, and is
 * torn down through Burn before the next hero is bound. When any bound ability starts its
 * animation, every bridge is locked for that ability's LockTime. Clicking a button runs its
 * ability and asks the others to refresh their state. Mana changes re-init the buttons, hero death
 * resets all abilities, and a button's clamp events show or hide the description panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AbilitiesPanelControl : CachedMonoBehaviour
{
	[SerializeField]
	private List<AbilityButton> abilites;
	
	[SerializeField]
	private AbilityDescriptionPanelControl description;
	
	[SerializeField]
	private GameObject targetInfoLbl;
	
	void Start()
	{
		this.description.Hide();
		
		// A hero that already exists when the panel starts is bound at once; later heroes arrive
		// through OnHeroSpawned.
		if(HeroManager.CurrentHero != null)
			this.Init(HeroManager.CurrentHero);
		
		HeroManager.OnHeroSpawned += this.Init;
		
		foreach(AbilityButton a in this.abilites)
		{
			a.OnClampedStarted += this.OnClampButtonStarted;
			a.OnClampedEnded += this.OnClampButtonEnded;
		}
		
		this.description.Hide();
	} // Start()
	
	void OnDestroy()
	{
		// The static spawn event would otherwise keep a reference to this panel and call Init on
		// it after it is destroyed.
		HeroManager.OnHeroSpawned -= this.Init;
		
		this.StopAllCoroutines();
	} // OnDestroy()
	
	#region Ability button handlers
	
	/// <summary>
	/// Locks every bridge, including the one whose ability started animating, for the duration that
	/// ability reports.
	/// </summary>
	private void LockAbilityButtons(AbilityBase ability)
	{
		foreach(AbilityButtonBridge a in this.currentBridges)
			a.LockTheAbility(ability.LockTime);
	} // LockAbilityButtons()
	
	#endregion
	
	// Init on start
	#region Init
	
	private List<AbilityButtonBridge> currentBridges = new List<AbilityButtonBridge>();
	
	/// <summary>
	/// Burns the previous bridges first, so the old hero's abilities and the reused buttons stop
	/// driving each other before new pairs are made.
	/// </summary>
	private void Init(Hero owner)
	{
		foreach(AbilityButtonBridge b in this.currentBridges)
		{
			b.Ability.OnAbilityAnimationStarted -= this.LockAbilityButtons;
			b.Burn();
		}
		
		this.currentBridges.Clear();
		
		AbilityBase[] heroAbilities = owner.Abilities;
		
		if(this.targetInfoLbl != null)
			this.targetInfoLbl.SetActive(false);
		
		// Hero ability i goes to button i - 1, so ability 0 never gets a button. The loop stops
		// when either list runs out. For example, 5 abilities and 3 buttons bind abilities 1, 2
		// and 3 to buttons 0, 1 and 2.
		for(int i = 1; i < heroAbilities.Length && (i - 1) < this.abilites.Count; i++)
		{
			// Removing before adding keeps exactly one subscription when the same ability is bound
			// again by a later Init.
			heroAbilities[i].OnAbilityAnimationStarted -= this.LockAbilityButtons;
			heroAbilities[i].OnAbilityAnimationStarted += this.LockAbilityButtons;
			
			this.currentBridges.Add(
				new AbilityButtonBridge(
					heroAbilities[i],
					this.abilites[i - 1]
				)
			);
			
			heroAbilities[i].OnAbilitySelected -= this.ShowTargetInfoLbl;
			heroAbilities[i].OnAbilitySelected += this.ShowTargetInfoLbl;
			
			heroAbilities[i].OnAbilityDeselected -= this.HideTargetInfoLbl;
			heroAbilities[i].OnAbilityDeselected += this.HideTargetInfoLbl;
		}
		
		foreach(AbilityButtonBridge b in this.currentBridges)
			b.OnClickedEvent += this.AbilityClicked;
		
		owner.OnManaChanged += this.CheckAmountMana;
		owner.OnDeath += this.ResetAbilities;
	} // Init()
	
	#endregion
	
	#region Ability button bridge
	
	/// <summary>
	/// Connects one ability to one button. It subscribes to both in the constructor, and Burn
	/// removes exactly those subscriptions.
	/// </summary>
	private class AbilityButtonBridge
	{
		public AbilityButtonBridge(AbilityBase ability, AbilityButton btn)
		{
			this.ability = ability;
			this.btn = btn;
			this.lockProgress = btn.LockPrg;
			
			// Register UI button
			btn.Init(ability);
			
			btn.OnClicked += this.OnClick;
			
			// UI elements settings
			this.lockProgress.HideProgress();
			this.lockProgress.HideTimer();
			
			// Subscribe on action
			ability.OnAbilityLevelChanged += this.OnLevelChange;
			
			ability.OnAbilitySelected += this.OnSelect;
			ability.OnAbilityDeselected += this.OnDeselect;
			
			// Cooldown display is wired only for abilities that derive from AbilityCooldownBase;
			// other abilities show only the lock progress.
			if(ability is AbilityCooldownBase)
			{
				(ability as AbilityCooldownBase).OnAbilityCooldownEnded += this.CooldownEnded;
				(ability as AbilityCooldownBase).OnAbilityCooldownRemainingTimeChange += this.OnRemainingTime;
			}
		} // constructor
		
		private Timer lockTimer;
		public Timer LockTimer
		{
			get
			{
				// The lock timer is created lazily on the ability's GameObject. UnlockAbility and
				// Burn destroy it and null the field, so the next lock gets a fresh timer.
				return this.lockTimer ?? (
					this.lockTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(ability.gameObject, false)
				);
			}
		}
		
		private AbilityBase ability;
		public AbilityBase Ability
		{
			get
			{
				return this.ability;
			}
		}
		
		private AbilityButton btn;
		public AbilityButton Button
		{
			get
			{
				return this.btn;
			}
		}
				
		private ProgressControl lockProgress;
		public ProgressControl LockProgress
		{
			get
			{
				return this.lockProgress;
			}
		}
		
		#region AbilityButtonBridge public methods
		
		public event Action<AbilityBase> OnSelectEvent, OnDeselectEvent;
		
		public event Action<AbilityButtonBridge> OnClickedEvent;

		/// <summary>
		/// Clicks are ignored while the bridge is locked or the ability is in the Wait state; the
		/// click sound plays only when the ability actually runs.
		/// </summary>
		public void RunAbility()
		{
			if(this.isLock || this.ability.State == AbilityState.Wait)
				return;
			
			AudioManager.PlayGUIsound(GuiSounds.Click);
			this.ability.Run();
		} // RunAbility()
		
		#endregion
		
		#region AbilityButtonBridge private methods
		
		#region Events handlers
		
		private void OnClick()
		{
			if(this.OnClickedEvent != null)
				this.OnClickedEvent(this);
		} // OnClick()
		
		private void OnSelect(AbilityBase ability)
		{
			if(this.OnSelectEvent != null)
				this.OnSelectEvent(ability);
		} // OnSelect()
		
		private void OnDeselect(AbilityBase ability)
		{
			if(this.OnDeselectEvent != null)
				this.OnDeselectEvent(ability);
		} // OnDeselect()

		private void OnLevelChange(AbilityBase ability)
		{
			this.btn.UpgradeAbility(ability);
		} // OnLevelChange()
		
		private void CooldownEnded(AbilityBase ability)
		{
			this.lockProgress.HideTimer();
			this.lockProgress.HideProgress();
		} // CooldownEnded()
		
		/// <summary>
		/// The first cooldown tick turns the progress display on at 0. The timer text is rounded to
		/// the nearest whole second, so 2.4 shows 2 and 2.5 shows 3.
		/// </summary>
		private void OnRemainingTime(float time)
		{
			if(!this.lockProgress.IsOn)
				this.lockProgress.ShowProgress(0);
			
			this.lockProgress.UpdateTimer((int)(time + 0.5f));
		} // OnRemainingTime()
		
		#endregion
		
		#region Lock ability
		
		private bool isLock;
		
		/// <summary>
		/// After the lock ends, the progress stays visible if the ability's cooldown timer is still
		/// running, and is hidden otherwise.
		/// </summary>
		private void UnlockAbility(Timer timer)
		{
			this.isLock = false;
			
			timer.OnTimeOutTick -= this.UnlockAbility;
			GameObject.Destroy(timer);
			timer = null;
			this.lockTimer = null;
			
			if((this.ability is AbilityCooldownBase) &&
				(this.ability as AbilityCooldownBase).CooldownTimer.IsWork)
				this.lockProgress.ShowProgress(0);
			else
				this.lockProgress.HideProgress();
		} // UnlockAbility()
		
		/// <summary>
		/// Sets the lock flag that RunAbility checks, then starts the timer and waits for its
		/// timeout to call UnlockAbility.
		/// </summary>
		public void LockTheAbility(float time)
		{
			this.isLock = true;
			
			this.LockTimer.StartTimer(time);
			this.LockTimer.OnTimeOutTick += this.UnlockAbility;
			
			this.lockProgress.ShowProgress(0);
		} // LockTheAbility()
		
		#endregion
		
		#region Update, Reset, Burn
		
		/// <summary>
		/// Re-initialises the button with the same ability, so the button can re-read the ability's
		/// state after mana changes.
		/// </summary>
		public void Update()
		{
			this.Button.Init(this.Ability);
		} // Update()
		
		/// <summary>
		/// After Burn, ability and btn are null, so the bridge must not be used again.
		/// </summary>
		public void Burn()
		{
			this.ability.OnAbilityLevelChanged -= this.OnLevelChange;
			this.ability.OnAbilitySelected -= this.OnSelect;
			this.ability.OnAbilityDeselected -= this.OnDeselect;
			
			this.btn.OnClicked -= this.OnClick;


			if(this.ability is AbilityCooldownBase)
			{
				(this.ability as AbilityCooldownBase).OnAbilityCooldownEnded -= this.CooldownEnded;
				(this.ability as AbilityCooldownBase).OnAbilityCooldownRemainingTimeChange -= this.OnRemainingTime;
			}
			
			this.ability = null;
			this.btn = null;
			
			if(this.lockTimer != null)
			{
				GameObject.Destroy(this.lockTimer);
				this.lockTimer = null;
			}
		} // Burn()
		
		/// <summary>
		/// Stops the ability before resetting it.
		/// </summary>
		public void Reset()
		{
			this.Ability.Stop();
			this.Ability.Reset();
		}
		
		#endregion
		
		#endregion
	} // AbilityButtonBridge class
	
	#endregion
	
	#region Single ability system response
	
	/// <summary>
	/// Runs the clicked ability, then has every other bound ability update its state in response.
	/// </summary>
	private void AbilityClicked(AbilityButtonBridge bridge)
	{
		bridge.RunAbility();
		
		foreach(AbilityButtonBridge b in this.currentBridges)
		{
			if(b.Equals(bridge))
				continue;
			
			b.Ability.UpdateState();
		}
	} // AbilityClicked()
	
	#endregion

	#region Target info label hightlight
	
	private void ShowTargetInfoLbl(AbilityBase ability)
	{
		if(this.targetInfoLbl != null)
			this.targetInfoLbl.SetActive(true);
	} // ShowTargetInfoLbl()
	
	private void HideTargetInfoLbl(AbilityBase ability)
	{
		if(this.targetInfoLbl != null)
			this.targetInfoLbl.SetActive(false);
	} // HideTargetInfoLbl()
	
	#endregion
	
	#region Mana critical count response
	
	/// <summary>
	/// The mana values are not used; every button is simply re-initialised.
	/// </summary>
	private void CheckAmountMana(GamePerson person, int current, int max)
	{
		foreach(AbilityButtonBridge b in this.currentBridges)
			b.Update();
	} // CheckAmountMana()
	
	#endregion
	
	#region Default state when hero death
	
	/// <summary>
	/// On hero death, every bound ability is stopped and reset, and the target hint is hidden.
	/// </summary>
	private void ResetAbilities(GamePerson person)
	{
		foreach(AbilityButtonBridge b in currentBridges)
			b.Reset();
		
		if(this.targetInfoLbl != null)
			this.targetInfoLbl.SetActive(false);
	} // ResetAbilities()
	
	#endregion
	
	#region Abilities description
	
	/// <summary>
	/// The description is placed at the pressed button's position, and only when that button has an
	/// ability assigned.
	/// </summary>
	private void OnClampButtonStarted(AbilityButton button)
	{
		if(button.CurrentAbility != null)
		{
			description.LocalPosition = button.LocalPosition;
			description.ShowDescription(button.CurrentAbility);
		}
	} // OnClampButtonStarted()
	
	private void OnClampButtonEnded(AbilityButton button)
	{
		this.description.Hide();
	} // OnClampButtonEnded()
	
	#endregion
} // AbilitiesPanelControl class
