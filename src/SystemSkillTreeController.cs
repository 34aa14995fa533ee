using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The talent trees (attack, defence, support) of the team. A talent (TalentController) shows its
/// info here; learning a level (up to 3) costs one talent point (GameManager.totalPointTeam, one
/// per team level) and needs the team level the talent asks and its two preceding talents learnt.
/// </summary>
public class SystemSkillTreeController : MonoBehaviour
{
    public const int maxLevelTalent = 3;

    public MainController _Main;
    public Image imageAvatar;
    public Text textPoint;
    public GameObject infoTalent;
    public Text textLevelTalent;
    public Text textRequired;
    public Button btnUpgrade;
    public Transform btnQuit;
    public Transform pointParent;

    private int idTalent = -1;
    private int typeTalent;
    private int condition1;
    private int condition2;
    private int levelRequired;
    private GameObject senderTalent;
    private GameObject tu;

    void Start()
    {
        SetAvatar();
        SetTextPoint();
        if (infoTalent != null)
        {
            infoTalent.SetActive(false);
        }
        if ((int)GameManager.Tutorial == 7 && (int)GameManager.TutorialNoSave == 1)
        {
            // The talent step of the tutorial: the hand points at the learn button.
            ShowHandTutorial(btnUpgrade != null ? btnUpgrade.transform : null);
        }
    }

    void ShowHandTutorial(Transform target)
    {
        if (tu == null)
        {
            GameObject prefab = Resources.Load("Tutorial") as GameObject;
            if (prefab == null)
            {
                return;
            }
            tu = Instantiate(prefab);
            tu.transform.SetParent(pointParent != null ? pointParent : transform);
            tu.transform.localScale = Vector3.one;
            tu.GetComponent<TutorialController>()._Object = gameObject;
        }
        if (target != null)
        {
            tu.transform.position = target.position;
        }
    }

    public void SetAvatar()
    {
        if (imageAvatar != null)
        {
            imageAvatar.sprite = Resources.Load<Sprite>("ImageAvatar/ava" + GameManager.idAvatar);
        }
    }

    void SetTextPoint()
    {
        if (textPoint != null)
        {
            textPoint.text = GameManager.totalPointTeam.ToString();
        }
    }

    /// <summary>The levels of a tree: 0 attack, 1 defence, 2 support.</summary>
    public static ObscuredInt[] LevelsOfTree(int typeTalent)
    {
        switch (typeTalent)
        {
            case 0:
                return GameManager.levelTalentAtk;
            case 1:
                return GameManager.levelTalentDef;
            default:
                return GameManager.levelTalentSupport;
        }
    }

    /// <summary>Shows the talent the player touched (sender is its TalentController's object).</summary>
    public void ShowInfoTalent(int idTalent, int typeTalent, int condition1, int condition2, int levelRequired, GameObject sender)
    {
        this.idTalent = idTalent;
        this.typeTalent = typeTalent;
        this.condition1 = condition1;
        this.condition2 = condition2;
        this.levelRequired = levelRequired;
        senderTalent = sender;
        if (infoTalent != null)
        {
            infoTalent.SetActive(true);
        }
        SetInfoTalent();
    }

    void SetInfoTalent()
    {
        ObscuredInt[] levels = LevelsOfTree(typeTalent);
        int level = idTalent >= 0 && idTalent < levels.Length ? (int)levels[idTalent] : 0;
        if (textLevelTalent != null)
        {
            textLevelTalent.text = level + " / " + maxLevelTalent;
        }
        if (textRequired != null)
        {
            textRequired.text = levelRequired.ToString();
        }
        if (btnUpgrade != null)
        {
            btnUpgrade.interactable = CanUpgrade();
        }
        SetTextPoint();
    }

    // A condition names a talent of the same tree that must be learnt first; one naming the talent
    // itself, or none (below 0), asks nothing.
    bool ConditionMet(ObscuredInt[] levels, int condition)
    {
        if (condition < 0 || condition == idTalent || condition >= levels.Length)
        {
            return true;
        }
        return levels[condition] > 0;
    }

    public bool CanUpgrade()
    {
        ObscuredInt[] levels = LevelsOfTree(typeTalent);
        if (idTalent < 0 || idTalent >= levels.Length)
        {
            return false;
        }
        return levels[idTalent] < maxLevelTalent && GameManager.totalPointTeam > 0 && GameManager.levelTeam >= levelRequired
            && ConditionMet(levels, condition1) && ConditionMet(levels, condition2);
    }

    /// <summary>Learns one level of the talent shown.</summary>
    public void OnclickUpgrade()
    {
        if (!CanUpgrade())
        {
            return;
        }
        ObscuredInt[] levels = LevelsOfTree(typeTalent);
        levels[idTalent] = (int)levels[idTalent] + 1;
        GameManager.totalPointTeam -= 1;
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "upgrade");
        if (senderTalent != null)
        {
            TalentController talent = senderTalent.GetComponent<TalentController>();
            if (talent != null)
            {
                talent.SetSprite();
            }
        }
        SetInfoTalent();
    }

    public void OnclickCloseInfo()
    {
        if (infoTalent != null)
        {
            infoTalent.SetActive(false);
        }
    }

    public void OnclickBack()
    {
        if (tu != null)
        {
            Destroy(tu);
        }
        // The talent tutorial is over: the main screen shows its next step (the summon).
        if ((int)GameManager.Tutorial == 20 && (int)GameManager.TutorialNoSave == 10)
        {
            GameManager.TutorialNoSave = 0;
        }
        if (_Main != null)
        {
            _Main.SetTutorial();
        }
        Destroy(gameObject);
    }

    /// <summary>Tutorial: the first attack talent is shown and learnt, the hand moves to the way out.</summary>
    public void TutorialUpgrade()
    {
        ShowInfoTalent(0, 0, -1, -1, 1, null);
        OnclickUpgrade();
        ShowHandTutorial(btnQuit);
    }

    /// <summary>Tutorial: the talent step is done; the hand goes and the trees close.</summary>
    public void TutorialQuit()
    {
        OnclickCloseInfo();
        OnclickBack();
    }
}
