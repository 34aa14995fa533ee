using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The account's panels of the main screen, played as a user of the start does.
    public class AccountTests : PlayerTest
    {
        // The name dialog (which the Chaos Gate opens for a player without a name) refuses an empty and a short name
        // with their notices and takes a good one; the profile takes a new name and two avatars in turn.
        [Fact]
        public void ProfileTakesTwoAvatarsAndAName()
        {
            BootToMain("LoginMenuDialog.ClickChoiceGoogleLoad");
            Tap("MainController.OnclickChaoGate");
            Tap("EnterNameChaoGate.OnclickAccept", 10);
            Assert.Equal("UIText/txt_dialog_noti_nothingText", Shown("textNotifice"));
            Tap("type EnterNameChaoGate.texhMeshName Ann");
            Tap("EnterNameChaoGate.OnclickAccept", 10);
            Assert.Equal("UIText/txt_dialog_noti_textError", Shown("textNotifice"));
            Tap("type EnterNameChaoGate.texhMeshName Annie");
            Tap("EnterNameChaoGate.OnclickAccept");
            Assert.Equal("Annie", GameManager.userName);

            Tap("MainController.OnclickProfile");
            Tap("type InfoCharacterController._playerName Bella");
            Tap("InfoCharacterController.ChangeName Bella");
            foreach (int avatar in new[] { 1, 2 })
            {
                Tap("InfoCharacterController.OnclickChangeAvatar");
                Tap("PickAvatar.OnclickAvatar " + avatar);
                Assert.Equal(avatar, (int)GameManager.idAvatar);
            }
            Assert.Equal("Bella", Shown("textName"));
        }

        // A player registered in the Arena (signed in, named); after each of two seasons' ends on the server's clock the
        // lobby shows the season's end and the game mails its reward (no stars: 40 gems and 70 energy); the mail panel
        // holds the two, claimed one after the other, then one deleted; the next start shows the one kept.
        [Fact]
        public void MailClaimsTwoSeasonRewardsAndDeletesOne()
        {
            BootToMain();
            foreach (var tap in new[] { "MainController.OnclickArena", "LoginDialog.LoginWithGoogle", "MainController.OnclickArena",
                "type EnterNameChaoGate.texhMeshName Anna", "EnterNameChaoGate.OnclickAccept", "ArenaController.OnclickBack" })
                Tap(tap, 15);
            for (int season = 1; season <= 2; season++)
            {
                Server.Ahead = System.TimeSpan.FromDays(7 * season);
                Tap("MainController.OnclickArena", 15);
                Tap("EndSeason.CloseDialog");
                Tap("ArenaController.OnclickBack");
            }
            int gem = GameManager.totalGem, energy = GameManager.totalEnergy;
            Tap("MainController.OnclickMail");
            Assert.Equal(new[] { "x40", "x70" }, new[] { Shown("icon1(Clone)/_countTxt"), Shown("icon8(Clone)/_countTxt") });
            Tap("SystemMailController.GetRewardOrDelete");
            Tap("MailButton#2.OnClickMailBtn");
            Tap("SystemMailController.GetRewardOrDelete");
            Assert.Equal(new[] { gem + 80, energy + 140 }, new[] { (int)GameManager.totalGem, (int)GameManager.totalEnergy });
            Tap("SystemMailController.GetRewardOrDelete");
            Assert.Equal(1, Object.FindObjectOfType<SystemMailController>()._scrollMail.childCount);
            Restart();
            BootToMain();
            Tap("MainController.OnclickMail");
            Assert.Single(SystemMailController.listMail);
        }

        // A mail of two rewards that the server's operator gives player A is on A's board at A's next start, not on B's,
        // once however often A starts again before claiming it; claimed, it pays once (the second tap deletes it, and its details go with it), and A's next start lists it no more.
        [Fact]
        public void ServerMailIsPaidOnceToItsPlayerAlone()
        {
            void MailOf(string player)
            {
                StartAs(player);
                Tap("MainController.OnclickMail");
            }
            BootToMain("LoginMenuDialog.ClickChoiceGoogleLoad");
            Server.GiveMail(GameManager.userId, new[] { 0, 1 }, new[] { 500, 20 }, "Welcome back", "A gift");
            StartAs("b", "LoginMenuDialog.ClickChoiceGoogleLoad");
            MailOf("b");
            Assert.Null(Shown("_content"));

            MailOf(".");
            MailOf(".");
            Assert.Single(SystemMailController.listMail, mail => mail.type == -1);
            int coin = GameManager.totalCoin, gem = GameManager.totalGem;
            Assert.Equal(new[] { "A gift", "x500", "x20" }, new[] { Shown("_content"), Shown("icon0(Clone)/_countTxt"), Shown("icon1(Clone)/_countTxt") });
            Tap("SystemMailController.GetRewardOrDelete");
            Tap("SystemMailController.GetRewardOrDelete");
            Assert.Equal(new[] { coin + 500, gem + 20 }, new[] { (int)GameManager.totalCoin, (int)GameManager.totalGem });
            Assert.Null(Shown("_content"));
            MailOf(".");
            Assert.Null(Shown("_content"));
            Assert.Equal(coin + 500, (int)GameManager.totalCoin);
        }

        // A code made as MakeEventController makes one: a wrong code is refused (after the sign-in it asks for),
        // the good one granted once, and refused the second time.
        [Fact]
        public void GiftCodeIsGrantedOnce()
        {
            BootToMain();
            Player.GameScenes.Spawn("MakeEventController");
            Assert.True(StandIn.Engine.RunUntil(() => Log.Contains("Success"), 200));
            string code = Regex.Match(Log, @"Success(\S+)").Groups[1].Value;
            Tap("MainController.OnclickSocial");
            Tap("type DialogSocial._inputCode WRONG1");
            Tap("DialogSocial.SubmitCode", 10);
            Assert.Equal("Notification/required_Signin", Shown("textNotifice"));
            Tap("LoginDialog.LoginWithGoogle", 200);
            Tap("DialogSocial.SubmitCode", 10);
            Assert.Equal("Notification/GiftCodeIncorrect", Shown("textNotifice"));
            Tap("type DialogSocial._inputCode " + code);
            Tap("DialogSocial.SubmitCode", 200);
            Tap("type DialogSocial._inputCode " + code);
            Tap("DialogSocial.SubmitCode", 10);
            Assert.Equal("Notification/GiftCodeYourUsed", Shown("textNotifice"));
            Assert.Equal(1001, (int)GameManager.totalCoin);
        }

        // The fan page's and the group's gems, each collected once.
        [Fact]
        public void FanPageAndGroupRewardOnce()
        {
            BootToMain();
            Tap("MainController.OnclickSocial");
            foreach (var tap in new[] { "CollectFanpage", "CollectFanpage", "CollectGroup", "CollectGroup" })
                Tap("DialogSocial." + tap, 10);
            Assert.Equal(150, (int)GameManager.totalGem);
            Assert.Equal("UIText/txt_Collected", Shown("_txtCollectGroup"));
        }

        // The share pays its 30 gems once. An invite with no friend picked in the request dialog is cancelled; one to two
        // friends pays a gem for each, and the same two invited again pay nothing.
        [Fact]
        public void ShareOnceAndInvitesPerNewFriend()
        {
            BootToMain();
            Tap("MainController.OnclickSocial");
            Tap("DialogSocial.InviteFriends");
            Tap("DialogSocial.ShareApp");
            Tap("DialogSocial.ShareApp");
            Assert.Equal(30, (int)GameManager.totalGem);
            System.IO.File.WriteAllText(System.IO.Path.Combine(DataPath, "FacebookFriends.txt"), "friend-1\nfriend-2\n");
            Tap("DialogSocial.InviteFriends");
            Tap("DialogSocial.InviteFriends");
            Assert.Equal(32, (int)GameManager.totalGem);
        }

        // Volumes, joystick and two languages set, Exit; on a new start the settings read them back.
        [Fact]
        public void SettingsAreReadBackAfterExit()
        {
            BootToMain();
            Tap("MainController.OnclickSetting");
            foreach (var tap in new[] { "type SystemSettingController.sliderMusic 0.3", "SystemSettingController.changeValueMusic",
                "type SystemSettingController.sliderSound 0.6", "SystemSettingController.changeValueSound",
                "SystemSettingController.SettingJoystick true", "SystemSettingController.OnlickLanguage",
                "SystemLanguageController.OnclickPickLanguage 1", "SystemLanguageController.OnclickPickLanguage 9",
                "SystemLanguageController.OnclickClose", "SystemSettingController.OnclickExitGame" })
                Tap(tap, 10);
            Assert.True(StandIn.Engine.QuitRequested);
            Relaunch();
            BootToMain();
            Tap("MainController.OnclickSetting");
            Tap("SystemSettingController.OnlickLanguage");
            var setting = Object.FindObjectOfType<SystemSettingController>();
            Assert.Equal(new[] { 0.3f, 0.6f }, new[] { setting.sliderMusic.value, setting.sliderSound.value });
            Assert.True(setting._toggle.isOn);
            var language = Object.FindObjectOfType<SystemLanguageController>();
            Assert.Same(language.selectLanguage, language.btnLanguage[9].sprite);
        }

        // Day 1's login reward; on a new start a day later, day 2's.
        [Fact]
        public void LoginRewardOfTheNextDayComesOnANewStart()
        {
            BootToMain();
            Tap("MainController.OnclickDailyReward");
            Tap("DailyRewards.OnclickCollect");
            Restart();
            PlayerPrefs.SetInt("_saveDay", PlayerPrefs.GetInt("_saveDay") - 1);
            BootToMain();
            Tap("MainController.OnclickDailyReward");
            Tap("DailyRewards.OnclickCollect");
            Assert.Equal("x50", Shown("_countTxt"));
            Assert.Equal(new[] { 5000, 50 }, new[] { (int)GameManager.totalCoin, (int)GameManager.totalGem });
        }

        // Once the seven days are collected, a new day starts the week again at day 1's reward.
        [Fact]
        public void LoginRewardsStartAgainAfterTheWeek()
        {
            BootToMain();
            for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
                GameManager.BonusDailyRewards[i] = 2;
            GameManager._saveDay = DailyRewards.Today() - 1;
            Tap("MainController.OnclickDailyReward");
            Tap("DailyRewards.OnclickCollect");
            Assert.Equal(5000, (int)GameManager.totalCoin);
        }

        // A new player wins the first map's stages 1..5 in one session, the Knight alone (the tutorial took the others
        // away): the first from the map, home by the tutorial's hand, the next from the map and the two after by the win
        // board's Next; home again, the Knight levelled on the hero panel with the wins' soul stones; the fifth from the
        // map, after the witch's word. That win, the session's fifth play, brings the rating dialog (in English), the
        // four before it none; rating marks the game rated.
        [Fact]
        public void RatingDialogAfterTheFifthStageWon()
        {
            void FromTheMap()
            {
                Tap("MainController.OnclickStart", 600);
                Tap("SelectMapController.OnclickMap 0", 600);
                Tap("WindowStageController.OnclickStart", 300);
            }
            BootToMain();
            FromTheMap();
            Tap("UIGamePlayTest.OnclickAutoMode");
            for (int stage = 1; stage <= 4; stage++)
            {
                BattleTests.FightTo("textExpStage");
                Assert.Null(Object.FindObjectOfType<DialogRate>());
                if (stage == 1)
                {
                    Tap("TutorialController.OnclickHandTutorial");
                    Tap("SystemWinController.OnclickMenu", 600);
                    FromTheMap();
                }
                else if (stage < 4)
                    Tap("SystemWinController.OnclickNext", 300);
            }
            Tap("SystemWinController.OnclickMenu", 600);
            Tap("MainController.OnclickHero");
            for (int i = 0; i < 10; i++)
                Tap("SystemHeroController.OnclickUpgradeLevelHero", 50);
            Tap("SystemHeroController.OnclickBack");
            FromTheMap();
            Assert.Equal("Tutorial/Tutorial_HT_26", Shown("textTalking"));
            Tap("TutorialTalking.OnclickOk");
            BattleTests.FightTo("textExpStage");
            Assert.Equal("Enjoying Game? Please rate it on the store.", Shown("_content"));
            Tap("DialogRate.RateGame");
            Assert.Equal(1, GameManager.isRate);
            Assert.Null(Object.FindObjectOfType<DialogRate>());
        }
    }
}
