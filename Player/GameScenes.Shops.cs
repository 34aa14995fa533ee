// Shops, pets, missions, events, the online gifts, the lucky wheel and talents.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Shops()
        {
            var t = new SceneTables();
            // The shop: six tabs (the item list, chests, bundles, the hero bundle, gem packs, facilities), five tab
            // buttons and the facility button, twelve items of the 4-hour list, a first-purchase bonus per gem pack.
            t.Prefabs["SelectMap/systemShop"] = "SystemShopController";
            t.ArrayLengths["SystemShopController.systemAll"] = 6;
            t.HeldWith["SystemShopController.systemAll1"] = "ShopChest";
            t.HeldWith["SystemShopController.systemAll2"] = "ShopBundle";
            t.HeldWith["SystemShopController.systemAll3"] = "ShopBundleHero";
            t.HeldWith["SystemShopController.systemAll5"] = "ShopFacility";
            t.ArrayLengths["SystemShopController.BtnAll"] = 5;
            t.ArrayLengths["SystemShopController.spriteBtn"] = 2;
            t.ArrayLengths["SystemShopController.spriteBonus"] = 2;
            t.ArrayLengths["SystemShopController.bonusFirstPurChase"] = 6;
            t.ArrayLengths["SystemShopController.itemS"] = 12;
            t.Shown.Add("SystemShopController.itemS");
            t.ArrayLengths["ItemShop.AllItem"] = 5;
            t.ArrayLengths["ItemShop.textNumberShop"] = 4;
            foreach (var link in new[] { "ItemShop._shopCon", "ShopChest._ShopCon", "ShopBundle._ShopCon", "ShopBundleHero._ShopCon",
                "ShopFacility._systemShop" })
                t.Links[link] = "SystemShopController";
            t.Hidden.Add("SystemShopController.InfoBuyEnergy");
            t.Hidden.Add("ShopChest.InfoChest");
            t.StartingAnimations["ShopChest._skeletonChest"] = "close0";
            t.ArrayLengths["ShopFacility.allFacility"] = 3;
            // The facility's buy dialog, hidden until a buy is tapped, holds its texts.
            t.Hidden.Add("ShopFacility.InfoBuy");
            foreach (var text in new[] { "_textDesFacility", "_textNameFacility", "_textPriceFacility" })
                t.Under["ShopFacility." + text] = "InfoBuy";
            t.Prefabs["SelectMap/InfoBuyItem"] = "InfoBuyItem";
            t.ArrayLengths["InfoBuyItem.spriteOther"] = 3;
            t.ArrayLengths["InfoBuyItem.spritePrice"] = 2;
            t.SetByOpener.Add("InfoBuyItem._systemShop");
            // A chest opens on its "open" event: ten cards at most, each a drawn item.
            t.Prefabs["SelectMap/OpenChest"] = "OpenChest";
            t.ArrayLengths["OpenChest.Card"] = 10;
            t.ArrayLengths["OpenChest.posCardEnd"] = 10;
            t.Shown.Add("OpenChest.Card");
            t.StartingAnimations["OpenChest.skeletonBox"] = "close0";
            for (int chest = 0; chest < 8; chest++)
                t.SpineEvents["attack" + chest] = new[] { "open" };
            t.ArrayLengths["CardChest.spriteFrame"] = 3;
            // The reward popup: its seven kinds, the bundles, the facilities received and bought.
            t.ArrayLengths["NotificeReward.AllObject"] = 7;
            t.ArrayLengths["NotificeReward.spriteBundle"] = 3;
            t.ArrayLengths["NotificeReward.bundleShop"] = 4;
            t.ArrayLengths["NotificeReward.receiveFacility"] = 5;
            t.ArrayLengths["NotificeReward.buyFacility"] = 3;

            // Pets: six pets, each with its button (pet 5 is the event's, not sold).
            t.PrefabRefs["MainController.prefabPet"] = "SelectMap/systemPet";
            t.Prefabs["SelectMap/systemPet"] = "SystemPetController";
            t.ArrayLengths["SystemPetController._infoPerPet"] = 6;
            t.Shown.Add("SystemPetController._infoPerPet");
            for (int pet = 1; pet < 6; pet++)
                t.Values["SystemPetController._infoPerPet" + pet + "|InfoPerPet.typePet"] = pet.ToString();
            t.Links["InfoPerPet._systemPet"] = "SystemPetController";
            t.Hidden.Add("SystemPetController._questionSure");

            // Missions: the main missions (six kinds) and the daily ones; a mission row is a prefab; coins fly.
            t.PrefabRefs["MainController.prefabMission"] = "SelectMap/systemMission";
            t.Prefabs["SelectMap/systemMission"] = "SystemMissionController";
            t.ArrayLengths["SystemMissionController.systemAll"] = 2;
            t.HeldWith["SystemMissionController.systemAll0"] = "MissionSystem";
            t.HeldWith["SystemMissionController.systemAll1"] = "MissionDaily";
            t.ArrayLengths["SystemMissionController.btnAll"] = 2;
            t.ArrayLengths["SystemMissionController.spriteBtn"] = 2;
            t.Links["MissionSystem._systemMissionCon"] = "SystemMissionController";
            t.Links["MissionDaily._systemMissionCon"] = "SystemMissionController";
            foreach (var array in new[] { "content", "btnTypeMission", "posBtn", "typeMission", "pointRed", "textPointRed" })
                t.ArrayLengths["MissionSystem." + array] = 6;
            // Each kind's list lies in its tab, which the panel shows alone.
            t.Under["MissionSystem.content"] = "typeMission";
            t.ArrayLengths["MissionDaily.spriteSoul"] = 15;
            t.PrefabRefs["MissionSystem.bgMission"] = "SelectMap/Mission";
            t.PrefabRefs["MissionDaily.bgMission"] = "SelectMap/Mission";
            t.Prefabs["SelectMap/Mission"] = "MissionController";
            t.SetByOpener.Add("MissionController._systemMission");
            t.ArrayLengths["MissionController.SpriteBonus"] = 7;
            t.ArrayLengths["MissionController.SpriteFrame"] = 6;
            var flies = new[] { "Coin", "Gem", "Soul" };
            for (int fly = 0; fly < flies.Length; fly++)
            {
                t.PrefabRefs["SystemMissionController._" + flies[fly].ToLower() + "Fly"] = "SelectMap/" + flies[fly] + "Fly";
                t.Prefabs["SelectMap/" + flies[fly] + "Fly"] = "ResourcesFly";
                t.Values["SelectMap/" + flies[fly] + "Fly|ResourcesFly.type"] = fly.ToString();
            }
            t.SetByOpener.Add("ResourcesFly._systemMission");

            // The online gifts of the main screen: six gifts, eight gifts for a video, four materials among them.
            foreach (var gifts in new[] { "_btnCollect", "_txtTimeRemain", "_txtReceived", "_timeRemaining", "_itemScroll" })
                t.ArrayLengths["DailyCollectDialog." + gifts] = 6;
            t.ArrayLengths["DailyCollectDialog._itemRandom"] = 8;
            t.ArrayLengths["DailyCollectDialog.materialSprite"] = 4;

            // Events: the login event, the week's (its wheel, its summons), the month's (its spending milestones, its
            // packs), the packs, the Kill-Boss event and the event's missions, each a tab; red points: two for the week,
            // three for the month.
            t.PrefabRefs["MainController.prefabEvent"] = "SelectMap/systemEvent";
            t.Prefabs["SelectMap/systemEvent"] = "SystemEventController";
            t.ArrayLengths["SystemEventController.systemAll"] = 6;
            t.HeldWith["SystemEventController.systemAll0"] = "LoginEvent";
            t.HeldWith["SystemEventController.systemAll1"] = "WeeklyEvent";
            t.HeldWith["SystemEventController.systemAll2"] = "MonthlyEvent";
            t.HeldWith["SystemEventController.systemAll3"] = "BuyPackEvent";
            t.HeldWith["SystemEventController.systemAll4"] = "KillBossEvent";
            t.HeldWith["SystemEventController.systemAll5"] = "ChallengeEventController";
            t.ArrayLengths["SystemEventController.btnOff"] = 6;
            t.ArrayLengths["SystemEventController.spriteBtn"] = 2;
            t.ArrayLengths["SystemEventController.bgAll"] = 2;
            t.ArrayLengths["SystemEventController.pointRedWeek"] = 2;
            t.ArrayLengths["SystemEventController.pointRedMonth"] = 3;
            foreach (var tab in new[] { "WeeklyEvent", "Obreria.SpineWheelEvent", "MonthlyEvent", "SpendingGemEvent", "BuyPackEvent",
                "KillBossEvent" })
                t.Links[tab.Substring(tab.IndexOf('.') + 1) + "._systemEvent"] = "SystemEventController";
            t.ArrayLengths["LoginEvent.btnCollect"] = 14;
            t.ArrayLengths["LoginEvent.ticked"] = 14;
            t.ChildrenOf["SpineWheelEvent.wheelPartsParent"] = "Obreria.LuckyChild*12";
            foreach (var array in new[] { "textProgress", "clipProgress", "textName", "btnCollect", "Collected" })
                t.ArrayLengths["SpendingGemEvent." + array] = 4;
            foreach (var array in new[] { "_textNumberItemEvent", "_textNumberLimit", "_textPrice", "_button" })
                t.ArrayLengths["BuyPackEvent." + array] = 6;
            t.HeldWith["BuyPackEvent._button"] = "Image";
            // The week's tabs: its wheel and its summons' milestones; the month's: its spending milestones and its packs.
            t.HeldWith["WeeklyEvent.systemLeft0"] = "Obreria.SpineWheelEvent";
            t.HeldWith["WeeklyEvent.systemLeft1"] = "SummonEvent";
            t.HeldWith["MonthlyEvent.systemLeft0"] = "SpendingGemEvent";
            t.HeldWith["MonthlyEvent.systemLeft1"] = "BuyPackMonthEvent";
            foreach (var tabs in new[] { "WeeklyEvent.systemLeft", "WeeklyEvent.btnTabs", "MonthlyEvent.systemLeft", "MonthlyEvent.btnTabs" })
                t.ArrayLengths[tabs] = 2;
            foreach (var array in new[] { "textProgress", "clipProgress", "textName", "btnCollect", "Collected" })
                t.ArrayLengths["SummonEvent." + array] = GameManager.maxProgressSummonEvent.Length;
            t.ArrayLengths["BuyPackMonthEvent._textPrice"] = 5;
            t.ArrayLengths["BuyPackMonthEvent._button"] = 5;
            t.Links["SummonEvent._systemEvent"] = "SystemEventController";
            t.Links["BuyPackMonthEvent._systemEvent"] = "SystemEventController";
            t.ArrayLengths["KillBossEvent.btnBattle"] = 3;
            // The event's thirteen missions (GameManager.idMissionEvent), each claimed for a ticket of the week's wheel.
            t.ArrayLengths["ChallengeEventController._missionEvent"] = GameManager.idMissionEvent.Length;
            t.Shown.Add("ChallengeEventController._missionEvent");
            t.Links["MissionEvent._systemEvent"] = "SystemEventController";
            t.Prefabs["SelectMap/WindowKillBoss"] = "WindowKillBoss";
            t.SetByOpener.Add("WindowKillBoss.pointParent");
            t.Prefabs["SelectMap/BuyKeyBossEvent"] = "BuyKeyBossEvent";
            t.SetByOpener.Add("BuyKeyBossEvent._killBoss");

            // The lucky wheel: one slice and one result panel for each prize of FortuneWheelConfig; Wendy idles.
            t.Prefabs["SelectMap/LuckyCircle"] = "Obreria.LuckyCircle";
            t.ChildrenOf["LuckyCircle.wheelPartsParent"] = "Obreria.LuckyChild*12";
            t.ArrayLengths["LuckyCircle.bonusLuckyWheel"] = 12;
            t.StartingAnimations["LuckyCircle.Wendy"] = "idle";

            // Talents: the three trees, as many talents as the game keeps levels of (attack, defence, support), one after
            // the other; each talent asks the one before it in its tree (the first asks itself: nothing).
            var trees = new[] { GameManager.levelTalentAtk.Length, GameManager.levelTalentDef.Length, GameManager.levelTalentSupport.Length };
            t.ChildrenOf["MainController.prefabSkillTree"] = "Image+TalentController*" + (trees[0] + trees[1] + trees[2]);
            for (int tree = 0, child = 0; tree < trees.Length; tree++)
                for (int talent = 0; talent < trees[tree]; talent++, child++)
                {
                    var values = "MainController.prefabSkillTree" + child + "|TalentController.";
                    t.Values[values + "typetalent"] = tree.ToString();
                    t.Values[values + "idtalent"] = talent.ToString();
                    t.Values[values + "condition1"] = t.Values[values + "condition2"] = System.Math.Max(talent - 1, 0).ToString();
                }
            t.Links["TalentController._SkillTree"] = "SystemSkillTreeController";
            return t;
        }
    }
}
