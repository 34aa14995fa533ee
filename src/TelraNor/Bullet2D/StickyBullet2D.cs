/*
 * A bullet that sticks to the first Actor it damages instead of despawning. It parents itself to
 * the target, hides its bullet graphic, shows a mark above the target's height and stops its
 * movement. _onEndDuration fires once, either when the target dies or when _duration seconds have
 * passed since the hit. Reset restores the graphics, the mark position and movement, and runs on
 * disable as well as on pooled spawn.
 */
using Framework.Character;
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
    public class StickyBullet2D : Bullet2D
    {
        [SerializeField]
        private GameObject _bulletGraphic;

        [SerializeField]
        private Transform _markGraphic;

        [SerializeField, Range(0f, 10f)]
        private float _duration;

        [SerializeField] 
        private UnityEvent _onEndDuration;

        private Actor _target;
        private Vector3 _defaultPos;
        private float _timer;
        private bool _startTimer;
        private bool _end;

        protected override void OnDisable()
        {
            base.OnDisable();
            Reset();
        }

        protected override void Awake()
        {
            base.Awake();
            // Turns off despawn on impact so the bullet survives the hit. _markGraphic must be
            // assigned, because its rest position is read here.
            DestroyOnImpact = false;
            _defaultPos = _markGraphic.localPosition;         
        }

        protected override void OnImpact(Actor target)
        {
            base.OnImpact(target);

            _target = target;
            _bulletGraphic.SetActive(false);
            // Parenting makes the bullet follow the target, and a local position of zero puts it
            // at the target's pivot.
            CachedTransform.parent = target.CachedTransform;
            CachedTransform.localPosition = Vector3.zero;
            var newPos = _defaultPos;
            // The mark is raised above its rest position by the target's height.
            newPos.y += target.Height;
            _markGraphic.localPosition = newPos;
            _markGraphic.gameObject.SetActive(true);
            _startTimer = true;
            Movement.enabled = false;
        }

        public override void Reset()
        {
            base.Reset();
            _timer = 0f;
            _startTimer = false;
            _end = false;

            _bulletGraphic.SetActive(true);
            _markGraphic.gameObject.SetActive(false);
            _markGraphic.localPosition = _defaultPos;
            _target = null;
            // Movement is used without a null check, so a BaseBulletMovement component is
            // required.
            Movement.enabled = true;
        }

        protected override void Update()
        {
            base.Update();
            // Target death can end the effect before the timer does; _end limits the event to one
            // call.
            if (!_end && _target != null && _target.Die)
            {
                _end = true;
                _onEndDuration.Invoke();
            }

            if (_startTimer && !_end)
            {
                _timer += Time.deltaTime;

                if (_timer >= _duration)
                {
                    _end = true;
                    _onEndDuration.Invoke();
                }
            }
        }
    }
}
