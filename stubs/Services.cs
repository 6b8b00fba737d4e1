// Stand-ins for the rating, analytics and billing services, plain. Billing answers unpaid: nothing
// is ever credited and no purchase completion is called.
using UnityEngine;

public class AppraterScript
{
	static readonly AppraterScript controller = new AppraterScript();
	public string AppId;
	public static AppraterScript SharedController() { return controller; }
	public static void ShowRaterPopup() { Debug.Log("Rating popup opened for app " + controller.AppId); }
}

public class GoogleAnalytics_CS
{
	public static readonly GoogleAnalytics_CS Instance = new GoogleAnalytics_CS();
	public void LogScreen(string screen) { Debug.Log("Analytics: " + screen); }
}

public class InAppManager_CS
{
	public static readonly InAppManager_CS Instance = new InAppManager_CS();
	public bool IsInitialized() { return true; }
	public void BuyProductID(string productId) { Debug.Log("Billing: " + productId + " not paid"); }
	public void RestorePurchases() { Debug.Log("Billing: nothing to restore"); }
}
