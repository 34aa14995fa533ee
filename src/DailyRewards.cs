using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The seven-day login rewards (opened by MainController.OnclickDailyReward). Each new day makes
/// the next day's reward collectable (GameManager.BonusDailyRewards: 0 not yet, 1 collectable,
/// 2 collected); the day reached is the first one not collected. A rewarded ad doubles the reward
/// (AdsVideoController calls CollectX2Success once the ad has been watched).
/// </summary>
public class DailyRewards : MonoBehaviour
{
    public GameObject[] dayCollected;
    public GameObject[] dayToday;
    public GameObject btnCollect;
    public GameObject btnCollectX2;

    // Reward id (as GameManager.GetYourReward grants them) and number of each day.
    private static readonly int[] idRewards =
    {
        (int)GiftItem.RdCoin, (int)GiftItem.DiamondPack, (int)GiftItem.Stone, (int)GiftItem.Energy,
        (int)GiftItem.Ticket, (int)GiftItem.RdCoin, (int)GiftItem.DiamondPack
    };
    private static readonly int[] numberRewards = { 5000, 50, 200, 5, 3, 20000, 200 };

    void OnEnable()
    {
        CheckNewDay();
        Refresh();
    }

    /// <summary>Days since 2000-01-01, the day stamp kept in GameManager._saveDay.</summary>
    public static int Today()
    {
        return (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
    }

    /// <summary>
    /// On the first look of a new day, that day's reward becomes collectable, the modes' keys are refilled to
    /// what a new player starts with, and the day's missions and online gifts start anew.
    /// </summary>
    public static void CheckNewDay()
    {
        int today = Today();
        if (GameManager._saveDay == today)
        {
            return;
        }
        GameManager._saveDay = today;
        GameManager.key_goldDungeon = 1;
        GameManager.key_dailyDungeon = 2;
        GameManager.countResetKeyArena = 1;
        for (int i = 0; i < GameManager.key_worldBoss.Length; i++)
        {
            GameManager.key_worldBoss[i] = 1;
        }
        // The daily missions and the online gifts start anew.
        foreach (MissionMain mission in DataController.ListMissionDaily)
        {
            mission.progress = 0f;
            mission.starMission = 0;
            mission.receive = 0;
        }
        for (int i = 0; i < GameManager.dailyCollect.Length; i++)
        {
            GameManager.dailyCollect[i] = (int)DailyCollectItem.Show;
        }
        GameManager.countDailyCollect = 0;
        int day = DayIndex();
        if (day == 0 && (int)GameManager.BonusDailyRewards[GameManager.BonusDailyRewards.Length - 1] == 2)
        {
            // A new week of rewards.
            for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
            {
                GameManager.BonusDailyRewards[i] = 0;
            }
        }
        if ((int)GameManager.BonusDailyRewards[day] == 0)
        {
            GameManager.BonusDailyRewards[day] = 1;
        }
        // The event runs from its date (GameManager._saveTimeEvent); each new day opens its next login day.
        long start;
        GameManager.isEvent = long.TryParse(GameManager._saveTimeEvent, out start) && DateTime.Now >= DateTime.FromBinary(start) ? 1 : 0;
        if (GameManager.isEvent == 1 && GameManager._saveLoginEvent < GameManager.BonusLoginEvent.Length)
        {
            GameManager.BonusLoginEvent[GameManager._saveLoginEvent] = 1;
            GameManager._saveLoginEvent++;
        }
    }

    static int DayIndex()
    {
        int day = Array.FindIndex(GameManager.BonusDailyRewards, state => (int)state != 2);
        return day < 0 ? 0 : day;
    }

    /// <summary>True when today's reward is waiting (the main screen's red point).</summary>
    public static bool CanCollect()
    {
        return (int)GameManager.BonusDailyRewards[DayIndex()] == 1;
    }

    public void OnclickCollect()
    {
        Collect(1);
    }

    public void OnclickCollectX2()
    {
        if (CanCollect())
        {
            AdsVideoController.ShowAdsDoubleReward(transform);
        }
    }

    public void CollectX2Success()
    {
        Collect(2);
    }

    void Collect(int times)
    {
        if (!CanCollect())
        {
            return;
        }
        int day = DayIndex();
        GameManager.BonusDailyRewards[day] = 2;
        GameManager.GetYourReward(new int[] { idRewards[day] }, new int[] { numberRewards[day] * times }, transform);
        Refresh();
    }

    void Refresh()
    {
        int day = DayIndex();
        for (int i = 0; i < dayCollected.Length && i < GameManager.BonusDailyRewards.Length; i++)
        {
            dayCollected[i].SetActive((int)GameManager.BonusDailyRewards[i] == 2);
        }
        for (int i = 0; i < dayToday.Length; i++)
        {
            dayToday[i].SetActive(i == day && CanCollect());
        }
        if (btnCollect != null)
        {
            btnCollect.SetActive(CanCollect());
        }
        if (btnCollectX2 != null)
        {
            btnCollectX2.SetActive(CanCollect());
        }
    }

    public void OnclickClose()
    {
        gameObject.SetActive(false);
        MainController main = FindObjectOfType<MainController>();
        if (main != null)
        {
            main.SetPointRedGift();
        }
    }
}
