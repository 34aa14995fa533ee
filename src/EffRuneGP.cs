/*
 * Plays a one-shot effect. It turns on the sound object and subscribes to the Spine animation's
 * Complete event, which then destroys this GameObject.
 */
using UnityEngine;
using Spine.Unity;
public class EffRuneGP : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation skeletonEffBefore;
    public GameObject _effectSound;
    
    // Start is called before the first frame update
    void Start()
    {
        _effectSound.SetActive(true);
        skeletonEffBefore.state.Complete += CompleteAnim;
    }
    private void CompleteAnim(Spine.TrackEntry entry)
    {
        Destroy(this.gameObject);
    }
}
