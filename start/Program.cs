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
        Console.WriteLine("Saved data: " + Application.persistentDataPath);
        Scenes.Boot();
        if (!Scenes.RunToNextScene())
        {
            Console.WriteLine("Still in LoadingData after the frame limit.");
            return 1;
        }
        PlayerLoop.Run(0.5f);
        Console.WriteLine("Scene reached: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Money: " + GameUnitWrapper.Instance.Money + ", gems: " + GameUnitWrapper.Instance.Gem
            + ", rank: " + PilotRankSheet.Get(UserInfoHandler.Instance.UserInfo.pilotRank).name
            + ", aircraft: " + AircraftHandler.Instance.GetAircraftInfo(SlotHandler.Instance.GetSlot(0).aircraftHolding.Value).name);
        Console.WriteLine("Highest level: " + (CampainLevelManager.Instance.HighestLevel + 1) + ", energy: " + GameUnitWrapper.Instance.Energy);
        return PlayerLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
