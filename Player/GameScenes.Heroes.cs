// Heroes and equipment: the hero panel (skills, awakening, skins, comments), summon, the library, inventory, enhance,
// craft, item awakening and the warehouse.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Heroes()
        {
            var t = new SceneTables();
            t.Prefabs["SelectMap/systemHero"] = "SystemHeroController";
            t.Prefabs["SelectMap/systemInventory"] = "SystemShopInventory";
            t.Prefabs["SelectMap/SummonManager"] = "SummonController";
            t.Prefabs["SelectMap/SystemAwekening"] = "LibraryHeroes";
            t.Prefabs["SelectMap/systemCraftAndUpgrade"] = "SystemCraftAndUpgrade";

            // The hero panel: a box and a red point for each hero, two tabs (info, skills), six skills, nine stats.
            t.ArrayLengths["SystemHeroController.boxHero"] = 15;
            t.ElementIndex["SystemHeroController.boxHero"] = "idHr";
            t.Links["BoxHeroController._systemHero"] = "SystemHeroController";
            t.ArrayLengths["SystemHeroController.pointRedHero"] = 15;
            t.ArrayLengths["SystemHeroController.systemAllTab"] = 2;
            t.ArrayLengths["SystemHeroController.btnOn"] = 2;
            t.ArrayLengths["SystemHeroController.btnOff"] = 2;
            t.ArrayLengths["SystemHeroController.SelectSkill"] = 6;
            t.ArrayLengths["SystemHeroController.ImageSkill"] = 6;
            t.ArrayLengths["SystemHeroController.FrameSkill"] = 6;
            t.ArrayLengths["SystemHeroController.levelSkill"] = 6;
            t.ArrayLengths["SystemHeroController.SpriteFrameSkill"] = 2;
            t.ArrayLengths["SystemHeroController.TexhMeshInfoPlayer"] = 9;
            t.HeldWith["SystemHeroController.skeletonHr"] = "AnimHeroPicked";
            t.HeldWith["SystemHeroController.UIShowComment"] = "CommentListController";
            // A skill's info, its rise's effect, and the detailed stats (nine).
            t.HeldWith["SystemHeroController.InfoSkill"] = "InfoSkillHeroController";
            t.Links["InfoSkillHeroController._systemHero"] = "SystemHeroController";
            t.Prefabs["SelectMap/EffUpSkill"] = "";
            t.Prefabs["SelectMap/DetailStat"] = "DetailStatHero";
            t.ArrayLengths["DetailStatHero._textTitleStat"] = 9;
            t.ArrayLengths["DetailStatHero._textStat"] = 9;
            // Its awakening tab: four materials, three hero medals, ten stats.
            t.ArrayLengths["AwekeningHeroes.textNumberMaterial"] = 4;
            t.ArrayLengths["AwekeningHeroes.spriteFragment"] = 3;
            t.ArrayLengths["InfoStatAwakening.allText"] = 10;
            t.Shown.Add("SystemHeroController._Awaken");
            t.Links["AwekeningHeroes._systemHero"] = "SystemHeroController";
            t.Shown.Add("AwekeningHeroes._infoStat");
            // A skill's awakening: three skills of a 1-star hero awaken (the 3rd, 4th and 5th star).
            t.Prefabs["SelectMap/AwakenSkill"] = "SystemAwakenSkill";
            foreach (var skills in new[] { "nameSkill", "ImageSkill", "FrameSkill", "posSkill", "LockAwaken" })
                t.ArrayLengths["SystemAwakenSkill." + skills] = 3;
            t.SetByOpener.Add("SystemAwakenSkill._systemHero");
            // Skins: the view of a hero in its skin, and the event shop's seven skins and a pet, for leaves.
            t.Prefabs["SelectMap/ViewSkin"] = "ViewSkinHero";
            t.Prefabs["SelectMap/ShopEvent"] = "ShopEventController";
            foreach (var goods in new[] { "soldOut", "btnBuySmall", "btnBuyBig", "spriteBuy" })
                t.ArrayLengths["ShopEventController." + goods] = 8;
            t.Hidden.Add("ShopEventController.NotiBuy");
            // A hero's comments: each comment made from its prefab (two like sprites, an avatar for each hero), the
            // writing board's input field with its image, the hot and new tabs' buttons.
            t.Links["CommentListController._systemHero"] = "SystemHeroController";
            t.PrefabRefs["CommentListController.ObjComment"] = "SelectMap/systemHero/ObjComment";
            t.Prefabs["SelectMap/systemHero/ObjComment"] = "CommentController";
            t.SetByOpener.Add("CommentController._listComment");
            t.Hidden.Add("CommentController._labelHot");
            t.HeldWith["CommentListController._contentInputField"] = "Image";
            t.ArrayLengths["CommentListController.imageHotNew"] = 2;
            t.HeldWith["CommentListController.imageHotNew"] = "Button";
            foreach (var sprites in new[] { "CommentListController.btnSprite", "CommentListController.SpriteBtn", "CommentController.btnSprite" })
                t.ArrayLengths[sprites] = 2;
            t.ArrayLengths["CommentListController._spriteAvatar"] = GameManager.levelHero.Length;
            t.ArrayLengths["CommentController._spriteAvatar"] = GameManager.levelHero.Length;
            // The full view of a comment (its board closed by CloseFullBoard) holds its texts and avatar.
            foreach (var full in new[] { "contentFull", "userNameFull", "levelFull", "txtLikeFull", "txtDisLikeFull", "txtTimeFull", "_avatarFull" })
                t.Under["CommentListController." + full] = "boardFullComment";

            // Craft and enhance: two tabs, the craft part and the enhance part; "where to get" lists up to five stages.
            t.ArrayLengths["SystemCraftAndUpgrade.btnAll"] = 2;
            t.HeldWith["SystemCraftAndUpgrade.btnAll"] = "Image";
            t.ArrayLengths["SystemCraftAndUpgrade.systemAll"] = 2;
            t.HeldWith["SystemCraftAndUpgrade.systemAll0"] = "SystemCraftItem";
            t.HeldWith["SystemCraftAndUpgrade.systemAll1"] = "EnhanceController";
            t.ArrayLengths["SystemCraftAndUpgrade.spriteBtn"] = 2;
            t.ArrayLengths["SystemCraftAndUpgrade.buttonWayGain"] = 5;
            t.Links["BtnWayGainMaterial._systemCraft"] = "SystemCraftAndUpgrade";
            t.Hidden.Add("SystemCraftAndUpgrade.Info");
            // The craft part: 24 items of a kind (seven kinds, three colours), their two materials and soul lamp,
            // four sub stats and three set bonuses, its two tabs (item, info).
            t.Links["SystemCraftItem._systemCraftAndUpgrade"] = "SystemCraftAndUpgrade";
            t.ArrayLengths["SystemCraftItem.allItemCraft"] = 24;
            t.Links["ItemCraft._SystemCraft"] = "SystemCraftItem";
            t.ArrayLengths["SystemCraftItem.CategoryTypeItem"] = 7;
            t.ArrayLengths["SystemCraftItem.iconCategoryType"] = 7;
            t.ArrayLengths["SystemCraftItem.btnCategoryTypeItem"] = 2;
            t.ArrayLengths["SystemCraftItem.btnColor"] = 3;
            foreach (var parts in new[] { "MaterialCondition", "textNumberMaterial", "CsSet", "textCsSet" })
                t.ArrayLengths["SystemCraftItem." + parts] = 3;
            t.ArrayLengths["SystemCraftItem.CSSub"] = 4;
            t.ArrayLengths["SystemCraftItem.textSubStat"] = 4;
            t.ArrayLengths["SystemCraftItem.SpriteIconCs"] = 16;
            foreach (var tabs in new[] { "systemAllInfoCraftAndItem", "btnOn", "btnOFF" })
                t.ArrayLengths["SystemCraftItem." + tabs] = 2;
            // The crafted item's reward popup: a background and a frame for each colour.
            t.ArrayLengths["NotificeReward.spriteBGItem"] = 3;
            t.ArrayLengths["NotificeReward.spriteFrameItem"] = 3;
            // The enhance part: each item of the bag made from its prefab, the picked item's details.
            t.Links["EnhanceController._systemCraftAndUpgrade"] = "SystemCraftAndUpgrade";
            t.PrefabRefs["EnhanceController.ItemEnhance"] = "SelectMap/systemCraftAndUpgrade/ItemEnhance";
            t.Prefabs["SelectMap/systemCraftAndUpgrade/ItemEnhance"] = "ItemEnhance";
            t.SetByOpener.Add("ItemEnhance._EnhanceCon");
            t.HeldWith["EnhanceController.DetailItem"] = "DetailItemController";
            // An item's details (in the inventory, enhance and item awakening): three set bonuses, the stat icons,
            // the upgrade materials' sprites; the panel it belongs to.
            t.Links["DetailItemController._enhance"] = "EnhanceController";
            t.Links["DetailItemController._Inventory"] = "SystemInventoryController";
            t.Links["DetailItemController._systemAwakenItem"] = "SystemAwakenItem";
            t.ArrayLengths["DetailItemController.CsSet"] = 3;
            t.ArrayLengths["DetailItemController.textCsSet"] = 3;
            t.ArrayLengths["DetailItemController.SpriteIconCs"] = 16;
            t.ArrayLengths["DetailItemController.spriteMaterial"] = GameManager.MaterialUpgrade.Length;
            // Each text lies in the part of the panel that the panel hides for an item without it: the main and sub
            // stats (not for a red item or a stone; the second ones for an epic item alone), the set, the awakening and
            // the red item's special.
            foreach (var part in new[] { "CS1", "CS2", "CSSub", "CSSub2", "textCs1" })
                t.Under["DetailItemController." + part] = "NormalAttribute";
            foreach (var stat in new[] { "textCs2 CS2", "textSubStat CSSub", "textSubStat2 CSSub2", "textCsSet StSet", "textCSAwaken bgAwaken",
                "textLevelAwaken bgAwaken", "textProgressAwaken bgAwaken", "textSpecialRed bgSpecialRed" })
                t.Under["DetailItemController." + stat.Split(' ')[0]] = stat.Split(' ')[1];
            // The panel goes back to whichever screen opened it.
            foreach (var opener in new[] { "_Main", "_windowStage", "_goldDungeon", "_deadCity", "_chaoGate", "_arshaTower",
                "_worldBoss", "_wdKillBoss" })
                t.SetByOpener.Add("SystemHeroController." + opener);
            t.SetByOpener.Add("SystemShopInventory._Main");
            t.SetByOpener.Add("SystemShopInventory._systemHr");
            // The inventory: its bag part, with a box for each hero, a slot for each of nine kinds of item worn, up
            // to 80 bag slots, each item of the bag made from its prefab, the picked item's details and the worn one's
            // to compare.
            t.Shown.Add("SystemShopInventory._systemInven");
            t.Links["SystemInventoryController._ShopInventory"] = "SystemShopInventory";
            t.ArrayLengths["SystemInventoryController.boxHero"] = 15;
            t.ElementIndex["SystemInventoryController.boxHero"] = "idHr";
            t.ArrayLengths["SystemInventoryController.itemEquiped"] = 9;
            t.HeldWith["SystemInventoryController.itemEquiped"] = "ItemEquiped";
            t.Links["ItemEquiped.SystemInventory"] = "SystemInventoryController";
            t.ArrayLengths["SystemInventoryController.Bg_IndexEquiped"] = 9;
            t.HeldWith["SystemInventoryController.Bg_IndexEquiped"] = "IndexItem";
            t.ArrayLengths["SystemInventoryController.boxItemNotEquip"] = BuySlotBag.maxSlotBag;
            t.ArrayLengths["SystemInventoryController.BG_itemNotEquip"] = BuySlotBag.maxSlotBag;
            t.PrefabRefs["SystemInventoryController.Item"] = "SelectMap/systemInventory/Item";
            t.Prefabs["SelectMap/systemInventory/Item"] = "Button+ItemNotEquip";
            t.SetByOpener.Add("ItemNotEquip._Inventory");
            t.Hidden.Add("ItemNotEquip.imgTick");
            t.HeldWith["SystemInventoryController.DetailItem"] = "DetailItemController";
            t.HeldWith["SystemInventoryController.DetailItemEquipped"] = "DetailItemController";
            t.ArrayLengths["SystemInventoryController.TexhMeshInfoPlayer"] = 9;
            t.HeldWith["SystemInventoryController.skeletonHr"] = "AnimHeroPicked";
            t.HeldWith["SystemInventoryController._effectCraftBG2"] = "Image";
            t.Prefabs["SelectMap/BuySlotBag"] = "BuySlotBag";
            t.SetByOpener.Add("BuySlotBag._Inventory");
            // An item's awakening: the bag's other items and the six fed to it made from one prefab, the item before
            // and after, the picked item's details.
            t.Prefabs["SelectMap/SystemAwakenItem"] = "SystemAwakenItem";
            t.SetByOpener.Add("SystemAwakenItem._Inventory");
            t.PrefabRefs["SystemAwakenItem._ItemAwaken"] = "SelectMap/SystemAwakenItem/ItemAwaken";
            t.PrefabRefs["SystemAwakenItem._ItemToAwaken"] = "SelectMap/SystemAwakenItem/ItemAwaken";
            t.Prefabs["SelectMap/SystemAwakenItem/ItemAwaken"] = "ItemAwaken";
            t.SetByOpener.Add("ItemAwaken._systemAwakenItem");
            t.ArrayLengths["SystemAwakenItem.cotentItemAwaken"] = 6;
            foreach (var beforeAfter in new[] { "imageItem", "ImageBgItem", "ImageFrameItem", "textlevel", "textLevelAwaken", "textCsAwaken" })
                t.ArrayLengths["SystemAwakenItem." + beforeAfter] = 2;
            t.HeldWith["SystemAwakenItem._detailItem"] = "DetailItemController";
            t.HeldWith["SystemAwakenItem.bgAfter"] = "UIShiny";
            // The warehouse (its template in the main scene): three tabs, each material from one prefab, the two
            // confirmations (open a gift box, use an energy potion); the potion's panel, a box for each hero.
            t.ArrayLengths["WareHouseController.btnAll"] = 3;
            t.ArrayLengths["WareHouseController.spriteBtn"] = 2;
            foreach (var material in new[] { "_materalWare", "_materialOpenInven", "_materialShowEnergy" })
                t.PrefabRefs["WareHouseController." + material] = "SelectMap/WareHouse/Material";
            t.Prefabs["SelectMap/WareHouse/Material"] = "MaterialWareHouse";
            t.SetByOpener.Add("MaterialWareHouse._wareHouse");
            t.SetByOpener.Add("WareHouseController.pointParent");
            t.Hidden.Add("WareHouseController.notiOpenInven");
            t.Hidden.Add("WareHouseController.notiOpenEnergy");
            t.Prefabs["SelectMap/EatEnergy"] = "EatEnergy";
            foreach (var heroes in new[] { "textEnergyHero", "clipEnergyHero", "boxHero" })
                t.ArrayLengths["EatEnergy." + heroes] = GameManager.levelHero.Length;
            t.ElementIndex["EatEnergy.boxHero"] = "idHr";
            // The gift box's and the leaf's icons, as a gift code's reward popup shows them.
            t.Prefabs["_MaterialShow/icon3007"] = "Button+IconMaterial";
            t.Prefabs["_MaterialShow/icon4000"] = "Button+IconMaterial";
            // The item panels' backgrounds and frames: for "no item" and each of three colours.
            foreach (var sprites in new[] { "SystemCraftAndUpgrade.SpriteBg", "SystemCraftAndUpgrade.SpriteFrame", "SystemInventoryController.spriteBgItem",
                "SystemInventoryController.spiteFrameItem", "SystemAwakenItem.spriteBgItem", "SystemAwakenItem.spriteFrameItem" })
                t.ArrayLengths[sprites] = 4;

            // Summon: the map skeleton idles, its "bombom" carries the "end" that shows the cards; the stone to break
            // (a prefab of its own) raises an event as it breaks (its "attack" carries the event of the battle's table);
            // the card it shows, and ten cards at the end, each with three stars.
            t.StartingAnimations["SummonController._mapHide"] = "idle";
            t.SpineEvents["bombom"] = new[] { "end" };
            t.PrefabRefs["SummonController.stoneSpecial"] = "SelectMap/SummonManager/StoneSpecial";
            t.Prefabs["SelectMap/SummonManager/StoneSpecial"] = "SkeletonGraphic+Button+StoneSpecial";
            t.Values["SelectMap/SummonManager/StoneSpecial|SkeletonGraphic.startingAnimation"] = "idle";
            t.ArrayLengths["SummonController._allCardEnd"] = 10;
            t.Under["SummonController._allCardEnd"] = "AllCard";
            t.ArrayLengths["SummonController.allStone"] = 3;
            t.ArrayLengths["SummonController.PointMidEff"] = 4;
            t.ArrayLengths["SummonController.PointEndEff"] = 4;
            t.HeldWith["SummonController.CardSummon"] = "CardSummon";
            t.Shown.Add("SummonController.CardSummon");
            t.ArrayLengths["CardSummon.stars"] = 3;
            t.ArrayLengths["CardSummon.spriteMedal"] = 3;
            // The odds: names and three rates of fourteen heroes.
            t.HeldWith["SummonController.summonChance"] = "SummonChance";
            foreach (var texts in new[] { "_textNameHero", "_textpercentNormal", "_textpercentRare", "_textpercentMythical" })
                t.ArrayLengths["SummonChance." + texts] = 14;
            // The library: a card for each hero, which opens that hero's panel.
            t.ArrayLengths["LibraryHeroes._allCard"] = 15;
            t.Shown.Add("LibraryHeroes._allCard");
            t.ElementIndex["LibraryHeroes._allCard"] = "idHero";
            t.Links["CardLibrary._libHeroes"] = "LibraryHeroes";
            t.ArrayLengths["LibraryHeroes.spriteMedal"] = 3;
            t.ArrayLengths["CardLibrary.stars"] = 3;
            return t;
        }
    }
}
