/*
 * Replaces a Spine skeleton's appearance with a named skin. Apply reads skin "set N" on a
 * SkeletonAnimation, and Apply2 reads "set (clothes id + 2)" on a SkeletonGraphic. Each copies
 * that skin into a fresh customSkin, sets it, resets to the setup pose, refreshes once and unloads
 * unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity.Modules.AttachmentTools;
using Spine;
using Spine.Unity;
public class EquipmentController : MonoBehaviour
{
    Skin customSkin;

    public int type;
    public bool repack = true;

    public void Apply(int idSkin)
    {
        int skinIndex = idSkin;
        string skinName = "set " + skinIndex;

        SkeletonAnimation skeletonAnimation = this.GetComponent<SkeletonAnimation>();
        Skeleton skeleton = skeletonAnimation.Skeleton;

        customSkin = new Skin("new skin"); // Create a new skin.

        // Adding parts to be combined:
        Skin skin = skeleton.Data.FindSkin(skinName);

        // A skin with the built name must exist in the skeleton data. FindSkin returns null
        // otherwise, and this call then fails.
        skin.CopyTo(customSkin, false, true, true);

        if (repack)
        {
            skeleton.SetSkin(customSkin);
        }
        else
        {
            skeleton.SetSkin(customSkin);
        }

        skeleton.SetSlotsToSetupPose();

        // Ticking with zero time re-applies the animation state to the skeleton without advancing
        // it.
        skeletonAnimation.Tick(0);

        Resources.UnloadUnusedAssets();

    }

    public void Apply2(int idHr, int idSkinClothes, int idSkinWeaponName)
    {
        string skinName, weaponNameSkin;
        // Skin names are offset by two, so clothes id 0 selects skin "set 2".
        skinName = "set " + (idSkinClothes + 2);
        weaponNameSkin = "set " + (idSkinWeaponName + 2);
        SkeletonGraphic skeletonAnimation = this.GetComponent<SkeletonGraphic>();
        Skeleton skeleton = skeletonAnimation.Skeleton;

        customSkin = new Skin("new skin");
        // Adding parts to be combined:
        Skin skin = skeleton.Data.FindSkin(skinName);
       

        skin.CopyTo(customSkin, false, true, true);

        Skin skinWpName = skeleton.Data.FindSkin(weaponNameSkin);
        skeleton.SetSkin(customSkin);

        skeleton.SetToSetupPose();
        skeletonAnimation.Update(0);

        Resources.UnloadUnusedAssets();
    }
}
