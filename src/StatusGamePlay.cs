/*
 * Turns status effects added to or removed from actors into EventManager events, and shows or
 * hides a set of GameObjects. OnEnable subscribes three handlers to the messenger and OnDisable
 * unsubscribes them, so handling only runs while the component is enabled. When a status is added,
 * the actor's team id and the status's exact type decide which events fire. Silence on the active
 * mode's main player object activates every object in silentSkills, and removing Silence from a
 * team-0 main player deactivates them. The active mode is the first non-null of the six UI
 * references, checked in declared order.
 */
using Framework.Character;
using Framework.Status;
using System;
using UnityEngine;

public class StatusGamePlay : MonoBehaviour
{
    /// <summary>
    /// Both handlers test these six references in this order and consult only the first non-null
    /// one for the main player, so any later references are not used for Silence handling.
    /// </summary>
    public UIGamePlayTest _UIGamePlay;
    public UIChaoGateController _UIChaoGate;
    public UIArena _UIArena;
    public DeadCityGamePlay _UIDeadCity;
    public UIArshaTower _UIArshaTower;
    public UIWorldBoss _UIWorldBoss;

    /// <summary>
    /// These objects are switched on together by SilentSkill and off together by EndSilentSkill; an
    /// empty array makes both methods do nothing.
    /// </summary>
    public GameObject[] silentSkills;

    private void OnEnable()
    {
        TelraNor.EventSystem.Messenger.AddListener<GameObject, BaseStatus>("ast", OnGetStatus);
        TelraNor.EventSystem.Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        TelraNor.EventSystem.Messenger.AddListener("shisc", OnShimonSouControl);
    }

    private void OnDisable()
    {
        // Removes the same handlers added in OnEnable, with matching keys and signatures, so no
        // messages reach this component while it is disabled.
        TelraNor.EventSystem.Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnGetStatus);
        TelraNor.EventSystem.Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        TelraNor.EventSystem.Messenger.RemoveListener("shisc", OnShimonSouControl);
    }

    void OnShimonSouControl()
    {
        if (_UIGamePlay != null)
        {
            // Fires only when the first battle hero id is 13 and idMissionSpecial is not -1;
            // otherwise the message has no effect.
            if (GameManager.heroesBattle[0] == 13 && GameManager.idMissionSpecial != -1)
                EventManager.TriggerEvent("MissionSpecial", 13, 1);
        }
    }

    void OnGetStatus(GameObject _obj, BaseStatus status)
    {
        // Every status check compares exact runtime types, so a subclass of Taunt, Stun, Shackle,
        // Silence or DreamShield would not match.
        Type type = status.GetType();
        Actor actor = _obj.GetComponent<Actor>();

        // Team-1 actors produce mission events only when _UIGamePlay is set; actors on any other
        // team go to the Silence and hero checks below.
        if (actor.TeamId == 1)
        {
            if (_UIGamePlay != null)
            {
                if (type == typeof(Taunt))
                {
                    EventManager.TriggerEvent("MissionSystem", 66, 1);
                    EventManager.TriggerEvent("DuelEnemy", null, null);
                    // For example, with heroesBattle[0] equal to 2 and idMissionSpecial equal to
                    // 5, a Taunt on a team-1 actor fires MissionSystem (66, 1), then DuelEnemy,
                    // then MissionSpecial (2, 1).
                    if (GameManager.heroesBattle[0] == 2 && GameManager.idMissionSpecial != -1)
                        EventManager.TriggerEvent("MissionSpecial", 2, 1);
                }
                else if (type == typeof(Stun) || type == typeof(Shackle))
                {
                    // Stun and Shackle both fire DisableEnemy; Shackle also fires its own mission
                    // and rope events.
                    EventManager.TriggerEvent("DisableEnemy", null, null);
                    if (type == typeof(Shackle))
                    {
                        EventManager.TriggerEvent("MissionSystem", 65, 1);
                        EventManager.TriggerEvent("RopeEnemy", null, null);
                        if (GameManager.heroesBattle[0] == 1 && GameManager.idMissionSpecial != -1)
                            EventManager.TriggerEvent("MissionSpecial", 1, 1);
                    }
                }
            }
        }
        else
        {
            // Silence is checked for any actor not on team 1, but it acts only when the object is
            // the main player of the active mode.
            if (type == typeof(Silence))
            {
                if (_UIGamePlay != null)
                {
                    if (_UIGamePlay._PlayerMain != null && _obj == _UIGamePlay._PlayerMain)
                    {
                        SilentSkill();
                    }
                }
                else if (_UIChaoGate != null)
                {
                    if (_UIChaoGate._PlayerMain != null && _obj == _UIChaoGate._PlayerMain)
                    {
                        SilentSkill();
                    }
                }
                else if (_UIArena != null)
                {
                    if (_UIArena._PlayerMain != null && _obj == _UIArena._PlayerMain)
                    {
                        SilentSkill();
                    }
                }
                else if (_UIDeadCity != null)
                {
                    if (_UIDeadCity._PlayerMain != null && _obj == _UIDeadCity._PlayerMain)
                    {
                        SilentSkill();
                    }
                }
                else if (_UIArshaTower != null)
                {
                    if (_UIArshaTower._PlayerMain != null && _obj == _UIArshaTower._PlayerMain)
                    {
                        SilentSkill();
                    }
                }
                else if (_UIWorldBoss != null)
                {
                    if (_UIWorldBoss._PlayerMain != null && _obj == _UIWorldBoss._PlayerMain)
                    {
                        SilentSkill();
                    }
                }
            }
            else if (_UIGamePlay != null)
            {
                // Matches when the affected actor's Id equals the first battle hero id and the
                // status is Shackle.
                if (actor.Id == GameManager.heroesBattle[0] && type == typeof(Shackle))
                {
                    EventManager.TriggerEvent("NoRopeByBow", 0, null);
                }
                else if (type == typeof(DreamShield) && _UIGamePlay._PlayerMain != null)
                {
                    // Counts only a DreamShield placed on an object other than the main player,
                    // and only when the first battle hero id is 0 and a special mission is set.
                    if (GameManager.heroesBattle[0] == 0 && GameManager.idMissionSpecial != -1 && _obj != _UIGamePlay._PlayerMain)
                        EventManager.TriggerEvent("MissionSpecial", 0, 1);
                }
            }
        }
    }
    void OnRemoveStatus(GameObject _obj, BaseStatus _status)
    {
        Actor actor = _obj.GetComponent<Actor>();

        // This handler requires a non-null Actor with TeamId 0, so Silence removal is handled only
        // for team-0 actors.
        if (actor != null && actor.TeamId == 0 && _status.GetType() == typeof(Silence))
        {
            if (_UIGamePlay != null)
            {
                if (_UIGamePlay._PlayerMain != null && _obj == _UIGamePlay._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
            else if (_UIChaoGate != null)
            {
                if (_UIChaoGate._PlayerMain != null && _obj == _UIChaoGate._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
            else if (_UIArena != null)
            {
                if (_UIArena._PlayerMain != null && _obj == _UIArena._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
            else if (_UIDeadCity != null)
            {
                if (_UIDeadCity._PlayerMain != null && _obj == _UIDeadCity._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
            else if (_UIArshaTower != null)
            {
                if (_UIArshaTower._PlayerMain != null && _obj == _UIArshaTower._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
            else if (_UIWorldBoss != null)
            {
                if (_UIWorldBoss._PlayerMain != null && _obj == _UIWorldBoss._PlayerMain)
                {
                    EndSilentSkill();
                }
            }
        }
    }

    public void SilentSkill()
    {
        for (int i = 0; i < silentSkills.Length; i++)
        {
            // Activates each object in array order; EndSilentSkill switches the same objects off
            // again.
            silentSkills[i].SetActive(true);
        }
    }
    public void EndSilentSkill()
    {
        for (int i = 0; i < silentSkills.Length; i++)
        {
            silentSkills[i].SetActive(false);
        }
    }
}
