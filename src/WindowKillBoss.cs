/*
 * Builds the event boss window from GameManager state: the key count, the boss's remaining health
 * as a percent and a bar, the reward icons for the boss level, and the boss portrait. It then
 * slides its panels in. Event type 0, 1 or 2 picks which level and health store is read. Start
 * spends one key and loads the Loading scene only when a key is left and a hero is placed. Back
 * slides the panels out and destroys the window, and the hero editor it opens is handed a
 * reference to this window.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WindowKillBoss : MonoBehaviour
{
	public Transform pointParent;

	public Transform _posRewards;

	private GameObject systemHero;

	public Text TextKey;

	public Text textPercentHPBoss;

	public RectTransform left;

	public RectTransform right;

	public RectTransform top;

	public PickHero _pickHero;

	public Image IconBoss;

	public Image clipHpBoss;

	private int idHr;

	/// <summary>
	/// Full health for boss levels 0 to 4. All three event types share it as the divisor for the
	/// percent and the bar.
	/// </summary>
	private float[] hpMaxBoss = new float[]
	{
		1700000f,
		4500000f,
		9000000f,
		15000000f,
		30000000f
	};

	/// <summary>
	/// Hero icon id shown as the boss for each level of event type 0. idhr2 and idhr3 do the same
	/// for types 1 and 2.
	/// </summary>
	private int[] idhr1 = new int[]
	{
		5,
		4,
		11,
		0,
		1
	};

	private int[] idhr2 = new int[]
	{
		8,
		12,
		3,
		10,
		2
	};

	private int[] idhr3 = new int[]
	{
		7,
		13,
		9,
		14,
		6
	};

	private void Start()
	{
		this.SetText();
		this.ShowBonusBoss();
		this.SetAvatarHero();
		this.AnimWhenStart();
	}

	/// <summary>
	/// Picks the portrait by level for the current event type and loads
	/// IconHero/iconHero-&lt;id&gt;. For any other type, idHr keeps its last value, which is 0 at
	/// first. SetNativeSize matches the image to the sprite's pixel size.
	/// </summary>
	private void SetAvatarHero()
	{
		switch (GameManager.typeBossEvent)
		{
		case 0:
			this.idHr = this.idhr1[(int)GameManager.levelBossEvent1];
			break;
		case 1:
			this.idHr = this.idhr2[(int)GameManager.levelBossEvent2];
			break;
		case 2:
			this.idHr = this.idhr3[(int)GameManager.levelBossEvent3];
			break;
		}
		Sprite sprite = Resources.Load<Sprite>("IconHero/iconHero-" + this.idHr);
		this.IconBoss.sprite = sprite;
		this.IconBoss.SetNativeSize();
	}

	private void ShowBonusBoss()
	{
		switch (GameManager.typeBossEvent)
		{
		case 0:
			// Health is cast to int and divided by the level's maximum: 850000 of 1700000 gives
			// 0.5, so the text reads 50%. Any result that rounds below 1, zero health included,
			// shows as 1%.
			if (Mathf.RoundToInt((int)GameManager.HPBossEvent1[(int)GameManager.levelBossEvent1] / this.hpMaxBoss[(int)GameManager.levelBossEvent1] * 100f) < 1)
			{
				this.textPercentHPBoss.text = "1%";
			}
			else
			{
				this.textPercentHPBoss.text = Mathf.RoundToInt((int)GameManager.HPBossEvent1[(int)GameManager.levelBossEvent1] / this.hpMaxBoss[(int)GameManager.levelBossEvent1] * 100f) + "%";
			}
			// The bar uses the unrounded ratio, so it can look empty while the text reads 1%.
			this.clipHpBoss.fillAmount = (int)GameManager.HPBossEvent1[(int)GameManager.levelBossEvent1] / this.hpMaxBoss[(int)GameManager.levelBossEvent1];
			// Each level passes item ids, with counts at the same index, to ShowBonusMulti. The
			// ids stay the same and only the counts rise with level.
			switch (GameManager.levelBossEvent1)
			{
			case 0:
				this.ShowBonusMulti(new int[]
				{
					0,
					2
				}, new int[]
				{
					10000,
					420
				});
				break;
			case 1:
				this.ShowBonusMulti(new int[]
				{
					0,
					2
				}, new int[]
				{
					20000,
					848
				});
				break;
			case 2:
				this.ShowBonusMulti(new int[]
				{
					0,
					2
				}, new int[]
				{
					30000,
					1266
				});
				break;
			case 3:
				this.ShowBonusMulti(new int[]
				{
					0,
					2
				}, new int[]
				{
					60200,
					1833
				});
				break;
			case 4:
				this.ShowBonusMulti(new int[]
				{
					0,
					2
				}, new int[]
				{
					104100,
					2911
				});
				break;
			}
			break;
		case 1:
			// Same calculation as type 0, read from HPBossEvent2 at levelBossEvent2.
			if (Mathf.RoundToInt((int)GameManager.HPBossEvent2[(int)GameManager.levelBossEvent2] / this.hpMaxBoss[(int)GameManager.levelBossEvent2] * 100f) < 1)
			{
				this.textPercentHPBoss.text = "1%";
			}
			else
			{
				this.textPercentHPBoss.text = Mathf.RoundToInt((int)GameManager.HPBossEvent2[(int)GameManager.levelBossEvent2] / this.hpMaxBoss[(int)GameManager.levelBossEvent2] * 100f) + "%";
			}
			this.clipHpBoss.fillAmount = (int)GameManager.HPBossEvent2[(int)GameManager.levelBossEvent2] / this.hpMaxBoss[(int)GameManager.levelBossEvent2];
			// Three items share one count, which rises from 35 at level 0 to 341 at level 4.
			switch (GameManager.levelBossEvent2)
			{
			case 0:
				this.ShowBonusMulti(new int[]
				{
					150,
					151,
					152
				}, new int[]
				{
					35,
					35,
					35
				});
				break;
			case 1:
				this.ShowBonusMulti(new int[]
				{
					150,
					151,
					152
				}, new int[]
				{
					102,
					102,
					102
				});
				break;
			case 2:
				this.ShowBonusMulti(new int[]
				{
					150,
					151,
					152
				}, new int[]
				{
					156,
					156,
					156
				});
				break;
			case 3:
				this.ShowBonusMulti(new int[]
				{
					150,
					151,
					152
				}, new int[]
				{
					211,
					211,
					211
				});
				break;
			case 4:
				this.ShowBonusMulti(new int[]
				{
					150,
					151,
					152
				}, new int[]
				{
					341,
					341,
					341
				});
				break;
			}
			break;
		case 2:
			// Type 2 repeats the calculation on HPBossEvent3 at levelBossEvent3.
			if (Mathf.RoundToInt((int)GameManager.HPBossEvent3[(int)GameManager.levelBossEvent3] / this.hpMaxBoss[(int)GameManager.levelBossEvent3] * 100f) < 1)
			{
				this.textPercentHPBoss.text = "1%";
			}
			else
			{
				this.textPercentHPBoss.text = Mathf.RoundToInt((int)GameManager.HPBossEvent3[(int)GameManager.levelBossEvent3] / this.hpMaxBoss[(int)GameManager.levelBossEvent3] * 100f) + "%";
			}
			this.clipHpBoss.fillAmount = (int)GameManager.HPBossEvent3[(int)GameManager.levelBossEvent3] / this.hpMaxBoss[(int)GameManager.levelBossEvent3];
			// Three items share one count, from 10 at level 0 up to 40 at level 4.
			switch (GameManager.levelBossEvent3)
			{
			case 0:
				this.ShowBonusMulti(new int[]
				{
					103,
					104,
					105
				}, new int[]
				{
					10,
					10,
					10
				});
				break;
			case 1:
				this.ShowBonusMulti(new int[]
				{
					103,
					104,
					105
				}, new int[]
				{
					15,
					15,
					15
				});
				break;
			case 2:
				this.ShowBonusMulti(new int[]
				{
					103,
					104,
					105
				}, new int[]
				{
					20,
					20,
					20
				});
				break;
			case 3:
				this.ShowBonusMulti(new int[]
				{
					103,
					104,
					105
				}, new int[]
				{
					30,
					30,
					30
				});
				break;
			case 4:
				this.ShowBonusMulti(new int[]
				{
					103,
					104,
					105
				}, new int[]
				{
					40,
					40,
					40
				});
				break;
			}
			break;
		}
	}

	private void AnimWhenStart()
	{
		// Slides top, left and right to their shown positions over 0.5 s. AnimEnd sends them back
		// out.
		this.top.DOAnchorPosY(469f, 0.5f, false).SetEase(Ease.OutSine);
		this.left.DOAnchorPosX(-420f, 0.5f, false).SetEase(Ease.OutSine);
		this.right.DOAnchorPosX(520f, 0.5f, false).SetEase(Ease.OutSine);
	}

	private void AnimEnd()
	{
		this.top.DOAnchorPosY(700f, 0.25f, false).SetEase(Ease.Linear);
		this.left.DOAnchorPosX(-1600f, 0.25f, false).SetEase(Ease.Linear);
		// All three tweens last 0.25 s, so destroying on the right panel's completion also waits
		// for the other two.
		this.right.DOAnchorPosX(1600f, 0.25f, false).SetEase(Ease.Linear).OnComplete(new TweenCallback(this.DestroyObject));
	}

	private void DestroyObject()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void ShowBonusMulti(int[] id, int[] number)
	{
		for (int i = 0; i < id.Length; i++)
		{
			// id and number are parallel: the prefab _MaterialShow/icon<id> is placed under
			// _posRewards and given its count, so number needs at least as many entries as id.
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("_MaterialShow/icon" + id[i]), this._posRewards) as GameObject;
			gameObject.transform.parent = this._posRewards;
			gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			gameObject.GetComponent<IconMaterial>().SetInfo(id[i], number[i], true);
		}
	}

	private void SetText()
	{
		this.TextKey.text = GameManager.key_KillBossEvent.ToString();
	}

	public void OnclickStart()
	{
		// A key is required. With keys but no hero in the battle slots, _pickHero.OnclickHero(0)
		// is called instead and no key is spent.
		if (GameManager.key_KillBossEvent > 0)
		{
			if (this.checkNumberHeroBattle() == 0)
			{
				this._pickHero.OnclickHero(0);
			}
			else
			{
				// This is the only place a key is spent, before indexLoading is set to 8 and the
				// Loading scene replaces this one.
				GameManager.key_KillBossEvent -= 1;
				GameManager.indexLoading = 8;
				SceneManager.LoadScene("Loading");
			}
		}
		else
		{
			AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey"), 0, 0, this.pointParent);
		}
	}

	/// <summary>
	/// Counts the battle slots that hold a hero, where -1 marks an empty slot.
	/// </summary>
	private int checkNumberHeroBattle()
	{
		int result = 0;
		for (int i = 0; i < GameManager.heroesBattle.Length; i++)
		{
			if (GameManager.heroesBattle[i] != -1)
			{
				result = ++result;
			}
		}
		return result;
	}

	public void OnclickModify()
	{
		// The prefab is loaded once and reused on later clicks.
		if (this.systemHero == null)
		{
			this.systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.systemHero);
		SystemHeroController component = gameObject.GetComponent<SystemHeroController>();
		// The new editor is given this window and pointParent before it is parented and shown.
		component._wdKillBoss = this;
		component.pointParent = this.pointParent;
		this.SetChild(gameObject);
	}

	private void SetChild(GameObject child)
	{
		// Resets the transform after reparenting so the child sits centred on pointParent at unit
		// scale.
		child.transform.SetParent(this.pointParent);
		child.transform.localScale = Vector3.one;
		child.transform.localPosition = Vector3.zero;
		child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		child.SetActive(true);
	}

	public void OnclickBack()
	{
		this.AnimEnd();
	}

	/// <summary>
	/// Refreshes the team power and the hero boxes through the picker.
	/// </summary>
	public void SetAgainPower()
	{
		this._pickHero.SetPowerTeam();
		this._pickHero.SetBoxHeroAgain();
	}

	public void SetSkeletonAgain()
	{
		this._pickHero.SetSkeletonStart();
	}
}
