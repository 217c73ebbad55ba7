// Stands in for the StoreKit plug-in's transaction: a purchase of one product.
public class StoreKitTransaction
{
	public string productIdentifier;

	public StoreKitTransaction(string productIdentifier)
	{
		this.productIdentifier = productIdentifier;
	}
}
