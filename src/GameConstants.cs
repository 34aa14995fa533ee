public static class GameConstants
{
    /// <summary>Scene to open after the Loading scene (GameManager.indexLoading).</summary>
    public enum StateScene
    {
        CHAOGATE = 2
    }
}
