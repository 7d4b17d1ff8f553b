/*
 * Covers the loading scene's work: a fresh player's first launch goes to Introduce and saves its
 * first-open time, every sheet built from the serialized asset must match the asset row for row, a
 * repeated key must make Deserialize throw, and user info edits must survive a relaunch.
 */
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
        // Reflection walks each array field of the asset; its element type is the sheet class
        // whose static GetDictionary and Get are compared with the rows through their JSON, in the
        // dictionary's key order.
        foreach (var field in typeof(SerializableSet).GetFields())
        {
            Array rows = (Array)field.GetValue(asset);
            Type sheet = field.FieldType.GetElementType();
            var table = (System.Collections.IDictionary)sheet.GetMethod("GetDictionary").Invoke(null, null);
            Assert.True(rows.Length == table.Count, field.Name);
            int i = 0;
            foreach (object key in table.Keys)
                Assert.Equal(JsonUtility.ToJson(rows.GetValue(i++)), JsonUtility.ToJson(sheet.GetMethod("Get").Invoke(null, new[] { key })));
        }

        // The second launch of the same save goes to Menu.
        Assert.Equal("Menu", Launch());
    }

    [Fact]
    public void RepeatedKeyStopsDeserialize()
    {
        SerializableSet asset = Scenes.LoadAsset();
        // Two copies of rank 0; the dictionary is emptied first so only the repeat within the
        // asset can raise the ArgumentException.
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
