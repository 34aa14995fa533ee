using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's own calls to its server, answered by the server stand-in.
    public class ServerTests : ServerTest
    {
        // A scene object whose OnEnable needs arrays the scene would fill: built inactive, `setup` fills them.
        static T Open<T>(Action<T> setup) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            StandIn.Placeholders.Fill(c);
            setup(c);
            go.SetActive(true);
            return c;
        }

        static GameObject[] Blanks(int n)
        {
            var list = new GameObject[n];
            for (int i = 0; i < n; i++) list[i] = new GameObject("blank" + i);
            return list;
        }

        // A player signed in with Google loads a cloud save: the server knows no such user, so the dialog registers
        // the local save and reads it back; confirming loads the server's copy over the local state.
        [Fact]
        public void NewUsersCloudSaveIsStoredAndReadBack()
        {
            Player.GameScenes.RegisterAll();
            GameManager.isLogin = 3;
            GameManager.userGGId = GameManager.userId = "g-100";
            GameManager.userName = "Ann";
            GameManager.totalGem = 321;
            var dialog = Open<LoginMenuDialog>(d => d.btnGG_GC = Blanks(2));

            dialog.ClickChoiceGoogleLoad();
            Assert.True(StandIn.Engine.RunUntil(() => dialog._notiSave.activeSelf, 50));
            Assert.Equal("ID: g-100", dialog._idServer.text);
            Assert.Equal("Ann", dialog._nameServer.text);
            Assert.Equal("321", dialog._diamondServer.text);

            GameManager.totalGem = 0;
            GameManager.userName = "changed";
            dialog.Confirm();
            Assert.Equal(321, (int)GameManager.totalGem);
            Assert.Equal("Ann", GameManager.userName);
        }

        // A new arena player is registered and offered the players already there, parsed onto the battle boards.
        [Fact]
        public void ArenaCompetitorsReachTheBattleBoards()
        {
            OpenArena("rival-1", "Rival", 0);
            StandIn.Engine.Reset();

            ArenaController arena = OpenArena("me-1", "Me", 1);
            BoardHistory board = arena._boardBattle[0];
            Assert.True(board.gameObject.activeSelf);
            Assert.Equal("Rival", board.textName.text);
            Assert.Equal("rival-1", DataController._DataCompetitor.userID);
        }

        ArenaController OpenArena(string userId, string name, int boards)
        {
            Player.GameScenes.RegisterAll();
            GameManager.userId = userId;
            GameManager.userName = name;
            ArenaController arena = Open<ArenaController>(a =>
            {
                a._boardBattle = new BoardHistory[boards];
                for (int i = 0; i < boards; i++)
                {
                    a._boardBattle[i] = Open<BoardHistory>(b => { b._arena = a; b.bgHero = Blanks(3); });
                    a._boardBattle[i].transform.SetParent(a.transform);
                }
                a.spriteMedal = new Sprite[7];
                a.spriteBg = new Sprite[2];
            });
            StandIn.Engine.RunFrames(30);
            return arena;
        }

        // A wrong gift code: the server answers so and the dialog shows the "incorrect" notice.
        [Fact]
        public void WrongGiftCodeIsShownAsIncorrect()
        {
            Player.GameScenes.RegisterAll();
            new GameObject("ads").AddComponent<AdsVideoController>();
            GameManager.isLogin = 3;
            GameManager.userId = "g-200";
            var social = Open<DialogSocial>(d => { d.dialogPage = Blanks(2); d.dialogGroup = Blanks(2); });
            social._inputCode.text = "NOSUCHCODE";

            social.SubmitCode();
            StandIn.Engine.Frame();
            var notice = social.GetComponentInChildren<NotificeController>();
            Assert.NotNull(notice);
            Assert.Equal("Notification/GiftCodeIncorrect", notice.textNotifice.text);
        }
    }
}
