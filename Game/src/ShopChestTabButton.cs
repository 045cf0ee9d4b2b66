/*
 * Hides the chest counter while this tab is shown. On Hide it refreshes the counter and shows it
 * only if the count is above zero.
 */
using UnityEngine;

public class ShopChestTabButton : ShopTabButton
{
    [SerializeField]
    ShopChestCounter allChestsCounter;

    public override void Show()
    {
        allChestsCounter.Hide();
        base.Show();
    }

    public override void Hide()
    {
        allChestsCounter.UpdateCounter();
        if (allChestsCounter.Value > 0)
            allChestsCounter.Show();
        else
            allChestsCounter.Hide();

        base.Hide();
    }
}
