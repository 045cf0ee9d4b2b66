/*
 * Shows one of the player's totals (gold, runes or chests) in a label, and can slide the counter
 * in and out. The type field picks both the value read from PlayersManager and the label prefix.
 * With autoUpdate set, Start subscribes to the matching PlayersManager event, and OnDestroy
 * removes all three handlers whether or not they were added.
 */
using System;
using UnityEngine;

public class HUDCounter : MonoBehaviour
{
    public enum CounterType
    {
        Gold,
        Rune,
        Chest
    }

    [SerializeField]
    private CounterType type;
    [SerializeField]
    private bool autoUpdate;
    [SerializeField]
    private UILabel counter;

    /// <summary>
    /// A negative amount, which is the default -1, means "read the current total from
    /// PlayersManager"; any amount of zero or more is shown as given.
    /// </summary>
    public void UpdateCounter(int amount = -1)
    {
        if (type == CounterType.Gold)
        {
            UpdateCounterWithValue(amount < 0 ? SingletonMonoBehaviour<PlayersManager>.Instance.Gold : amount);
        }
        else if (type == CounterType.Rune)
        {
            UpdateCounterWithValue(amount < 0 ? SingletonMonoBehaviour<PlayersManager>.Instance.Rune : amount);
        }
        else if (type == CounterType.Chest)
        {
            UpdateCounterWithValue(amount < 0 ? SingletonMonoBehaviour<PlayersManager>.Instance.HowManyChestsIHave() : amount);
        }
    }

    private void Start()
    {
        UpdateCounter();
        // Without autoUpdate the label changes only when UpdateCounter is called from outside.
        if (autoUpdate)
        {
            if (type == CounterType.Gold)
            {
                PlayersManager.OnGoldCountChanged += GoldCountChanged;
            }
            else if (type == CounterType.Rune)
            {
                PlayersManager.OnRuneCountChanged += RuneCountChanged;
            }
            else if (type == CounterType.Chest)
            {
                PlayersManager.OnChestsChanged += ChestsChanged;
            }
        }
    }

    private void ChestsChanged(string chestId, int currentValue)
    {

        // The event's own value is ignored and the full chest count is read again.
        UpdateCounterWithValue(SingletonMonoBehaviour<PlayersManager>.Instance.HowManyChestsIHave());
    }

    private void RuneCountChanged(int currentValue, int changeAmount)
    {
        UpdateCounterWithValue(currentValue);
    }

    private void GoldCountChanged(int currentValue, int changeAmount)
    {
        UpdateCounterWithValue(currentValue);
    }

    private void OnDestroy()
    {
        PlayersManager.OnGoldCountChanged -= GoldCountChanged;
        PlayersManager.OnRuneCountChanged -= RuneCountChanged;
        PlayersManager.OnChestsChanged -= ChestsChanged;
    }

    private void UpdateCounterWithValue(int value)
    {
        if (this.counter == null)
        {
            return;
        }
        if (type == CounterType.Gold)
        {
            // The digits are grouped in threes, so 1234567 shows as "1 234 567", and Trim removes
            // surrounding spaces. Zero or negative values show as "0".
            counter.text = "(gold) " + (value > 0 ? value.ToString("### ### ###").Trim() : "0");
        }
        else if (type == CounterType.Rune)
        {
            counter.text = "(rune) " + (value > 0 ? value.ToString("### ### ###").Trim() : "0");
        }
        else if (type == CounterType.Chest)
        {
            counter.text = value > 0 ? value.ToString("### ### ###").Trim() : "0";
        }
    }

    /// <summary>
    /// With immediately set, the tween is reset to its end state instead of played, so the counter
    /// appears or disappears without animation. Nothing happens if there is no TweensPlayer.
    /// </summary>
    public void Show(bool immediately = false)
    {
        TweensPlayer tweener = GetComponent<TweensPlayer>();
        if (tweener != null)
        {
            if (immediately)
                tweener.ResetForReversePlaying();
            else
                tweener.PlayForward();
        }
    }

    public void Hide(bool immediately = false)
    {
        TweensPlayer tweener = GetComponent<TweensPlayer>();
        if (tweener != null)
        {
            if (immediately)
                tweener.ResetForForwardPlaying();
            else
                tweener.PlayReverse();
        }
    }
}
