/*
 * Lets the player pick a number of keys at 50 gems each, showing the count and the gem balance
 * against the cost. Buying adds the keys to GameManager.key_KillBossEvent, deducts the gems,
 * refreshes the KillBossEvent text and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyKeyBossEvent : MonoBehaviour
{
    int numberKey ;
    public Text textNumberKey;
    public Text textPrice;
    int price;
    public KillBossEvent _killBoss;
    // Start is called before the first frame update
    void Start()
    {
        SetTextKey();
    }
    
    void SetTextKey()
    {
        textNumberKey.text = numberKey.ToString();
        price = numberKey * 50;
        textPrice.text = GameManager.totalGem.ToString()+"/"+price;
    }
    public void OnclickPlus()
    {
        // A step up is allowed only if the gems cover the new total; for example, 120 gems allows
        // 2 keys (100) but not 3 (150).
        if ( GameManager.totalGem >= (numberKey+1)*50)
        {
            numberKey++;

            SetTextKey();
        }
    }
    public void OnclickMinus()
    {
        numberKey--;
        if ( numberKey <= 0)
        {
            numberKey = 0;
        }
        SetTextKey();
    }
    public void OnclickBuy()
    {
        if (numberKey > 0)
        {
            GameManager.key_KillBossEvent += numberKey;
            GameManager.totalGem -= price;
            _killBoss.Settext();
        }
        // The panel is destroyed whether or not any key was bought.
        Destroy(gameObject);
    }
    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
