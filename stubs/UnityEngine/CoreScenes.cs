// Stand-in for UnityEngine.SceneManagement: LoadScene destroys all but DontDestroyOnLoad objects at the end of the
// frame and builds the scene from what the host registered (StandIn.Scenes); GetActiveScene().name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        readonly int m_Index;

        internal Scene(string name, int index) { m_Name = name; m_Index = index; }

        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineCore.RequestLoadScene(sceneName); }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineCore.s_ActiveScene, EngineCore.s_SceneOrder.IndexOf(EngineCore.s_ActiveScene));
        }
    }
}
