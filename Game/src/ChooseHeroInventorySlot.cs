/*
 * A single equipment slot on the hero-selection screen: it shows one inventory slot's icon, stack
 * count and coloured backlight, and lets the player drag its item onto a bag slot or another
 * equipment slot. Init binds the data slot, hooks press and drag events and draws the first state.
 * After that, UpdateSlot must be called whenever the bound slot's contents change so the visuals
 * follow. Dropping an item either moves one unit straight away, swaps contents with the target, or
 * opens the description control so the player can choose an amount. The hosting panel drives
 * selection highlighting through IsSelected.
 */
using System;
using System.Linq;
using UnityEngine;

public class ChooseHeroInventorySlot : CachedMonoBehaviour, IDragAndDropTarget, IThingSlot {

	/// <summary>
	/// Depth added to every content widget per Select, so a selected slot draws above its
	/// neighbours.
	/// </summary>
	private const int DEPTH_STEP = 15;
	#region Inspector Serialized
	[SerializeField]
	private ThingDescriptionControl description = null;
	[SerializeField]
	private ThingDescriptionControl.PivotType descriptionPivot;
	[SerializeField]
	private Transform descriptionPosition = null;
	[SerializeField, EnumFlags]
	private InventoryType typeMask;

	[SerializeField]
	private TweensPlayer backlight = null;

	[SerializeField]
	private UISprite icon = null;
	[SerializeField]
	private String defaultIconName = null;

	[SerializeField]
	private TweensPlayer counterBar = null;
	[SerializeField]
	private UILabel counter = null;
	[SerializeField]
	private TweensPlayer selector = null;
	/// <summary>
	/// Widgets whose depth is raised by Select and lowered back by Deselect.
	/// </summary>
	[SerializeField]
	private UIWidget[] content = null;
	#endregion

	/// <summary>
	/// Bound data slot; null until Init, and every query below falls back to an empty answer while
	/// it is null.
	/// </summary>
	private InventorySlot slot = null;
	/// <summary>
	/// Number of Select calls not yet undone; Deselect uses it to restore the original depths.
	/// </summary>
	private int depthLevel = 0;

	public InventoryType TypeMask {
		get { return this.typeMask; }
	}
	public bool SupportType(InventoryType type) {
		// True when the two masks share at least one bit.
		return (this.typeMask & type) != 0;
	}

	public void Init(InventorySlot slot) {
		this.slot = slot;

		UIEventListener UIEvents = UIEventListener.Get(this.gameObject);
		UIEvents.onPress = this.ShowDescriptionTrigger;
		UIEvents.onDragStart = this.StartDrag;
		UIEvents.onDragEnd = this.EndDrag;

		// Runs before the backlight set-up below, which then replaces the tween endpoints
		// UpdateSlot just wrote.
		UpdateSlot();

		Color backlightColor = this.slot.BacklightColor;
		// The backlight tween is first pinned to the slot's full colour, then aimed at the same
		// colour with alpha 0.28, so playing forward fades it into the translucent glow.
		ColorTweening backlightTween = ((ColorTweening)this.backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0]);
		{
			ColorTweening tween = backlightTween;
			Color color = backlightColor;
			tween.Target.color = color;
			tween.To = color;
			tween.From = color;
		}
		backlightColor.a = 0.28f;
		backlightTween.To = backlightColor;
		this.backlight.ResetForForwardPlaying();
	}
	/// <summary>
	/// Creates and adds one thing per unit until the inventory refuses one, then destroys that
	/// refused thing and returns how many units were not added. For example, with count 3 where the
	/// third add fails, i ends at 2 and 1 is returned; 0 means every unit went in. An unbound slot
	/// returns count unchanged.
	/// </summary>
	public int TryAdd(string thingId, int count) {
		if (this.slot == null) return count;
		int i;
		for (i = 0; i < count; ++i) {
			ThingBase thing = ThingsManager.Instance.GetThing(thingId, null);
			bool added = ThingsManager.Instance.Inventory.TryAdd(thing, null, this.slot);
			if (!added) {
				thing.Destroy();
				break;
			}
		}
		count -= i;
		return count;
	}
	/// <summary>
	/// Removes units of whatever this slot currently holds one at a time and returns the number not
	/// removed. An unbound slot returns count unchanged.
	/// </summary>
	public int TryRemove(string thingId, int count) {
		if (this.slot != null) {
			int i;
			for (i = 0; i < count; ++i) {
				bool removed = ThingsManager.Instance.Inventory.TryRemove(this.slot.ThingId, this.slot);
				if (!removed) {
					break;
				}
			}
			count -= i;
		}
		return count;
	}

	public Vector3 DescriptionPosition {
		get {
			return this.descriptionPosition.position;
		}
	}
	public ThingDescriptionControl.PivotType DescriptionPivot {
		get {
			return this.descriptionPivot;
		}
	}





	/// <summary>
	/// Redraws the counter, icon and backlight from the bound slot. The counter shows a number only
	/// for stacks above one. The backlight fades toward the slot colour at alpha 0.28 when filled,
	/// or toward alpha 0 when empty. When immediately is true, tweens are reset rather than played,
	/// so there is no animation.
	/// </summary>
	public void UpdateSlot(bool immediately = false) {
		if (this.counter != null) {
			this.counter.text = this.IsExist && this.slot.Count > 1 ? this.slot.Count.ToString() : String.Empty;
			if (immediately) {
				this.counterBar.ResetForPlaying(this.IsExist && this.slot.Count > 1 ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);	
			} else {
				this.counterBar.Play(this.IsExist && this.slot.Count > 1 ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);	
			}
		}

		this.icon.spriteName = this.IsExist ? this.slot.IconName : this.defaultIconName;
		this.icon.alpha = 1.0f;

		ColorTweening backlightTween = ((ColorTweening)this.backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0]);
		if (this.IsExist) {
			backlightTween.From = backlightTween.Target.color;
			Color color = this.slot.BacklightColor;
			color.a = 0.28f;
			backlightTween.To = color;
		} else {
			Color color = backlightTween.From = backlightTween.Target.color;
			color.a = 0.0f;
			backlightTween.To = color;
		}

		if (immediately)
			this.backlight.ResetForReversePlaying();
		else {
			this.backlight.ResetForForwardPlaying();
			this.backlight.PlayForward();
		}

		UIDragScrollView scrollView = this.GetComponent<UIDragScrollView>();
		// Dragging over an empty slot scrolls the list; over a filled one, the drag moves the item
		// instead.
		if (scrollView != null)	scrollView.enabled = !this.IsExist;
	}



	/// <summary>
	/// Each call raises the content depths by another 15. For example, depth 10 becomes 25 and
	/// becomes 40 after a second call.
	/// </summary>
	private void Select() {
		this.selector.PlayForward();
		foreach (UIWidget widget in this.content) {
			widget.depth += DEPTH_STEP;
		}
		++this.depthLevel;
	}
	/// <summary>
	/// Lowers the depths by 15 for each pending Select, so 40 goes back to 10 after two Selects,
	/// then clears the count.
	/// </summary>
	private void Deselect() {
		this.selector.PlayReverse();
		foreach (UIWidget widget in this.content) {
			widget.depth -= DEPTH_STEP * this.depthLevel;
		}
		this.depthLevel = 0;
	}

	public Boolean IsSelected {
		get { return this.depthLevel > 0; }
		// Always deselects first, so depths never stack through this setter and depthLevel stays 0
		// or 1.
		set {
			this.Deselect();
			if (value)	this.Select();
		}
	}
	public UISprite Icon {
		get { return this.icon; }
	}
	public String ThingId {
		get { return this.slot != null ? this.slot.ThingId : null; }
	}
	public InventoryType ThingType {
		get { return this.slot != null ? this.slot.ThingType : InventoryType.Invalid; }
	}
	/// <summary>
	/// Together with IsExist, an unbound slot counts as neither empty nor filled.
	/// </summary>
	public Boolean IsEmpty {
		get { return this.slot != null && this.slot.IsEmpty; }
	}
	private Boolean IsExist {
		get { return this.slot != null && !this.slot.IsEmpty; }
	}
	public Boolean HaveFreeSpace {
		get { return this.slot != null && this.slot.HaveFreeSpace; }
	}
	public int FreeSpaceCount {
		// Room left in the stack, e.g. capacity 5 holding 2 gives 3; 0 when unbound.
		get { return this.slot != null ? this.slot.Capacity - this.slot.Count : 0; }
	}
	public int Count {
		get { return this.slot != null ? this.slot.Count : 0; }
	}
	public int Capacity {
		get { return this.slot != null ? this.slot.Capacity : 0; }
	}
	public Boolean Contains(String thingId) {
		return this.slot != null && this.slot.Contains(thingId);
	}
	public bool IsAvailable {
		get; set;
	}




	#region Drag & Drop
	/// <summary>
	/// Pressing a filled slot opens its description while none is shown, and otherwise closes it.
	/// Releasing only reveals the description's close bar.
	/// </summary>
	private void ShowDescriptionTrigger(GameObject target, bool state) {
		if (state) {
			if (this.IsExist && !this.description.IsShow) {
				this.description.UpdateForSell(this);
				this.description.MoveTo(this.descriptionPosition.position, this.descriptionPivot);
				this.description.Show();
			} else {
				this.description.Hide();
			}
		}
		else {
			this.description.ShowCloseBar();
		}
	}
	private void StartDrag(GameObject target) {
		if (this.IsExist) {
			this.description.Hide();
			DragAndDropControl.BeginDrag(this, this.slot.IconName);
		}
	}
	/// <summary>
	/// Always hides the description and ends the drag, then looks at the UI object under the
	/// pointer; if the pointer is over nothing, only the release at the end runs.
	/// </summary>
	private void EndDrag(GameObject target) {
		this.description.Hide();
		DragAndDropControl.EndDrag(this);
		DragAndDropPlace dragAndDropPlace = DragAndDropControl.GetBottomObject(LayerMask.GetMask("UI"));
		if (dragAndDropPlace != null) {
			ChooseHeroBagSlot bagSlot = dragAndDropPlace.Owner.GetComponent<ChooseHeroBagSlot>();
			if (bagSlot != null && this.IsExist) {
				// Target empty or holding the same thing: stack onto it if there is room.
				if (bagSlot.IsEmpty || this.slot.ThingId.Equals(bagSlot.ThingId)) {
					if (bagSlot.HaveFreeSpace) {
						// When both sides could take or give more than one unit, the description
						// control is opened to pick an amount instead of moving anything now.
						if (bagSlot.FreeSpaceCount > 1 && this.slot.Count > 1) {
							this.description.UpdateForDrag(this, bagSlot);
							this.description.MoveTo(bagSlot.DescriptionPosition, bagSlot.DescriptionPivot);
							this.description.Show();
						} else {
							// Moves a single unit. Removal and redraw happen only when the bag
							// accepted it, that is, when TryAdd returned 0 units left over.
							if (bagSlot.TryAdd(this.slot.ThingId, 1) == 0) {
								AudioManager.PlayInventorySound(this.slot.ThingType);
								bagSlot.UpdateSlot();
								TryRemove(this.slot.ThingId, 1);
								UpdateSlot();
							}
						}
					}
				} else {
					// Different things: swap only if the bag item suits the hero's level and class
					// and fits this slot's type mask.
					if (bagSlot.ThingAvailableByLevel && bagSlot.ThingValidByHeroClass && SupportType(bagSlot.ThingType)) {
						if (ThingsManager.SwapSlotContent(this, bagSlot)) {
							AudioManager.PlayInventorySound(this.slot.ThingType);
							bagSlot.UpdateSlot();
							this.UpdateSlot();
						}
					}
				}
			}
			ChooseHeroInventorySlot inventorySlot = dragAndDropPlace.Owner.GetComponent<ChooseHeroInventorySlot>();
			// The same drop rules for another equipment slot, which must also accept this item's
			// type; a drop back onto this slot does nothing.
			if (inventorySlot != null && inventorySlot != this && this.IsExist && inventorySlot.SupportType(slot.ThingType)) {
				if (inventorySlot.IsEmpty || this.slot.ThingId.Equals(inventorySlot.ThingId)) {
					if (inventorySlot.HaveFreeSpace) {
						if (inventorySlot.FreeSpaceCount > 1 && this.slot.Count > 1) {
							this.description.UpdateForDrag(this, inventorySlot);
							this.description.MoveTo(inventorySlot.DescriptionPosition, inventorySlot.DescriptionPivot);
							this.description.Show();
						} else
						{
							if (inventorySlot.TryAdd(this.slot.ThingId, 1) == 0) {
								AudioManager.PlayInventorySound(this.slot.ThingType);
								inventorySlot.UpdateSlot();
								TryRemove(this.slot.ThingId, 1);
								UpdateSlot();
							}
						}
					}
				} else {
					if(SupportType(inventorySlot.ThingType) && ThingsManager.SwapSlotContent(this, inventorySlot)) {
						AudioManager.PlayInventorySound(this.slot.ThingType);
						inventorySlot.UpdateSlot();
						this.UpdateSlot();
					}
				}
			}
		}
		// Clears the drag state whatever the outcome.
		DragAndDropControl.Relese();
	}
	#endregion
}
