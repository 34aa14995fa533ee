// The boot scene, Login, Loading and the main screen's frame, and the prefabs that many screens load.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Boot()
        {
            var t = new SceneTables();
            // EventManager shares the object of AllMissionManager, which keeps it across scenes: its listeners
            // (AllMissionManager's, registered once) must outlive the scene, and the battle scenes use it too.
            t.Scenes["LoadingFirst"] = new[] { "SaveGameController", "CSVReader", "EventManager+AllMissionManager",
                "DetectedCheatController", "AdsVideoController", "InappController", "SocialController",
                "MyAssetBundleManager" };
            t.Scenes["Login"] = new[] { "LoginController", "LoginMenuDialog" };
            t.Scenes["Loading"] = new[] { "LoadingController" };
            t.Scenes["Main"] = new[] { "MainController" };
            // The main screen's buttons, by the index its tutorial steps use (MainController.BTN_*).
            t.ArrayLengths["MainController.btnMain"] = 8;
            t.ArrayLengths["LoginMenuDialog.btnGG_GC"] = 2;

            // The notices: the toast (type 2) and the dialog (type 0); a notice's board is an image that fades in.
            t.Prefabs["SelectMap/NotificeToast"] = "NotificeController";
            t.Values["SelectMap/NotificeToast|NotificeController.type"] = "2";
            t.Prefabs["SelectMap/Notifice"] = "NotificeController";
            t.Values["SelectMap/Notifice|NotificeController.type"] = "0";
            t.HeldWith["NotificeController.Board"] = "Image";
            // The reward popups, the material info dialog, and a reward's icon (a button), for each reward id that
            // GameManager grants (GrantReward) and the info dialog's icon1000.
            t.Prefabs["NotificeReward"] = "NotificeReward";
            t.Prefabs["NotificeRewardEvent"] = "NotificeRewardGeneral";
            t.ArrayLengths["NotificeRewardGeneral.spriteBonus"] = 20; // by reward type, 0..19
            t.Prefabs["_MaterialShow/DialogInfo"] = "DialogInfoMaterial";
            var ids = new List<int> { 0, 1, 2, 6, 7, 8, 9, 14, 15, 1000, 3006, 3007, 4000 };
            ids.AddRange(Enumerable.Range(3, GameManager.MaterialCondition.Length));
            ids.AddRange(Enumerable.Range(100, GameManager.MaterialUpgrade.Length));
            ids.AddRange(Enumerable.Range(150, GameManager.MaterialFragment.Length));
            ids.AddRange(Enumerable.Range(200, GameManager.NumberMaterial.Length));
            ids.AddRange(Enumerable.Range(300, GameManager.levelHero.Length));
            ids.AddRange(Enumerable.Range(500, GameManager.levelHero.Length));
            ids.AddRange(Enumerable.Range(3000, GameManager.numberItemEvent.Length));
            foreach (var id in ids)
                t.Prefabs["_MaterialShow/icon" + id] = "Button+IconMaterial";
            // The name dialog: whoever opens it (the profile, the Chaos Gate, the Arena) sets its link back.
            t.Prefabs["EnterName"] = "EnterNameChaoGate";
            t.SetByOpener.UnionWith(new[] { "EnterNameChaoGate._chaoGate", "EnterNameChaoGate._InfoChar", "EnterNameChaoGate._arenaCon" });
            // The waiting spinners.
            t.Prefabs["Loading"] = "";
            t.Prefabs["LoadingChaoGate"] = "";
            t.Prefabs["SelectMap/LoadingFlash"] = "LoadingFlashController";

            t.AssetFolders["SkeletonHero"] = typeof(Spine.Unity.SkeletonDataAsset);
            t.AssetFolders["PetSkeleton"] = typeof(Spine.Unity.SkeletonDataAsset);
            return t;
        }
    }
}
