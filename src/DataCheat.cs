/*
 * A persistent singleton of debug actions that Odin Inspector's Button attribute exposes as
 * buttons in the editor. Each method changes progress directly through other singletons:
 * completing campaign levels, unlocking slots and equipment, adding currencies, crafts, quest
 * progress, event bells or leaderboard scores, or granting a subscription. The aircraft field, set
 * in the inspector, picks which aircraft PlusAircraftModule and PlusAircraftCraft change.
 */
using UnityEngine;
using System.Collections;
using Sirenix.OdinInspector;

public class DataCheat : PersistentSingleton<DataCheat>
{
    public AircraftKind aircraft;

    private void Start() 
    {
    }

    private IEnumerator CoroutineOpenLevel()
    {
        yield return new WaitForSeconds(20f);
        Open40LevelNormal();
    }

    [Button]
    public void Open40LevelNormal()
    {
        for (int i = 0; i < 40; i++)
        {
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
        }
    }

    [Button]
    public void OpenAllSlot()
    {
        for (int i = 0; i < 4; i++)
        {
            SlotHandler.Instance.GetSlot(i).UnlockSlot();
        }
    }

    [Button]
    public void OpenAllAircraft()
    {
        for (int i = 0; i < 5; i++)
        {
            // Casting 0 to 4 targets the AircraftKind values with those underlying numbers; the
            // wingman loop below does the same with WingmanKind.
            AircraftHandler.Instance.GetAircraftInfo((AircraftKind)i).SetState(EquipmentState.Bought);
        }
    }

    [Button]
    public void OpenAllWingman()
    {
        for (int i = 0; i < 5; i++)
        {
            WingmanHandler.Instance.GetWingmanInfo((WingmanKind)i).SetState(EquipmentState.Bought);
        }
    }

    [Button]
    public void Promote()
    {
        // Adds temporary honor points, rather than calling AddRank as the runtime cheat menu does.
        UserInfoHandler.Instance.AddTempHonorPoint(5);
    }

    [Button]
    public void PlusAircraftModule()
    {
        AircraftHandler.Instance.GetAircraftInfo(aircraft).AddModule(20);
    }

    [Button]
    public void PlusAircraftCraft()
    {
        AircraftHandler.Instance.GetAircraftInfo(aircraft).AddCraft(100);
    }

    [Button]
    public void PlusGoldenAircraft()
    {
        GameUnitWrapper.Instance.AddModuleGoldenAircraft(20);
    }

    [Button]
    public void PlusDeviceCraft()
    {
        DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Doppelganger).AddCraft(25);
    }

    [Button]
    public void OpenQuest()
    {
        int questCount = QuestHandler.Instance.lstQuest.Count;

        for (int j = 0; j < questCount; j++)
        {
            QuestHandler.Instance.lstQuest[j].DoTheMission(100);
        }
    }

    [Button]
    public void PlusBell()
    {
        XmasEventManager.Instance.PlusBell(3000, false);
    }

    [Button]
    public void CheatBuySubcription()
    {
        // Goes through the same subscription call that IAPController uses for the premium status
        // products, with no store purchase.
        SubscriptionOfferWrapper.BuySubscriptionOffer("PremiumStatusSubscription");
    }

    [Button]
    public void PlusLimitedBell()
    {
        XmasEventManager.Instance.PlusNumberOfBellPerDay(1500);
    }

    [Button]
    public void PlusBombardingScore()
    {
        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(100);
    }

    [Button]
    public void PlusProtect()
    {
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(150);
    }
}
