/*
 * Returns the saved player profile, creating and saving a default one on first run.
 */
using UnityEngine;

public class UserInfoDataWrapper
{
    public static UserInfo GetUserInfo()
    {
        UserInfo userInfo = new UserInfo();

        if (!SaveLoadHandler.Exist("UserInfo"))
        {
            // Integer Random.Range excludes its maximum, so the number suffix runs from 1000 to
            // 9998. The new player starts at rank 0 with 0 honor and no avatar, and is saved at
            // once so later calls load it instead.
            int numberRand = UnityEngine.Random.Range(1000, 9999);
            userInfo = new UserInfo("Player #" + numberRand, 0, 0, null);
            SaveLoadHandler.Save("UserInfo", userInfo);
        }
        else
        {
            userInfo = SaveLoadHandler.Load<UserInfo>("UserInfo");
        }

        return userInfo;
    }

    private static string CreateID()
    {
        string ID = null;
        return ID;
    }

    private static string CreateName()
    {
        string name = null;
        return name;
    }

    private static Sprite CreateAvatar()
    {
        Sprite ava = null;
        return ava;
    }

}
