/*
 * At the end of each wave, gathers item colliders within _lootDistance of the first hero's
 * movement-bound center and hands them to AI-controlled heroes as loot targets. Each such hero
 * gets only the items inside its own movement bound. Its loot state is switched on even when no
 * item was added.
 */
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework
{
	public class LootJobManager : SingletonMonoBehaviour<LootJobManager>
	{
        [SerializeField]
        private LayerMask _itemMask;
        [SerializeField, Range(0f, 20f)]
        private float _lootDistance;
        
        private void OnEnable()
        {
            Messenger.AddListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<List<GameObject>>("endwave", OnEndWave);
        }

        private void OnEndWave(List<GameObject> heroes)
        {
            // A null or empty list ends the handler before heroes[0] is read.
            if (heroes == null || heroes.Count == 0)
                return;

            // The search circle is centered on the first hero only; every other hero filters the
            // same result by its own bound.
            Vector3 playerCenter = heroes[0].GetComponent<Actor>().MovementEngine.MovementBound.Center;
            Collider2D[] loots = Physics2D.OverlapCircleAll(playerCenter, _lootDistance, _itemMask);
            for (int i = 0; i < heroes.Count; i++)
            {
                var hero = heroes[i];
                var actor = hero.GetComponent<Actor>();
                if (actor.EnableAI)
                {
                    ActorLootState state = actor.GetState<ActorLootState>();
                    foreach (var loot in loots)
                    {
                        if (loot != null && actor.MovementEngine.MovementBound.Contains(loot.transform.position))
                        {
                            state.AddItem(loot.transform);
                        }
                    }

                    state.IsLooting = true;
                }
            }
        }
	}
}
