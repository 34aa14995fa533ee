/*
 * Plain serializable containers that JsonUtility turns into and out of JSON; DataController's
 * stage helpers fill BonusData with five BonusInfo entries and CupData with four CupInfo cards.
 */
using UnityEngine;

[System.Serializable]
public class MissionMainSystem
{
	public int id;
	public System.Collections.Generic.List<MissionMain> listMission = new System.Collections.Generic.List<MissionMain> ();
}

[System.Serializable]
public class BonusData
{
	public BonusInfo[] bonus;
}

[System.Serializable]
public class BonusInfo
{
	public int gold;
	public int soul;
}

[System.Serializable]
public class CupData
{
	public CupInfo[] cup;
}

[System.Serializable]
public class CupInfo
{
	public int id;
	public int type;
	/// <summary>
	/// In the stage cups, this is the card's amount, already scaled by stage and tier.
	/// </summary>
	public int value;
}

[System.Serializable]
public class InfoAllStage
{
	public InfoPerStage[] Info;
}

[System.Serializable]
public class InfoPerStage
{
	public int id;
	public int expEnemy;
	public int energy;
}
