/*
 * Reports an actor's death once its death animation ends: every instance hears the shared message
 * but keeps only its own instance id, then drops the object from the GameManager enemy or hero
 * list and raises a kill event.
 */
using Framework.Character;
using System.Collections.Generic;
using UnityEngine;

public class MissionGPInMonster : MonoBehaviour
{
    Actor _actor;
    private void Awake()
    {
        _actor = GetComponent<Actor>();
        TelraNor.EventSystem.Messenger.AddListener<int>("endieanim", OnEndDeathAnimation);
    }

    void OnDestroy()
    {
        TelraNor.EventSystem.Messenger.RemoveListener<int>("endieanim", OnEndDeathAnimation);
    }

    void OnEndDeathAnimation(int id)
    {
        if (gameObject.GetInstanceID() != id)
        {
            return;
        }
        //Monster killed
        if (_actor.TeamId == 1)
        {
            // Chests are not removed from AllEnemies and send their own object; other enemies send
            // the value 1.
            if (_actor.CompareTag("Chest"))
            {
                EventManager.TriggerEvent("EnemyKiller", _actor.gameObject, null);
            }
            else
            {
                GameManager.AllEnemies.Remove(gameObject);
                EventManager.TriggerEvent("EnemyKiller", (object)1, null);
            }
        }
        //hero killed
        else if (_actor.TeamId == 0 && _actor.CompareTag("Hero"))
        {
            GameManager.AllHeroes.Remove(gameObject);
            EventManager.TriggerEvent("HeroKiller", gameObject, _actor.Health.MaxHealth);
        }
    }

}
