// The campaign: the map screen, the stage window, Freeman Island.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Campaign()
        {
            var t = new SceneTables();
            t.Scenes["SelectMap"] = new[] { "SelectMapController" };
            t.Scenes["MapExtension"] = new[] { "MapExtensionController" };
            // The map screen: six maps, each a button with its MapController, shown with its skeleton and scroll
            // playing.
            t.ArrayLengths["SelectMapController.map"] = 6;
            t.HeldWith["SelectMapController.map"] = "Button+MapController";
            t.HeldWith["SelectMapController.mapFreemanIsland"] = "Button+MapFreemanIsland";
            t.Shown.Add("SelectMapController.map");
            t.Shown.Add("SelectMapController.mapFreemanIsland");
            t.StartingAnimations["MapController.skeletonMap"] = "idle";
            t.StartingAnimations["MapController.skeletonCuon"] = "idle";
            // The current map's rise ("born") opens its scroll halfway.
            t.SpineEvents["born"] = new[] { "paper" };
            // Where a map goes back to from under the tutorial's hand: the map screen that holds it.
            t.Links["MapController.pointParent"] = "SelectMapController";
            // The stage window, opened from a map (and from "where to get" of the craft panel).
            t.Prefabs["SelectMap/WindowStage"] = "WindowStageController";
            t.PrefabRefs["SelectMapController.WindowStage"] = "SelectMap/WindowStage";
            // Its map art of six maps, the stage list's arrows, the challenge tabs (two), the three modes' marks,
            // and three mission lines; its team, potions, stage info and missions show with it.
            t.ArrayLengths["WindowStageController.spriteMap"] = 6;
            t.ArrayLengths["WindowStageController.arrowStages"] = 2;
            t.ArrayLengths["WindowStageController.spriteBtn"] = 2;
            t.ArrayLengths["WindowStageController.TitleMissChallenge"] = 2;
            t.ArrayLengths["WindowStageController.DesMissChallenge"] = 2;
            t.ArrayLengths["WindowStageController.Mode"] = 3;
            t.ArrayLengths["TextMissionGamePlay.textMission"] = 3;
            t.Shown.UnionWith(new[] { "WindowStageController._pickhero", "WindowStageController._potionSup",
                "WindowStageController._infoStage", "WindowStageController.textMission" });
            // The stage info: three enemies (their skeletons from EnemySkeleton/) and the drops' icon it copies.
            t.ArrayLengths["InfoStage.Enemies"] = 3;
            t.HeldWith["InfoStage.Enemies"] = "InfoEnemiesStage";
            t.HeldWith["InfoStage.MaterialDropStage"] = "MaterialDropShowWin";
            t.Shown.Add("InfoStage.MaterialDropStage");
            t.AssetFolders["EnemySkeleton"] = typeof(Spine.Unity.SkeletonDataAsset);
            // The team: three places with a hero's skeleton, and for each hero its box, picked mark and energy.
            t.ArrayLengths["PickHero.heroAnim"] = 3;
            t.ArrayLengths["PickHero.skeletonHr"] = 3;
            t.HeldWith["PickHero.skeletonHr"] = "AnimHeroPicked";
            foreach (var perHero in new[] { "iconPicked", "textEnergyHero", "clipEnergyHero", "boxHero" })
                t.ArrayLengths["PickHero." + perHero] = GameManager.levelHero.Length;
            // The five support potions: title, count and a tick, hidden until one is used.
            foreach (var perPotion in new[] { "textTitle", "number", "ticked" })
                t.ArrayLengths["PotionSupport." + perPotion] = 5;
            t.Hidden.Add("PotionSupport.ticked");
            // The team and the potions belong to the window that holds them.
            t.PrefabRefs["PickHero._window"] = "SelectMap/WindowStage";
            t.PrefabRefs["PotionSupport._window"] = "SelectMap/WindowStage";
            // The potion shop, opened from the window (which sets its links); its purchase question starts hidden.
            t.Prefabs["SelectMap/ShopPotion"] = "ShopPotion";
            t.Hidden.Add("ShopPotion.Notifice");
            t.SetByOpener.Add("ShopPotion._windowStage");
            t.SetByOpener.Add("ShopPotion.pointParent");
            // The window's hero panel (its team's "modify"), and its question to go to the shop, hidden until asked.
            t.PrefabRefs["WindowStageController.systemMain"] = "SelectMap/systemHero";
            t.Hidden.Add("WindowStageController.NotiShop");
            // The question to drink energy potions for a hero short of energy, set up by the window that asks.
            t.Prefabs["SelectMap/NotificeEnergy"] = "NotificeEnergy";
            t.SetByOpener.Add("NotificeEnergy.windowStageCon");
            // The cup chest of a five-star stage: three cards, each with its prize's icon and text and a video button
            // (hidden) to open it, six prize icons; the cup's skeleton breaks it open (its event) and then goes.
            t.Prefabs["SelectMap/CollectCup"] = "CollectCup";
            foreach (var perCard in new[] { "card", "IconBonus", "textBonus", "allHideCard", "btnvideo" })
                t.ArrayLengths["CollectCup." + perCard] = 3;
            t.Hidden.Add("CollectCup.btnvideo");
            t.ArrayLengths["CollectCup.spriteBonus"] = 6;
            t.HeldWith["CollectCup.skeletonCup"] = "SkeletonGraphic";
            t.StartingAnimations["CollectCup.skeletonCup"] = "cupBreak once";
            t.SpineEvents["cupBreak"] = new[] { "break" };
            t.SetByOpener.Add("CollectCup._WindowStage");
            // The raid's result: the win skeleton (the team's experience is added when it completes), five stars
            // shown in turn, three heroes' icons, experience and level, and the drops' icons it copies.
            t.Prefabs["UIGP/systemWinRaid"] = "SystemWinRaidController";
            t.StartingAnimations["SystemWinRaidController.skeletonWin"] = "win once";
            t.ArrayLengths["SystemWinRaidController.stars"] = 5;
            t.Hidden.Add("SystemWinRaidController.stars");
            t.ArrayLengths["SystemWinRaidController.pointStars"] = 5;
            foreach (var perHero in new[] { "bgHero", "IconHero", "clipExpHero", "textExpHero", "textLevelHero" })
                t.ArrayLengths["SystemWinRaidController." + perHero] = 3;
            t.HeldWith["SystemWinRaidController.ItemDropShow"] = "ItemDropShowWin";
            t.HeldWith["SystemWinRaidController.MaterialDropShow"] = "MaterialDropShowWin";
            t.Shown.UnionWith(new[] { "SystemWinRaidController.ItemDropShow", "SystemWinRaidController.MaterialDropShow" });
            t.ArrayLengths["ItemDropShowWin.spriteBg"] = 4;
            t.ArrayLengths["ItemDropShowWin.spriteFrame"] = 4;
            t.SetByOpener.Add("SystemWinRaidController._windowStage");
            // A stage of the list: its button image, name and five stars.
            t.Prefabs["SelectMap/Stage"] = "Image+StageController";
            t.HeldWith["StageController.textStage"] = "Text";
            t.ArrayLengths["StageController.starStages"] = 5;
            return t;
        }
    }
}
