/*
 * Fills a summon result card from a quality and hero id passed in by the caller: the star count,
 * an avatar loaded by id, and the medal sprite and hero name from GameManager tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSummon : MonoBehaviour
{
    public GameObject[] stars;
    public Image ImageHero;
    public Image Medal;
    public Text textNameHero;
    public Sprite[] spriteMedal;

    public int type;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetCard(int _idQuality, int _idHero)
    {
        SetQualityBAS(_idQuality);

        SetImageAndNameHero(_idHero);
    }

    void SetQualityBAS(int _idQlt)
    {
        for(int i = 0; i < stars.Length; i++)
        {
            // Using i <= quality lights quality + 1 stars, so quality 0 shows one star.
            if(i <= _idQlt)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }

    void SetImageAndNameHero(int _idHr)
    {
        // The avatar path is "ImageAvatar/ava" followed by the id, e.g. "ImageAvatar/ava3" for
        // hero 3.
        Sprite sprIconLoad = Resources.Load<Sprite>("ImageAvatar/ava" + _idHr);
        ImageHero.sprite = sprIconLoad;
        ImageHero.SetNativeSize();

        Medal.sprite = spriteMedal[GameManager.idMedalHeroes[_idHr]];
        Medal.SetNativeSize();

        textNameHero.text = GameManager.nameAllheroes[_idHr];
    }
}
