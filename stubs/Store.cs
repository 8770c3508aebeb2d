// Stand-in for the app store's billing: there is no store here, so every purchase answers
// unpaid. Only a test's own call may set paid.
public static class Store
{
	public static bool paid;

	public static void Purchase(string productId, System.Action<bool> done)
	{
		UnityEngine.Debug.Log("store " + productId + (paid ? " paid" : " unpaid"));
		done(paid);
	}
}
