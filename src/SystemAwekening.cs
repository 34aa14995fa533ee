/*
 * When a hero controller is assigned, the back action resets its level text with 0 and refreshes
 * its awaken red point, then runs the end animation step, which is currently empty.
 */
using UnityEngine;
public class SystemAwekening : MonoBehaviour
{
    public int idBtnAll;
    public SystemHeroController _systemHero;
    public SummonController _summonCon;
    private void Start()
    {
        AnimStart();
    }
    void AnimStart()
    {
    }
    void AnimEnd()
    {
    }
    void DestroyObject()
    {
        Destroy(this.gameObject);
    }
    public void OnclickBack()
    {
        if(_systemHero != null)
        {
            _systemHero.SettextLevelHero(0);
            _systemHero.SetPointRedAwaken();
        }
        AnimEnd();
    }
}
