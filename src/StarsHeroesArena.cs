/*
 * Turns a row of star objects on or off to match a quality value.
 */
using UnityEngine;

public class StarsHeroesArena : MonoBehaviour
{
    public GameObject[] starsHero;

    public void SetStars(int quality)
    {
        for (int i = 0; i < starsHero.Length; i++)
        {
            // quality 2 activates indices 0 to 2 and hides the rest, while quality -1 or lower
            // hides every star.
            if (i < quality + 1)
            {
                starsHero[i].SetActive(true);
            }
            else
            {
                starsHero[i].SetActive(false);
            }
        }
    }
}
