/*
 * Shows a summon-odds panel. On start it scales the board up, checks which of hero slots 7, 12 and
 * 13 have a level above zero in GameManager.levelHero, switches on the three matching indicator
 * objects and picks one of eight percentage tables. SetChanceSummonAndName then fills each row's
 * hero name and its normal, rare and mythical percentages from that table. The back button shrinks
 * the board and then destroys the panel. typeChance is the only state Start and
 * SetChanceSummonAndName share, so it must be set before the texts are filled.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class SummonChance : MonoBehaviour
{
	/// <summary>
	/// Root of the panel visuals; it is the only object the open and close tweens scale.
	/// </summary>
	public GameObject board;
    /// <summary>
    /// Its length sets the loop count in SetChanceSummonAndName. Each percentage array below, and
    /// each table row (14 columns), must be at least this long, or indexing throws.
    /// </summary>
    public Text[] _textNameHero;
    /// <summary>
    /// Parallel to _textNameHero: index i in each of these three arrays is the same hero row.
    /// </summary>
    public Text[] _textpercentNormal;
    public Text[] _textpercentRare;
    public Text[] _textpercentMythical;
    public GameObject chanceZod;
    public GameObject chanceGenling;
    public GameObject chanceShimon;
    /// <summary>
    /// Works as bit flags: slot 7 adds 1, slot 12 adds 2 and slot 13 adds 4. For example, levels 7
    /// and 13 above zero give 1 + 4 = 5.
    /// </summary>
    private int typeChance = 0; // 0 = ไม่ได้ Unlock ตัวไหนเลย 1 = Unlock แค่ Zod 2 = Unlock แค่ ชิงหลิง 3 = Unlock Zod และ ชิงหลิง 4 = Unlock แค่ Shimon 5 = Unlock Zod และ Shimon 6 = Unlock ชิงหลิง และ Shimon 7 = Unlock ครบ จะมีผลกับ % summon

    /// <summary>
    /// Rows are tier 0 normal, 1 rare and 2 mythical. Column i is the hero at
    /// GameManager.nameAllheroes[i]. This base table is used when typeChance is 0.
    /// </summary>
    private string[][] dataAllHeroes = new string[][] {
        new string[] {"15%", "14%", "14%", "11%", "11%", "10%", "0%", "0%", "5%", "0%", "5%", "5%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "0%"},
    };

    /// <summary>
    /// Compared with the base table, column 7's normal odds rise from 0% to 5%, and the first three
    /// columns drop to pay for it.
    /// </summary>
    private string[][] dataAllHeroesHaveZod = new string[][] {
        new string[] {"14%", "12%", "12%", "11%", "11%", "10%", "0%", "5%", "5%", "0%", "5%", "5%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "0%"},
    };

    /// <summary>
    /// Here column 12's normal odds become 5% instead of column 7's.
    /// </summary>
    private string[][] dataAllHeroesHaveGenling = new string[][] {
        new string[] {"14%", "12%", "12%", "11%", "11%", "10%", "0%", "0%", "5%", "0%", "5%", "5%", "5%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "0%"},
    };

    /// <summary>
    /// This table grants column 13 a 1% mythical chance rather than normal odds.
    /// </summary>
    private string[][] dataAllHeroesHaveShimon = new string[][] {
        new string[] {"14%", "14%", "14%", "11%", "11%", "10%", "0%", "0%", "5%", "0%", "5%", "5%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "1%"},
    };

    private string[][] dataAllHeroesHaveZodGenling = new string[][] {
        new string[] {"12%", "10%", "11%", "11%", "11%", "10%", "0%", "5%", "5%", "0%", "5%", "5%", "5%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "0%"},
    };

    private string[][] dataAllHeroesHaveZodShimon = new string[][] {
        new string[] {"13%", "12%", "12%", "11%", "11%", "10%", "0%", "5%", "5%", "0%", "5%", "5%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "1%"},
    };

    private string[][] dataAllHeroesHaveGenlingShimon = new string[][] {
        new string[] {"13%", "12%", "12%", "11%", "11%", "10%", "0%", "0%", "5%", "0%", "5%", "5%", "5%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "1%"},
    };

    /// <summary>
    /// Combines all three changes: column 7 and column 12 each get 5% normal, and column 13 gets 1%
    /// mythical.
    /// </summary>
    private string[][] dataAllHeroesHaveZodGenlingShimon = new string[][] {
        new string[] {"12%", "10%", "10%", "11%", "11%", "10%", "0%", "5%", "5%", "0%", "5%", "5%", "5%", "0%"},
        new string[] {"0%", "0%", "0%", "2%", "2%", "2%", "0%", "0%", "1%", "0%", "1%", "0%", "0%", "0%"},
        new string[] {"0%", "0%", "0%", "0%", "0%", "0%", "1%", "0%", "0%", "1%", "0%", "0%", "0%", "1%"},
    };

    void Start()
    {		
		// Starting at 0.3 matches the scale OnclickBack shrinks back to, so opening and closing
		// mirror each other.
		board.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		board.transform.DOScale(1, 0.5f).SetEase (Ease.Linear);
        // Each branch tests one unlock combination with > 0 and == 0. A negative level fails both
        // tests, so any such value falls through to the else branch and typeChance becomes 0.
        if (GameManager.levelHero[7] > 0 && GameManager.levelHero[12] == 0 && GameManager.levelHero[13] == 0)
        {
            chanceZod.SetActive(true);
            chanceGenling.SetActive(false);
            chanceShimon.SetActive(false);
            typeChance = 1;
        }
        else if (GameManager.levelHero[7] == 0 && GameManager.levelHero[12] > 0 && GameManager.levelHero[13] == 0)
        {
            chanceZod.SetActive(false);
            chanceGenling.SetActive(true);
            chanceShimon.SetActive(false);
            typeChance = 2;
        }
        else if (GameManager.levelHero[7] > 0 && GameManager.levelHero[12] > 0 && GameManager.levelHero[13] == 0)
        {
            chanceZod.SetActive(true);
            chanceGenling.SetActive(true);
            chanceShimon.SetActive(false);
            typeChance = 3;
        }
        else if (GameManager.levelHero[7] == 0 && GameManager.levelHero[12] == 0 && GameManager.levelHero[13] > 0)
        {
            chanceZod.SetActive(false);
            chanceGenling.SetActive(false);
            chanceShimon.SetActive(true);
            typeChance = 4;
        }
        else if (GameManager.levelHero[7] > 0 && GameManager.levelHero[12] == 0 && GameManager.levelHero[13] > 0)
        {
            chanceZod.SetActive(true);
            chanceGenling.SetActive(false);
            chanceShimon.SetActive(true);
            typeChance = 5;
        }
        else if (GameManager.levelHero[7] == 0 && GameManager.levelHero[12] > 0 && GameManager.levelHero[13] > 0)
        {
            chanceZod.SetActive(false);
            chanceGenling.SetActive(true);
            chanceShimon.SetActive(true);
            typeChance = 6;
        }
        else if (GameManager.levelHero[7] > 0 && GameManager.levelHero[12] > 0 && GameManager.levelHero[13] > 0)
        {
            chanceZod.SetActive(true);
            chanceGenling.SetActive(true);
            chanceShimon.SetActive(true);
            typeChance = 7;
        }
        else
        {
            chanceZod.SetActive(false);
            chanceGenling.SetActive(false);
            chanceShimon.SetActive(false);
            typeChance = 0;
        }

        // Must come after typeChance is chosen, since the fill reads it to pick the table.
        SetChanceSummonAndName();
    }

    public void OnclickBack()
    {
		// Shrinks the board in half the opening time, and removes the panel only after the tween
		// finishes.
		board.transform.DOScale(0.3f, 0.25f).SetEase (Ease.Linear).OnComplete(DestroyObj);
    }

    private void DestroyObj()
    {
        // Destroys the whole GameObject this script sits on, not just the board.
        Destroy(gameObject);
    }

    public void SetChanceSummonAndName()
    {
        // Names are written for every row whatever typeChance holds. Only the percentage texts
        // depend on the switch.
        for (int i = 0; i < _textNameHero.Length; i++)
        {
            
            _textNameHero[i].text = GameManager.nameAllheroes[i];
            // The method is public. If it runs before Start, typeChance is still 0, so the base
            // table is shown. Any value outside 0 to 7 matches no case and leaves the percentage
            // texts unchanged.
            switch(typeChance)
        {
          case 0:
         // Row 0, row 1 and row 2 feed the normal, rare and mythical texts. Every case below
         // follows the same pattern.
         _textpercentNormal[i].text = dataAllHeroes[0][i];
          _textpercentRare[i].text = dataAllHeroes[1][i];
          _textpercentMythical[i].text = dataAllHeroes[2][i];

          break;
           case 1:
         _textpercentNormal[i].text = dataAllHeroesHaveZod[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveZod[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveZod[2][i];
          break;
           case 2:
         _textpercentNormal[i].text = dataAllHeroesHaveGenling[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveGenling[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveGenling[2][i];
          break;
           // Case 3 is Zod plus Genling (1 + 2). It uses the combined table, not either
           // single-hero table.
           case 3:
         _textpercentNormal[i].text = dataAllHeroesHaveZodGenling[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveZodGenling[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveZodGenling[2][i];
          break;
           // Case 4 is slot 13 alone, so the flag values do not follow the declaration order of
           // the tables.
           case 4:
         _textpercentNormal[i].text = dataAllHeroesHaveShimon[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveShimon[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveShimon[2][i];
          break;
           case 5:
         _textpercentNormal[i].text = dataAllHeroesHaveZodShimon[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveZodShimon[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveZodShimon[2][i];
          break;
           case 6:
         _textpercentNormal[i].text = dataAllHeroesHaveGenlingShimon[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveGenlingShimon[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveGenlingShimon[2][i];
          break;
           case 7:
         _textpercentNormal[i].text = dataAllHeroesHaveZodGenlingShimon[0][i];
          _textpercentRare[i].text = dataAllHeroesHaveZodGenlingShimon[1][i];
          _textpercentMythical[i].text = dataAllHeroesHaveZodGenlingShimon[2][i];
          break;
        }
      }    
    }
}
