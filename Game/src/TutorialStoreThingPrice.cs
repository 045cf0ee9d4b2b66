/*
 * Tutorial variant of a thing price that can be locked against buying and never sells.
 */
using UnityEngine;

public class TutorialStoreThingPrice : StoreThingPrice
{
    public bool IsLoked
    {
        get { return isLoked; }
    }

    public override bool TryBuy(PriceTypeEnum priceType)
    {
        // A locked price refuses the purchase before any base check or logging.
        if (IsLoked == true)
            return false;

        return base.TryBuy(priceType);
    }

    public override bool TrySell(PriceTypeEnum priceType)
    {
        return false;
    }

    [SerializeField]
    private bool isLoked;
}
