/*
 * Homing movement. It flies straight along its forward axis for a delay, then steers toward the
 * target. While far from the target it keeps flying forward and slerps its rotation toward it.
 * Inside the ignore distance it snaps to face the target and moves straight onto it. With no
 * target it keeps flying straight.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Weapon.Bullet
{
    public class BulletFollowMovement : BaseBulletMovement
    {
        [SerializeField] [Tooltip("Missiles in general do not follow target immediately after launching. They move forward a while then follow target")] float _delayBeforeStartingFollow;
        [SerializeField] [Range(0f, 100f)] float _turningSpeed;
        [SerializeField] [Range(0f, 100f)] float _ignoreRotaionDistance;

        float _sqrIgnoreRotationDistance;
        float _delayTimer;


        protected override void Awake() {
            base.Awake();

            // Squared once so each frame can compare against SqrMagnitude without a square root.
            // For example, 5 becomes 25.
            _sqrIgnoreRotationDistance = _ignoreRotaionDistance * _ignoreRotaionDistance;
        }

        public override void Move(Transform target, Transform gunPoint) {
            base.Move(target, gunPoint);

            // Resetting the delay means every launch, including a resumed pooled one, flies
            // straight first.
            _delayTimer = 0f;
        }

        protected override IEnumerator<float> _MovementMethod() {
            while (true) {
                // The timer counts up while at or below the delay, so straight flight lasts
                // slightly past the delay by up to one frame.
                if (_delayTimer <= _delayBeforeStartingFollow) {
                    _delayTimer += Time.deltaTime;
                    BulletTransform.Translate(BulletTransform.forward * Time.deltaTime * Speed, Space.World);
                } else if (Target != null) {
                    Vector3 dir = (Target.position - BulletTransform.position).normalized;
                    float sqrDis = Vector3.SqrMagnitude(Target.position - BulletTransform.position);

                    if (sqrDis > _sqrIgnoreRotationDistance) {
                        BulletTransform.Translate(BulletTransform.forward * Time.deltaTime * Speed, Space.World);
                        Quaternion rot = Quaternion.LookRotation(dir);
                        // The Slerp factor is _turningSpeed times frame time. For example, 5 at
                        // 0.02 s turns 10% of the remaining angle per frame, and a factor of 1 or
                        // more snaps fully.
                        BulletTransform.rotation = Quaternion.Slerp(BulletTransform.rotation, rot, _turningSpeed * Time.deltaTime);
                    } else {
                        BulletTransform.LookAt(Target);
                        // MoveTowards stops exactly on the target position rather than passing it.
                        BulletTransform.position = Vector3.MoveTowards(BulletTransform.position, Target.position, Time.deltaTime * Speed);
                    }
                } else {
                    BulletTransform.Translate(BulletTransform.forward * Time.deltaTime * Speed, Space.World);
                }

                yield return 0f;
            }
        }
    }
}
