/*
 * Runs the chest shop tab: the player picks silver or gold, buys a chest with gold or runes, opens
 * an owned chest, and then collects its rewards one view at a time. The opened but not yet
 * collected chest is stored in PlayersManager.Instance.LastOpenChest as the chest id, a '-', then
 * the serialized rewards. While that string is non-empty, open and select clicks are ignored, Show
 * restores the opened state, and every released reward view rewrites or clears it. ShowBuyChest
 * and ShowOpenChest are the two screen states; both set the same shadows, bars, button colliders
 * and tweens.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class ShopChestsTab : ShopTab
{
	#pragma warning disable 0649
	[SerializeField] private TweensPlayer openSilverChestShadow;
	[SerializeField] private UIButton openSilverChestBtn;
	[SerializeField] private UIButton selectSilverChestBtn;
	[SerializeField] private TweensPlayer openGoldChestShadow;
	[SerializeField] private UIButton openGoldChestBtn;
	[SerializeField] private UIButton selectGoldChestBtn;
	[SerializeField] private ShopChestCounter silverChestCounter;
	[SerializeField] private ShopChestCounter goldChestCounter;
	[SerializeField] private TweensPlayer openChestBar;
	[SerializeField] private UIWidget openSilverChestBar;
	[SerializeField] private UIWidget openGoldChestBar;
	[SerializeField] private Transform[] contentPositions;
	[SerializeField] private ShopChestRewardView[] templates;
	[SerializeField] private TweensPlayer buyChestBar;
	[SerializeField] private UIWidget buySilverChestBar;
	[SerializeField] private UIWidget buyGoldChestBar;
	[SerializeField] private UILabel buyChestTitle;
	[SerializeField] private UILabel costTitle;
	[SerializeField] private UIButton buyChestBtn;
	[SerializeField] private string silverChestPriceId;
    [SerializeField] private string goldChestPriceId;
	#pragma warning restore 0649	
	
	/// <summary>
	/// Callback received in Init. It is called with a thing id when a thing reward is selected and
	/// with null on deselection. It may be null, so every call is guarded.
	/// </summary>
	private Action<string> selector;
	/// <summary>
	/// Reward views cloned from templates for the pending chest. UpdateChestContent destroys and
	/// refills the list, and RewardViewReleased drops views whose amount reached zero.
	/// </summary>
	private List<ShopChestRewardView> currentRewardViews = new List<ShopChestRewardView>();

	/// <summary>
	/// Only the four chest buttons are wired here. The buy button's handler depends on the chest
	/// type, so ShowBuyChest swaps it on each selection.
	/// </summary>
	public override void Init(Action<string> selector)
	{
        this.selector = selector;
		openSilverChestBtn.onClick.Add(new EventDelegate(OpenSilverChest));
		openGoldChestBtn.onClick.Add(new EventDelegate(OpenGoldChest));
		selectSilverChestBtn.onClick.Add(new EventDelegate(SelectSilverChest));
		selectGoldChestBtn.onClick.Add(new EventDelegate(SelectGoldChest));
	}	
	
    /// <summary>
    /// After a successful purchase the player owns at least one chest of this type, so the matching
    /// open button is shown and enabled.
    /// </summary>
    private void BuySilverChest()
	{
		AudioManager.PlayGUIsound(GuiSounds.Gold);
        if (TryBuyChest(StorePricesManager.Instance.GetPriceById<StoreChestPrice>(silverChestPriceId)))
		{
			openSilverChestBtn.GetComponent<TweensPlayer>().PlayForward();
			openSilverChestBtn.collider.enabled = true;
		}
	}
    private void BuyGoldChest()
	{
		AudioManager.PlayGUIsound(GuiSounds.Gold);
        if (TryBuyChest(StorePricesManager.Instance.GetPriceById<StoreChestPrice>(goldChestPriceId)))
		{
			openGoldChestBtn.GetComponent<TweensPlayer>().PlayForward();
			openGoldChestBtn.collider.enabled = true;
		}
	}
	
	/// <summary>
	/// Gold is tried first. If gold payment fails but the price has a gold cost, the gold store is
	/// opened and runes are not tried. Runes are attempted only when the price has no gold cost.
	/// Each successful payment refreshes that currency's counter, saves the profile and refreshes
	/// the chest counters before returning true.
	/// </summary>
	private Boolean TryBuyChest(StoreChestPrice price)
	{
		if (price.TryBuy(PriceTypeEnum.Gold))
		{
			AudioManager.PlayGUIsound(GuiSounds.Gold);
			CountersManager.UpdateCounters(CouterValueType.Gold);
    		PlayersManager.SaveProfile();
    		UpdateChestsCounters(false);
			return true;
		}
		if (price.HaveBuyGoldCost)
		{
			AudioManager.PlayGUIsound(GuiSounds.Click);
			MenuManager.Instance.OnShowStore(StoreType.Gold);
		}
		else if (price.TryBuy(PriceTypeEnum.Rune))
		{
			AudioManager.PlayGUIsound(GuiSounds.Rune);
			CountersManager.UpdateCounters(CouterValueType.Rune);
    		PlayersManager.SaveProfile();
    		UpdateChestsCounters(false);
			return true;
		}
		else if (price.HaveBuyRuneCost)
		{
			AudioManager.PlayGUIsound(GuiSounds.Click);
			MenuManager.Instance.OnShowStore(StoreType.Rune);
		}
		return false;
	}

	/// <summary>
	/// True when any owned chest id resolves to a chest of the given type. Ids the manager returns
	/// null for are skipped.
	/// </summary>
	private Boolean HaveChestType(DropChestType chestType)
	{
		string[] chestIds = PlayersManager.Instance.HaveChestIds;
		foreach (string hcId in chestIds)
		{
			DropChest chest = DropChestsManager.Instance.GetChestById(hcId);
			if (chest != null && chest.Type.Equals(chestType))
			{
				return true;
			}
		}
		return false;	
	}

	private void OpenSilverChest()
	{
		// A pending opened chest must be fully collected before another chest can be opened.
		if (!String.IsNullOrEmpty(PlayersManager.Instance.LastOpenChest))
		{
			return;
		}
		// On success the screen switches to the animated open state for silver: the shadows and
		// bars favour silver, all chest and buy buttons are locked, and the new reward views are
		// built and shown. With no silver chest owned, the silver buy panel is shown instead.
		if (TryOpenChest(DropChestType.Silver))
		{
			openSilverChestShadow.PlayForward();
			openGoldChestShadow.PlayReverse();
			selectSilverChestBtn.collider.enabled = false;
			selectGoldChestBtn.collider.enabled = false;
			openSilverChestBtn.collider.enabled = false;
			openGoldChestBtn.collider.enabled = false;
			openSilverChestBar.alpha = 1f;
			openGoldChestBar.alpha = 0f;
			openChestBar.PlayForward();
			buyChestBar.PlayReverse();
			buyChestBtn.collider.enabled = false;
			UpdateChestsCounters(false);
			UpdateChestContent();
			ShowChestContent(false);
			openSilverChestBtn.GetComponent<TweensPlayer>().PlayReverse();
			openGoldChestBtn.GetComponent<TweensPlayer>().PlayReverse();
		}
		else
		{
			ShowBuyChest(DropChestType.Silver);
		}
	}
	private void SelectSilverChest()
	{
		if (!String.IsNullOrEmpty(PlayersManager.Instance.LastOpenChest))
		{
			return;
		}
		ShowBuyChest(DropChestType.Silver);
	}
	private void OpenGoldChest()
	{
		if (!String.IsNullOrEmpty(PlayersManager.Instance.LastOpenChest))
		{
			return;
		}
		// Same steps as OpenSilverChest, with gold in the silver role.
		if (TryOpenChest(DropChestType.Gold))
		{
			openSilverChestShadow.PlayReverse();
			openGoldChestShadow.PlayForward();
			selectSilverChestBtn.collider.enabled = false;
			selectGoldChestBtn.collider.enabled = false;
			openSilverChestBtn.collider.enabled = false;
			openGoldChestBtn.collider.enabled = false;
			openSilverChestBar.alpha = 0f;
			openGoldChestBar.alpha = 1f;
			openChestBar.PlayForward();
			buyChestBar.PlayReverse();
			buyChestBtn.collider.enabled = false;
			UpdateChestsCounters(false);
			UpdateChestContent();
			ShowChestContent(false);
			openSilverChestBtn.GetComponent<TweensPlayer>().PlayReverse();
			openGoldChestBtn.GetComponent<TweensPlayer>().PlayReverse();
		}
		else
		{
			ShowBuyChest(DropChestType.Gold);
		}
	}
	private void SelectGoldChest()
	{
		if (!String.IsNullOrEmpty(PlayersManager.Instance.LastOpenChest))
		{
			return;
		}
		ShowBuyChest(DropChestType.Gold);
	}

	/// <summary>
	/// Picks the first owned chest of the type. targetChest is reset to null after each mismatch,
	/// so a search that finds nothing ends with null. The rewards are rolled and stored in
	/// LastOpenChest before the generators are reset and one chest of that id is removed.
	/// </summary>
	private Boolean TryOpenChest(DropChestType type)
	{
		DropChest targetChest = null;
		//get first chest by type
		string[] chestIds = PlayersManager.Instance.HaveChestIds;
		foreach (string toId in chestIds)
		{
			targetChest = DropChestsManager.Instance.GetChestById(toId);
			if (targetChest != null && targetChest.Type.Equals(type))
			{
				break;
			}
			targetChest = null;
		}
		if (targetChest != null)
		{
			// Readers split this string on '-' and take parts 0 and 1, so neither the id nor the
			// serialized rewards may contain a hyphen.
			PlayersManager.Instance.LastOpenChest = targetChest.Id + "-" + targetChest.GenerateRewardsSerialization();
			targetChest.ResetGenerators();
			PlayersManager.Instance.RemoveChest(targetChest.Id, 1);
			AudioManager.PlayGUIsound(GuiSounds.OpenChest);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Buy state: the chosen type's shadow plays forward and the other one reverses. Open buttons
	/// are enabled only for types the player owns, and only the chosen type's buy bar is active.
	/// </summary>
	private void ShowBuyChest(DropChestType chestType)
	{
		AudioManager.PlayGUIsound(GuiSounds.Click);
		openSilverChestShadow.Play(chestType.Equals(DropChestType.Silver) ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
		openGoldChestShadow.Play(chestType.Equals(DropChestType.Gold) ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
		selectSilverChestBtn.collider.enabled = true;
		selectGoldChestBtn.collider.enabled = true;
		if (HaveChestType(DropChestType.Silver))
		{
			openSilverChestBtn.GetComponent<TweensPlayer>().PlayForward();
			openSilverChestBtn.collider.enabled = true;
		}
		if (HaveChestType(DropChestType.Gold))
		{
			openGoldChestBtn.GetComponent<TweensPlayer>().PlayForward();
			openGoldChestBtn.collider.enabled = true;
		}
		buySilverChestBar.gameObject.SetActive(chestType.Equals(DropChestType.Silver));
		buyGoldChestBar.gameObject.SetActive(chestType.Equals(DropChestType.Gold));
		openChestBar.PlayReverse();
		buyChestBar.PlayForward();
		buyChestBtn.collider.enabled = true;
		// This runs on every selection, so clearing first keeps exactly one buy handler attached.
		buyChestBtn.onClick.Clear();
        if (chestType.Equals(DropChestType.Silver))
        {			
			buyChestBtn.onClick.Add(new EventDelegate(BuySilverChest));
			StoreChestPrice buyChestDataSilver = StorePricesManager.Instance.GetPriceById<StoreChestPrice>(silverChestPriceId);
			// Gold cost is shown before rune cost, the same order TryBuyChest pays in. If the
			// price has neither, the previous cost text stays.
			if (buyChestDataSilver.HaveBuyGoldCost)
			{
				// The format groups digits with literal spaces and keeps leading spaces for unused
				// placeholders. For example, 1500 gives "  1 500", which Trim turns into "1 500".
				costTitle.text = "(gold) " + buyChestDataSilver.GoldPriceBuyAmount.Value.ToString("### ### ###").Trim();
			}
			else if (buyChestDataSilver.HaveBuyRuneCost)
			{
				costTitle.text = "(rune) " + buyChestDataSilver.RunePriceBuyAmount.Value.ToString("### ### ###").Trim();
			}
			buyChestTitle.text = DropChestsManager.Instance.GetChestNameById(buyChestDataSilver.ChestId);
		}
		else if (chestType.Equals(DropChestType.Gold))
		{
			buyChestBtn.onClick.Add(new EventDelegate(BuyGoldChest));
			StoreChestPrice buyChestDataGold = StorePricesManager.Instance.GetPriceById<StoreChestPrice>(goldChestPriceId);
			if (buyChestDataGold.HaveBuyGoldCost)
			{
				costTitle.text = "(gold) " + buyChestDataGold.GoldPriceBuyAmount.Value.ToString("### ### ###").Trim();
			}
			else if (buyChestDataGold.HaveBuyRuneCost)
			{
				costTitle.text = "(rune) " + buyChestDataGold.RunePriceBuyAmount.Value.ToString("### ### ###").Trim();
			}
			buyChestTitle.text = DropChestsManager.Instance.GetChestNameById(buyChestDataGold.ChestId);
		}
	}

	/// <summary>
	/// Open state for the chest in LastOpenChest; its type comes from the id before the first '-'.
	/// When immediately is true, every tween is reset in place instead of played. In each pair, the
	/// reset direction is the opposite of the play direction used in the animated branch.
	/// </summary>
	private void ShowOpenChest(Boolean immediately)
	{
		DropChestType chestType = DropChestsManager.Instance.GetChestTypeById(PlayersManager.Instance.LastOpenChest.Split('-')[0]);
		if (immediately)
		{
			openSilverChestShadow.ResetForPlaying(chestType.Equals(DropChestType.Silver) ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
			openGoldChestShadow.ResetForPlaying(chestType.Equals(DropChestType.Gold) ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
		}
		else
		{
			openSilverChestShadow.Play(chestType.Equals(DropChestType.Silver) ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
			openGoldChestShadow.Play(chestType.Equals(DropChestType.Gold) ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
		}		
		// All chest buttons stay locked until every reward has been collected.
		selectSilverChestBtn.collider.enabled = selectGoldChestBtn.collider.enabled = openSilverChestBtn.collider.enabled = openGoldChestBtn.collider.enabled = false; 
		if (immediately)
		{
			openSilverChestBtn.GetComponent<TweensPlayer>().ResetForForwardPlaying();
		}
		else
		{
			openSilverChestBtn.GetComponent<TweensPlayer>().PlayReverse();
		}
		if (immediately)
		{
			openGoldChestBtn.GetComponent<TweensPlayer>().ResetForForwardPlaying();
		}
		else
		{
			openGoldChestBtn.GetComponent<TweensPlayer>().PlayReverse();
		}
		openSilverChestBar.alpha = chestType.Equals(DropChestType.Silver) ? 1f : 0f;
		openGoldChestBar.alpha = chestType.Equals(DropChestType.Gold) ? 1f : 0f;
		if (immediately)
		{
			openChestBar.ResetForReversePlaying();
			buyChestBar.ResetForForwardPlaying();
		}
		else
		{
			openChestBar.PlayForward();
			buyChestBar.PlayReverse();
		}
		buyChestBtn.collider.enabled = false;
		UpdateChestContent();
		ShowChestContent(immediately);
	}

	private void UpdateChestsCounters(Boolean immediately)
	{
		silverChestCounter.UpdateCounter();
		if (silverChestCounter.Value > 0)
		{
			silverChestCounter.Show(immediately);
		}
		else
		{
			silverChestCounter.Hide(immediately);
		}
		goldChestCounter.UpdateCounter();
		if (goldChestCounter.Value > 0)
		{
			goldChestCounter.Show(immediately);
		}
		else
		{
			goldChestCounter.Hide(immediately);
		}
	}

	/// <summary>
	/// Rebuilds the reward views from LastOpenChest, leaving the list empty when no chest is
	/// pending. Each reward is cloned from the first template whose ViewFor matches its type, using
	/// the template's parent, scale and position. A reward type with no matching template gets no
	/// view.
	/// </summary>
	private void UpdateChestContent()
	{
		foreach (ShopChestRewardView item in currentRewardViews)
		{
			Destroy(item.gameObject);
		}
		currentRewardViews.Clear();
		if (String.IsNullOrEmpty(PlayersManager.Instance.LastOpenChest))
		{
			return;
		}
		
		ChestReward[] rewards = DropChest.DeserializeRewards(PlayersManager.Instance.LastOpenChest.Split('-')[1]);
		foreach (ChestReward reward in rewards)
		{
			if (reward.type.Equals(ChestRewardType.Gold))
			{
				foreach (ShopChestRewardView template in templates)
				{
					if (template.ViewFor.Equals(ChestRewardType.Gold))
					{
						ShopChestRewardView inline  = (Instantiate(template.gameObject) as GameObject).GetComponent<ShopChestRewardView>();
						inline.Parent = template.Parent;
						inline.LocalScale = template.LocalScale;
						inline.LocalPosition = template.LocalPosition;
						inline.Init(reward, Selector, RewardViewReleased);
						currentRewardViews.Add(inline);
						break;
					}
				}
			}
			else if (reward.type.Equals(ChestRewardType.Rune))
			{
				foreach (ShopChestRewardView template in templates)
				{
					if (template.ViewFor.Equals(ChestRewardType.Rune))
					{
						ShopChestRewardView inline  = (Instantiate(template.gameObject) as GameObject).GetComponent<ShopChestRewardView>();
						inline.Parent = template.Parent;
						inline.LocalScale = template.LocalScale;
						inline.LocalPosition = template.LocalPosition;
						inline.Init(reward, Selector, RewardViewReleased);
						currentRewardViews.Add(inline);
						break;
					}
				}
			}
			else if (reward.type.Equals(ChestRewardType.Thing))
			{
				foreach (ShopChestRewardView template in templates)
				{
					if (template.ViewFor.Equals(ChestRewardType.Thing))
					{
						ShopChestRewardView inline  = (Instantiate(template.gameObject) as GameObject).GetComponent<ShopChestRewardView>();
						inline.Parent = template.Parent;
						inline.LocalScale = template.LocalScale;
						inline.LocalPosition = template.LocalPosition;
						inline.Init(reward, Selector, RewardViewReleased);
						currentRewardViews.Add(inline);
						break;
					}
				}
			}
		}
        RepositionChestContent();
	}

    /// <summary>
    /// Only thing rewards are forwarded, by thing id, and gold and rune rewards are ignored. A null
    /// reward forwards null.
    /// </summary>
    private void Selector(ChestReward reward)
    {
		if (reward != null)
		{
			if (reward.type.Equals(ChestRewardType.Thing))
			{
				if (selector != null)
				{
        			selector(reward.thingId);
				}
			}
		}
		else
		{
			if (selector != null)
			{
        		selector(null);
			}		
		}
    }

    private void RecalculateGrid(Int32 count)
	{
	}
	
	/// <summary>
	/// Views beyond the number of content positions are not moved. The second argument is true for
	/// views not yet shown.
	/// </summary>
	private void RepositionChestContent()
	{
		if (currentRewardViews.Count > 0)
		{
			RecalculateGrid(currentRewardViews.Count);
			for (Int32 i = 0; i < Mathf.Min(currentRewardViews.Count, contentPositions.Length); i++)
			{
				currentRewardViews[i].MoveTo(contentPositions[i], !currentRewardViews[i].IsShow);
			}
		}
	}
	
	private void ShowChestContent(Boolean immediately)
	{
		foreach (ShopChestRewardView item in currentRewardViews)
		{
			item.Show(immediately);
		}
	}

    /// <summary>
    /// Called when a view hands over part or all of its reward. The stored list is reloaded, and
    /// the first entry equal to gettedReward is removed when its amount reached zero, or given the
    /// new amount otherwise; LastOpenChest is then rewritten. When the last reward is gone, the
    /// pending chest is cleared and the buy state is shown, with gold preferred if a gold chest is
    /// owned.
    /// </summary>
    private void RewardViewReleased(ShopChestRewardView target, ChestReward gettedReward)
    {
        List<ChestReward> rewardsData = new List<ChestReward>(DropChest.DeserializeRewards(PlayersManager.Instance.LastOpenChest.Split('-')[1]));
		if (gettedReward.amount == 0)
		{
        	currentRewardViews.Remove(target);
        	for (Int32 i = 0; i < rewardsData.Count;i ++)
        	{
        	    if (rewardsData[i].IsEquals(gettedReward))
        	    {
        	        rewardsData.RemoveAt(i);
        	        break;
        	    }
        	}
		}
		else
		{
			for (Int32 i = 0; i < rewardsData.Count;i ++)
        	{
        	    if (rewardsData[i].IsEquals(gettedReward))
        	    {
					rewardsData[i].amount = gettedReward.amount;
        	        break;
        	    }
        	}			
		}
        if (rewardsData.Count > 0)
        {
        	PlayersManager.Instance.LastOpenChest = PlayersManager.Instance.LastOpenChest.Split('-')[0] + "-" + DropChest.SerializeRewards(rewardsData.ToArray());
        }
        else
        {
			PlayersManager.Instance.LastOpenChest = String.Empty;
			if (HaveChestType(DropChestType.Gold))
			{
				ShowBuyChest(DropChestType.Gold);
			}
			else
			{
				ShowBuyChest(DropChestType.Silver);
			}
        }
    }

    public override void Show()
	{
		// The select buttons are enabled first, and ShowOpenChest locks them again when a chest is
		// pending. The counters are updated without animation.
		selectSilverChestBtn.collider.enabled = true;
		selectGoldChestBtn.collider.enabled = true;
		if (!String.IsNullOrEmpty(PlayersManager.Instance.LastOpenChest))
		{
			ShowOpenChest(true);
		}
		else if (HaveChestType(DropChestType.Gold))
		{
			ShowBuyChest(DropChestType.Gold);
		}
		else
		{
			ShowBuyChest(DropChestType.Silver);
		}
		UpdateChestsCounters(true);
		base.Show();
	}

	public override void Hide()
	{
		// Locks every button and resets the open buttons' tweens, so the next Show starts from the
		// reset position.
		selectSilverChestBtn.collider.enabled = false;
		selectGoldChestBtn.collider.enabled = false;
		openSilverChestBtn.collider.enabled = false; 
		openGoldChestBtn.collider.enabled = false; 
		openSilverChestBtn.GetComponent<TweensPlayer>().ResetForForwardPlaying();
		openGoldChestBtn.GetComponent<TweensPlayer>().ResetForForwardPlaying();
		buyChestBtn.collider.enabled = false;
		base.Hide();		
	}
}
