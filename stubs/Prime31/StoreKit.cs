// Stand-in for Prime31's StoreKit plugin: only what the game calls. Not Prime31's code.
// There is no store and no purchase path: nothing here grants or records anything.
public static class StoreKitBinding
{
	/// <summary>Prints: [store] store sheet for product id. Grants nothing.</summary>
	public static void displayStoreWithProductId(string productId)
	{
		DeviceLog.Line("[store] store sheet for product " + productId);
	}
}
