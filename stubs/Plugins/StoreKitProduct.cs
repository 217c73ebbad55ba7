// Stands in for the StoreKit plug-in's product: the data of one store product.
public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string currencySymbol;
	public int coins;
}
