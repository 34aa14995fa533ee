using System;

/// <summary>
/// A player's save as SaveDataUser.php?GetUserData returns it (read with JsonUtility). Every
/// field is text: the lists and records are JSON of their own, isBlock is a number.
/// </summary>
[Serializable]
public class UserGetData
{
    public string userID;
    public string userName;
    public string version;
    public string isBlock;
    public string standardData;
    public string itemBags;
    public string heroInfo;
    public string missionSystem;
    public string missionDaily;
    public string itemRefresh;
    public string listMissionEvent;
    public string newMonster;
    public string eventSpecial;
    public string listSkinHeroes;
}
