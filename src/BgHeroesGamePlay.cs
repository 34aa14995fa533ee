/*
 * Loads a hero icon sprite from Resources by hero id and resizes the image to it; on Start, type 0
 * shows the battle-slot hero at idPos, hiding the object when that slot holds -1, and any other
 * type shows the hero chosen for the other mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgHeroesGamePlay : MonoBehaviour {

    public int idPos;
    public int type;
    public Image IconHero;
    private void Start()
    {
        if (type == 0)
        {
            SetIconHeroes();
        }
        else
        {
            SetIconWorldBoss();
        }
    }

    public void SetIconHeroes()
    {
        if (GameManager.heroesBattle[idPos] != -1)
        {
            Sprite _sp = Resources.Load<Sprite>("IconHero/iconHero-" + GameManager.heroesBattle[idPos]);
            this.IconHero.sprite = _sp;
            this.IconHero.SetNativeSize();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    void SetIconWorldBoss()
    {
        Sprite _sp = Resources.Load<Sprite>("IconHero/iconHero-" + GameManager.idHrOtherMode);
        this.IconHero.sprite = _sp;
        this.IconHero.SetNativeSize();
    }
    /// <summary>
    /// Sets the icon straight from a given id, with no slot or mode lookup.
    /// </summary>
    public void SetIconHeroesFollowId(int IdHr)
    {
        Sprite _sp = Resources.Load<Sprite>("IconHero/iconHero-" + IdHr);
        this.IconHero.sprite = _sp;
        this.IconHero.SetNativeSize();
    }
}
