/*
 * Shows the boss-event key count and opens the popup windows for this event. Start fills the key
 * label and hides each of the three battle buttons whose boss level has reached 5. The battle and
 * add-key handlers each load a prefab from Resources and place it under the event controller's
 * pointParent. The battle handler first records which boss was chosen in
 * GameManager.typeBossEvent.
 */
using UnityEngine;
using UnityEngine.UI;
public class KillBossEvent : MonoBehaviour {
public SystemEventController _systemEvent;
public Text _textKey;
public GameObject[] btnBattle;
void Start () {
Settext();
SetBtnBattle();
}
/// <summary>
/// Each button index matches one counter: btnBattle[0] goes with levelBossEvent1, and so on, so the
/// array needs at least three entries.
/// </summary>
void SetBtnBattle () {
if (GameManager.levelBossEvent1 >= 5){
btnBattle[0].SetActive(false);
}
if (GameManager.levelBossEvent2 >= 5){
btnBattle[1].SetActive(false);
}
if (GameManager.levelBossEvent3 >= 5){
btnBattle[2].SetActive(false);
}
}
public void Settext () {
_textKey.text = GameManager.key_KillBossEvent.ToString();
}
public void OnclickBattle (int idBtn) {
GameManager.typeBossEvent = idBtn;
GameObject _w = Instantiate(Resources.Load("SelectMap/WindowKillBoss")) as GameObject;
_w.transform.SetParent(_systemEvent.pointParent);
_w.transform.localScale = Vector3.one;
_w.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
_w.GetComponent<WindowKillBoss>().pointParent = _systemEvent.pointParent;
}
/// <summary>
/// The buy window gets this instance through _killBoss, and Settext is public and re-reads the key
/// count.
/// </summary>
public void OnclickAddKey () {
GameObject _w = Instantiate(Resources.Load("SelectMap/BuyKeyBossEvent")) as GameObject;
_w.transform.SetParent(_systemEvent.pointParent);
_w.transform.localScale = Vector3.one;
_w.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
_w.GetComponent<BuyKeyBossEvent>()._killBoss = this;
}
}
