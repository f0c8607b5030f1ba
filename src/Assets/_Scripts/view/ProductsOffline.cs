using System.Collections.Generic;

//the store's prices as this device last saw them, for when the store is not reached: nothing caches them here
//(the store is reached as soon as the game starts), so there is no cached list
public class ProductsOffline
{
	public List<ProductOffline> products = new List<ProductOffline> ();

	public static ProductsOffline GetCachedProduct ()
	{
		return null;
	}
}

public class ProductOffline
{
	public string productID;
	public string price;
}
