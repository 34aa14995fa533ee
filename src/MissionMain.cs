/*
 * Stores one mission's id, type, star value, progress and receive value in obscured anti-cheat
 * types in MissionMain, and in plain int and float in MissionMainObs. The Create and CreateList
 * overloads copy between the two shapes field by field through implicit conversions and always
 * return new objects.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

[Serializable]
public class MissionMain {

    public ObscuredInt idMission;
    public ObscuredInt typeMission;
    public ObscuredInt starMission;
    public ObscuredFloat progress;
    public ObscuredInt receive;

    /// <summary>
    /// One conversion per element, in the same order. An empty list gives an empty list.
    /// </summary>
    public static List<MissionMain> CreateList(List<MissionMainObs> _missionMainObs)
    {
        List<MissionMain> newmissionMain = new List<MissionMain>();
        for(int i = 0; i < _missionMainObs.Count; i++)
        {
            newmissionMain.Add(Create(_missionMainObs[i]));
        }
        return newmissionMain;
    }
    public static List<MissionMainObs> CreateList(List<MissionMain> _missionMainObs)
    {
        List<MissionMainObs> newmissionMain = new List<MissionMainObs>();
        for (int i = 0; i < _missionMainObs.Count; i++)
        {
            newmissionMain.Add(Create(_missionMainObs[i]));
        }
        return newmissionMain;
    }

    /// <summary>
    /// progress arrives as an int and is cast to float. For example, Create(3, 1, 2, 40, 0) stores
    /// progress 40f, so a fractional value such as 40.5 can only come in through the plain-record
    /// overload.
    /// </summary>
    public static MissionMain Create(int idMission, int typeMission, int starMission, int progress, int receive){
        return new MissionMain{
            idMission =idMission,
            typeMission =typeMission,
            starMission =starMission,
            progress = (float)progress,
            receive = receive
        };
    }
    public static MissionMain Create(MissionMainObs missionMain)
    {
        return new MissionMain
        {
            idMission = missionMain.idMission,
            typeMission = missionMain.typeMission,
            starMission = missionMain.starMission,
            progress = missionMain.progress,
            receive = missionMain.receive
        };
    }
    public static MissionMainObs Create(MissionMain missionMain)
    {
        return new MissionMainObs
        {
            idMission = missionMain.idMission,
            typeMission = missionMain.typeMission,
            starMission = missionMain.starMission,
            progress = missionMain.progress,
            receive = missionMain.receive
        };
    }
}
[Serializable]
public class MissionMainObs
{
    public int idMission;
    public int typeMission;
    public int starMission;
    public float progress;
    public int receive;
    /// <summary>
    /// Returns a MissionMain, not a MissionMainObs, and casts progress from int to float like the
    /// factory above.
    /// </summary>
    public static MissionMain Create(int idMission, int typeMission, int starMission, int progress, int receive)
    {
        return new MissionMain
        {
            idMission = idMission,
            typeMission = typeMission,
            starMission = starMission,
            progress = (float)progress,
            receive = receive
        };
    }
}
