using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameStateTests : EngineTest
    {
        // First launch saves a new player's values; the changed values saved later come back, through the
        // PlayerPrefs file, into a fresh static state when the next launch's SaveGameController loads them.
        [Fact]
        public void SaveRoundTripRestoresChangedValues()
        {
            StandIn.Placeholders.Spawn<SaveGameController>();
            Assert.True(ObscuredPrefs.HasKey("FirstGame"));
            Assert.Equal(1, ObscuredPrefs.GetInt("levelTeam"));

            DataController.SeedNewPlayer();
            GameManager.totalGem = 1234;
            GameManager.userName = "Tester";
            GameManager.key_sound = 0.5f;
            GameManager.levelHero[3] = 7;
            GameManager.heroesBattle = new[] { 2, 0, 3 };
            DataController.GetHeroByID(3).soul = 42;
            SaveGameController.SaveGame();

            // The next launch: a new process reads the saved file.
            string next = Path.Combine(DataPath, "next");
            Directory.CreateDirectory(next);
            File.Copy(Path.Combine(DataPath, "PlayerPrefs.json"), Path.Combine(next, "PlayerPrefs.json"));
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", next);
            Relaunch();
            StandIn.Placeholders.Spawn<SaveGameController>();

            Assert.Equal(1234, (int)GameManager.totalGem);
            Assert.Equal("Tester", GameManager.userName);
            Assert.Equal(0.5f, GameManager.key_sound);
            Assert.Equal(7, (int)GameManager.levelHero[3]);
            Assert.Equal(new[] { 2, 0, 3 }, GameManager.heroesBattle);
            Assert.Equal(42, (int)DataController.GetHeroByID(3).soul);
            Assert.Equal(2, (int)GameManager.key_dailyDungeon);
            Assert.Equal(0, GameManager.isBlock);
        }

        // GetYourReward adds each reward id's count to the store that id names (as the screens that grant
        // by hand and then call GetYourNoReward do).
        [Fact]
        public void GetYourRewardGrantsWhatItIsGiven()
        {
            var parent = new GameObject("parent").transform;
            GameManager.GetYourReward(
                new[] { (int)GiftItem.RdCoin, (int)GiftItem.DiamondPack, (int)GiftItem.Stone, (int)GiftItem.PowerGem,
                    (int)GiftItem.Energy, (int)GiftItem.MaterialUpgrade + 1, (int)GiftItem.MaterialCraft + 7, 500 + 4 },
                new[] { 100, 5, 15, 1, 3, 2, 4, 1 }, parent);

            Assert.Equal(100, (int)GameManager.totalCoin);
            Assert.Equal(5, (int)GameManager.totalGem);
            Assert.Equal(15, (int)GameManager.totalStone);
            Assert.Equal(1, (int)GameManager.MaterialCondition[(int)ConditionType.Gem]);
            Assert.Equal(3, (int)GameManager.totalEnergy);
            Assert.Equal(2, (int)GameManager.MaterialUpgrade[(int)Upgrade.Accessory]);
            Assert.Equal(4, (int)GameManager.NumberMaterial[7]);
            Assert.Equal(1, (int)GameManager.levelHero[4]);
        }

        // ToIntArray keeps every value in order (the save writes the obscured arrays through it); null gives an
        // empty array.
        [Fact]
        public void ToIntArrayKeepsValues()
        {
            Assert.Equal(new[] { 3, -1, 70000 }, GameManager.ToIntArray(new ObscuredInt[] { 3, -1, 70000 }));
            Assert.Empty(GameManager.ToIntArray(null));
        }
    }
}
