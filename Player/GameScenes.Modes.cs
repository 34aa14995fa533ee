// The game modes: Arena, Chaos Gate, World Boss, Gold Dungeon, Dead City, Arsha Tower and the Kill-Boss event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Modes()
        {
            var t = new SceneTables();
            t.Prefabs["SelectMap/ChaoGate"] = "ChaoGateController";
            t.PrefabRefs["DeadCityController.systemHero"] = "SelectMap/systemHero";
            t.SetByOpener.UnionWith(new[] { "ChaoGateController._Main", "DeadCityController._Main" });
            // The main screen's templates of the other lobbies, built as prefabs (under Main/, a path no code loads).
            foreach (var lobby in new[] { "Arena:ArenaController", "WorldBoss:WorldBossController", "GoldDungeon:GoldDungeon",
                "DeadCity:DeadCityController", "ArshaTower:ArshaTower" })
            {
                var parts = lobby.Split(':');
                t.Prefabs["Main/" + parts[0]] = parts[1];
                t.PrefabRefs["MainController.prefab" + parts[0]] = "Main/" + parts[0];
                t.Shown.Add(parts[1] + "._pickHero");
            }
            t.Shown.Add("ChaoGateController._pickHero");

            // The team picker of the lobbies: a box and a picked mark for each hero, three places of the team (each a
            // skeleton that plays the picked hero).
            Lengths(t, "PickHero", "boxHero:15 iconPicked:15 textEnergyHero:15 clipEnergyHero:15 heroAnim:3 skeletonHr:3");
            t.HeldWith["PickHero.skeletonHr"] = "AnimHeroPicked";
            Lengths(t, "BoxHeroController", "stars:5");

            // The Arena lobby: three tabs (battle, ranking, history) with their boards, the medal and its five stars, the
            // shop's three kinds of item; the defence picker, the medal's info and its change.
            Lengths(t, "ArenaController", "allButton:3 systemAll:3 spriteBtnAll:2 ImageStar:5 spriteStars:4 spriteMedal:7 "
                + "spriteIconBattle:2 spriteBg:2 allOther:3 _boardBattle:3 _boardRanking:10 _boardHistory:10");
            foreach (var boards in new[] { "_boardBattle", "_boardRanking", "_boardHistory" })
                t.Rows["ArenaController." + boards] = boards;
            t.Hidden.UnionWith(new[] { "ArenaController.NotificeBuyKey", "ArenaController.UIShop", "ArenaController.InfoBuy" });
            Lengths(t, "BoardHistory", "bgHero:3 iconHero:3 starHr1:5 starHr2:5 starHr3:5 ImageStar:5");
            t.Links["BoardHistory._arena"] = "ArenaController";
            t.Prefabs["SelectMap/PickDefensive"] = "PickHero";
            t.Values["SelectMap/PickDefensive|PickHero.typeBoard"] = "2";
            t.SetByOpener.Add("PickHero._arena");
            t.Prefabs["SelectMap/InfoMedal"] = "InfoMedal";
            t.Prefabs["SelectMap/UpdownMedalArena"] = "UpdownMedalArena";
            t.StartingAnimations["UpdownMedalArena.skeleton"] = "idle1";
            // The season's end: the medal and the stars of the season ended.
            t.Prefabs["_UI/Dialog/DialogEndRank"] = "EndSeason";
            Lengths(t, "EndSeason", "ImageStar:5 spriteStars:4");

            // The Chaos Gate lobby: the top ten's rows, the shop of eight items (its panel and the rank's and reward's
            // start hidden).
            Lengths(t, "ChaoGateController", "_UITOP:10");
            t.Rows["ChaoGateController._UITOP"] = "_UITOP";
            t.Shown.Add("ChaoGateController._UITOP");
            Lengths(t, "UITopChaoGate", "bgHero:3 iconHero:3");
            t.HeldWith["ChaoGateController.UIShop"] = "ShopChaoGateController";
            t.Hidden.UnionWith(new[] { "ChaoGateController.UIRank", "ChaoGateController.UIReward", "ShopChaoGateController.InfoBuy",
                "ShopChaoGateController.NotificeRefresh" });
            t.Links["ShopChaoGateController._chaoGate"] = "ChaoGateController";
            Lengths(t, "ShopChaoGateController", "itemS:8 SpriteFragment:3");
            t.Shown.Add("ShopChaoGateController.itemS");
            t.Links["ItemShop._shopChaoGate"] = "ShopChaoGateController";
            Lengths(t, "ItemShop", "AllItem:5 textNumberShop:4");

            // The World Boss lobby: three bosses (their keys, pictures, places, health bars), the hero picker (one hero;
            // a lock on each hero not of the boss's medal), the rank board of each boss; the bosses' health and the
            // season come from the server's data, which the main screen hands on.
            Lengths(t, "WorldBossController", "textKey:3 ImageBoss:3 textBoss:3 posBoss:3 healthBarObjects:3 healthBars:3 healthPercent:3");
            Lengths(t, "PickHeroWorldBoss", "iconPicked:15 boxHero:15 LockHero:15");
            t.HeldWith["PickHeroWorldBoss.skeletonHr"] = "AnimHeroPicked";
            t.HeldWith["BoxHeroController.BtnClick"] = "Image";
            t.Prefabs["SelectMap/RankWorldBoss"] = "RankWorldBoss";
            Lengths(t, "RankWorldBoss", "_playerRankBoss1:10 _playerRankBoss2:10 _playerRankBoss3:10 rankTabs:3 btnTabs:3 statusBtn:2");
            foreach (var board in new[] { "_playerRankBoss1", "_playerRankBoss2", "_playerRankBoss3" })
                t.Rows["RankWorldBoss." + board] = board;
            t.Hidden.Add("RankWorldBoss.rewardBoard");

            // Gold Dungeon and Dead City: three difficulties; Dead City's seven days and the three materials of the day.
            Lengths(t, "GoldDungeon", "btnNormalHardHell:3 spriteBtn:2");
            Lengths(t, "DeadCityController", "btnNormalHardHell:3 spriteBtn:2 imageBgDay:7 spriteBtnDay:2 imageMaterial:3 "
                + "bonusMaterial:3 _textNumberMaterial:3");

            // Arsha Tower: the next three floors (numbers, elites' skeletons, clouds over the floors not reached), the next
            // floor's rewards.
            Lengths(t, "ArshaTower", "_allCloud:3 _textStage:3");
            t.Shown.Add("ArshaTower._setBonus");

            // The result screens of the modes' battles: a Victory/Defeat skeleton (idle at first; the Chaos Gate's and the World
            // Boss's have none), then the board.
            foreach (var clear in new[] { "Arena", "ChaoGate", "DeadCity", "GoldDungeon", "ArshaTower", "WorldBoss", "BossEvent" })
                t.Prefabs["UIGP/systemClear" + clear] = "SystemClear" + clear;
            foreach (var clear in new[] { "Arena", "DeadCity", "GoldDungeon", "ArshaTower", "BossEvent" })
                t.StartingAnimations["SystemClear" + clear + ".skeletonWin"] = "idle";
            Lengths(t, "SystemClearArena", "_bgMyHero:3 _bgYourHero:3 title:2 starsMyHero:3 starsYourHero:3 ImageMyHero:3 "
                + "ImageYourHero:3 ImageMyStar:5 ImageYouStar:5 spriteStar:4 spriteMedal:7");
            Lengths(t, "StarsHeroesArena", "starsHero:5");
            t.Under["SystemClearArshaTower._setBonus"] = "Board";
            t.Shown.Add("SystemClearArshaTower._setBonus");
            Lengths(t, "SystemClearDeadCity", "textNumberMaterial:3 bonusMaterial:3 ImageMaterial:3");
            Lengths(t, "SystemClearWorldBoss", "spriteMaterial:3");
            Lengths(t, "SystemClearBossEvent", "title:2");
            t.Hidden.UnionWith(new[] { "SystemClearArena.Noti", "SystemClearWorldBoss.Noti" });
            t.SetByOpener.UnionWith(new[] { "SystemClearArena.pointParent", "SystemClearWorldBoss.pointParent",
                "SystemClearBossEvent.pointParent", "SystemClearChaoGate._UIGamePlay" });

            // The battles the "Loading" scene opens by GameManager.indexLoading (LoadingController.GetSceneName).
            t.Scenes["ChaoGate"] = BattleScene(t, "ChaoGate", "UIChaoGateController", "SpawnEnemiesChaoGate");
            var campaign = new SpawnEnemiesTest();
            var monsters = (string[])Field(campaign, "_nameResourcePrefabs").GetValue(campaign);
            var battleElites = (string[])Field(campaign, "_nameResourceElte").GetValue(campaign);
            // The Chaos Gate's rounds: the campaign's monsters, elites and black ghosts.
            t.Built["ChaoGate|SpawnEnemiesChaoGate"] = go =>
            {
                var spawn = go.GetComponent<SpawnEnemiesChaoGate>();
                spawn.AllPrefab = Story(monsters);
                spawn.AllElite = Story(battleElites);
                spawn.AllGhost = Story(Enumerable.Repeat("Ghost", 4));
            };
            t.Scenes["DeadCity"] = BattleScene(t, "DeadCity", "DeadCityGamePlay", "SpawnEnemiesDeadCity");
            // Dead City: its four monsters (500..503) and its elite (504) come at the tower that the heroes keep.
            var deadCity = Monsters(t, "DeadCity", 500, 5);
            t.Built["DeadCity|SpawnEnemiesDeadCity"] = go =>
            {
                var spawn = go.GetComponent<SpawnEnemiesDeadCity>();
                spawn.AllPrefab = deadCity().Take(4).ToArray();
                spawn.Elite = deadCity()[4];
            };
            t.Built["DeadCity/Tower"] = go =>
            {
                Unarmed(go, 0);
                Set(go.GetComponent<Framework.Character.Actor>(), "_teamId", 0);
                go.layer = LayerMask.NameToLayer("Unit");
            };
            t.Built["DeadCity|DeadCityGamePlay"] = go => go.GetComponent<DeadCityGamePlay>().tower =
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DeadCity/Tower"), new Vector3(0f, -1f, 0f), Quaternion.identity);
            t.Scenes["Arena"] = BattleScene(t, "Arena", "UIArena", null);
            // The Arena: both teams from the heroes' fighters, which the scene holds by hero id.
            t.Built["Arena|UIArena"] = go => go.GetComponent<UIArena>().AllPlayer =
                GameManager.nameLoadResourceHeroes.Select(name => Resources.Load<GameObject>(HeroFolder + name)).ToArray();
            t.Scenes["GoldDungeon"] = BattleScene(t, "GoldDungeon", "UIGoldDungeon", "SpawnEnemiesGoldDungeon");
            // The Gold Dungeon's chests: a gold chest breaks into gold, another into one of three monsters (300..302).
            t.Built["GoldDungeon/ChestGold"] = go =>
            {
                Unarmed(go, 300);
                go.tag = "Chest";
            };
            t.PrefabRefs["SpawnEnemiesGoldDungeon.ChestGold"] = "GoldDungeon/ChestGold";
            t.PrefabRefs["UIGoldDungeon.textGold"] = "UIGP/TextFly";
            var goldDungeon = Monsters(t, "GoldDungeon", 300, 3);
            t.Built["GoldDungeon|SpawnEnemiesGoldDungeon"] = go => go.GetComponent<SpawnEnemiesGoldDungeon>().ChestEnemies = goldDungeon();
            // The tower's spawner starts before its controller: its Start takes the floor's elite and levels, which the
            // controller's Start spawns at once.
            var towerScene = BattleScene(t, "ArshaTower", "UIArshaTower", "SpawnEnemiesArshaTower");
            Array.Reverse(towerScene, towerScene.Length - 2, 2);
            t.Scenes["ArshaTower"] = towerScene;
            // Arsha Tower: the elite of each floor (100 + the floor's number - 1), loaded by its name.
            var tower = new SpawnEnemiesArshaTower();
            var elites = (string[])Field(tower, "_nameResourceElte").GetValue(tower);
            for (int i = 0; i < elites.Length; i++)
            {
                int elite = 100 + i;
                t.Built[MonsterFolder + elites[i]] = go => Fighter(go, elite, false);
            }
            t.Scenes["WorldBoss"] = BattleScene(t, "WorldBoss", "UIWorldBoss", "SpawnEnemiesWorldBoss");
            // The World Boss: each of the three bosses a fighter (its stats are the boss list's, 1000).
            var bosses = Monsters(t, "WorldBoss", 1000, 3);
            t.Built["WorldBoss|SpawnEnemiesWorldBoss"] = go => go.GetComponent<SpawnEnemiesWorldBoss>().Boss = bosses();
            t.Scenes["BossEvent"] = BattleScene(t, "BossEvent", "UIBossEvent", null);
            // The Kill-Boss event: its boss is a hero's fighter, one for each hero, loaded into the scene's slot of that hero.
            t.ArrayLengths["UIBossEvent.BossEventHr"] = GameManager.nameLoadResourceHeroes.Length;
            for (int id = 0; id < GameManager.nameLoadResourceHeroes.Length; id++)
            {
                int hero = id;
                t.Built["BaseFramework/Prefabs/BossEvent/Boss_" + GameManager.nameLoadResourceHeroes[id]] = go => Fighter(go, hero, true);
            }
            return t;
        }

        // A mode's battle scene: the managers and the battle field of every battle, its controller with the pause panel's
        // opener, its spawner (if any) with the enemies' stats.
        static string[] BattleScene(SceneTables t, string scene, string controller, string spawner)
        {
            BattleField(t, scene);
            return BattleManagers.Concat(new[] { "ShowUI+" + controller }).Concat(spawner == null ? new string[0]
                : new[] { "SetDataEnemiesGamePlay+" + spawner }).ToArray();
        }

        // A monster that does not fight (a chest, a tower): its attack locked.
        static void Unarmed(GameObject go, int id)
        {
            Fighter(go, id, false);
            Set(go.transform.Find("Attack").GetComponent<Framework.Skill.BaseSkill>(), "_isLocked", true);
        }

        // The campaign's fighters of those names.
        static GameObject[] Story(IEnumerable<string> names)
        {
            return names.Select(name => Resources.Load<GameObject>(MonsterFolder + name)).ToArray();
        }

        // A mode's monsters (ids from first on), fighters that its spawner holds; they load by a path of the mode's.
        static Func<GameObject[]> Monsters(SceneTables t, string mode, int first, int count)
        {
            foreach (int id in Enumerable.Range(first, count))
                t.Built[mode + "/Monster" + id] = go => Fighter(go, id, false);
            return () => Enumerable.Range(first, count).Select(id => Resources.Load<GameObject>(mode + "/Monster" + id)).ToArray();
        }

        // The lengths of a script's arrays: "field:length field:length ...".
        static void Lengths(SceneTables t, string type, string fields)
        {
            foreach (var field in fields.Split(' '))
                t.ArrayLengths[type + "." + field.Split(':')[0]] = int.Parse(field.Split(':')[1]);
        }
    }
}
