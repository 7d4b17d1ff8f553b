/*
 * Player profile holding the name, pilot rank, honor points and avatar. Every change method writes
 * the whole object under the "UserInfo" key straight away, the same key UserInfoDataWrapper loads.
 * Promotion takes two steps: a caller checks IsGetNewRank, then calls AddRank. AddRank raises the
 * rank, notifies OnPilotPromoted with the new rank, and saves.
 */
using UnityEngine;

public class UserInfo
{
    public string ID;

    public string name;

    public int pilotRank;

    public int honorPoint;

    /// <summary>
    /// Adds up separately from honorPoint, and IsGetNewRank does not count it.
    /// </summary>
    private int tempHonorPoint;

    public Sprite avatar;
    public int idAvatar;

    public static System.Action<int> OnPilotPromoted;

    public UserInfo() { }
    public UserInfo(string name, int pilotrank, int honorpoint, Sprite ava)
    {
        this.name = name;
        this.pilotRank = pilotrank;
        this.honorPoint = honorpoint;
        this.avatar = ava;
        idAvatar = 0;
    }

    public void ChangeUserName(string newName)
    {
        name = newName;
        Save();
    }

    public void ChangeAvatar(Sprite newAva)
    {
        avatar = newAva;
        Save();
    }

    public void ChangeAvatar(int id)
    {
        idAvatar = id;
        Save();
    }

    /// <summary>
    /// Adding honor does not promote by itself; the rank changes only through AddRank.
    /// </summary>
    public void AddHonorPoint(int amount)
    {
        honorPoint += amount;
        Save();
    }

    public bool IsGetNewRank()
    {
        return honorPoint >= TargetHonor();
    }

    public void AddRank()
    {
        pilotRank++;
        // Listeners see the new rank before it is saved.
        OnPilotPromoted?.Invoke(pilotRank);
        Save();
    }

    public void AddTempHonorPoint(int amount)
    {
        tempHonorPoint += amount;
        Save();
    }

    /// <summary>
    /// The next rank's requirement; at the top rank, which has no next one, its own.
    /// </summary>
    public int TargetHonor()
    {
        return PilotRankSheet.Get(System.Math.Min(pilotRank + 1, GameDataInfo.GetUserMaxRank())).requiredHonor;
    }

    public void Save()
    {
        SaveLoadHandler.Save("UserInfo",this);
    }

}
