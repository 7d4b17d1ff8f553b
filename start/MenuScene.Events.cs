using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's quest page, event page and quest banner.</summary>
public static partial class MenuScene
{
    /// <summary>The quest page's prefab: the ads row, the gift row and the template row.</summary>
    static void QuestManager(UIQuestManager q)
    {
        q.itemAdsQuest = QuestRow(q, ItemQuest.TypeQuest.AdsQuest);
        q.itemDailyGiftQuest = QuestRow(q, ItemQuest.TypeQuest.DailyGiftQuest);
        q.itemQuestClone = QuestRow(q, ItemQuest.TypeQuest.InfoQuest);
    }

    /// <summary>The event page's prefab.</summary>
    static void EventManager(UIEventManager events)
    {
    }

    /// <summary>The quest banner's prefab.</summary>
    static void Notifications(NotificationManager notifications)
    {
    }

    /// <summary>A quest row: four reward icons, each a button under its own slot.</summary>
    static ItemQuest QuestRow(UIQuestManager quests, ItemQuest.TypeQuest type)
    {
        return Child<ItemQuest>(quests.transform, i =>
        {
            i.typeQuest = type;
            i.uiQuestManager = quests;
            i.iconRewards = Enumerable.Range(0, 4).Select(k => Child<Image>(Page("Reward" + k, i.transform), img => img.gameObject.AddComponent<Button>())).ToArray();
            i.iconModule = Many<GameObject>(4, i.transform);
            i.txtValueRewards = Many<TextMeshProUGUI>(4, i.transform);
        });
    }

    /// <summary>The daily gift's, leaderboards' and Christmas event's popups.</summary>
    static void EventObjects(Transform canvas, Menu home)
    {
    }
}
