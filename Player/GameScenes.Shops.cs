// Shops, pets, missions, events, the online gifts, the lucky wheel and talents.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Shops()
        {
            var t = new SceneTables();
            t.Prefabs["SelectMap/systemShop"] = "SystemShopController";
            t.Prefabs["SelectMap/LuckyCircle"] = "Obreria.LuckyCircle";
            // The lucky wheel: one slice for each prize of FortuneWheelConfig.
            t.ChildrenOf["LuckyCircle.wheelPartsParent"] = "Obreria.LuckyChild*12";
            // The online gifts of the main screen: six gifts, eight gifts for a video, four materials among them.
            foreach (var gifts in new[] { "_btnCollect", "_txtTimeRemain", "_txtReceived", "_timeRemaining", "_itemScroll" })
                t.ArrayLengths["DailyCollectDialog." + gifts] = 6;
            t.ArrayLengths["DailyCollectDialog._itemRandom"] = 8;
            t.ArrayLengths["DailyCollectDialog.materialSprite"] = 4;
            // The event panel's red points: two for the week's event, three for the month's.
            t.ArrayLengths["SystemEventController.pointRedWeek"] = 2;
            t.ArrayLengths["SystemEventController.pointRedMonth"] = 3;
            return t;
        }
    }
}
