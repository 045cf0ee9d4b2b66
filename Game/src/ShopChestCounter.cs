/*
 * Counts the owned chests whose type matches a flags mask, shows the total on a label, and plays a
 * tween to show or hide the counter.
 */
using UnityEngine;

public class ShopChestCounter : MonoBehaviour
{
    [SerializeField]
    TweensPlayer tween;
    [SerializeField, EnumFlags]
    DropChestType type;
    [SerializeField]
    UILabel counter;

    /// <summary>
    /// Sums the owned copies of every held chest id whose type equals the single type given.
    /// </summary>
    int ChestCount(DropChestType type)
    {
        var count = 0;
        var chests = SingletonMonoBehaviour<PlayersManager>.Instance.HaveChestIds;
        foreach (var chest in chests)
            if (SingletonMonoBehaviour<DropChestsManager>.Instance.GetChestTypeById(chest).Equals(type))
                count += SingletonMonoBehaviour<PlayersManager>.Instance.HowManyChestsIHave(chest);
        return count;
    }
    public int Value
    {
        get
        {
            int count = 0;

            // Only the Gold and Silver flags are checked. A mask with both adds the gold and
            // silver totals together.
            if ((this.type & DropChestType.Gold) != 0)
                count += ChestCount(DropChestType.Gold);
            if ((this.type & DropChestType.Silver) != 0)
                count += ChestCount(DropChestType.Silver);

            return count;
        }
    }
    public void UpdateCounter()
    {
        counter.text = Value.ToString();
    }

    public void Show(bool immediately = false)
    {
        if (immediately)
        {
            // The immediate forms jump the tween to a reset state instead of animating it.
            tween.ResetForReversePlaying();
            return;
        }
        tween.PlayForward();
    }

    public void Hide(bool immediately = false)
    {
        if (immediately)
        {
            tween.ResetForForwardPlaying();
            return;
        }
        tween.PlayReverse();
    }
}
