using System;
using UnityEngine;
using Xunit;

public class LoadingDataTests : Game
{
    [Fact]
    public void FirstLaunchLoadsEverySheetAndReachesIntroduceThenMenu()
    {
        Assert.Equal("Introduce", Launch());
        Assert.True(SaveLoadHandler.Exist("TimeFirstOpenGame"));
        Assert.Equal(0, PilotRankSheet.Get(0).requiredHonor);
        Assert.Equal("W1", WaveInfoWrapper.GetWaveInfo("W1", 1).name);
        SerializableSet asset = Scenes.LoadAsset();
        foreach (var field in typeof(SerializableSet).GetFields())
        {
            Array rows = (Array)field.GetValue(asset);
            var table = (System.Collections.IDictionary)field.FieldType.GetElementType().GetMethod("GetDictionary").Invoke(null, null);
            Assert.True(rows.Length == table.Count, field.Name);
        }

        Assert.Equal("Menu", Launch());
    }

    [Fact]
    public void RepeatedKeyStopsDeserialize()
    {
        SerializableSet asset = Scenes.LoadAsset();
        asset.PilotRanks = new[] { asset.PilotRanks[0], asset.PilotRanks[0] };
        PilotRankSheet.GetDictionary().Clear();
        Assert.Throws<ArgumentException>(() => Deserializer.Deserialize(asset));
    }

    [Fact]
    public void UserInfoChangesAreReadBackAfterRestart()
    {
        Launch();
        UserInfo user = UserInfoDataWrapper.GetUserInfo();
        Assert.StartsWith("Player #", user.name);
        user.ChangeUserName("Ace");
        user.AddHonorPoint(25);
        user.ChangeAvatar(3);

        Launch();
        UserInfo loaded = UserInfoDataWrapper.GetUserInfo();
        Assert.Equal("Ace", loaded.name);
        Assert.Equal(25, loaded.honorPoint);
        Assert.Equal(3, loaded.idAvatar);
    }
}
