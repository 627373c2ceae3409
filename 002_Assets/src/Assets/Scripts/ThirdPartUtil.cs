/// <summary>
/// Forwards event, purchase and display calls to Android: each ThirdPartUtil method passes a method
/// name and its arguments to AndroidUtil.CallFunctionInActivity, and GAEvent supplies a category
/// whose enum name becomes the event key.
/// </summary>
public class GAEvent
{
	public enum ECategory
	{
		BUY_WEAPON
	}
}

public static class ThirdPartUtil
{
	public static void CountlyEvent(string key)
	{
		AndroidUtil.CallFunctionInActivity("countlyEvent", key);
	}

	public static void CountlyEvent(string key, string segmentKey, string segmentValue)
	{
		AndroidUtil.CallFunctionInActivity("countlyEvent", key, segmentKey, segmentValue);
	}

	public static void CountlyEvent(string key, double sum)
	{
		// The sum overload goes to a separate Android method, countlyEventSum.
		AndroidUtil.CallFunctionInActivity("countlyEventSum", key, sum);
	}

	public static void CountlyEvent(GAEvent.ECategory category, string segmentKey, string segmentValue)
	{
		// The enum's name is the key: BUY_WEAPON sends "BUY_WEAPON".
		CountlyEvent(category.ToString(), segmentKey, segmentValue);
	}

	public static void GoogleAnalyticsEvent(string category, string action, string label, int value)
	{
		AndroidUtil.CallFunctionInActivity("googleAnalyticsEvent", category, action, label, value);
	}

	public static void AdxEvent(string dollar)
	{
		AndroidUtil.CallFunctionInActivity("adxEvent", dollar);
	}

	public static void PurchasePay(string sku)
	{
		AndroidUtil.CallFunctionInActivity("purchasePay", sku);
	}

	public static void ShowOfferWall()
	{
		AndroidUtil.CallFunctionInActivity("showOfferWall");
	}

	public static void ShowVungle()
	{
		AndroidUtil.CallFunctionInActivity("showVungle");
	}

	public static void ShowBee()
	{
		AndroidUtil.CallFunctionInActivity("showBee");
	}

	public static void ShowGiftDialog()
	{
		AndroidUtil.CallFunctionInActivity("showGiftDialog");
	}

	public static void SendMail()
	{
		AndroidUtil.CallFunctionInActivity("sendMail");
	}
}
