using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Login screen's start button: leaves Login for the game. A new player (tutorial not begun)
/// first sees the story intro, which goes on to the tutorial battle; everyone else goes through
/// "Loading" to the main screen.
/// </summary>
public class LoginController : MonoBehaviour
{
    /// <summary>The scene of the story intro (ShowCotTruyen), shown once before the tutorial battle.</summary>
    public const string SceneStoryIntro = "StoryIntro";

    private bool isStarting;

    public void OnClickStart()
    {
        if (isStarting)
        {
            return;
        }
        isStarting = true;
        if ((int)GameManager.Tutorial == 0)
        {
            SceneManager.LoadScene(SceneStoryIntro);
        }
        else
        {
            GameManager.indexLoading = 0;
            GameManager.indexMain = 0;
            SceneManager.LoadScene("Loading");
        }
    }
}
