/*
 * Drives a single-hero picker whose choice lives in GameManager.idHrOtherMode, where -1 means no
 * hero is picked. The marker, skeleton and power refreshes read it back from there. Start orders
 * the boxes and runs those refreshes, and OnclickHero stores a new pick before repeating them.
 * SetLockHero separately locks owned heroes by boss.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class PickHeroWorldBoss : MonoBehaviour {
    public GameObject[] iconPicked;
    public GameObject heroAnim;
    public Text textPowerTeam;
    public Material _Gray;
    public SkeletonGraphic skeletonHr;
    public BoxHeroController[] boxHero;
    public GameObject[] LockHero;
    public SetDataHeroes _dataHr;
    public SetPowerHero _setPower;

    void Start() {
        SetPosIconHeroStart();
        CheckSkeleton();
        SetIconPicked();
        SetAnimAndPosAnim();
        SetPowerTeam();
    }

    /// <summary>
    /// Only heroes with a level above zero are touched. With idBoss 2, an owned hero whose medal id
    /// is 2 is unlocked and clickable, while other owned heroes get the lock and stop taking
    /// clicks.
    /// </summary>
    public void SetLockHero(int idBoss) {
        for (int i = 0; i < GameManager.idMedalHeroes.Length; i++) {
            if (GameManager.levelHero[i] > 0) {
                if (GameManager.idMedalHeroes[i] == idBoss) {
                    LockHero[i].SetActive(false);
                    boxHero[i].checkOpenRaycastImg();
                }
                else {
                    LockHero[i].SetActive(true);
                    boxHero[i].checkCloseRaycastImg();
                }
            }
        }
    }

    // set position other heroes
    private void SetPosIconHeroStart() {
        // Moving each unowned box to the end of the sibling order, in index order, puts them after
        // the owned ones and keeps their relative order.
        for (int i = 0; i < boxHero.Length; i++) {
            if (GameManager.levelHero[i] <= 0) {
                boxHero[i].transform.SetAsLastSibling();
            }
        }
    }

    // use button hero
    public void OnclickHero(int idHero) {
        GameManager.idHrOtherMode = idHero;
        SetAnimAndPosAnim();
        SetPowerTeam();
    }

    public void SetAnimAndPosAnim() {
        CheckSkeleton();
        SetIconPicked();
    }

    private void SetIconPicked() {
        for (int i = 0; i < iconPicked.Length; i++) {
            // With a pick in range, exactly one marker stays on; with -1, all are off.
            if (i == GameManager.idHrOtherMode) {
                iconPicked[i].SetActive(true);
            }
            else {
                iconPicked[i].SetActive(false);
            }
        }
    }

    public void CheckSkeleton() {
        if (GameManager.idHrOtherMode != -1) {
            heroAnim.SetActive(true);
            SetSkeleton(GameManager.idHrOtherMode);
        }
        else {
            heroAnim.SetActive(false);
        }
    }

    public void SetSkeleton(int id) {
        HeroInfo hero = DataController.GetHeroByID(id);
        SkeletonDataAsset custom = Resources.Load("SkeletonHero/" + id) as SkeletonDataAsset;
        skeletonHr.skeletonDataAsset = custom;
        // A hero with skin 0 uses "set 1" for quality 0, "set 2" for quality 1 and "set 3" for
        // anything higher. Any nonzero skin uses "set 4".
        if (hero.skin == 0)
            switch ((int)hero.quality) {
                case 0:
                    skeletonHr.initialSkinName = "set 1";
                    break;
                case 1:
                    skeletonHr.initialSkinName = "set 2";
                    break;
                default:
                    skeletonHr.initialSkinName = "set 3";
                    break;
            }
        else
            skeletonHr.initialSkinName = "set 4";
        // Reinitializing rebuilds the skeleton from the new asset and skin. The transform and mesh
        // updates show the new pose right away.
        skeletonHr.Initialize(true);
        skeletonHr.Skeleton.UpdateWorldTransform();
        skeletonHr.UpdateMesh();
        skeletonHr.GetComponent<AnimHeroPicked>().ListenEvent();
    }

    private bool checkNumberHeroBattle() {
        bool _canChoose = false;
        if (GameManager.idHrOtherMode != -1) {
            _canChoose = true;
        }
        return _canChoose;
    }

    public void SetBoxHeroAgain() {
        for (int i = 0; i < boxHero.Length; i++) {
            boxHero[i].SetBoxHero();
        }
    }
	
	public void SetPowerTeam() {
		textPowerTeam.text = GetPowerTeam().ToString();
	}

	private int GetPowerTeam() {
		int _powerTeam = 0;
		if (GameManager.idHrOtherMode != -1) {
			// The data holder is filled for the picked hero before its summed stats are read, most
			// of them truncated to int. Without a pick the result stays 0.
			_dataHr.SetDataInfo(GameManager.idHrOtherMode);
			_powerTeam = _powerTeam + _setPower.CalculatePower(_dataHr.sumAtk, (int)_dataHr.sumHp, (int)_dataHr.sumSpeed, (int)_dataHr.sumCrit, (int)_dataHr.critDamage, (int)_dataHr.sumArmor, (int)_dataHr.sumAntiMagic, (int)_dataHr.sumAtkSpeed, (int)_dataHr.sumDodge);
		}
		return _powerTeam;
	}
}
