/*
 * Drop target for selling. It is shown while a sale drag is possible and plays a floating
 * "+amount" label for each sale. Amounts queue so that only one label flies at a time, and the bar
 * hides when a flight ends with nothing left in the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopSellBar : MonoBehaviour, IDragAndDropTarget {
    
	[SerializeField]
	private TweensPlayer rootShowTween;
	[SerializeField]
	private UIWidget bounds;

	[SerializeField]
	private UILabel sellAmount;
	[SerializeField]
	private TweensPlayer sellAmountFlyTween;

	[SerializeField]
	private Collider sellSensor;

    public bool IsShow {
        get {
            return bounds.alpha > 0f;
        }
    }

    /// <summary>
    /// As a drop target it accepts drops only while it is visible.
    /// </summary>
    public bool IsAvailable {
        get {
            return IsShow;
        }
    }

    public void Show() {
        sellSensor.enabled = true;		
		rootShowTween.PlayForward();
    }

    public void ForceHide() {
        showAmountList.Clear();
		sellSensor.enabled = false;
		rootShowTween.PlayReverse();
    }

	private bool showAmount = false;
	private List<SellConatiner> showAmountList = new List<SellConatiner>();
	/// <summary>
	/// Amounts of zero or less are not queued. Example: selling for 50 gold and then 20 rune while
	/// the first label flies shows "+50 (gold)", then "+20 (rune)", then hides the bar.
	/// </summary>
	public void ShowSellAmount (int amount, PriceTypeEnum priceType) {
	    if (amount > 0) {
            showAmountList.Add(new SellConatiner(amount, priceType));
        }

        if (!showAmount && showAmountList.Count > 0) {
            showAmount = true;
            // Play
            TryShowAmount();
        }
	}

    private class SellConatiner {
        public int amount;
        public PriceTypeEnum priceType;

        public SellConatiner(int amount, PriceTypeEnum priceType) {
            this.amount = amount;
            this.priceType = priceType;
        }
    }

    /// <summary>
    /// Price types other than gold and rune keep the previous label text.
    /// </summary>
    private bool TryShowAmount() {
        if (showAmountList.Count > 0) {
            if (showAmountList[0].priceType == PriceTypeEnum.Gold) {
                sellAmount.text = "+" + showAmountList[0].amount + " (gold)";
            } else if (showAmountList[0].priceType == PriceTypeEnum.Rune) {
                sellAmount.text = "+" + showAmountList[0].amount + " (rune)";
            }
            showAmountList.RemoveAt(0);
            sellAmountFlyTween.ResetForForwardPlaying();
            sellAmountFlyTween.PlayForward();
            sellAmountFlyTween.OnFinished += FlyDone;
            return true;
		}
        return false;
    }

	private	void FlyDone(TweensPlayer tween) {
		tween.OnFinished -= FlyDone;
		showAmount = false;

        if (!TryShowAmount()) {
            sellSensor.enabled = false;
            rootShowTween.PlayReverse();
        }
	}
}
