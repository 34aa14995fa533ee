/*
 * Spawns each minion prefab Amount times at random points of _localBound around a pivot, clamped
 * into the caster's movement bound, with an optional pooled effect at each spot. Every spawned
 * Actor joins the caster's team, takes the caster's movement bound and is moved to layer
 * Constants.LAYER_LOS. Its StatusSurfaceIdleState uses a custom mask of the caster's own layer
 * only when _targetAllies is set. The task completes in the same frame.
 */
using Framework.Damage;
using Framework.PathFinding;
using static Framework.Skill.Summon;
using TelraNor.Util;
using Framework.Character;
using UnityEngine;

namespace Framework.Tasks {
    public class SpawnSurface : SkillTask {
        [SerializeField]
        private GameObject _summonEffect;
        [SerializeField]
        private MinionPrefab[] _monsterPrefabs;
        [SerializeField]
        private bool _targetAllies;
        [SerializeField]
        private Transform _customPivot;
         /// <summary>
         /// Rectangle of offsets: a random point in it is added to the pivot, which is _customPivot
         /// when set and the caster otherwise.
         /// </summary>
         [SerializeField]
        private Bound2D _localBound;

        public override void Begin() {
            base.Begin();

            foreach (var prefab in _monsterPrefabs) {
                for (int i = 0; i < prefab.Amount; i++) {
                    var position = MathUtils.RandomPointInBound2D(_localBound) + (_customPivot == null ? Caster.CachedTransform.position : _customPivot.position);
                    //limit random position inside movement bound
                    var fixedPosition = MathUtils.Bound2D(position, Caster.MovementEngine.MovementBound, 0, 0, 0, 0);
                    if (_summonEffect != null) {
                        PoolFactory.Spawn(_summonEffect, fixedPosition, Quaternion.identity);
                    }
                    var monster = PoolFactory.Spawn(prefab.Prefab, fixedPosition, Quaternion.identity);
                    var actor = monster.GetComponent<Actor>();
                    // Spawned objects without an Actor component are left as they are, with no
                    // team, layer or bound changes.
                    if (actor != null) {
                        // The attribute setter is optional for each prefab and receives both the
                        // new actor and the caster.
                        if (prefab.AttributeSetter != null) {
                            prefab.AttributeSetter.SetAttributes(actor, Caster);
                        }
                        actor.ChangeTeam(Caster.TeamId);
                        var state = actor.GetState<StatusSurfaceIdleState>();
                        state.UsingCustomMask = _targetAllies;
                        if (_targetAllies) {
                            // The custom mask holds exactly the caster's layer, found by turning
                            // the layer index into its name and back into a mask.
                            state.CustomMask = LayerMask.GetMask(LayerMask.LayerToName(Caster.gameObject.layer));
                        }
                        actor.gameObject.layer = Constants.LAYER_LOS;
                        actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
                    }
                }
            }

            IsCompleted = true;
        }
    }
}
