/*
 * Builds the quests offered at a pilot rank from the rows of QuestSheet. GetListQuestByRank turns
 * each row with a positive mission count at that rank into a QuestInfo. It takes the rewards from
 * the same rank's columns and picks a random kind for each module or booster reward. GetListQuest
 * returns all of those quests when there are at most eight. With more than eight, it draws eight
 * different quests at random, weighted by each quest's Ratio.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestWrapper
{
    public static List<QuestInfo> GetListQuest(int rank = 0)
    {
        List<QuestInfo> listquest;
        List<QuestInfo> listQuestTemp = GetListQuestByRank(rank);

        // With eight or fewer quests, the whole list is returned as a copy in sheet order, and no
        // draw takes place.
        if (listQuestTemp.Count <= 8)
        {
            listquest = new List<QuestInfo>(listQuestTemp);
        }
        else
        {
            listquest = new List<QuestInfo>();
            int amountOfMission = 8;

            // The draw is weighted and without replacement, so totalRatio must start as the sum of
            // every candidate's Ratio.
            int totalRatio = 0;
            foreach (var quest in listQuestTemp)
            {
                totalRatio += quest.Ratio;
            }
            while (amountOfMission > 0)
            {
                // Integer Random.Range excludes its upper bound, so the result lies in
                // 1..totalRatio. For example, ratios 2, 5 and 3 give a total of 10. A result of 6
                // passes the first quest (running sum 2) and stops at the second (sum 7), so the
                // second quest is picked.
                int result = UnityEngine.Random.Range(1, totalRatio + 1);
                int sum = 0;
                for (int i = 0; i < listQuestTemp.Count; i++)
                {
                    sum += listQuestTemp[i].Ratio;
                    if (result <= sum)
                    {
                        listquest.Add(listQuestTemp[i]);
                        // Taking the picked quest's ratio off the total and removing the quest
                        // from the list keeps totalRatio equal to the sum of what remains. The
                        // next draw's range depends on that, and the same quest cannot be picked
                        // twice.
                        totalRatio -= listQuestTemp[i].Ratio;
                        listQuestTemp.RemoveAt(i);
                        break;
                    }
                }
                amountOfMission--;
            }
        }
        return listquest;
    }
    /// <summary>
    /// The rank must lie between 0 and the user's maximum rank; otherwise the method logs and
    /// returns null. Rows are read by index from 0 up to the dictionary's count, so QuestSheet keys
    /// are expected to be exactly those indices.
    /// </summary>
    private static List<QuestInfo> GetListQuestByRank(int rank = 0)
    {
        if (rank < 0 || rank > GameDataInfo.GetUserMaxRank())
        {
            Debug.Log("Invalid Rank");
            return null;
        }
        List<QuestInfo> listQuest = new List<QuestInfo>();
        int amountOfMissions = QuestSheet.GetDictionary().Count;
        for (int i = 0; i < amountOfMissions; i++)
        {
            // A row is kept only when its mission count for this rank is positive. amountMission
            // is indexed without a length check, so it needs an entry for every valid rank.
            if (QuestSheet.Get(i).amountMission[rank] > 0)
            {
                string name = QuestSheet.Get(i).name;
                // The description is used as a format string, and its {0} placeholder receives
                // this rank's mission count.
                string des = string.Format(QuestSheet.Get(i).description,QuestSheet.Get(i).amountMission[rank]);
                int ratio = QuestSheet.Get(i).ratio;
                int amountmission = QuestSheet.Get(i).amountMission[rank];
                // A reward keeps -1 when its column for this rank is missing or not positive.
                int gold = -1;
                int gem = -1;
                int honorpoint = -1;
                int energy = -1;
                Dictionary<AircraftKind, int> moduleAircraft = null;
                Dictionary<WingmanKind, int> moduleWingman = null;
                Dictionary<DeviceKind, int> moduleDevice = null;
                Dictionary<BoosterKind, int> boost = null;
                // Reward columns may hold fewer entries than there are ranks, so the length is
                // checked before indexing.
                if (QuestSheet.Get(i).gold.Length > rank &&
                    QuestSheet.Get(i).gold[rank] > 0)
                {
                    gold = QuestSheet.Get(i).gold[rank];
                }

                if (QuestSheet.Get(i).gem.Length > rank &&
                    QuestSheet.Get(i).gem[rank] > 0)
                {
                    gem = QuestSheet.Get(i).gem[rank];
                }

                if (QuestSheet.Get(i).honor.Length > rank &&
                    QuestSheet.Get(i).honor[rank] > 0)
                {
                    honorpoint = QuestSheet.Get(i).honor[rank];
                }

                if (QuestSheet.Get(i).energy.Length > rank &&
                    QuestSheet.Get(i).energy[rank] > 0)
                {
                    energy = QuestSheet.Get(i).energy[rank];
                }

                if (QuestSheet.Get(i).moduleAircraftNumber.Length > rank &&
                    QuestSheet.Get(i).moduleAircraftNumber[rank] > 0)
                {
                    int moduleAircraftNumber = QuestSheet.Get(i).moduleAircraftNumber[rank];
                    // The reward amount comes from the sheet, but the kind is a random enum value
                    // drawn by index from 0 to the member count, so each call can give a different
                    // kind. The cast covers every kind only if the enum values run from zero
                    // without gaps.
                    int length = System.Enum.GetNames(typeof(AircraftKind)).Length;
                    AircraftKind kind = (AircraftKind)UnityEngine.Random.Range(0, length);
                    moduleAircraft = new Dictionary<AircraftKind, int>();
                    moduleAircraft.Add(kind, moduleAircraftNumber);

                }

                if (QuestSheet.Get(i).moduleWingmanNumber.Length > rank
                    && QuestSheet.Get(i).moduleWingmanNumber[rank] > 0)
                {
                    int moduleWingmanNumber = QuestSheet.Get(i).moduleWingmanNumber[rank];
                    int length = System.Enum.GetNames(typeof(WingmanKind)).Length;
                    WingmanKind kind = (WingmanKind)UnityEngine.Random.Range(0, length);
                    moduleWingman = new Dictionary<WingmanKind, int>();
                    moduleWingman.Add(kind, moduleWingmanNumber);
                }

                if (QuestSheet.Get(i).moduleDeviceNumber.Length > rank &&
                    QuestSheet.Get(i).moduleDeviceNumber[rank] > 0)
                {
                    int moduleDeviceNumber = QuestSheet.Get(i).moduleDeviceNumber[rank];
                    int length = System.Enum.GetNames(typeof(DeviceKind)).Length;
                    DeviceKind kind = (DeviceKind)UnityEngine.Random.Range(0, length);
                    moduleDevice = new Dictionary<DeviceKind, int>();
                    moduleDevice.Add(kind, moduleDeviceNumber);
                }

                if (QuestSheet.Get(i).boostNumber.Length > rank &&
                    QuestSheet.Get(i).boostNumber[rank] > 0)
                {
                    int boostNumber = QuestSheet.Get(i).boostNumber[rank];
                    int length = System.Enum.GetNames(typeof(BoosterKind)).Length;
                    BoosterKind kind = (BoosterKind)UnityEngine.Random.Range(0, length);
                    boost = new Dictionary<BoosterKind, int>();
                    boost.Add(kind, boostNumber);
                }

                QuestInfo questinfo = new QuestInfo(
                    name,
                    des,
                    ratio,
                    amountmission,
                    gold,
                    gem,
                    honorpoint,
                    energy,
                    moduleAircraft,
                    moduleWingman,
                    moduleDevice,
                    boost
                    );
                listQuest.Add(questinfo);

            }

        }

        return listQuest;
    }
}
