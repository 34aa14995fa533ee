/*
 * Sets up a button that points the player to where a material can be obtained. SetText or
 * SetTextAwekening stores a stage id and a type, greys out or enables the button by comparing
 * stage progress counters in GameManager, and writes a localized label. The click handlers branch
 * on that stored type, so one of the setters must run before a click. OnclickMySelf hands work to
 * SystemCraftAndUpgrade, while OnclickMySelfAwekening routes to SystemHeroController.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class BtnWayGainMaterial : MonoBehaviour
{
	private int _idStage;
	private int _type;
	/// <summary>
	/// Difficulty written to GameManager on a type 0 click: 0 for a normal stage, 1 where Hard and
	/// Hell are offered, 2 for Hell only.
	/// </summary>
	private int key_EasyHardHell;
	public SystemCraftAndUpgrade _systemCraft;
	public SystemHeroController _systemHr;
	public Text _textStage;
	public Image _img;
	public Material _materialGray;
	public void SetText(int idStage, int type)
	{
		_idStage = idStage;
		_type = type;
		// Stages are grouped twelve per map with 1-based ids: idStage 13 gives map 2, stage 1, and
		// idStage 24 gives map 2 with remainder 0, which becomes stage 12.
		int idNumberMap = (_idStage - 1) / 12 + 1;
		int idNumberStage = (_idStage) % 12;
		if (idNumberStage == 0)
		{
			idNumberStage = 12;
		}
		switch (_type)
		{
			case 0:
				// The twelfth stage of a map checks Hell progress, the others Easy progress; the
				// button opens once progress reaches the previous stage, so idStage 5 needs a
				// counter of at least 4.
				if (idNumberStage != 12)
				{
					if (GameManager.key_stageEasy < _idStage - 1)
					{
						LockButton();
					}
					else
					{
						OpenButton();
					}
					key_EasyHardHell = 0;
					_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Map") + " " + idNumberMap + " - " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Stage") + " " + idNumberStage + "\n (" + I2.Loc.ScriptLocalization.Get("UIText/txt_Button_Normal") + ")";
				}
				else
				{
					if (GameManager.key_stageHell < _idStage - 1)
					{
						LockButton();
					}
					else
					{
						OpenButton();
					}
					key_EasyHardHell = 2;
					_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Map") + " " + idNumberMap + " - " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Stage") + " " + idNumberStage + "\n (" + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hell") + ")";
				}
				break;
			case 1:
				// Ids below 3 unlock after twelve Easy stages and offer Hard and Hell; higher ids
				// need twelve Hard stages and offer Hell only.
				if (_idStage < 3)
				{
					if (GameManager.key_stageEasy < 12)
					{
						LockButton();
					}
					else
					{
						OpenButton();
					}
					key_EasyHardHell = 1;
					_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_AnyStage") + "\n (" + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hard")+", "+I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hell")+")";
				}
				else
				{
					if (GameManager.key_stageHard < 12)
					{
						LockButton();
					}
					else
					{
						OpenButton();
					}
					key_EasyHardHell = 2;
					_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_AnyStage") + "\n (" + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hell") + ")";
				}
				break;
			case 2:
				if (_idStage == 0)
				{
					if (GameManager.key_stageEasy < 12)
					{
						LockButton();
					}
					else
					{
						OpenButton();
					}
					key_EasyHardHell = 1;
					_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_AnyStage") + "\n (" + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hard")+", "+I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hell")+ ")";
				}
				else
				{
					if (GameManager.key_stageHard < 12)
					{
						LockButton();
					}
					else
					{
						OpenButton();
					}
					key_EasyHardHell = 2;
					_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_AnyStage") + "\n (" + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hell") + ")";
				}
				break;
		}
	}
	public void SetTextAwekening(int type)
	{
		_type = type;
		switch (_type)
		{
			case 0:
				if (GameManager.key_stageEasy < 12)
				{
					LockButton();
				}
				else
				{
					OpenButton();
				}
				key_EasyHardHell = 1;
				_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_AnyStage") +"\n ("+I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hard")+ ","+I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Hell")+")";
				break;
			case 1:
				if (GameManager.key_stageEasy < 12)
				{
					LockButton();
				}
				else
				{
					OpenButton();
				}
				_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_ChaoGate");
				break;
			case 2:
				_textStage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_SummonRelic");
				break;
		}
	}
	/// <summary>
	/// Greying the image and turning off its raycast target makes clicks pass through; OpenButton
	/// undoes both.
	/// </summary>
	void LockButton()
	{
		_img.material = _materialGray;
		_img.raycastTarget = false;
	}
	void OpenButton()
	{
		_img.material = null;
		_img.raycastTarget = true;
	}
	/// <summary>
	/// Only type 0 picks a concrete stage, stored 0-based with the difficulty chosen in SetText;
	/// other types clear indexPickStage to -1 and hand a new loading prefab to the craft system.
	/// </summary>
	public void OnclickMySelf()
	{
		if (_type == 0)
		{
			GameManager.key_EasyHardHelll = key_EasyHardHell;
			GameManager.indexPickStage = _idStage - 1;
			_systemCraft.ShowDialogWindowStage(_idStage);
		}
		else
		{
			GameManager.indexPickStage = -1;
			GameObject _child = Instantiate(Resources.Load("SelectMap/LoadingFlash")) as GameObject;
			_systemCraft.SetChild(_child);
		}
	}

	/// <summary>
	/// Types follow SetTextAwekening: 0 spawns the loading prefab, 1 opens the Chao Gate, anything
	/// else summons.
	/// </summary>
	public void OnclickMySelfAwekening()
	{
		if (_type == 0)
		{
			GameObject _child = Instantiate(Resources.Load("SelectMap/LoadingFlash")) as GameObject;
			_systemHr.SetChild(_child);
		}
		else if (_type == 1)
		{
			_systemHr.LoadChaoGate();
		}
		else
		{
			_systemHr.OnclickSummon();
		}
	}
}
