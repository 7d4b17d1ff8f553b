using System;
using System.Collections;
using MoreMountains.Tools;

/// <summary>
/// Holds the pilot's UserInfo, loaded or created on first use. Honor won in a level waits in a
/// saved temporary pool until the menu's profile bar calls CheckUserData; each time honor is added
/// the pilot is promoted through every rank that honor reaches.
/// </summary>
public class UserInfoHandler : Singleton<UserInfoHandler>
{
    const string KEY_TEMP_HONOR_POINT = "TempHonorPoint";

    private UserInfo userInfo;
    private int tempHonorPoint;

    /// <summary>
    /// Each event starts with an empty handler, so Invoke never meets a null delegate even with no
    /// subscribers. OnPilotRankChanged gets the new rank.
    /// </summary>
    public event Action OnHonorPointChanged = () => { };
    public event Action<int> OnPilotRankChanged = (int a) => { };

    public UserInfo UserInfo
    {
        get
        {
            // Other handlers may read the rank in their Awake, before this handler's own.
            if (userInfo == null)
            {
                userInfo = UserInfoDataWrapper.GetUserInfo();
            }

            return userInfo;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        tempHonorPoint = SaveLoadHandler.Exist(KEY_TEMP_HONOR_POINT) ? SaveLoadHandler.Load<int>(KEY_TEMP_HONOR_POINT) : 0;

        // Static event; the handler is removed in OnDestroy so a destroyed instance is not called.
        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    private void OnDestroy()
    {
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }

    private void OnPilotPromoted(int currentRank)
    {
        OnPilotRankChanged.Invoke(currentRank);
    }

    public void AddTempHonorPoint(int amount)
    {
        tempHonorPoint += amount;
        SaveLoadHandler.Save<int>(KEY_TEMP_HONOR_POINT, tempHonorPoint);
    }

    /// <summary>
    /// Moves the temporary honor into the profile one frame later, so the caller has subscribed to
    /// the change events by then.
    /// </summary>
    public void CheckUserData()
    {
        StartCoroutine(CoroutineCheckUserData());
    }

    IEnumerator CoroutineCheckUserData()
    {
        yield return null;

        if (tempHonorPoint > 0)
        {
            int amount = tempHonorPoint;
            tempHonorPoint = 0;
            SaveLoadHandler.Save<int>(KEY_TEMP_HONOR_POINT, tempHonorPoint);
            AddHonorPoint(amount);
        }
    }

    /// <summary>
    /// Promotes while the honor reaches the next rank's requirement; the last rank in PilotRankSheet
    /// has no next one.
    /// </summary>
    public void AddHonorPoint(int amount)
    {
        UserInfo.AddHonorPoint(amount);

        while (PilotRankSheet.GetDictionary().ContainsKey(UserInfo.pilotRank + 1) && UserInfo.IsGetNewRank())
        {
            UserInfo.AddRank();
        }

        OnHonorPointChanged.Invoke();
    }
}
