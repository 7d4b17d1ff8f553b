/*
 * Shows quest progress notifications one at a time. PushTween takes the first queued QuestInfo
 * from QuestHandler.cacheDoTheQuest, fills the QuestNotification and restarts the tween tagged
 * "PushDownNotify". CompleteTween must be called when that tween ends; it clears both flags and
 * pushes the next queued quest.
 */
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public class NotificationManager : Singleton<NotificationManager>
{
	public QuestNotification questNotificationObject;
	/// <summary>
	/// True while a notification is loaded and not yet finished; it blocks taking another quest
	/// from the queue.
	/// </summary>
	private bool isCanPushNotify = false;
	private bool isRunningTweenBoxNotify = false;
	private const string tagCheckNotify = "CheckNotify";
	private const string TXT_VALUE_NOTIFY_COMPLETED = "Completed";
	private const string TAG_TWEEN_BOX_NOTIFY = "PushDownNotify";

	void Start()
	{
		OnSortQuestEvent();
		QuestHandler.OnSortQuest += OnSortQuestEvent;
	}

	private void OnDestroy()
	{
		QuestHandler.OnSortQuest -= OnSortQuestEvent;
	}

	void OnSortQuestEvent()
	{
		PushTween();
	}

	void SetInfoQuestNotify(QuestInfo questInfo)
	{
		if (questInfo != null)
		{
			// An amount of 5 with a target of 5 shows "Completed"; 3 of 5 shows "3/5".
			if (questInfo.AmountMission >= questInfo.TargetAmountMission)
			{
				questNotificationObject.SetInfo(questInfo.Name, TXT_VALUE_NOTIFY_COMPLETED);
			}
			else
			{
				questNotificationObject.SetInfo(questInfo.Name,
					questInfo.AmountMission + "/" + questInfo.TargetAmountMission);
			}
		}
	}
	
	void SetInfoQuestNotify(string nameNotify,string progressNotify)
	{
		questNotificationObject.SetInfo(nameNotify, progressNotify);
	}

	void PushTween()
	{
		// Removing the head after showing it means each queued quest is shown once.
		if (QuestHandler.cacheDoTheQuest.Count > 0 && !isCanPushNotify)
		{
			isCanPushNotify = true;
			SetInfoQuestNotify(QuestHandler.cacheDoTheQuest[0]);
			QuestHandler.cacheDoTheQuest.RemoveAt(0);
		}

		if (isCanPushNotify)
		{
			if (!isRunningTweenBoxNotify)
			{
				isRunningTweenBoxNotify = true;
				DOTween.Restart(TAG_TWEEN_BOX_NOTIFY);
			}
		}
	}

	public void CompleteTween()
	{
		isCanPushNotify = false;
		isRunningTweenBoxNotify = false;
		PushTween();
	}

	[Button]
	void TestPush()
	{
		// Forcing the flag replays the tween with whatever text is already shown, without
		// consuming the queue.
		isCanPushNotify = true;
		PushTween();
	}
}
