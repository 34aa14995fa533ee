/*
 * Throws the carrying actor along an arc away from the status source, plays "hit3" and keeps the
 * actor disabled until the status ends. StartStatus sets the duration, locks movement and skills,
 * builds a five-point spline and starts a LeanTween move along it. OnCompleteKnockDown marks the
 * landing, and after that Execute turns the collider off on each tick. End gives back control,
 * cancels the tween and adds the status prefab named by PREFAB_STATUS_IMMUNE_KNOCKDOWN from the
 * same source and id.
 */
using UnityEngine;
using DG.Tweening;

namespace Framework.Status
{
    using TelraNor.EventSystem;
    using Framework.Character;

    public class KnockDown : BaseStatus
    {
        [SerializeField]
        [Range(0f, 10f)]
        private float _knockDownDuration;

        [SerializeField]
        private LeanTweenType _tweeningType = LeanTweenType.linear;

        [SerializeField]
        [Range(0.1f, 10f)]
        private float _distMin;

        [SerializeField]
        [Range(0.1f, 10f)]
        private float _distMax;

        [SerializeField]
        [Range(0.1f, 10f)]
        private float _heightMin;

        [SerializeField]
        [Range(0.1f, 10f)]
        private float _heightMax;

        private Actor _actor;
        private Vector3[] _pts;
        private int _tweenId;
        private bool _completeKnockDown;

        protected override void Awake()
        {
            base.Awake();

            // The five points hold the start twice, the apex, and the destination twice.
            _pts = new Vector3[5];
            Override = true;
        }
           
        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
             _completeKnockDown = false;
            if (_actor != null)
            {
                // Actors with no "hit3" animation, or that already have Shackle or Stun, are not
                // knocked down. Clearing _actor before Stop means End and Execute leave this actor
                // alone.
                if (!_actor.AnimationEngine.HasAnimation("hit3") || _actor.StatusEngine.HasStatus<Shackle>() || _actor.StatusEngine.HasStatus<Stun>())
                {
                    _actor = null;
                    Stop();
                    return;
                }

                _actor.FlashingWhite();

                float animDuration = _actor.AnimationEngine.GetAnimationDuration("hit3");
                // The total duration is the flight time, which is the animation length, plus the
                // time spent lying down. For example, a 0.8 s "hit3" with _knockDownDuration 1.5
                // gives 2.3 s.
                Duration = animDuration + _knockDownDuration;
                _actor.MovementEngine.BlockMovement = true;
                _actor.SkillEngine.IsLocked = true;
                _actor.SkillEngine.InterrupAllSkills();
                _actor.AnimationEngine.TimeScale = 1f;
                _actor.SetActiveHealthBar(false);

                Vector3 sourcePosition = SourceGameObject.transform.position;
                Vector3 original = _actor.CachedTransform.position;
                Vector3 destination = original;
                // Only the x offset from the source is kept, so after normalizing the direction is
                // (±1,0,0) and the actor flies straight left or right away from the source. If
                // both x values are equal, Vector3.Normalize returns zero and the destination
                // stays at the start.
                Vector3 p = _actor.CachedTransform.position - sourcePosition;
                p.z = 0f;
                p.y = 0f;
                p = Vector3.Normalize(p);
                destination += p * Random.Range(_distMin, _distMax);
                destination.y = original.y;

                // Repeating the first and last points gives the LeanTween spline its end control
                // points, so the path starts exactly at original and ends exactly at destination.
                _pts[0] = _pts[1] = original;
                _pts[3] = _pts[4] = destination;

                Vector3 mid = (_pts[0] + _pts[4]) / 2f;
                mid.z = _pts[0].z;
                // The apex sits halfway along x and is raised above the start by a random height
                // between _heightMin and _heightMax.
                mid.y = _pts[0].y + Random.Range(_heightMin, _heightMax);
                _pts[2] = mid;

				// The actor turns toward the source while flying away from it.
				_actor.MovementEngine.LookAt(sourcePosition);
				// The spline runs for the animation length only, not the full Duration. Its id is
				// kept so End can cancel a flight that is still in progress.
				_tweenId = LeanTween.moveSpline(_actor.gameObject, _pts, animDuration).setEase(_tweeningType).setOnComplete(OnCompleteKnockDown).id;
            }
        }

        private void OnCompleteKnockDown()
        {

            if (_actor != null)
            {
                // On landing, the graphic's local offset is reset and the flag is set that makes
                // Execute turn the collider off.
                _actor.GraphicTransform.localPosition = Vector3.zero;
                _completeKnockDown = true;
            }
        }

		protected override void End()
		{
			base.End();

            if (_actor != null)
            {
                if (_actor.AnimationEngine.HasAnimation("hit3"))
                {
                    _actor.SetActiveHealthBar(true);
                    _actor.BackToDefaultState();
                    _actor.SkillEngine.IsLocked = false;
                    _actor.MovementEngine.BlockMovement = false;
                    _actor.SetActiveCollider(true);
                    // Recovery immediately adds a follow-up status with the same source object and
                    // source id as the knockdown.
                    _actor.StatusEngine.AddStatus(SourceGameObject, SourceId, Constants.PREFAB_STATUS_IMMUNE_KNOCKDOWN, true);
                    LeanTween.cancel(_tweenId);
                }
            }


        }

        public override void Execute()
        {
            base.Execute();
            if(_actor != null)
            {
                if(_completeKnockDown)
                {
                    _actor.SetActiveCollider(false);
                }
                _actor.SkillEngine.IsLocked = true;
                // Execute sets the skill lock, the empty state and the non-looping "hit3" again on
                // every tick, so changes made elsewhere between ticks do not last.
                _actor.ChangeToEmptyState();
                _actor.AnimationEngine.ChangeAnimation("hit3", false);
            }
        }
    }
}
