/// <summary>
/// Sends game events to the Umeng analytics.
/// </summary>
public class AnalyticsEventHandler
{
	public static readonly AnalyticsEventHandler Instance = new AnalyticsEventHandler();

	public void PurchaseComplete (string itemId)
	{
		Umeng.Analytics.Event("purchase", itemId);
	}
}
