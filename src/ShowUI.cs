/*
 * Opens pause/settings and new-monster panels as children of pointMid. Each ShowUIPause variant
 * instantiates the settings prefab loaded in Awake, gives its SystemSettingController one
 * mode-specific component taken from this same GameObject plus pointMid, then parents it; the
 * variants differ only in which field they fill. The new-monster prefab is loaded on first use and
 * cached in _newMonsterPrefab.
 */
using UnityEngine;

public class ShowUI : MonoBehaviour
{
	#region Public Fields

	public Transform pointMid;

	#endregion

	#region Private Fields

	/// <summary>
	/// Loaded once in Awake, so the ShowUIPause methods rely on Awake having run.
	/// </summary>
	private GameObject _settingPrefab = null;
	private GameObject _newMonsterPrefab = null;
	#endregion

	#region Animation/Lifecycle

	private void Awake()
	{
		if (_settingPrefab == null)
		{
			_settingPrefab = Resources.Load<GameObject>("UIGP/systemSetting");
		}
	}
	#endregion

	#region Public Methods

	public void ShowUIPauseBossEvent()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		// GetComponent returns null if this GameObject lacks a UIBossEvent, leaving the
		// controller's field null.
		systemSettingController._UIBossEvent = this.GetComponent<UIBossEvent>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}
	public void ShowUIPauseWorldBoss()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIWorldBoss = this.GetComponent<UIWorldBoss>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}
	public void ShowUIPauseGoldDungeon()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIGoldDungeon = this.GetComponent<UIGoldDungeon>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}
	public void ShowUIPauseArena()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIArena = this.GetComponent<UIArena>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}
	public void ShowUIPauseDeadCity()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIDeadCity = this.GetComponent<DeadCityGamePlay>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}
	public void ShowUIPauseArshaTower()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIArshaTower = this.GetComponent<UIArshaTower>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}
	public void ShowUIPauseChaoGate()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIChaoGate = this.GetComponent<UIChaoGateController>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}

	public void ShowUIPauseGamePlay()
	{
		var go = Instantiate(_settingPrefab);
		var systemSettingController = go.GetComponent<SystemSettingController>();
		systemSettingController._UIGamePlay = this.GetComponent<UIGamePlayTest>();
		systemSettingController.pointMid = pointMid;
		SetChild(go);
	}

	public void ShowNewMonster(int idMonster)
	{
		if (_newMonsterPrefab == null)
		{
			_newMonsterPrefab = Resources.Load<GameObject>("UIGP/NewMonster");
		}
		var go = Instantiate(_newMonsterPrefab);
		// The monster id is set after Instantiate, so Awake of an active prefab has already run
		// before idSkeleton holds it.
		go.GetComponent<NewMonster>().idSkeleton = idMonster;
		SetChild(go);
	}
	#endregion
	#region Private Methods

	private void SetChild(GameObject child)
	{
		// SetParent keeps world position by default, so local position and scale are reset
		// afterwards to center the panel on pointMid at unit scale.
		child.transform.SetParent(pointMid);
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
	}
	#endregion

}
