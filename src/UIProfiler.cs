/*
 * Shows a pilot profile either for the local player or for a leaderboard entry, chosen by
 * isProfilePlayer. UpdateUIProfiler fills the name, rank, four slot aircraft icons, avatar and two
 * achievement rows, reading player services in one case and fakeUserData in the other, so
 * fakeUserData must be assigned before the update when isProfilePlayer is false. The avatar and
 * name handlers write changes back to the user info and redraw. Closing tells the profile bar to
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MoreMountains.Tools;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class UIProfiler : Popup
{
	/// <summary>
	/// The texts are indexed in order: 0 gold, 1 silver, 2 bronze.
	/// </summary>
	[System.Serializable]
	public class UIAchievementInfo
	{
		public TextMeshProUGUI[] txtValueAchievements;
	}

	public bool isProfilePlayer;

	public GameObject groupBtnShowNameAvatarCarrer;

	public Image iconAvatarPilot;
	public TextMeshProUGUI txtName;
	public TextMeshProUGUI txtNameRank;
	public Image iconCurrentRank;
	public Image[] iconSlotAircrafts;
	public Popup popupAvatar;
	public RectTransform iconSelectedAvatar;
	public RectTransform[] iconAvatars;
	[HideInInspector]
	public FakeUserLeaderboardInfo fakeUserData;
	public UIAchievementInfo[] uIAchievementInfos;

	public override void Close() {
		base.Close();
		// Invoked after closing so the profile bar reflects any name or avatar edits.
		UIBarProfiler.listenRefreshUIBarProfiler.Invoke();
	}

	public void UpdateUIProfiler() {
		// The edit buttons are shown only on the player's own profile.
		groupBtnShowNameAvatarCarrer.SetActive(isProfilePlayer);
		CheckNamePilot();
		CheckRankPilot();
		CheckIconSlot();
		CheckAvatarPilot();
		if(isProfilePlayer) {
			// Only achievement rows 1 and 2 are filled here, so uIAchievementInfos needs at least
			// three entries.
			RefreshUIAchievementInfo(1, FakeLeaderboardHandler.Instance.BombardingAchievement);
			RefreshUIAchievementInfo(2, FakeLeaderboardHandler.Instance.ProtectAchievement);
		} else {
			RefreshUIAchievementInfo(1, fakeUserData.lstAchievenmentInfo[0]);
			RefreshUIAchievementInfo(2, fakeUserData.lstAchievenmentInfo[1]);
		}
	}

	public void RefreshUIAchievementInfo(int indexUI, AchievementInfo data) {
		// SetText with a format string writes the number directly.
		uIAchievementInfos[indexUI].txtValueAchievements[0].SetText("{0}", data.numberOfGoldAchievement);
		uIAchievementInfos[indexUI].txtValueAchievements[1].SetText("{0}", data.numberOfSilverAchievement);
		uIAchievementInfos[indexUI].txtValueAchievements[2].SetText("{0}", data.numberOfBronzeAchievement);
	}

	void CheckNamePilot() {
		if(isProfilePlayer) {
			txtName.SetText(UserInfoHandler.Instance.UserInfo.name);
		} else {
			txtName.SetText(fakeUserData.name);
		}
	}

	void CheckRankPilot() {
		if(isProfilePlayer) {
			var rank = UserInfoHandler.Instance.UserInfo.pilotRank;
			txtNameRank.SetText(PilotRankSheet.Get(rank).name);
			// The rank is used as an array index, so it must be within the sprite array's range.
			iconCurrentRank.sprite = ResourceChapter.Instance.sprIconRankUnlockAircraft[rank];
			iconCurrentRank.SetNativeSize();
		} else {
			var rank = fakeUserData.pilotRank;
			txtNameRank.SetText(PilotRankSheet.Get(rank).name);
			iconCurrentRank.sprite = ResourceChapter.Instance.sprIconRankUnlockAircraft[rank];
			iconCurrentRank.SetNativeSize();
		}
	}

	void CheckIconSlot() {
		if(isProfilePlayer) {
			// Four slots are drawn, so iconSlotAircrafts needs at least four images.
			for(int i = 0; i < 4; i++) {
				var slot = SlotHandler.Instance.GetSlot(i);
				if(slot.aircraftHolding != null) {
					// A zero-duration fade sets alpha at once, which hides an empty slot without
					// disabling it. After SetNativeSize the size is doubled, so a 60x40 sprite
					// becomes 120x80.
					iconSlotAircrafts[i].DOFade(1, 0);
					iconSlotAircrafts[i].sprite = ResourceChapter.Instance.iconAircraftKinds[(int)slot.aircraftHolding];
					iconSlotAircrafts[i].SetNativeSize();
					iconSlotAircrafts[i].rectTransform.sizeDelta *= 2f;
				} else {
					iconSlotAircrafts[i].DOFade(0, 0);
				}
			}
		} else {
			for(int i = 0; i < 4; i++) {
				var aircraftInSlot = fakeUserData.aircraftInSlots[i];
				// A negative aircraft value marks an empty slot.
				if(aircraftInSlot >= 0) {
					iconSlotAircrafts[i].DOFade(1, 0);
					iconSlotAircrafts[i].sprite = ResourceChapter.Instance.iconAircraftKinds[aircraftInSlot];
					iconSlotAircrafts[i].SetNativeSize();
					iconSlotAircrafts[i].rectTransform.sizeDelta *= 2f;
				} else {
					iconSlotAircrafts[i].DOFade(0, 0);
				}
			}
		}
	}

	void CheckAvatarPilot() {
		if(isProfilePlayer) {
			iconAvatarPilot.sprite = ResourceChapter.Instance.spriteAvatarPilots[UserInfoHandler.Instance.UserInfo.idAvatar];
			iconAvatarPilot.SetNativeSize();
			// The native size is scaled by 1.3, so a 100x100 sprite becomes 130x130.
			iconAvatarPilot.rectTransform.sizeDelta *= 1.3f;
		} else {
			iconAvatarPilot.sprite = ResourceChapter.Instance.spriteAvatarPilots[fakeUserData.avatarIndex];
			iconAvatarPilot.SetNativeSize();
			iconAvatarPilot.rectTransform.sizeDelta *= 1.3f;
		}
	}

	public void OnClickSelectedAvatar(int index) {
		// The index must be valid for both iconAvatars and spriteAvatarPilots.
		iconSelectedAvatar.transform.position = iconAvatars[index].transform.position;
		UserInfoHandler.Instance.UserInfo.ChangeAvatar(index);
		CheckAvatarPilot();
	}

	public void AcceptEditNamePilot() {
		// Saves the name currently shown in txtName, then redraws from the stored value.
		UserInfoHandler.Instance.UserInfo.ChangeUserName(txtName.text);
		CheckNamePilot();
	}

	public void ClosePopup() {
		ZUIManager.Instance.Back();
	}

	public void OpenUIRankLocal() {
		ZUIManager.Instance.OpenPopup("UI-Ranking");
	}

	public void OpenPopupSelectAvatar() {
		ZUIManager.Instance.OpenPopup(popupAvatar);
		// Opening the popup moves the marker to the current avatar and saves that same id again.
		OnClickSelectedAvatar(UserInfoHandler.Instance.UserInfo.idAvatar);
	}
}
