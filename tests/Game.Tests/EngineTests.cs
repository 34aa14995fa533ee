using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class EngineTests : EngineTest
    {
        // FlickerSilent swaps its sprites from a coroutine and an Invoke; the frame loop must drive both,
        // and deactivating it must cancel the pending Invoke.
        [Fact]
        public void FrameLoopDrivesCoroutinesAndInvokes()
        {
            var go = new GameObject("flicker");
            go.SetActive(false);
            var renderer = go.AddComponent<SpriteRenderer>();
            var flicker = go.AddComponent<FlickerSilent>();
            flicker.silent = new[] { Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) };
            go.SetActive(true);

            StandIn.Engine.Frame();
            Assert.Same(flicker.silent[0], renderer.sprite);
            StandIn.Engine.RunFrames((int)(0.35f / StandIn.Engine.FrameStep));
            Assert.Same(flicker.silent[1], renderer.sprite);
            StandIn.Engine.RunFrames((int)(0.1f / StandIn.Engine.FrameStep));
            Assert.Same(flicker.silent[0], renderer.sprite);

            StandIn.Engine.RunFrames((int)(0.32f / StandIn.Engine.FrameStep));
            Assert.Same(flicker.silent[1], renderer.sprite);
            go.SetActive(false);
            go.SetActive(true);
            StandIn.Engine.RunFrames(20);
            Assert.Same(flicker.silent[1], renderer.sprite);
        }
    
        // Instantiate of a prefab: the clone's references to its own children point into the clone, its Awake
        // runs at once (the coin/gem texts) and its Start (the slide-in tween) before the next Update, not on the
        // prefab, which receives no messages.
        [Fact]
        public void InstantiateRemapsCloneAndRunsAwakeNowStartNextFrame()
        {
            StandIn.Assets.RegisterPrefab("UI/ShopInventory", () => new GameObject("ShopInventory").AddComponent<SystemShopInventory>().gameObject);
            var prefab = Resources.Load<GameObject>("UI/ShopInventory").GetComponent<SystemShopInventory>();
            GameManager.totalGem = 12345;

            var shop = UnityEngine.Object.Instantiate(prefab);
            Assert.Same(shop.transform, shop.textGem.transform.parent);
            Assert.Same(shop.transform, shop.top.transform.parent);
            Assert.Equal("12.345", shop.textGem.text);
            Assert.True(string.IsNullOrEmpty(prefab.textGem.text));
            Assert.Equal(0f, shop.top.anchoredPosition.y);

            StandIn.Engine.Frame();
            Assert.True(shop.top.anchoredPosition.y > 0f);
            Assert.Equal(0f, prefab.top.anchoredPosition.y);
        }

        // Destroy takes effect at the end of the frame; a destroyed object then equals null.
        [Fact]
        public void DestroyWaitsForEndOfFrameThenEqualsNull()
        {
            var go = new GameObject("Chest");
            go.SetActive(false);
            var chest = go.AddComponent<OpenChest>();

            chest.OnclickOk();
            Assert.False(chest == null);
            StandIn.Engine.Frame();
            Assert.True(chest == null);
            Assert.True(go == null);
            Assert.False(ReferenceEquals(chest, null));
        }

        // LoadScene: the save controller marked DontDestroyOnLoad outlives scene changes, other objects don't, and
        // the copy a reloaded boot scene brings destroys itself.
        [Fact]
        public void LoadSceneKeepsDontDestroyOnLoadSaveController()
        {
            StandIn.Scenes.Register("LoadingFirst", () => Player.GameScenes.Build(new[] { "SaveGameController" }));
            StandIn.Scenes.Register("Main", () => new GameObject("MainUI"));
            SceneManager.LoadScene("LoadingFirst");
            StandIn.Engine.Frame();
            SaveGameController keeper = SaveGameController.Instance;
            Assert.False(keeper == null);
            var bootOnly = new GameObject("BootOnly");

            SceneManager.LoadScene("Main");
            StandIn.Engine.Frame();
            Assert.True(bootOnly == null);
            Assert.False(keeper == null);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);

            SceneManager.LoadScene("LoadingFirst");
            StandIn.Engine.RunFrames(2);
            Assert.Same(keeper, SaveGameController.Instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<SaveGameController>());
        }

        // PlayerPrefs live in a file under UNITY_DATA_PATH: a save is there for the next launch on that path and
        // not on another.
        [Fact]
        public void SavedGameLivesUnderDataPath()
        {
            StandIn.Placeholders.Spawn<SaveGameController>();
            GameManager.totalCoin = 777;
            SaveGameController.SaveGame();
            Assert.True(File.Exists(Path.Combine(DataPath, "PlayerPrefs.json")));

            string other = Path.Combine(DataPath, "other");
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", other);
            Relaunch();
            StandIn.Placeholders.Spawn<SaveGameController>();
            Assert.Equal(0, (int)GameManager.totalCoin);

            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
            Relaunch();
            StandIn.Placeholders.Spawn<SaveGameController>();
            Assert.Equal(777, (int)GameManager.totalCoin);
        }

        // JsonUtility (through JsonHelper's wrapper) round-trips the item bag as SaveGame writes and LoadGame reads it.
        [Fact]
        public void ItemBagRoundTripsThroughJson()
        {
            var bag = new List<ItemController>
            {
                ItemController.Create(new ItemControllerObs { ItemID = 7, type = 2, nameImage = "sword_7", ATK = 12.5f }),
                ItemController.Create(new ItemControllerObs { ItemID = 9, levelItem = 3, numberMaterial = "1,2" }),
            };

            string json = JsonHelper.ToJson(ItemController.CreateList(bag).ToArray(), true);
            List<ItemController> back = ItemController.CreateList(JsonHelper.FromJson<ItemControllerObs>(json).ToList());

            Assert.Equal(2, back.Count);
            Assert.Equal(7, (int)back[0].ItemID);
            Assert.Equal(2, (int)back[0].type);
            Assert.Equal("sword_7", back[0].nameImage);
            Assert.Equal(12.5f, (float)back[0].ATK);
            Assert.Equal(3, (int)back[1].levelItem);
            Assert.Equal("1,2", back[1].numberMaterial);
        }

        // WWW with no GAME_SERVER fails like an unreachable host: the world-boss ranking takes its error branch
        // (notifies and closes itself).
        [Fact]
        public void WwwFailsWithoutServer()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            StandIn.Assets.RegisterPrefab("Loading", () => new GameObject("Loading"));
            var ranking = StandIn.Placeholders.Spawn<RankWorldBoss>();

            Assert.True(StandIn.Engine.RunUntil(() => ranking == null, 500));
        }
}
}
