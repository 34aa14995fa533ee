// Stand-in for UniBulletHell (UbhShotCtrl, UbhBaseShot): the shot controller starts/stops a shot routine over the
// engine's simulated clock; each shot under it spawns its bullets (clones of BulletPrefab, when one is set) and
// raises OnSpawnBullet for each.
using System.Collections;
using UnityEngine;

public class UbhBaseShot : MonoBehaviour
{
    public delegate void OnSpawnBulletHandler(GameObject bullet);

    public event OnSpawnBulletHandler OnSpawnBullet;

    // The bullet to clone (a scene would set it on the prefab); no bullet is spawned while it is null.
    public GameObject BulletPrefab { get; set; }

    public int m_bulletNum = 1;

    public virtual void Shot()
    {
        if (BulletPrefab == null) return;
        for (int i = 0; i < m_bulletNum; i++)
        {
            var bullet = (GameObject)Instantiate(BulletPrefab, transform.position, transform.rotation);
            if (OnSpawnBullet != null)
            {
                OnSpawnBullet(bullet);
            }
        }
    }
}

public class UbhShotCtrl : MonoBehaviour
{
    public bool shooting { get; private set; }

    private Coroutine routine;

    public void StartShotRoutine(float startDelay = 0f)
    {
        StopShotRoutine();
        shooting = true;
        routine = StartCoroutine(ShotRoutine(startDelay));
    }

    public void StopShotRoutine()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
        shooting = false;
    }

    private IEnumerator ShotRoutine(float startDelay)
    {
        if (startDelay > 0f)
        {
            yield return new WaitForSeconds(startDelay);
        }
        foreach (var shot in GetComponentsInChildren<UbhBaseShot>())
        {
            shot.Shot();
        }
        routine = null;
        shooting = false;
    }
}
