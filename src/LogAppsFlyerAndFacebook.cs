using System.Collections.Generic;
using AppsFlyerSDK;
using Facebook.Unity;

/// <summary>
/// The game's purchase tracking: each completed purchase is reported to AppsFlyer and Facebook by
/// its product id.
/// </summary>
public class LogAppsFlyerAndFacebook
{
    public static void TrackAppflyerPurchase(string productID)
    {
        AppsFlyer.sendEvent("af_purchase", new Dictionary<string, string> { { "af_content_id", productID } });
    }

    public static void TrackFacebookPurchase(string productID)
    {
        FB.LogAppEvent("fb_mobile_purchase", null, new Dictionary<string, object> { { "fb_content_id", productID } });
    }
}
