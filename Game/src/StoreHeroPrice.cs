/// <summary>
/// Store entry whose buy and sell attempts always return false.
/// </summary>
public class StoreHeroPrice : StorePrice {


	public override bool TryBuy(PriceTypeEnum priceType) {
		return false;
	}

	public override bool TrySell(PriceTypeEnum priceType) {
		return false;
	}
}
