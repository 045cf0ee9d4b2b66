/*
 * Shows one chest reward in the shop and, for thing rewards, lets the player move it into the bag
 * or hero inventory. A quick tap tries to place the whole amount in a matching slot, plays a fly
 * effect and releases the view; a long press shows a description panel and pauses the levitation
 * tween until the panel closes. Dragging onto a bag or inventory slot either moves one item
 * directly or opens the description so an amount can be chosen. The view also acts as an
 * IThingSlot that can only give items, never take them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopChestThingRewardView : ShopChestRewardView, IThingSlot {
	/// <summary>
	/// Delay passed to description.Show on press; the release counts as a tap only while the
	/// description is still not visible.
	/// </summary>
	private const float LONG_TOUCH_TIME = 0.2f;
	
	[SerializeField]
	private ThingDescriptionControl description;
	[SerializeField]
	private ThingDescriptionControl.PivotType descriptionPivot;
	[SerializeField]
	private Transform descriptionPosition;
	[SerializeField]
	private ShopPanelControl shop;
	[SerializeField]
	private TweensPlayer counterBar;
	[SerializeField]
	private UILabel counter;
	[SerializeField]
	private string flyEffectId;
	[SerializeField]
	private TweensPlayer tryGetFailTween;
	
	/// <summary>
	/// Set to Tap on press and to Drag on drag start. EndDrag acts only after a drag, and the
	/// release handler acts only after a tap.
	/// </summary>
	private Input lastInput;
	
	public override void Init(ChestReward reward, Action<ChestReward> selector, Action<ShopChestRewardView, ChestReward> release) {
		this.selector = selector;
		this.release = release;
		this.reward= reward;
		
		// Only thing rewards get touch and drag handlers; other reward types only show their title
		// and icon.
		if (reward.type.Equals(ChestRewardType.Thing)) {
			UIEventListener listener = UIEventListener.Get(gameObject);
			
			listener.onPress	= TouchTrigger;
			listener.onDragStart= StartDrag;
			listener.onDragEnd	= EndDrag;
		}
		
		title.text				= reward.Title;
		icon.spriteName			= reward.IconName;
		
		UpdateSlot();
	}
	
	#region Touch
	/// <summary>
	/// A press starts the delayed description. A release either gives the reward, if it was a tap
	/// and the description never appeared, or leaves the description open with its close bar.
	/// </summary>
	private void TouchTrigger (GameObject target, bool state) {
		if (state) {
			lastInput	= Input.Tap;
			ShowDescription(LONG_TOUCH_TIME);
		} else {
			description.ShowCloseBar();
				
			if (lastInput == Input.Tap && !description.IsVisible) {
				TryGetreward();
			}
		}
	}
	
	private void ShowDescription(float delay = 0f) {
		description.HideCloseBar();
		
		levitationTween.IsPaused = true;
		description.UpdateForSell(this);
		
		description.MoveTo(descriptionPosition.position, descriptionPivot, true);
		
		if (delay > 0f) {
			description.Show(delay);
		} else {
			description.Show();
		}
		
		// ResumeLevitationTween removes itself, so each close resumes the levitation once.
		description.OnClose += ResumeLevitationTween;
	}
	
	private void ResumeLevitationTween() {
		description.OnClose -= ResumeLevitationTween;
		
		levitationTween.IsPaused = false;
	}
	
	protected override bool TryRelease() {
		if (base.TryRelease()) {
			// A released view drops its close handler, so closing the description no longer
			// restarts its levitation.
			description.OnClose -= ResumeLevitationTween;
			
			levitationTween.IsPaused = true;
			return true;
		}
		return false;
	}
	
	private void OnDestroy() {
		// Unsubscribes so the description does not call back into a destroyed object.
		description.OnClose -= ResumeLevitationTween;
	}
	#endregion
	
	#region Get Reward
	private void TryGetreward() {
		description.Hide();
		
		if (!IsInit) return;
		if (!reward.type.Equals(ChestRewardType.Thing)) return;
		
		IThingSlot slot	= null;
		
		// Scrolls and bottles go first to a non-empty inventory stack of the same thing. If only
		// an empty inventory slot fits, a bag slot is preferred, and that empty slot is kept as a
		// fallback. Other things try the bag first, then the inventory.
		if ((reward.ThingType & (InventoryType.Scrolls | InventoryType.Bottles)) != 0) {
			slot	= FindDestinationSlotAtInventory();
			
			if (slot == null) {
				slot	= FindDestinationSlotAtBag();
			} else if (slot.IsEmpty) {
				slot	= FindDestinationSlotAtBag() ?? slot;
			}
		} else {
			slot		= FindDestinationSlotAtBag() ?? FindDestinationSlotAtInventory();
		}
		
		// TryGetReward runs only once a slot is found, and the amount becomes whatever the slot
		// could not take.
		if (slot != null && reward.TryGetReward()) {
			reward.amount	= slot.TryAdd(reward.thingId, reward.amount);
			PlayFlyEffect(slot);
			
			if (TryRelease()) {
				Hide(false);
			} else {
				UpdateSlot();
			}
		} else {
			// No slot was found or the reward was refused, so the view resumes floating and
			// shakes, unless the fail tween is already playing.
			levitationTween.IsPaused = false;
			
			if (!tryGetFailTween.enabled) {
				tryGetFailTween.ResetForForwardPlaying();
				tryGetFailTween.PlayForward();
			}
		}
	}
	
	/// <summary>
	/// Two passes need room for the whole amount. First a stack of the same thing is tried, then an
	/// empty slot. For example, with amount 3, a stack holding 8 of capacity 10 has room for only 2
	/// and is skipped.
	/// </summary>
	private IThingSlot FindDestinationSlotAtBag() {
		var slots	= shop.BagSlots;
		
		foreach (var slot in slots) {
			if (slot.Contains(reward.thingId) && (slot.Capacity - slot.Count) >= reward.amount) return slot;
		}
		
		foreach (var slot in slots) {
			if (slot.IsEmpty && slot.Capacity >= reward.amount) return slot;
		}
		
		return null;
	}
	
	private IThingSlot FindDestinationSlotAtInventory() {
		// If the selected hero's level or class does not fit the thing, no inventory slot is
		// offered.
		if (PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) < ThingsManager.Instance.GetMinHeroLeveForThingById(reward.thingId)) return null;
		if (!ThingsManager.Instance.IsValidHeroesForThing(reward.thingId, SelectHeroManager.SelectedHeroType)) return null;
		
		var slots	= shop.InventorySlots;
		
		foreach (var slot in slots) {
			if (slot.SupportType(reward.ThingType) && slot.Contains(reward.thingId) && (slot.Capacity - slot.Count) >= reward.amount) return slot;
		}
		
		foreach (var slot in slots) {
			if (slot.SupportType(reward.ThingType) && slot.IsEmpty && slot.Capacity >= reward.amount) return slot;
		}
		
		return null;
	}
	
	/// <summary>
	/// The fly effect moves a copy of the icon to the destination icon and resizes it to match. It
	/// fades toward the destination only when the sprites differ. When it finishes, the effect and
	/// this view's object are destroyed, a sound plays and the destination refreshes. Without an
	/// effect, these steps run at once.
	/// </summary>
	private void PlayFlyEffect(IThingSlot destination) {
		TweensPlayer flyEffect	= FlyEffectsControl.GetFlyEffectById(flyEffectId);
		
		if (flyEffect != null) {
			UISprite sprite			= flyEffect.GetComponent<UISprite>();
			sprite.spriteName		= icon.spriteName;
			sprite.alpha			= 1f;
			
			TransformTweening tr	= (TransformTweening)flyEffect[TweeningParameter.Type.Position][0];
			tr.From					= icon.cachedTransform;
			tr.To					= destination.Icon.cachedTransform;
			
			SizeTweening st			= (SizeTweening)flyEffect[TweeningParameter.Type.Height | TweeningParameter.Type.Width][0];
			st.From					= new Vector2(icon.width, icon.height);
			st.To					= new Vector2(destination.Icon.width, destination.Icon.height);
			
			AlphaTweening alpha		= (AlphaTweening)flyEffect[TweeningParameter.Type.Alpha][0];
			
			if (icon.spriteName != destination.Icon.spriteName) {
				alpha.Target		= destination.Icon;
			}
			
			flyEffect.ResetForForwardPlaying();
			flyEffect.PlayForward();
			flyEffect.OnFinished	+= PlayEffectDone;
			flyEffect.OnFinished	+= (t) => {
				AudioManager.PlayInventorySound(reward.ThingType);
				destination.UpdateSlot();
			};
		} else {
			PlayEffectDone(null);
			
			AudioManager.PlayInventorySound(reward.ThingType);
			destination.UpdateSlot();
		}
	}
	
	private void PlayEffectDone(TweensPlayer effect) {
		if (effect != null) {
			Destroy(effect.gameObject);
		}
		
		Destroy(gameObject);
	}
	#endregion
	
	#region Drag
	private void StartDrag(GameObject target) {
		// While the description is visible, a drag is ignored and lastInput stays Tap.
		if (description.IsVisible) return;
		lastInput					= Input.Drag;
		
		if (!IsInit) return;
		if (!reward.type.Equals(ChestRewardType.Thing)) return;
		
		levitationTween.IsPaused	= true;
		
		description.Hide();
		
		DragAndDropControl.BeginDrag(this, reward.IconName);
		
		if (selector != null) selector(reward);
	}
	
	private void EndDrag(GameObject target) {
		if (lastInput != Input.Drag) return;
		
		description.Hide();
		DragAndDropControl.EndDrag(this);
		
		var bottomObject			= DragAndDropControl.GetBottomObject(LayerMask.GetMask("UI"));
		
		// Bag slots are checked before inventory slots. A full but matching slot does nothing. An
		// empty reward or a different thing plays the fail tween.
		if (IsInit && bottomObject != null) {
			var slot				= bottomObject.Owner.GetComponent<ShopBagSlot>();
			
			if(slot != null) {
				if (!IsEmpty && (slot.IsEmpty || slot.ThingId.Equals(reward.thingId))) {
					if (slot.HaveFreeSpace) {
						// When both the slot room and the amount are above one, the description
						// opens by the slot to choose a count. Otherwise one item is moved, and it
						// is removed here only if TryAdd returned 0, meaning the slot took it all.
						if (slot.FreeSpaceCount > 1 && reward.amount > 1) {
							description.UpdateForDrag(this, slot);
							description.MoveTo(slot.DescriptionPosition, slot.DescriptionPivot, true);
							description.Show();
						} else if (slot.TryAdd(reward.thingId, 1) == 0) {
							AudioManager.PlayInventorySound(reward.ThingType);
							
							slot.UpdateSlot();
							
							TryRemove(reward.thingId, 1);
							UpdateSlot();
						}
					}
				} else {
					PlayTryGetFail();
				}
				
				FinishDrag();
				return;
			}
			
			var subslot				= bottomObject.Owner.GetComponent<ShopInventorySlot>();
			
			if(subslot != null) {
				// Inventory slots also need a supported type, enough hero level and a valid hero
				// class.
				if (!IsEmpty && subslot.SupportType(reward.ThingType) && reward.ThingAvailableByLevel && reward.ThingValidByHeroClass
					&& (subslot.IsEmpty || subslot.ThingId.Equals(reward.thingId))) {
					if (subslot.HaveFreeSpace) {
						if (subslot.FreeSpaceCount > 1 && reward.amount > 1) {
							description.UpdateForDrag(this, subslot);
							description.MoveTo(subslot.DescriptionPosition, subslot.DescriptionPivot, true);
							description.Show();
						} else if (subslot.TryAdd(reward.thingId, 1) == 0) {
							AudioManager.PlayInventorySound(reward.ThingType);
							
							subslot.UpdateSlot();
							
							TryRemove(reward.thingId, 1);
							UpdateSlot();
						}
					}
				} else {
					PlayTryGetFail();
				}
				
				FinishDrag();
				return;
			}
		}
		
		// The drop missed every slot, so the view simply floats again.
		levitationTween.IsPaused = false;
		FinishDrag();
	}
	
	private void PlayTryGetFail() {
		levitationTween.IsPaused = false;
		
		if (!tryGetFailTween.enabled) {
			tryGetFailTween.ResetForForwardPlaying();
			tryGetFailTween.PlayForward();
		}
	}
	
	private void FinishDrag() {
		DragAndDropControl.Relese();
		
		// Passing null clears the selection set at drag start.
		if (selector != null) selector(null);
	}
	#endregion
	
	#region Implementation of IThingSlot
	public void UpdateSlot(bool immediately = false) {
		if (IsInit && reward.type.Equals(ChestRewardType.Thing)) {
			// The counter shows only for amounts above one. The bar tweens forward to show it and
			// in reverse to hide it.
			counter.text		= (reward.amount > 1) ? reward.amount.ToString() : string.Empty;
			counterBar.Play((reward.amount > 1) ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
		} else {
			counterBar.ResetForForwardPlaying();
		}
	}
	
	public string ThingId {
		get { return (IsInit && reward.type.Equals(ChestRewardType.Thing)) ? reward.thingId : null; }
	}
	
	public InventoryType ThingType {
		get { return (IsInit && reward.type.Equals(ChestRewardType.Thing)) ? reward.ThingType : 0; }
	}
	
	public int TryAdd(string thingId, int count) {
		// The reward never accepts items: the whole count comes back as leftover.
		return count;
	}
	
	public int TryRemove(string thingId, int count) {
		if (IsInit && reward.type.Equals(ChestRewardType.Thing) && reward.thingId.Equals(thingId)) {
			// The result is the part that could not be removed. With amount 3 and count 5, the
			// leftover is 2 and the amount becomes 0. With count 1, the leftover is 0 and the
			// amount becomes 2.
			int remove			= Mathf.Max(0, count - reward.amount);
			reward.amount		= Mathf.Max(0, reward.amount - count);
			count				= remove;
			
			// Once emptied and released, the view hides and is destroyed half a second later.
			if (TryRelease()) {
				Hide(false);
				Destroy(gameObject, 0.5f);
			}
		}
		return count;
	}
	
	public bool IsSelected { get; set; }
	
	public bool SupportType(InventoryType type) { return true; }
	
	public UISprite Icon {
		get { return icon; }
	}
	
	public bool IsEmpty {
		get { return (!IsInit || !reward.type.Equals(ChestRewardType.Thing) || reward.amount == 0); }
	}
	
	public bool HaveFreeSpace {
		// Reports no room, so other code treats this slot as a source only.
		get { return false; }
	}
	
	public int FreeSpaceCount {
		get { return 0; }
	}
	
	public int Count {
		get { return (IsInit && reward.type.Equals(ChestRewardType.Thing)) ? reward.amount : 0; }
	}
	
	public int Capacity {
		// Capacity equals Count, so a thing reward always reads as full.
		get { return (IsInit && reward.type.Equals(ChestRewardType.Thing)) ? reward.amount : 0; }
	}
	
	public bool Contains(string thingId) {
		return (IsInit && reward.type.Equals(ChestRewardType.Thing) && reward.thingId.Equals(thingId));
	}
	#endregion
	
	/// <summary>
	/// Tells which kind of touch is in progress for the press and drag handlers.
	/// </summary>
	public enum Input {
		Tap,
		Drag
	}
}
