/*
 * Drives the battle skill bar for the player actor: icons and button locks come from hero data,
 * and cooldown overlays follow both cast/interrupt messages and per-frame polling of the actor's
 * skills. InitPlayerMain must run first; until then SetClipSkill skips every actor.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework.Character;
using TelraNor.EventSystem;
using Framework.Skill;


public class SetSkillGamePlay : MonoBehaviour
{
	#region Public Fields
	public Button _btnAttack;
	public Button[] _allBtnSkill;
	public Image[] ImageSkill;
	public Image[] clipCoolDown;
	public Image ClipBlink;
	public Text TextBlink;
	public Text[] TextTimeSkill;



	public Material _Gray;
	#endregion

	#region Private Fields

	private GameObject _PlayerMain;
	#endregion
	/// <summary>
	/// Scanned each frame for the entry whose GameObject is _PlayerMain.
	/// </summary>
	public Actor[] _actors;

	#region Animation/Lifecycle
	void OnEnable()
	{
		Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
		Messenger.AddListener<Actor, BaseSkill>("intrr", OnInterruptSkill);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
		Messenger.RemoveListener<Actor, BaseSkill>("intrr", OnInterruptSkill);
	}
	/// <summary>
	/// Skill ids 0 to 2 double as indices into clipCoolDown and TextTimeSkill, so a cast by the
	/// player shows that slot's overlay at full fill at once.
	/// </summary>
	private void OnCastSkill(Actor caster, BaseSkill skill)
	{
		if (caster == null || caster.gameObject != _PlayerMain)
		{
			return;
		}
		if (skill.Id == 0 || skill.Id == 1 || skill.Id == 2)
		{
			// code vẽ cooldown ở đây
			var img = clipCoolDown[skill.Id];
			img.fillAmount = 1;
			img.gameObject.SetActive(true);
			TextTimeSkill[skill.Id].text = null;
		}
	}
	private void OnInterruptSkill(Actor caster, BaseSkill skill)
	{
		if (caster == null || caster.gameObject != _PlayerMain)
		{
			return;
		}
		if (skill.Id == 0 || skill.Id == 1 || skill.Id == 2)
		{
			// The overlay is hidden only if the interrupted skill did not enter cooldown.
			if (!skill.IsCooldowning)
				clipCoolDown[skill.Id].gameObject.SetActive(false);
		}
	}
	#endregion
	#region Public Methods
	public void SetIconSkill(int idHero)
	{
		var heroInfo = DataController.GetHeroByID(idHero);
		for (int i = 0; i < ImageSkill.Length; i++)
		{
			// Six icon numbers per hero: hero 2, slot 1 loads IconSkill/13.
			var spriteIcon = Resources.Load<Sprite>("IconSkill/" + (i + idHero * 6));
			ImageSkill[i].sprite = spriteIcon;
			// Level 0 skills are locked: button disabled, icon grayed.
			if (heroInfo.lvlSk[i] > 0)
			{
				_allBtnSkill[i].interactable = true;
				ImageSkill[i].material = null;
			}
			else
			{
				_allBtnSkill[i].interactable = false;
				ImageSkill[i].material = _Gray;
			}
		}
		var btnIcon = Resources.Load<Sprite>("ButtonAttack/BtnAtk-" + idHero);
		var btnanh = _btnAttack.GetComponent<Image>();
		btnanh.sprite = btnIcon;
		btnanh.SetNativeSize();

	}
	/// <summary>
	/// Same loading as SetIconSkill, but unlocks every slot whatever the hero's skill levels.
	/// </summary>
	public void ForceSetIconSkill(int idHero)
	{
		var heroInfo = DataController.GetHeroByID(idHero);
		for (int i = 0; i < ImageSkill.Length; i++)
		{
			var spriteIcon = Resources.Load<Sprite>("IconSkill/" + (i + idHero * 6));
			ImageSkill[i].sprite = spriteIcon;
			_allBtnSkill[i].interactable = true;
			ImageSkill[i].material = null;
		}
		var btnIcon = Resources.Load<Sprite>("ButtonAttack/BtnAtk-" + idHero);
		var btnanh = _btnAttack.GetComponent<Image>();
		btnanh.sprite = btnIcon;
		btnanh.SetNativeSize();

	}
	public void InitPlayerMain(GameObject _playerMain)
	{
		_PlayerMain = _playerMain;
	}
	#endregion
	#region Private Methods
	private void Update()
	{
		SetClipSkill();
	}

	private void SetClipSkill()
	{
		foreach (Actor actor in _actors)
		{
			if (actor != null)
			{
				if (_PlayerMain != null)
				{
					if (actor.gameObject == _PlayerMain)
					{
						for (int i = 0; i < 3; i++)
						{
							var skill = actor.SkillEngine.GetSkillById(i);
							// Cooldown 10 with 4 s left gives fillAmount 0.4, shrinking toward
							// ready; the label's index is the ceiling of the remaining time, so it
							// must fit Constants.NumberString1Digit.
							if (skill.RemainingCooldownTime < skill.Cooldown)
							{
								clipCoolDown[i].gameObject.SetActive(true);
								clipCoolDown[i].fillAmount =
								skill.RemainingCooldownTime / skill.Cooldown;

								TextTimeSkill[i].text = Constants.NumberString1Digit[Mathf.CeilToInt(skill.RemainingCooldownTime)];
							}
							else
							{
								// After cooldown ends the overlay stays while the skill is still
								// executing.
								if (!skill.IsExecuting)
									clipCoolDown[i].gameObject.SetActive(false);
							}

						}
						// Skill 6 feeds the blink widget, whose fill grows instead: Cooldown 10
						// with 4 s left gives 0.6.
						var skill2 = actor.SkillEngine.GetSkillById(6);
						if (skill2.RemainingCooldownTime < skill2.Cooldown)
						{
							TextBlink.gameObject.SetActive(true);
							ClipBlink.fillAmount =
							(skill2.Cooldown - skill2.RemainingCooldownTime) / skill2.Cooldown;
							TextBlink.text = Constants.NumberString1Digit[Mathf.CeilToInt(skill2.RemainingCooldownTime)];
						}
						else
						{

							TextBlink.gameObject.SetActive(false);
						}


					}
				}
			}
		}
	}
	/// <summary>
	/// Resets only skill 0 of _actors[0], whether or not that actor is the player.
	/// </summary>
	public void ResetCoolDown()
	{
		var actor = _actors[0];
		if (actor != null)
		{
			var skill = actor.SkillEngine.GetSkillById(0);
			skill.ResetCooldown();
		}
	}
	#endregion

}
