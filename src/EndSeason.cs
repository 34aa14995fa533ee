/*
 * Shows a season-end dialog with the player's final rank. The star total is split into a medal
 * tier, which picks a Spine idle animation "idle1" to "idle7", and a position within that tier,
 * which is drawn as a row of stars. CloseDialog destroys the dialog.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class EndSeason : MonoBehaviour
{
    public Image[] ImageStar;
    public Sprite[] spriteStars;

    public SkeletonGraphic _skeletonMedal;

    public void CloseDialog()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Uses the same 15-stars-per-tier split as the arena rows. Example: star 22 gives tier 1,
    /// which plays "idle2", and numStar 7, which lights stars 0 to 2 with spriteStars[1].
    /// </summary>
    public void SetRankEnd(int star)
    {

        int idMedal = star /15;
        int numStar = star%15;
        // Above tier 6 the display pins to the top. numStar 15 falls into the last branch, where j
        // <= 5 lights stars 0 through 5 with spriteStars[2].
        if( idMedal > 6)
        {
            idMedal = 6;
            numStar = 15;
        }
       _skeletonMedal.AnimationState.SetAnimation(0,"idle"+(idMedal+1),true);
        if (numStar < 5)
        {
            for (int j = 0; j < ImageStar.Length; j++)
            {
                if (j <= numStar)
                {
                    ImageStar[j].sprite = spriteStars[0];
                }
                else
                {
                    ImageStar[j].sprite = spriteStars[3];
                }
                ImageStar[j].SetNativeSize();
            }
                    
        }
        else if (numStar < 10)
        {
            for (int j = 0; j < ImageStar.Length; j++)
            {              
                if (j <= numStar-5)
                {
                    ImageStar[j].sprite = spriteStars[1];
                }
                else
                {
                    ImageStar[j].sprite = spriteStars[3];
                }
                    ImageStar[j].SetNativeSize();              
            }   
        }
        else
        {
            
            for (int j = 0; j < ImageStar.Length; j++)
            {              
                if (j <= numStar-10)
                {
                    ImageStar[j].sprite = spriteStars[2];
                }
                else
                {
                    ImageStar[j].sprite =  spriteStars[3];
                }
                ImageStar[j].SetNativeSize();               
            }   
        }
    }
}
