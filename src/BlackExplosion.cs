/*
 * Fades this object's child renderers out and then destroys the object. Start waits 5 seconds for
 * type 0, or 8 seconds for any other type. After that, changeColor lowers the shared alpha a by
 * 0.05 every 0.2 seconds.
 */
using System.Collections;
using UnityEngine;

public class BlackExplosion : MonoBehaviour
{
    public int type;

    private float a = 1;

    // Start is called before the first frame update
    private void Start()
    {
        if (type == 0)
        {
            StartCoroutine(HideBlack());
        }
        else
        {
            StartCoroutine(HideBlack2());
        }
    }

    private IEnumerator HideBlack()
    {
        yield return new WaitForSeconds(5f);
        changeColor();
    }

    private IEnumerator HideBlack2()
    {
        yield return new WaitForSeconds(8f);
        changeColor();
    }

    private void changeColor()
    {
        // Starting from 1, about 21 calls bring a below zero, or roughly 4 seconds. Clamp01 keeps
        // the colour alpha at 0 on that last pass.
        a -= 0.05f;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            if (r.material.HasProperty("_Color"))
            {
                Color c = r.material.color;
                c.a = Mathf.Clamp01(a);
                r.material.color = c;
            }
        }
        Invoke("changeColor", 0.2f);
        if (a < 0)
        {
            Destroy(gameObject);
        }
    }
}
