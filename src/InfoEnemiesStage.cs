/*
 * Shows one enemy in a stage preview: the level label, plus the Spine skeleton loaded from
 * Resources/EnemySkeleton by its id, reinitialized and looping idle.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class InfoEnemiesStage : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    public Text textLevel;
    public int idHr;
    /// <summary>
    /// The skeleton is rebuilt and its mesh refreshed before idle is set, so the new asset draws at
    /// once. Scale depends on the id, and any id not listed gets 2.2.
    /// </summary>
    public void SetInfoEnemies(int idSke,int level)
    {
        textLevel.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level") + level;
        SkeletonDataAsset skeletonDataAsset = (SkeletonDataAsset)Resources.Load("EnemySkeleton/" + idSke);
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        skeletonGraphic.Skeleton.UpdateWorldTransform();
        skeletonGraphic.UpdateMesh();
        skeletonGraphic.AnimationState.SetAnimation(0, "idle", true);
        if (idSke == 81 || idSke == 82 || idSke == 84 || idSke == 85)//Scale Boss
        {
            skeletonGraphic.transform.localScale = new Vector3(1.75f, 1.75f, 1.75f);
        }
        else if (idSke == 83) //Scale Boss bi
        {
            skeletonGraphic.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            skeletonGraphic.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
        }
    }
}
