/*
 * Holds one price of a store item: a currency type plus either a gold amount, a rune amount, or
 * product ids for a real-money purchase. For a real-money price, the amount and currency symbol
 * are looked up from InAppPurchasesManager on every read.
 */
using UnityEngine;

[System.Serializable]
public class Price{
	[SerializeField] private PriceTypeEnum type;
	[SerializeField] private int goldAmount;
	[SerializeField] private int runeAmount;
	[SerializeField] private string iOSProductId;
	[SerializeField] private string androidProductId;

	public Price(PriceTypeEnum priceType){
		type = priceType;
		goldAmount = 0;
		runeAmount = 0;
		iOSProductId = string.Empty;
		androidProductId = string.Empty;
	}
	/// <summary>
	/// Only Gold and Rune store the amount. For Real or any other type the amount is ignored, and
	/// both counts stay 0 from the chained constructor.
	/// </summary>
	public Price(PriceTypeEnum priceType, int amount):this(priceType){
		switch ( type ) {
			case PriceTypeEnum.Gold:
				goldAmount = amount;
				break;
			case PriceTypeEnum.Rune:
				runeAmount = amount;
				break;
		}
	}
	public PriceTypeEnum Type{
		get { return type; }
	}
	public string ProductId{
		// Returns the Android id field whatever the platform; iOSProductId is not read anywhere in
		// this class.
		get { return androidProductId; }
	}
	public float? Amount{
		get{
			switch( type ) {
				case PriceTypeEnum.Gold:
					return goldAmount;
				case PriceTypeEnum.Rune:
					return runeAmount;
				case PriceTypeEnum.Real:
					return SingletonMonoBehaviour<InAppPurchasesManager>.Instance.GetProductPriceAmount( androidProductId );
				default:
					return null;
			}
		}
	}
	public string Currency{
		get{
		switch( type ) {
			case PriceTypeEnum.Gold:
				return "(gold)";
			case PriceTypeEnum.Rune:
				return "(rune)";
			case PriceTypeEnum.Real:
				return SingletonMonoBehaviour<InAppPurchasesManager>.Instance.GetProductPriceCurrencySymbol( androidProductId );
			default:
				return string.Empty;
		}
		}
	}
}
