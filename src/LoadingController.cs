using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading bar, and the "Loading" scene that every screen passes through: the caller sets
/// GameManager.indexLoading (and indexMain for the main screen) and loads "Loading"; this
/// controller fills the bar for a short moment and opens the scene that index names.
/// In the boot scene the same bar shows the asset-bundle download (typeOfLoading 0).
/// </summary>
public class LoadingController : MonoBehaviour
{
    // Scenes the "Loading" scene routes to, by GameManager.indexLoading.
    public const string SceneMain = "Main";
    public const string SceneStory = "GamePlay";
    public const string SceneChaoGate = "ChaoGate";
    public const string SceneDeadCity = "DeadCity";
    public const string SceneArena = "Arena";
    public const string SceneGoldDungeon = "GoldDungeon";
    public const string SceneArshaTower = "ArshaTower";
    public const string SceneWorldBoss = "WorldBoss";
    public const string SceneBossEvent = "BossEvent";

    /// <summary>0: the bar follows the asset-bundle download (SetProgressLoading); 1: a scene change.</summary>
    public int typeOfLoading = 1;
    /// <summary>Seconds the bar takes to fill before the next scene opens.</summary>
    public float timeLoading = 1f;

    public Image barLoading;
    public Text textLoading;

    private float progress;
    private bool isRunning;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Loading")
        {
            typeOfLoading = 1;
            // Every way into the game passes here: the tables are built from the CSV data, and a new
            // player gets the starting heroes and missions.
            DataController.LoadGameData();
            DataController.SeedNewPlayer();
            RunLoading();
        }
    }

    /// <summary>The scene GameManager.indexLoading names (see GameConstants.StateScene).</summary>
    public static string GetSceneName(int indexLoading)
    {
        switch (indexLoading)
        {
            case 0:
                return SceneMain;
            case 1:
                return SceneStory;
            case (int)GameConstants.StateScene.CHAOGATE:
                return SceneChaoGate;
            case 3:
                return SceneDeadCity;
            case 4:
                return SceneArena;
            case 5:
                return SceneGoldDungeon;
            case 6:
                return SceneArshaTower;
            case 7:
                return SceneWorldBoss;
            case 8:
                return SceneBossEvent;
            default:
                return SceneMain;
        }
    }

    /// <summary>Shows the download progress (0..1) of an asset bundle of totalSize bytes.</summary>
    public void SetProgressLoading(float value, long totalSize)
    {
        typeOfLoading = 0;
        SetBar(value);
        if (textLoading != null)
        {
            textLoading.text = (int)(Mathf.Clamp01(value) * 100f) + "% (" + (totalSize / 1024) + " KB)";
        }
    }

    /// <summary>
    /// Fills the bar to the end. In the "Loading" scene the scene named by GameManager.indexLoading
    /// opens when it is full; in the boot scene the caller moves on by itself.
    /// </summary>
    public void RunLoading()
    {
        if (isRunning)
        {
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            // A bar that is not shown has nothing to animate.
            SetBar(1f);
            return;
        }
        isRunning = true;
        StartCoroutine(Loading());
    }

    IEnumerator Loading()
    {
        float start = progress;
        float time = 0f;
        while (time < timeLoading)
        {
            time += Time.unscaledDeltaTime;
            SetBar(Mathf.Lerp(start, 1f, time / timeLoading));
            yield return null;
        }
        SetBar(1f);
        isRunning = false;
        if (typeOfLoading == 1 && SceneManager.GetActiveScene().name == "Loading")
        {
            int index = GameManager.indexLoading;
            string scene = GetSceneName(index);
            Debug.Log("Loading: indexLoading " + index + " -> " + scene);
            SceneManager.LoadScene(scene);
        }
    }

    void SetBar(float value)
    {
        progress = Mathf.Clamp01(value);
        if (barLoading != null)
        {
            barLoading.fillAmount = progress;
        }
        if (textLoading != null && typeOfLoading == 1)
        {
            textLoading.text = (int)(progress * 100f) + "%";
        }
    }
}
