// The boot scene, Login, Loading and the main screen's frame, and the prefabs that many screens load.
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
            t.ArrayLengths["LoginMenuDialog.btnGG_GC"] = 2;

            // The notices: the toast (type 2) and the dialog (type 0); a notice's board is an image that fades in.
            t.Prefabs["SelectMap/NotificeToast"] = "NotificeController";
            t.Values["SelectMap/NotificeToast|NotificeController.type"] = "2";
            t.Prefabs["SelectMap/Notifice"] = "NotificeController";
            t.Values["SelectMap/Notifice|NotificeController.type"] = "0";
            t.HeldWith["NotificeController.Board"] = "Image";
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
