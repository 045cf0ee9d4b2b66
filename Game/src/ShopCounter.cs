/*
 * Shows the player's gold or rune balance in a label, chosen by type, and makes the add button
 * open the matching exchange store. Start wires the button and fills the label once; UpdateCounter
 * can be called later to refresh it.
 */
using System;
using UnityEngine;

public class ShopCounter : MonoBehaviour
{
    public enum CounterType
    {
        Gold,
        Rune
    }

    [SerializeField]
    private ShopCounter.CounterType type;
    [SerializeField]
    private UILabel counter;
    [SerializeField]
    private UIButton addButton;

    /// <summary>
    /// The default of -1, or any other negative amount, reads the current balance from
    /// PlayersManager; zero or more is displayed as given.
    /// </summary>
    public void UpdateCounter(int amount = -1)
    {
        if (type == ShopCounter.CounterType.Gold)
        {
            this.UpdateCounterWithValue((amount < 0) ? SingletonMonoBehaviour<PlayersManager>.Instance.Gold : amount);
            return;
        }
        if (type == ShopCounter.CounterType.Rune)
        {
            this.UpdateCounterWithValue((amount < 0) ? SingletonMonoBehaviour<PlayersManager>.Instance.Rune : amount);
        }
    }

    private void Start()
    {
        // Clearing first leaves the button with this single handler, even if it had others before.
        this.addButton.onClick.Clear();
        this.addButton.onClick.Add(new EventDelegate(delegate
        {
            this.OpenExchangeStore();
        }));
        this.UpdateCounter(-1);
    }

    private void UpdateCounterWithValue(int value)
    {
        if (type == ShopCounter.CounterType.Gold)
        {
            // Values of zero or less print "0", because the "#" format renders 0 as an empty
            // string. Otherwise 1234567 becomes "1 234 567", and 1234 becomes "1 234" once Trim
            // strips the leading spaces left by unused digit positions.
            this.counter.text = "(gold) " + ((value <= 0) ? "0" : value.ToString("### ### ###").Trim());
            return;
        }
        if (type == ShopCounter.CounterType.Rune)
        {
            this.counter.text = "(rune) " + ((value <= 0) ? "0" : value.ToString("### ### ###").Trim());
        }
    }

    private void OpenExchangeStore()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        if (type == ShopCounter.CounterType.Gold)
        {
            SingletonMonoBehaviour<MenuManager>.Instance.OnShowStore(StoreType.Gold);
            return;
        }
        if (type == ShopCounter.CounterType.Rune)
        {
            SingletonMonoBehaviour<MenuManager>.Instance.OnShowStore(StoreType.Rune);
        }
    }
}
