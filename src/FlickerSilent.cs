/*
 * Runs an endless flicker loop. With type 0 it shows silent[0] for 0.3 seconds, then silent[1] for
 * 0.1 seconds, and repeats through Continue. Any other type runs the same timed loop without
 * touching a sprite, which is why spr is only fetched for type 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlickerSilent : MonoBehaviour
{
    private SpriteRenderer spr;
    public Sprite[] silent;

    public int type;
    // Start is called before the first frame update
    void Start()
    {
        if (type == 0)
        {
            spr = GetComponent<SpriteRenderer>();
            StartCoroutine(Flicker());
        }
        else
        {
            StartCoroutine(Flicker2());
        }
    }

    /// <summary>
    /// Removes a pending Continue call so a disabled object does not restart the type 0 loop.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("Continue");
    }


    IEnumerator Flicker()
    {
        spr.sprite = silent[0];
        yield return new WaitForSeconds(0.3f);
        spr.sprite = silent[1];
        Invoke("Continue", 0.1f);
    }

    IEnumerator Flicker2()
    {
        yield return new WaitForSeconds(0.3f);
        Invoke("Continue2", 0.1f);
    }




    private void Continue()
    {
        StartCoroutine(Flicker());
    }

    private void Continue2()
    {
        StartCoroutine(Flicker2());
    }


}
