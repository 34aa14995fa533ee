// A new player's start: the story intro, the tutorial battle, the guide book.
using UnityEngine;

namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Tutorial()
        {
            var t = new SceneTables();
            // The story intro that Login opens for a new player: its texts typed one after another.
            t.Scenes[LoginController.SceneStoryIntro] = new[] { "ShowCotTruyen" };
            // The tutorial battle (GamePlay at a stage below 0): its boss, the desert's (monster 84).
            t.PrefabRefs["SpawnEnemiesTest.BossTut"] = MonsterFolder + "Boss_SaMac";
            // Its talk: a character on the left or right (the seven of TutorialTalking's names), its name, the text and OK;
            // the battle's object is set by the battle.
            t.Prefabs["TutorialTalking"] = "TutorialTalking";
            t.ArrayLengths["TutorialTalking.spriteCharacter"] = 7;
            t.SetByOpener.Add("TutorialTalking._UIGamePlay");
            foreach (var side in new[] { "Left", "Right" })
            {
                t.Under["TutorialTalking.textNameCharacter" + side] = "bgName" + side;
                t.Shown.Add("TutorialTalking.textNameCharacter" + side);
            }
            // The main screen's steps that follow. A tip: its title, its text and the sweet-dream picture (three), the
            // condition it waits for; the opener that goes on with it is set by the window that opens it.
            t.Prefabs["TutorialSweetDream"] = "TutorialText";
            t.ArrayLengths["TutorialText.SpriteSweatDream"] = 3;
            t.SetByOpener.UnionWith(new[] { "TutorialText._Object", "TutorialText._windowStage" });
            t.Empty.Add("TutorialText._main");
            // The hand that points at what to tap, over a dark board; its opener is set by the screen that opens it.
            t.Prefabs["Tutorial"] = "TutorialController";
            t.SetByOpener.Add("TutorialController._Object");
            // The buttons that the main screen's steps put under the hand: the stage window's start and its cup, the
            // win board's home, the bag's upgrades, equip and quit, the hero's level, skills and quit, the one summon.
            foreach (var button in new[] { "WindowStageController.btnStart", "WindowStageController.Collect",
                "SystemWinController.BtnHome", "SystemInventoryController.btnUpgrade", "SystemInventoryController.btnUpgradeCoin",
                "SystemInventoryController.btnEquip", "SystemInventoryController.btnQuit", "SystemHeroController.btnUpLevel",
                "SystemHeroController.ImageSkill", "SystemHeroController.btnUpgradeSkill", "SystemHeroController.btnQuit",
                "SummonController.btnOneTime" })
                t.HeldWith[button] = "Button";
            // The battle's end: the screen goes dark and comes back on the sword that lies where the fight was.
            t.Prefabs["BgTut"] = "Image";
            t.Built["PlayerGP/Sword"] = go => go.AddComponent<SpriteRenderer>();

            // The guide book, the main screen's template: a button for each of its ten pages (two sprites: picked, not),
            // the twenty guides that its pages show, each with its way to the feature it names.
            t.Prefabs["Main/Guide"] = "TutorialMainController";
            t.PrefabRefs["MainController.prefabGuide"] = "Main/Guide";
            t.SetByOpener.Add("TutorialMainController._main");
            t.ArrayLengths["TutorialMainController.btnGuide"] = 10;
            t.HeldWith["TutorialMainController.btnGuide"] = "Button";
            t.ArrayLengths["TutorialMainController.allGuide"] = 20;
            t.ArrayLengths["TutorialMainController._spriteBtn"] = 2;
            return t;
        }
    }
}
