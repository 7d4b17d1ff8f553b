using System;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's stand-in for a level's gameplay, which is not in the files and is not written:
/// nothing is flown. As the level starts, the prepared boosts are used and the first squad slot's
/// aircraft flies (so DeviceController shows its device). The level ends when the host calls
/// LevelScenes.End with its outcome and what was collected; the end is reported with the calls the
/// files expect of a level's end, then the scene's EndGame is shown. A try returns to the Menu's
/// upgrade screen, on the item tried.
/// </summary>
public class LevelGameplay : MonoBehaviour
{
    public EndGame endGame;

    void Start()
    {
        foreach (BoosterKind kind in Enum.GetValues(typeof(BoosterKind))) BoostHandler.Instance.GetBoost(kind).CheckUse();
        SpawnPlayer.Instance.SwitchPlayer(0);
    }

    public void End(bool won, int gold, int hpKept, int score)
    {
        string scene = SceneManager.GetActiveScene().name;
        if (scene == "TryEquipment")
        {
            AutoNextMenu.keyMenu = 2;
            LoadingManager.Instance.LoadingSceneWithAnimation("Menu");
            return;
        }
        GameStatistic statistic = GameStatistic.Instance;
        CampainLevelManager campaign = CampainLevelManager.Instance;
        statistic.moneyCollectNumber = gold;
        EndGame.score = gold;
        // A lost level, or a game mode (no campaign level), pays the gold collected.
        if (scene == LevelScenes.Campaign && won)
            campaign.CompleteLevel(LevelKind.CampainNormal, campaign.CurrentDifficult, statistic.currentlevel);
        else
            campaign.Lose(LevelKind.CampainNormal, campaign.CurrentDifficult, statistic.currentlevel);
        if (scene == "Protect")
        {
            ProtectionLevelManager.Instance.SetRemainHp(hpKept);
            EndGame.score = ProtectionLevelManager.Instance.UpdateScore();
            ProtectionLevelManager.Instance.ClaimReward();
        }
        if (scene == "Bombarding")
        {
            FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(score);
            EndGame.score = score;
        }
        EndGame.win = won;
        endGame.gameObject.SetActive(true);
    }
}
