/*
 * Shows one hero card in the library: stars from the hero's quality, a medal sprite, and either
 * the level or a grey look when the hero's level is not above zero. Clicks are forwarded to
 * LibraryHeroes with this card's idHero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardLibrary : MonoBehaviour
{
    public int idHero;
    public GameObject[] stars;
    public Image Medal;
    public Image ImageHero;
    public Text textLevel;

    public Material _materialGray;
    public LibraryHeroes _libHeroes;

    // Start is called before the first frame update
    void Start()
    {
        SetCard();
    }

    public void SetCard()
    {
        HeroInfo _info = DataController.GetHeroByID(idHero);
        // set stars

        for (int i = 0; i < stars.Length; i++)
        {
            // Stars 0 through quality are shown, so quality 2 lights three stars and hides the
            // rest.
            if (i < _info.quality + 1)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        // set Image And Name
        SetImageAndNameHero();
    }

    void SetImageAndNameHero()
    {
        Medal.sprite = _libHeroes.spriteMedal[GameManager.idMedalHeroes[idHero]];
        Medal.SetNativeSize();
        // A level of zero or below hides the level text and applies the grey material. A positive
        // level shows the number and clears the material back to the default.
        if(GameManager.levelHero[idHero] > 0)
        {
            textLevel.gameObject.SetActive(true);
            textLevel.text = GameManager.levelHero[idHero] + "";
            ImageHero.material = null;
        }
        else
        {
            textLevel.gameObject.SetActive(false);
            ImageHero.material = _materialGray;
        }
    }

    public void OnclickMysefl()
    {
        _libHeroes.OnclickHeroes(idHero);
    }
}
