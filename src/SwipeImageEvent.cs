/*
 * Turns a vertical swipe that begins on a UI element tagged UIFrame into a call on the summon
 * controller. The start handler arms a flag, and the end handler reads the swipe direction, acts
 * on it and clears the flag, so only gestures that started on the frame count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
public class SwipeImageEvent : MonoBehaviour
{
    public SummonController _summonCon;
    /// <summary>
    /// Set only at swipe start on a UIFrame element; read and reset at every swipe end.
    /// </summary>
    bool isHave = false;
    void OnEnable()
    {
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }

    void OnDisable()
    {
        UnsubscribeEvent();

    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }




    private void On_SwipeStart(Gesture gesture)
    {
        if (gesture != null)
        {
            if (gesture.pickedUIElement != null && gesture.pickedUIElement.CompareTag("UIFrame"))
            {
                isHave = true;
            }
        }
    }

    private void On_Swipe(Gesture gesture)
    {
    }

    /// <summary>
    /// Swipe event on end
    /// </summary>
    /// <param name="gesture"></param>
    private void On_SwipeEnd(Gesture gesture)
    {
        if (isHave)
        {
            // Any direction other than Up or Down falls through with no call.
            switch (gesture.swipe.ToString())
            {
                case "Up":
                    _summonCon.OnclickTop();
                    break;
                case "Down":
                    _summonCon.OnclickBot();
                    break;
            }
        }
        // Cleared even when nothing was armed, so a later swipe starting off the frame cannot act.
        isHave = false;
    }
}
