/*
 * Shows one icon under this object for each support potion slot whose GameManager.idPotionSupport
 * entry is not -1. Start walks the slots up to the length of numberPotionSupport. InstancePotion
 * clones _potion, parents it here at the origin with half scale, and picks the sprite by slot
 * index rather than by the stored id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionSupportGamePlay : MonoBehaviour
{
    public GameObject _potion;
    public Sprite[] _sprite;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < GameManager.numberPotionSupport.Length; i++)
        {
            if (GameManager.idPotionSupport[i] != -1)
            {
                InstancePotion(i);
            }
        }
    }

    void InstancePotion(int id)
    {
        GameObject pot = Instantiate(_potion);
        pot.transform.SetParent(transform);
        pot.transform.localPosition = Vector3.zero;
        pot.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        pot.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        Image im = pot.GetComponent<Image>();
        im.sprite = _sprite[id];
        im.SetNativeSize();
    }
}
