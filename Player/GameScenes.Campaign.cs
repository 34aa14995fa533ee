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
            t.HeldWith["SelectMapController.mapFreemanIsland"] = "Button+MapController";
            t.Shown.Add("SelectMapController.map");
            t.Shown.Add("SelectMapController.mapFreemanIsland");
            t.StartingAnimations["MapController.skeletonMap"] = "idle";
            t.StartingAnimations["MapController.skeletonCuon"] = "idle";
            // The stage window, opened from a map (and from "where to get" of the craft panel).
            t.Prefabs["SelectMap/WindowStage"] = "WindowStageController";
            t.PrefabRefs["SelectMapController.WindowStage"] = "SelectMap/WindowStage";
            return t;
        }
    }
}
