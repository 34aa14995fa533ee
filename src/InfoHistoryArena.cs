/*
 * Holds one record of twelve public fields, all assigned from the constructor in parameter order,
 * with no behaviour, validation or defaults, so callers must supply every value and string fields
 * keep whatever they are given, null included.
 */
using UnityEngine;

public class InfoHistoryArena
{
    public int idBattle;
    public string idComperit;
    public string name;
    public int pointChange;
    public int star;
    public int levelTeam;
    public int power;
    public string teamInfo;
    public string country;
    public string avatar;
    /// <summary>
    /// victory and isAttack are plain ints rather than bools, so any integer passed in is stored
    /// unchanged.
    /// </summary>
    public int victory;
    public int isAttack;

    public InfoHistoryArena(int idBattle , string idComperit , string name , int pointChange , int star , int levelTeam, int power, string teamInfo, string country, string avatar , int victory, int isAttack)
    {
        this.idBattle = idBattle;
        this.idComperit = idComperit;
        this.name = name;
        this.pointChange = pointChange;
        this.star = star;
        this.levelTeam = levelTeam;
        this.power = power;
        this.teamInfo = teamInfo;
        this.country = country;
        this.avatar = avatar;
        this.victory = victory;
        this.isAttack = isAttack;
    }
}
