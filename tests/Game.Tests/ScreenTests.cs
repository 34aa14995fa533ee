using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The screens, with the server stand-in answering (the lobbies ask it for the player on opening).
    public class ScreenTests : ServerTest
    {
        // The "Loading" scene opens the scene GameManager.indexLoading names.
        [Theory]
        [InlineData(0, "Main")]
        [InlineData(1, "GamePlay")]
        [InlineData(2, "ChaoGate")]
        [InlineData(3, "DeadCity")]
        [InlineData(4, "Arena")]
        [InlineData(5, "GoldDungeon")]
        [InlineData(6, "ArshaTower")]
        [InlineData(7, "WorldBoss")]
        [InlineData(8, "BossEvent")]
        public void LoadingOpensTheSceneOfIndexLoading(int indexLoading, string scene)
        {
            Player.GameScenes.RegisterAll();
            GameManager.indexLoading = indexLoading;
            SceneManager.LoadScene("Loading");
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == scene, 200));
        }

        // Back from a mode (played signed in), the main screen reopens the lobby GameManager.indexMain names, under
        // pointMid; its bar shows the team's share of experience to the next level.
        [Theory]
        [InlineData(1, typeof(ChaoGateController))]
        [InlineData(2, typeof(DeadCityController))]
        [InlineData(3, typeof(ArenaController))]
        [InlineData(4, typeof(GoldDungeon))]
        [InlineData(5, typeof(ArshaTower))]
        [InlineData(6, typeof(WorldBossController))]
        public void MainReopensThePanelOfIndexMain(int indexMain, System.Type panel)
        {
            Player.GameScenes.RegisterAll();
            GameManager.indexMain = indexMain;
            GameManager.userId = "player";
            GameManager.expTeam = 5;
            SceneManager.LoadScene("Main");
            StandIn.Engine.RunFrames(3);

            var main = Object.FindObjectOfType<MainController>();
            var opened = main.pointMid.GetComponentsInChildren<MonoBehaviour>()
                .Where(panel.IsInstanceOfType).ToList();
            Assert.Single(opened);
            Assert.Equal(0, GameManager.indexMain);
            Assert.Equal(5f / 15, main.clipExpTeam.fillAmount);
        }

        // A purchase in the shop goes to the store through InappController; the store stand-in answers unpaid, so
        // nothing is granted: the Kamadier hero stays unowned and no material or gem arrives.
        [Fact]
        public void UnpaidPurchaseGrantsNothing()
        {
            Player.GameScenes.Spawn("InappController");
            var shop = StandIn.Placeholders.Spawn<ShopBundle>();
            StandIn.Engine.Frame();
            Assert.Equal("$0.01", shop._txtPriceKarma.text);

            shop.OnclickBuyFishBone();
            shop.OnclickBuyMaterial(2);
            InappController.Buy("com.mirorex.legend.guardians.100diamond");
            StandIn.Engine.RunFrames(5);

            Assert.Equal(0, (int)GameManager.levelHero[7]);
            Assert.All(GameManager.MaterialUpgrade, m => Assert.Equal(0, (int)m));
            Assert.Equal(0, (int)GameManager.totalGem);
            Assert.Equal(0, (int)GameManager.FistBonusGem[0]);
        }

        // CSVReader parses the Resources/ CSV files; DataController's lists are filled from them, and a new player
        // gets a HeroInfo per hero, the owned ones with their starting energy from the hero stats.
        [Fact]
        public void DataListsAreFilledFromTheCsvFiles()
        {
            Player.GameScenes.Spawn("CSVReader");
            DataController.LoadGameData();
            DataController.SeedNewPlayer();

            Assert.Equal(Rows("Stage"), DataController.ListStageInfo.Count);
            Assert.Equal(Rows("Spawn"), DataController.ListDataSpawnEnemies.Count);
            Assert.Equal(Rows("StatEnemies"), DataController.ListStatEnemies.Count);
            Assert.Equal(Rows("StatHero"), DataController.ListHeroStat.Count);
            Assert.Equal(Rows("AttributeHeroes"), DataController.ListHeroAttribute.Count);
            Assert.Equal(Rows("QualityAttribute"), DataController.ListHeroQualityAttribute.Count);
            Assert.Equal(Rows("InfoItemAwaken"), DataController.ListItemAwaken.Count);
            Assert.Equal(Rows("Items"), DataController.Items.Count);
            Assert.Equal(Rows("Mission"), CSVReader.dataMission.Length);
            Assert.Equal(Rows("Skin"), DataController.ListSkinHeroes.Count);

            Assert.NotNull(DataController.GetStageInfoByIDStage(0));
            Assert.NotNull(DataController.GetStageInfoSpawnByIDStage(0));
            HeroStat knight = DataController.GetStatHeroByID(0);
            Assert.Equal(knight.curEnergy, (float)DataController.GetHeroByID(0).energy);
            Assert.Equal(GameManager.levelHero.Length, DataController.ListHeroInfo.Count);
        }

        // Data rows of a Resources/ CSV file (header and blank lines left out).
        static int Rows(string file)
        {
            string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", file + ".csv");
            return File.ReadAllLines(path).Skip(1).Count(l => l.Trim().Length > 0 && !l.StartsWith(","));
        }
    }
}
