/*
 * Applies one status prefab to whoever hits the carrier, as a timed status rather than a skill.
 * While enabled, it listens to the global "hit" message. A hit counts only if its target id is the
 * parent Actor's instance id, it passes the optional normal-attack filter (skill id -1), and it
 * passes the optional radius filter. _actor is set in StartStatus and cleared in End, so the
 * reaction is live only between those two calls.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    public class CauseStatusOnHit : BaseStatus
    {
        #region INSPECTOR_VARIABLE

        [SerializeField] private GameObject _status;

        [SerializeField] private bool _onlyNormalAttack;

        [SerializeField, Range(0, 20), Header("Only set if you want to filter out of range attacker")]
        private float _radius;

        #endregion

        private Actor _actor;

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, int, int>("hit", OnHitEnemy);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<Actor, int, int>("hit", OnHitEnemy);
        }

        #region IMPL_BASE_STATUS

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // The status object is raised by the actor's height, for example 1.5 units for an
                // actor of height 1.5.
                var tempPos = CachedTransform.position;
                tempPos.y += _actor.Height;
                CachedTransform.position = tempPos;
            }
        }

        protected override void End()
        {
            base.End();

            // Clearing the actor makes any later hit messages return at the first check, even
            // while the listener is still attached.
            _actor = null;
        }

        #endregion

        #region ON_EVENT

        void OnHitEnemy(Actor attacker, int targetId, int idSkill)
        {
            if(_actor == null || targetId != _actor.gameObject.GetInstanceID())
                return;
            
            if (_onlyNormalAttack && idSkill != -1)
            {
                return;
            }

            if (attacker != null)
            {
                if (_radius > 0)
                {
                    // Squared distances are compared, so radius 4 rejects attackers whose squared
                    // distance exceeds 16. A radius of 0 skips this check.
                    var sqrtDistance = Vector3.SqrMagnitude(attacker.CachedTransform.position -
                                                            _actor.CachedTransform.position);
                    if (sqrtDistance > (_radius * _radius))
                    {
                        return;
                    }
                }



                // The carrier is passed as the status source, together with its instance id.
                attacker.StatusEngine.AddStatus(_actor.gameObject, _actor.gameObject.GetInstanceID(), _status);
            }
        }

        #endregion
    }
}
