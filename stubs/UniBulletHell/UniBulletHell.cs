// Stand-in for UniBulletHell (UbhShotCtrl, UbhBaseShot): the shot controller starts/stops a shot routine over the
// engine's simulated clock; the shots hold no bullet patterns, so no bullet is spawned and OnSpawnBullet never fires.
using System.Collections;
using UnityEngine;

public class UbhBaseShot : MonoBehaviour
{
    public delegate void OnSpawnBulletHandler(GameObject bullet);

    public event OnSpawnBulletHandler OnSpawnBullet;
}

public class UbhShotCtrl : MonoBehaviour
{
    private Coroutine routine;

    public void StartShotRoutine(float startDelay = 0f)
    {
        StopShotRoutine();
        routine = StartCoroutine(ShotRoutine(startDelay));
    }

    public void StopShotRoutine()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
    }

    private IEnumerator ShotRoutine(float startDelay)
    {
        if (startDelay > 0f)
        {
            yield return new WaitForSeconds(startDelay);
        }
        routine = null;
    }
}
