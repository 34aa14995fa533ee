/*
 * Plays a chest-opening sequence in a popup and reveals the bought cards. Start hooks the Spine
 * Complete and Event callbacks and shows the first numberBuy end slots. The chest then loops its
 * close animation for one second and plays its attack animation once, after which
 * AnimationComplete swaps in the looping open animation. A Spine event named open during the
 * attack fills the cards and starts ShowCard, which flies each card into its slot. After that the
 * chest is hidden and the OK button, which destroys the popup, appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Runtime.CompilerServices;

public class OpenChest : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 7 pick the suffix of the close, attack and open animations; any other value sets
    /// no animation, though the one-second timer still runs.
    /// </summary>
    public int idChest;
    public int numberBuy;
    public SkeletonGraphic skeletonBox;
    public CardChest[] Card;
    public GameObject BtnOk;
    public Transform[] posCardEnd;
    public Sprite[] spriteBG;
    public Sprite[] spriteFrame;
    private ItemController itemGet;

    // Use this for initialization
    void Start()
    {
        BtnOk.SetActive(false);
        skeletonBox.AnimationState.Complete += AnimationComplete;
        skeletonBox.AnimationState.Event += ActiveEvent;
        // The loop is bounded by Card.Length but indexes posCardEnd, so posCardEnd needs at least
        // as many entries; e.g. 3 cards with numberBuy 1 leave only slot 0 visible.
        for (int i = 0; i < Card.Length; i++)
        {
            if (i < numberBuy)
            {
                posCardEnd[i].gameObject.SetActive(true);
            }
            else
            {
                posCardEnd[i].gameObject.SetActive(false);
            }
        }
        SetAnimationIdle();
    }

    void SetAnimationIdle()
    {
        switch (idChest)
        {
            case 0:
                {
                    SetAnim("close0", true);
                    break;
                }
            case 1:
                {
                    SetAnim("close1", true);
                    break;
                }
            case 2:
                {
                    SetAnim("close2", true);
                    break;
                }
            case 3:
                {
                    SetAnim("close3", true);
                    break;
                }
            case 4:
                {
                    SetAnim("close4", true);
                    break;
                }
            case 5:
                {
                    SetAnim("close5", true);
                    break;
                }
            case 6:
                {
                    SetAnim("close6", true);
                    break;
                }
            case 7:
                {
                    SetAnim("close7", true);
                    break;
                }
        }
        StartCoroutine(OpenNow());
    }

    IEnumerator OpenNow()
    {
        yield return new WaitForSeconds(1f);
        SetAnimationOpen();
    }
    void SetAnimationOpen()
    {
        switch (idChest)
        {
            case 0:
                {
                    SetAnim("attack0", false);
                    break;
                }
            case 1:
                {
                    SetAnim("attack1", false);
                    break;
                }
            case 2:
                {
                    SetAnim("attack2", false);
                    break;
                }
            case 3:
                {
                    SetAnim("attack3", false);
                    break;
                }
            case 4:
                {
                    SetAnim("attack4", false);
                    break;
                }
            case 5:
                {
                    SetAnim("attack5", false);
                    break;
                }
            case 6:
                {
                    SetAnim("attack6", false);
                    break;
                }
            case 7:
                {
                    SetAnim("attack7", false);
                    break;
                }
        }
    }

    /// <summary>
    /// Skips the call when track 0 already plays this name, so a looping animation is not
    /// restarted. GetCurrent(0) must not be null, so track 0 needs an entry already.
    /// </summary>
    void SetAnim(string name, bool loop)
    {
        if (skeletonBox.AnimationState.GetCurrent(0).animation.name != name)
            skeletonBox.AnimationState.SetAnimation(0, name, loop);
    }
    /// <summary>
    /// Only attack animations chain onward, each to the looping open animation with the same
    /// suffix, e.g. attack3 to open3.
    /// </summary>
    void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "attack0")
        {
            SetAnim("open0", true);
        }
        if (entry.animation.name == "attack1")
        {
            SetAnim("open1", true);
        }
        if (entry.animation.name == "attack2")
        {
            SetAnim("open2", true);
        }
        if (entry.animation.name == "attack3")
        {
            SetAnim("open3", true);
        }
        if (entry.animation.name == "attack4")
        {
            SetAnim("open4", true);
        }
        if (entry.animation.name == "attack5")
        {
            SetAnim("open5", true);
        }
        if (entry.animation.name == "attack6")
        {
            SetAnim("open6", true);
        }
        if (entry.animation.name == "attack7")
        {
            SetAnim("open7", true);
        }
    }
    /// <summary>
    /// Chest 7 gives every card a red random item. When several were bought, other chests give the
    /// first card a guaranteed item and the rest random ones, e.g. numberBuy 3 gives Sure, Random,
    /// Random; a single buy gets only a random item.
    /// </summary>
    void ActiveEvent(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "open")
        {
            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "chest_open");
            if (idChest != 7)
            {
                for (int i = 0; i < numberBuy; i++)
                {
                    if (numberBuy != 1)
                    {
                        if (i == 0)
                        {
                            Card[i].SureItem();
                        }
                        else
                        {
                            Card[i].RandomItem();
                        }
                    }
                    else
                    {
                        Card[i].RandomItem();
                    }
                }
            }
            else
            {
                for (int i = 0; i < numberBuy; i++)
                {
                    Card[i].RandomItemRed();
                }
            }
            StartCoroutine(ShowCard());
        }
    }

    /// <summary>
    /// Each card is reparented to its slot, moved to the slot origin over 0.5 s and scaled to 1
    /// with an overshooting ease over 1 s, with cards starting 0.1 s apart; the OK button comes 0.6
    /// s after the last card starts.
    /// </summary>
    IEnumerator ShowCard()
    {
        for (int i = 0; i < numberBuy; i++)
        {
            MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openCard", null, false, false);
            Card[i].transform.SetParent(posCardEnd[i]);
            Card[i].transform.DOScale(1f, 1f).SetEase(Ease.OutBack);
            Card[i].GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.5f, false).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.1f);
        }
        Invoke("ShowBtnOk", 0.5f);
    }
    void ShowBtnOk()
    {
        skeletonBox.gameObject.SetActive(false);
        BtnOk.SetActive(true);
    }
    public void OnclickOk()
    {
        Destroy(gameObject);
    }
}
