/*
 * Rebuilds a grid of owned materials each time the object is enabled. Old entries are removed,
 * then ancient tokens, hero fragments and hero souls with a positive count are instantiated in
 * that order into consecutive posBg slots. Each entry's MaterialShow gets a material kind (0
 * token, 1 fragment, 2 soul), an index and the owned count.
 */
using UnityEngine;

public class MaterialAwekening : MonoBehaviour
{
    public Transform[] posBg;

    public GameObject _AncientToken;
    public GameObject SoulStoneHero;
    public GameObject FragmentHero;

    public SystemAwekening _systemAwekening;

    /// <summary>
    /// Next free slot in posBg; reset by DeleteChild and advanced by SetChild.
    /// </summary>
    int count;

    private void OnEnable()
    {
        DeleteChild();
        InstanceAncientToken();
        InstanceFragmentHero();
        InstanceSoulHeroes();
    }

    void DeleteChild()
    {
        count = 0;
        for(int i = 0; i < posBg.Length; i++)
        {
            if(posBg[i].childCount > 0)
            {
                // Only the first child of each slot is destroyed, and Destroy takes effect at the
                // end of the frame.
                Destroy(posBg[i].GetChild(0).gameObject);
            }
        }
    }

    void InstanceAncientToken()
    {
        if(GameManager.totalAncientToken > 0)
        {
            GameObject _ancient = Instantiate(_AncientToken);
            _ancient.GetComponent<MaterialShow>().typeMaterial = 0;
            _ancient.GetComponent<MaterialShow>()._Number = GameManager.totalAncientToken;
            SetChild(_ancient);
        }       
    }

    void InstanceFragmentHero()
    {
        // Adds one entry per fragment index whose count is above zero, with type set to that
        // index.
        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
        {
            if (GameManager.MaterialFragment[i] > 0)
            {
                GameObject _ancient = Instantiate(FragmentHero);
                _ancient.GetComponent<MaterialShow>().type = i;
                _ancient.GetComponent<MaterialShow>().typeMaterial = 1;
                _ancient.GetComponent<MaterialShow>()._Number = GameManager.MaterialFragment[i];
                SetChild(_ancient);
            }
        }
    }

    void InstanceSoulHeroes()
    {
        // Walks heroes by id from 0 to Count - 1 and adds an entry for each hero with soul left.
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
        {
            HeroInfo _info = DataController.GetHeroByID(i);
            if (_info.soul > 0)
            {
                GameObject _soulHero = Instantiate(SoulStoneHero);
                _soulHero.GetComponent<MaterialShow>().type = i;
                _soulHero.GetComponent<MaterialShow>().typeMaterial = 2;
                _soulHero.GetComponent<MaterialShow>()._Number = _info.soul;
                SetChild(_soulHero);
            }
        }
    }

    /// <summary>
    /// Parents the entry into posBg[count] at unit scale and zero local position, then advances to
    /// the next slot, so slots fill in call order.
    /// </summary>
    public void SetChild(GameObject _mat)
    {
        _mat.transform.SetParent(posBg[count]);
        _mat.transform.localScale = Vector3.one;
        _mat.transform.localPosition = Vector3.zero;
        count++;
    }

    public void ShowInfo(int _typeMaterial, int _type )
    {
    }
}
