/*
 * Sets up mobile SDKs when the singleton wakes: EasyMobile if it is not yet initialized, an
 * IronSource integration check and Facebook. On first run it saves the advertising ID, which
 * EmailSender later reads.
 */
using UnityEngine;
using Firebase.RemoteConfig;

public class EasyMobileInit : MoreMountains.Tools.Singleton<EasyMobileInit>
{
    protected override void Awake()
    {
        base.Awake();
        if (!EasyMobile.RuntimeManager.IsInitialized())
        {
            Debug.Log("Init Easy Mobile");
            EasyMobile.RuntimeManager.Init();
        }

        IronSource.Agent.validateIntegration();
        Facebook.Unity.FB.Init();
        if (!SaveLoadHandler.Exist("AdvertisingID"))
        {
            Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
            {
                // An empty ID is not saved, so the request repeats on the next launch.
                if (!string.IsNullOrEmpty(advertisingId))
                    SaveLoadHandler.Save("AdvertisingID", advertisingId);
            });
        }
    }
}
