/*
 * Shows a reward popup whose board scales up from zero over 0.25 seconds. SetBonus fills in a
 * single reward whose look depends on a type code. The two multi methods clear the single view and
 * add one icon per reward under _posRewards. The id and count arrays must be the same length,
 * since both are read with the same index. Only SetBonusMulti also calls GameManager.GetYourReward
 * with those rewards. OnclickOk destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class NotificeRewardGeneral : MonoBehaviour {
public GameObject Board;
public GameObject Item;
public GameObject Genling;
public GameObject bgMaterial;
public Image ImageBonus;
public Image ImageItem;
public Image ImageSoul;
public Text textBonus;
public Sprite[] spriteBonus;
public Transform _posRewards;
public GameObject _rewardSingle;
void Start () {
Board.transform.localScale = new Vector3(0,0,0);
Board.transform.DOScale(1,0.25f).SetEase(Ease.Linear);
}
public void SetBonusMulti (int[] id, int[] count) {
_rewardSingle.SetActive(false);
for (int i = 0; i < id.Length; i++)
{
// The prefab path is built from the id, so id 15 loads "_MaterialShow/icon15".
GameObject _mater = Instantiate(Resources.Load("_MaterialShow/icon"+id[i]), _posRewards) as GameObject;
_mater.transform.parent = _posRewards;
_mater.transform.localScale = Vector3.one;
_mater.GetComponent<IconMaterial>().SetInfo(id[i],count[i], true);
}
GameManager.GetYourReward(id, count, transform.root);
}
public void SetBonus (int type,int number,string nameItem) {
_rewardSingle.SetActive(true);
// Types 0–17, 20 and 21 use the material frame. Type 18 shows an item image loaded by name, and
// type 19 shows the Genling object. Any other type changes nothing.
if(type < 18 || type == 20 || type == 21){
bgMaterial.SetActive(true);
Item.SetActive(false);
Genling.SetActive(false);
if(type < 4){
// Types 0–3 are drawn at 0.35 scale after SetNativeSize. All other material types stay at full
// scale.
ImageBonus.transform.localScale = new Vector3(0.35f ,0.35f ,0.35f);
}
else {
ImageBonus.transform.localScale = new Vector3(1 ,1 ,1);
}
if(type == 20){
// Types 20 and 21 are past the direct index range and map to sprites 18 and 19. Type 21 also loads
// a soul image named by nameItem.
ImageBonus.sprite = spriteBonus[18];
}
else if(type == 21)
{
ImageBonus.sprite = spriteBonus[19];
ImageSoul.gameObject.SetActive(true);
Sprite _spImage = Resources.Load<Sprite>("ImageSoulHeroes/"+nameItem);
ImageSoul.sprite = _spImage;
ImageSoul.SetNativeSize();
}
else
{
ImageBonus.sprite = spriteBonus[type];
}
ImageBonus.SetNativeSize();
textBonus.text = "x" + number.ToString();
}
else if(type == 18)
{
Sprite _spImage = Resources.Load<Sprite>("ImageItem/"+nameItem);
ImageItem.sprite = _spImage;
ImageItem.SetNativeSize();
bgMaterial.SetActive(false);
Item.SetActive(true);
Genling.SetActive(false);
}
else if(type == 19)
{
Genling.SetActive(true);
bgMaterial.SetActive(false);
Item.SetActive(false);
}
}
public void SetMultiBonus (int[] id, int[] number) {
_rewardSingle.SetActive(false);
for (int i = 0; i < id.Length; i++)
{
GameObject _mater = Instantiate(Resources.Load("_MaterialShow/icon"+id[i]), _posRewards) as GameObject;
_mater.transform.parent = _posRewards;
_mater.transform.localScale = Vector3.one;
_mater.GetComponent<IconMaterial>().SetInfo(id[i], number[i], true);
}
}
public void OnclickOk () {
Destroy(gameObject);
}
}
