/*
 * Destruction state for an obstacle. On Enter it spawns an optional effect from the pool at the
 * actor's position, force-casts the skill with id 0, and, if enabled, returns its own object to
 * the pool. The Blockable component is cached in Awake.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using TelraNor.StateMachine;
using TelraNor.EventSystem;
using Framework.PathFinding;
using UnityEngine.Events;

namespace Framework.Character
{
    public class ObstacleDestructionState : State<Actor>
    {
        #region public
        #endregion

        #region protected
        [SerializeField] private GameObject _effect;
        [SerializeField] private bool _despawnOnDeath = false;
        [SerializeField] private UnityEvent _onDestruction;
        private Blockable _blockable;
        #endregion

        #region unity callback func
        protected override void Awake ()
        {
            base.Awake ();
            _blockable = GetComponent<Blockable>();
        }
        #endregion

        #region protected func
        public override void Enter()
        {
            base.Enter();
            if (_effect != null)
            {
                PoolFactory.Spawn(_effect, machine.CachedTransform.position, Quaternion.identity);
            }
            
            // Cast before any despawn, so the skill starts while the object is still active.
            machine.SkillEngine.ForceCastSkillById(0);
            _onDestruction?.Invoke();
            if (_despawnOnDeath)
            {
                // Despawns this state's game object; with _despawnOnDeath off, the obstacle stays
                // in the scene.
                PoolFactory.Despawn(gameObject);
            }
        }
        #endregion

        #region private func
        #endregion
    }
}
