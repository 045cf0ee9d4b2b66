/*
 * Maps the current hero's bottle and scroll slots onto a fixed list of buttons. Each hero spawn or
 * inventory change rebuilds the mapping. Old bridges are detached, non-empty slots fill buttons in
 * order, cooldown locks are restored from ThingsManager and unused buttons are hidden. A click
 * locks the thing's cooldown and runs it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThingsPanelControl : MonoBehaviour
{
	[SerializeField]
	private List<ThingButton> buttons;
	private List<ThingButtonBridge> currentBridges = new List<ThingButtonBridge>();

	/// <summary>
	/// Static, so it is shared by all instances and counts Update calls across them.
	/// </summary>
	private static int counter;
	public static int Counter { get { return counter; } }


	/// <summary>
	/// Connects one slot's things to one button. It forwards the button's click with itself as
	/// argument and is detached by Burn before a rebuild.
	/// </summary>
	private class ThingButtonBridge
	{
		private Hero				owner;
		private ThingBase[]			things;
		private ThingButton			thingButtonControl;

		public event System.Action<ThingButtonBridge> OnClick;
		public ThingBase[] Things { get { return things; } }
		public ThingButton ThingButtonControl { get { return thingButtonControl; } }
		public Hero Owner { get { return owner; } }

		public ThingButtonBridge(Hero owner, ThingBase[] things, ThingButton btn)
		{
			this.owner = owner;
			this.things = things;
			this.thingButtonControl = btn;

			thingButtonControl.OnClickButton -= Click;
			thingButtonControl.OnClickButton += Click;

			thingButtonControl.Button.isEnabled = things != null;
			// Reads the first element, so the constructor expects a non-empty array. Init only
			// builds bridges for slots whose Count is above zero.
			thingButtonControl.Icon.spriteName = things[0].IconName;
			thingButtonControl.Amount.text = things.Length.ToString();

			thingButtonControl.Show();
		}

		private void Click()
		{
			if (OnClick != null)
				OnClick(this);
		}

		public void Run()
		{
			things[0].Run(owner);
			AudioManager.PlayGUIsound(GuiSounds.Click);
		}

		public void LockButton(float time)
		{
			thingButtonControl.LockButton(time);
		}

		public void UnlockButton()
		{
			ThingButtonControl.UnlockButton(null);
		}

		/// <summary>
		/// Unhooks the click so the reused button no longer reaches this bridge after a rebuild.
		/// </summary>
		public void Burn()
		{
			things = null;

			thingButtonControl.OnClickButton -= Click;
			thingButtonControl = null;

			owner = null;
		}
	}

	public void BlinkThing(string id, bool isOn)
	{
		foreach (var item in currentBridges)
		{
			// Matches by the id of each slot's first thing. Bridges with no things are skipped.
			if (item.Things != null && item.Things.Length > 0 && item.Things[0].Id.Equals(id))
				item.ThingButtonControl.SwitchBlink(isOn);
		}
	}
	
	private void Start()
	{
		if (HeroManager.CurrentHero != null)
			Init(HeroManager.CurrentHero);
		
		HeroManager.OnHeroSpawned += Init;
	}
	
	private void OnDestroy()
	{
		HeroManager.OnHeroSpawned -= Init;
	}
	
	void Update()
	{
		counter++;
	}
	
	private void Init(Hero owner)
	{
		// Old bridges are detached before clearing, so a button reused below gets one click
		// handler only.
		foreach (var item in currentBridges)
		{
			item.Burn();
		}

		currentBridges.Clear();
		
		int thingsAmount = 0;
		foreach (InventorySlot item in owner.Inventory.Slots)
		{
			if (!item.SupportType(InventoryType.Bottles) && !item.SupportType(InventoryType.Scrolls))
				continue;
			
			// Stops once every button is used. Extra slots stay without a button.
			if (thingsAmount >= buttons.Count)
				break;
			
			if (item.Count > 0)
			{
				ThingButtonBridge nextBridge = new ThingButtonBridge(owner, item.GetAllThings(), buttons[thingsAmount]);
				nextBridge.OnClick -= ClickThingButton;
				nextBridge.OnClick += ClickThingButton;

				currentBridges.Add(nextBridge);

				ThingsManager.LockedThing lockedThing = SingletonMonoBehaviour<ThingsManager>.Instance.GetLockedThing(nextBridge.Things[0].Id);

				// A thing still cooling down keeps its lock with the remaining time. Otherwise the
				// button is unlocked.
				if (lockedThing != null)
					nextBridge.LockButton(lockedThing.RemainingTime);
				else
					nextBridge.UnlockButton();
				
				thingsAmount++;
			}
		}
		
		// Leftover buttons are unlocked and hidden so no stale item stays visible.
		for (int i = thingsAmount; i < buttons.Count; i++)
		{
			buttons[i].UnlockButton(null);
			buttons[i].Hide();
		}
		
		// Removing before adding keeps one handler even though Init runs again on each inventory
		// change.
		owner.OnThingsChanged -= Init;
		owner.OnThingsChanged += Init;
	}

	private void ClickThingButton(ThingButtonBridge bridge)
	{
		if (!bridge.Owner.IsDeath && bridge.Things != null && bridge.Things.Length > 0)
		{
			ThingBase thing = bridge.Things[0];
			
			// The cast requires the first thing to be a ThingWithCooldown. The lock is recorded in
			// ThingsManager, so a rebuild restores it.
			SingletonMonoBehaviour<ThingsManager>.Instance.LockThing(thing.Id, ((ThingWithCooldown) thing).Cooldown);
		}

		bridge.Run();
	}
}
