/*
 * Registers talent levels with TalentManager. Each call names a talent set and a talent index: set
 * 0 reads the Atk level array, set 1 the Def array and set 2 the Support array. A level above zero
 * is passed on as level minus one. The arena path does this twice, tagging the local team with 0
 * using GameManager's arrays and the opposing team with 1 using arrays passed in.
 */
using TelraNor.Util;
using UnityEngine;
using Framework.Character;
using Framework.Talent;
using DarkTonic.MasterAudio;
using CodeStage.AntiCheat.ObscuredTypes;

public class SetTalent : MonoBehaviour
{
    public void SetTalentHeroes(GameObject[] _allheroes)
    {
        // Only these thirteen set/talent pairs are applied; talents not listed are ignored even if
        // they have a level.
        AddTalent(0, 2);
        AddTalent(0, 3);
        AddTalent(0, 4);
        AddTalent(0, 5);
        AddTalent(0, 10);
        AddTalent(0, 11);
        AddTalent(0, 13);

        AddTalent(1, 9);
        AddTalent(1, 10);

        AddTalent(2, 4);
        AddTalent(2, 5);
        AddTalent(2, 6);
        AddTalent(2, 10);
    }
    /// <summary>
    /// Both teams go through the same nine pairs, which are a subset of the thirteen used by
    /// SetTalentHeroes.
    /// </summary>
    public void SetTalentHeroesArena(ObscuredInt[] _talentatk, ObscuredInt[] _talentdef, ObscuredInt[] _talentsupport)
    {
        AddTalentMyTeam();
        AddTalentYourTeam(_talentatk, _talentdef, _talentsupport);
    }
    private void AddTalentMyTeam()
    {
        // Team id 0 marks the local team; AddTalentYourTeam tags the other side with 1.
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 3);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 4);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 5);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 10);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 11);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 13);

        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 1, 9);

        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 2, 5);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 2, 10);
    }
    private void AddTalentYourTeam(ObscuredInt[] _talentatk, ObscuredInt[] _talentdef, ObscuredInt[] _talentsupport)
    {
        // Each passed array must be long enough for the indices used here: at least 14 attack, 10
        // defense and 11 support entries.
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 3);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 4);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 5);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 10);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 11);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 13);
        
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 1, 9);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 2, 5);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 2, 10);
    }
    #region -----Private Method-----
    /// <summary>
    /// Stored levels are one-based, with 0 meaning not learned: a stored 3 is passed as 2, and a
    /// stored 0 adds nothing. A setId other than 0, 1 or 2 matches no case and does nothing.
    /// </summary>
    private void AddTalent(ObscuredInt setId, ObscuredInt talentId)
    {
        switch ((int)setId)
        {
            case 0:
                if ((int)GameManager.levelTalentAtkFake[(int)talentId] > 0)
                {
                    TalentManager.Instance.AddTalent((int)setId, (int)talentId, (int)GameManager.levelTalentAtkFake[(int)talentId] - 1);
                }
                break;
            case 1:
                if ((int)GameManager.levelTalentDefFake[(int)talentId] > 0)
                {
                    TalentManager.Instance.AddTalent((int)setId, (int)talentId, (int)GameManager.levelTalentDefFake[(int)talentId] - 1);
                }
                break;
            case 2:
                if ((int)GameManager.levelTalentSupportFake[(int)talentId] > 0)
                {
                    TalentManager.Instance.AddTalent((int)setId, (int)talentId, (int)GameManager.levelTalentSupportFake[(int)talentId] - 1);
                }
                break;
        }
    }
    /// <summary>
    /// Follows the same rules as AddTalent, but forwards the team id to TalentManager's team-aware
    /// overload so levels are registered per team.
    /// </summary>
    private void AddTalentArena(ObscuredInt teamId, ObscuredInt[] atk,
        ObscuredInt[] def, ObscuredInt[] support, ObscuredInt setId, ObscuredInt talentId)
    {
        switch ((int)setId)
        {
            case 0:
                if ((int)atk[(int)talentId] > 0)
                {
                    TalentManager.Instance.AddTalent((int)teamId, (int)setId, (int)talentId, (int)atk[(int)talentId] - 1);
                }
                break;
            case 1:
                if ((int)def[(int)talentId] > 0)
                {
                    TalentManager.Instance.AddTalent((int)teamId, (int)setId, (int)talentId, (int)def[(int)talentId] - 1);
                }
                break;
            case 2:
                if ((int)support[(int)talentId] > 0)
                {
                    TalentManager.Instance.AddTalent((int)teamId, (int)setId, (int)talentId, (int)support[(int)talentId] - 1);
                }
                break;
        }
    }
    #endregion
}
