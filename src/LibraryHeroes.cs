/*
 * Hosts the hero library. On start it pushes the cards of heroes with no level to the end of the
 * layout. It can refresh every card, opens a hero detail panel when a card is clicked, and closes
 * by destroying its own object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LibraryHeroes : MonoBehaviour
{
    public CardLibrary[] _allCard;
    public Transform pointParent;

    public Sprite[] spriteMedal;

    public void Start()
    {
        SetPos();
    }

    void SetPos()
    {
        for(int i=0; i < _allCard.Length; i++)
        {
            // Card position i is matched against GameManager.levelHero[i], not against the card's
            // idHero. The moved cards keep their array order behind the others.
            if(GameManager.levelHero[i] <= 0)
            {
                _allCard[i].transform.SetAsLastSibling();
            }
        }
    }

    public void SetAllCard()
    {
        for(int i=0; i < _allCard.Length; i++)
        {
            _allCard[i].SetCard();
        }
    }

    public void OnclickHeroes(int id)
    {
        // The detail panel receives the hero id and pointParent before being attached, centred and
        // activated under pointParent.
        GameObject _infoHR = Instantiate(Resources.Load<GameObject>("SelectMap/systemHero"));
        SystemHeroController infoHR = _infoHR.GetComponent<SystemHeroController>();
        infoHR.idHr = id;
        infoHR.pointParent = pointParent;
        SetChild(_infoHR);
    }

    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    } 
}
