using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Login screen's start button: leaves Login for the game, through "Loading" to the main screen.
/// </summary>
public class LoginController : MonoBehaviour
{
    private bool isStarting;

    public void OnClickStart()
    {
        if (isStarting)
        {
            return;
        }
        isStarting = true;
        GameManager.indexLoading = 0;
        GameManager.indexMain = 0;
        SceneManager.LoadScene("Loading");
    }
}
