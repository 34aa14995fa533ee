/*
 * Shows a one-off monster card: Start pops the board in, loads the Spine skeleton named by
 * idSkeleton from Resources, and fills the localized type, name, description and note texts.
 * OnclickOK shrinks the board, then sets Time.timeScale back to 1 and destroys the object. Both
 * tweens use SetUpdate(true), so they run on unscaled time even while timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using DarkTonic.MasterAudio;
using I2.Loc;

public class NewMonster : MonoBehaviour
{
    public int idSkeleton;

    public SkeletonGraphic skeletonMonster;

    public GameObject Board;

    public Text textTypeMonster;
    public Text nameMonster;
    public Text desMonster;
    public Text noteMonster;

    // Start is called before the first frame update
    void Start()
    {
        SetBoard();
        SetSkeleton();
        SetTypeMonster();
    }

    void SetBoard()
    {
        Board.transform.localScale = Vector3.zero;
        Board.transform.DOScale(1, 0.5f).SetEase(Ease.OutSine).SetUpdate(true);
    }

    void SetSkeleton()
    {
        // The asset path is the id itself; e.g. idSkeleton 7 loads EnemySkeleton/7.
        SkeletonDataAsset skeletonDataAsset = (SkeletonDataAsset)Resources.Load("EnemySkeleton/" + idSkeleton);
        skeletonMonster.skeletonDataAsset = skeletonDataAsset;
        // Initialize(true) rebuilds the graphic for the newly assigned asset, and updating the
        // world transform and mesh right after lets it draw the new skeleton without waiting for
        // its next update.
        skeletonMonster.Initialize(true);
        skeletonMonster.Skeleton.UpdateWorldTransform();
        skeletonMonster.UpdateMesh();
    }

    void SetTypeMonster()
    {
        // Ids not listed in any branch fall back to type 0, the melee text.
        if (idSkeleton == 4 || idSkeleton == 9 || idSkeleton == 14)
        {
            SetTextTypeMonster(3);
        }
        else if (idSkeleton == 2 || idSkeleton == 7 || idSkeleton == 12 || idSkeleton == 101)
        {
            SetTextTypeMonster(1);
        }
        else if (idSkeleton == 3 || idSkeleton == 8 || idSkeleton == 13)
        {
            SetTextTypeMonster(2);
        }
        else
        {
            SetTextTypeMonster(0);
        }
    }

    void SetTextTypeMonster(int type)
    {
        switch (type)
        {
            case 0:
                textTypeMonster.text = ScriptLocalization.Get("UIText/txt_typeMonster_Melee");
                break;
            case 1:
                textTypeMonster.text = ScriptLocalization.Get("UIText/txt_typeMonster_Tanker");
                break;
            case 2:
                textTypeMonster.text = ScriptLocalization.Get("UIText/txt_typeMonster_Ranger");
                break;
            case 3:
                textTypeMonster.text = ScriptLocalization.Get("UIText/txt_typeMonster_Witch");
                break;
        }
        // Keys use idSkeleton + 1, so id 0 reads enemy_name_1, enemy_des_1 and enemy_note_1.
        nameMonster.text = ScriptLocalization.Get("Enemy/enemy_name_" + (idSkeleton + 1));
        desMonster.text = ScriptLocalization.Get("Enemy/enemy_des_" + (idSkeleton + 1));
        noteMonster.text = ScriptLocalization.Get("Enemy/enemy_note_" + (idSkeleton + 1));
    }

    public void OnclickOK()
    {
        MasterAudio.FireCustomEvent("CloseDialog", transform);
        // DestroyObject runs only after the 0.5 second shrink has finished.
        Board.transform.DOScale(0, 0.5f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
