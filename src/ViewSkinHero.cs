/*
 * Shows one hero's skin preview. Start sets the localized skin name from
 * GameManager.nameHeroI2[idHr] and loads the Spine skeleton from Resources at SkeletonHero/<idHr>,
 * using skin "set 4" and a looping idle animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ViewSkinHero : MonoBehaviour {
    public int idHr;
    public SkeletonGraphic skeletonHr;
    public Text textNameSkin;


    // Use this for initialization
    void Start () {
        SetTextNameSkin();
        SetSkeletonHero();
    }

    void SetTextNameSkin()
    {
        textNameSkin.text = I2.Loc.ScriptLocalization.Get("HeroDescription/Skin_" + GameManager.nameHeroI2[idHr]+"_0");
    }

    void SetSkeletonHero()
    {
        SkeletonDataAsset skele = Resources.Load<SkeletonDataAsset>("SkeletonHero/" + idHr);
        skeletonHr.skeletonDataAsset = skele;
        // Set before Initialize(true), which rebuilds the skeleton with this skin.
        skeletonHr.initialSkinName = "set 4";
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
        skeletonHr.AnimationState.SetAnimation(0, "idle", true);

    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
