using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part: loads LoadingData, runs the frame loop until the game's own code
/// has moved on to its next scene, then prints where it is.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        MenuScene.DebugBuild = Array.IndexOf(args, "--debug-build") >= 0;
        Console.WriteLine("Saved data: " + Application.persistentDataPath);
        Scenes.Boot();
        if (!Scenes.RunToNextScene())
        {
            Console.WriteLine("Still in LoadingData after the frame limit.");
            return 1;
        }
        // The menu builds its panels over about a second.
        PlayerLoop.Run(2f);
        Console.WriteLine("Scene reached: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Money: " + GameUnitWrapper.Instance.Money + ", gems: " + GameUnitWrapper.Instance.Gem
            + ", rank: " + PilotRankSheet.Get(UserInfoHandler.Instance.UserInfo.pilotRank).name
            + ", aircraft: " + AircraftHandler.Instance.GetAircraftInfo(SlotHandler.Instance.GetSlot(0).aircraftHolding.Value).name);
        Console.WriteLine("Highest level: " + (CampainLevelManager.Instance.HighestLevel + 1) + ", energy: " + GameUnitWrapper.Instance.Energy);
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            FixedUITopManager top = UnityEngine.Object.FindObjectOfType<FixedUITopManager>();
            Console.WriteLine("Top bar: energy " + top.txtEnergy.text + ", gold " + top.txtGold.text + ", gems " + top.txtGem.text);
            Console.WriteLine("Screen: " + ZUIManager.Instance.CurActiveMenu.name + ", menu page: " + (TypeContentUIMenu)UIMenuManager.Instance.scrollSnap.actualIndex
                + ", popup: " + (ZUIManager.Instance.CurActivePopup != null ? ZUIManager.Instance.CurActivePopup.name : "none"));
        }
        return PlayerLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
