/// <summary>
/// Extends the base record with a product id and serializes it as type name, value, change and id,
/// e.g. "OrderDeliveryReasonChange,5,2,x".
/// </summary>
public class OrderDeliveryReasonChange : ReasonChange {
	private readonly string productId;

	public OrderDeliveryReasonChange(int currentValue, int changeAmount, string productId) : base(currentValue, changeAmount) {
		this.productId = productId;
	}

	public override string Serialize {
		get {
			return GetType() + "," + base.Serialize+ "," + productId;
		}
	}
}
