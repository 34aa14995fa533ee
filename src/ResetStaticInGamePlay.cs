/*
 * Puts the static game state back to round-start values: normal time scale, zeroed stage coins and
 * flags, and emptied enemy, hero, material and drop lists.
 */
using UnityEngine;

public class ResetStaticInGamePlay : MonoBehaviour
{
    public void ResetStatic()
    {
        Time.timeScale = 1;
        GameManager.isMS = 1;
        GameManager.coinStage = 0;
        GameManager.isStop = 0;
        GameManager.NextWave = false;
        GameManager.isLose = false;
        GameManager.AllEnemies.Clear();
        GameManager.AllHeroes.Clear();
        GameManager.AllDropMaterial.Clear();
        DataController.ItemDropShow.Clear();
    }
}
