/*
 * Shop tab that initialises its boost items in Init, ignoring the selector, and refreshes their
 * labels on every Show.
 */
using UnityEngine;

public class ShopBoostersTab : ShopTab
{
    [SerializeField]
    ShopBoostItem[] items;

    public override void Init(System.Action<string> selector)
    {
        foreach (var item in items)
            item.Init();
    }

    public override void Show()
    {
        foreach (var item in items)
            item.UpdateInfo();

        base.Show();
    }
}
