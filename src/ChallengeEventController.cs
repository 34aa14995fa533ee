/*
 * Each time the object is enabled, fills each MissionEvent slot with the mission from
 * DataController.ListMissionEvent whose idMission matches GameManager.idMissionEvent at that slot
 * index, then reorders the slot among its siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeEventController : MonoBehaviour
{
    public MissionEvent[] _missionEvent;
    private void OnEnable()
    {
        LoadMissionEvent();
    }

    private void LoadMissionEvent()
    {
        
        for (int i = 0; i < _missionEvent.Length; i++)
        {
            for (int j = 0; j < DataController.ListMissionEvent.Count; j++)
            {
                if (DataController.ListMissionEvent[j].idMission == GameManager.idMissionEvent[i])
                {
                    _missionEvent[i].SetMissionEvent(DataController.ListMissionEvent[j]);
                    // When starMission is 0 or less and progress has reached
                    // GameManager.maxprogressEvent for that id, the slot moves to the top. A
                    // positive starMission moves it to the bottom, and any other slot keeps its
                    // place. Slots are handled in order, so a later slot moved to the top ends up
                    // above earlier ones.
                    if (DataController.ListMissionEvent[j].starMission <= 0)
                    {
                        if (DataController.ListMissionEvent[j].progress >= GameManager.maxprogressEvent[DataController.ListMissionEvent[j].idMission])
                        {
                            _missionEvent[i].transform.SetAsFirstSibling();

                        }
                    }
                    else
                    {
                        _missionEvent[i].transform.SetAsLastSibling();
                    }

                }
            }
        }
    }
}
