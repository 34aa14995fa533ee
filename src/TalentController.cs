/*
 * Shows one talent node of a skill tree. typetalent picks which GameManager level array is read at
 * idtalent: attack, defence or support. Above zero, the node uses its normal material and shows
 * its connector; otherwise it turns grey and hides the connector. A click hands the node's id,
 * prerequisites, required level and own object to the skill tree controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalentController : MonoBehaviour {
    public int idtalent; // id of this talent
    public int typetalent; // 0 atk, 1 def, 2 support
    public int condition1; // id talent 1 has collected when learn this talent
    public int condition2; //id talent 2 has collected when learn this talent
    public int levelrequied; // level reguied to learn this talent
    public Material Gray;
    public SystemSkillTreeController _SkillTree;
    public GameObject connectTalent;
    public Text textProgress;
    Image ImageTalent;
    void Start () {
        SetSprite();
	}

    public void SetSprite() {
        // Looked up on every call, so SetSprite can be rerun after a level changes.
        ImageTalent = this.GetComponent<Image>();
        switch (typetalent) {
            case 0:
                if (GameManager.levelTalentAtk[idtalent] > 0) {
                    // A null material makes the Image use its default rendering, which undoes the
                    // grey.
                    ImageTalent.material = null;
                    connectTalent.SetActive(true);
                }
                else {
                    ImageTalent.material = Gray;
                    connectTalent.SetActive(false);
                }
                // Shows the level out of a fixed maximum, e.g. level 2 gives "2 / 3". A typetalent
                // outside 0 to 2 leaves the node unchanged.
                textProgress.text = GameManager.levelTalentAtk[idtalent] + " / 3";
                break;
            case 1:
                if (GameManager.levelTalentDef[idtalent] > 0) {
                    ImageTalent.material = null;
                    connectTalent.SetActive(true);
                }
                else {
                    ImageTalent.material = Gray;
                    connectTalent.SetActive(false);
                }
                textProgress.text = GameManager.levelTalentDef[idtalent] + " / 3";
                break;
            case 2:
                if (GameManager.levelTalentSupport[idtalent] > 0) {
                    ImageTalent.material = null;
                    connectTalent.SetActive(true);
                }
                else {
                    ImageTalent.material = Gray;
                    connectTalent.SetActive(false);
                }
                textProgress.text = GameManager.levelTalentSupport[idtalent] + " / 3";
                break;
        }
    }

    // use button
    public void OnclickMySefl() {
        _SkillTree.ShowInfoTalent(idtalent, typetalent, condition1, condition2, levelrequied, this.gameObject);
    }

}
