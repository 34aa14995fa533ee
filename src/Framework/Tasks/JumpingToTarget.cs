/*
 * Moves the caster along a LeanTween spline arc from its position to the current enemy, or to its
 * own position when there is none. The graphic first turns toward the target. The task completes
 * when the tween ends or when it is interrupted, which cancels the tween.
 */
using TelraNor.TaskManagement;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Tasks
{
	public class JumpingToTarget : SkillTask
	{
		[SerializeField]
		[Range(0f, 10f)]
		private float _duration;
		[SerializeField]
		[Range(0f, 10f)]
		private float _height = 1f;
		[SerializeField]
		[Range(0f, 10f)]
		private float _peakOffset = 1f;
		[SerializeField]
		private LeanTweenType _tweeningType = LeanTweenType.linear;

		private Vector3[] _pts;
		private int _tweenId;

		public override void UnityAwake()
		{
			base.UnityAwake();
			_pts = new Vector3[5];
		}

		public override void Begin()
		{
			base.Begin();

			Vector3 targetPos = Caster.CachedTransform.position;
			if (Caster.TargetFinder.CurrentTargetEnemy != null)
			{
				targetPos = Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position;
			}

			Vector3 lookDirection = Vector3.Normalize(targetPos - Caster.CachedTransform.position);
			Caster.MovementEngine.SyncGraphicDirection(lookDirection);

			// LeanTween's spline uses the first and last points as control handles, so repeating
			// the end points makes the path start at the caster and stop at the target.
			_pts[0] = _pts[1] = Caster.CachedTransform.position;
			_pts[3] = _pts[4] = targetPos;

			Vector3 peakPts = (_pts[0] + _pts[4]) / 2;
			peakPts.z = _pts[0].z;
			// The peak is _height above the start: from (0,0,0) to (4,2,0) with height 1 it is
			// (2,1,0).
			peakPts.y = _pts[0].y + _height;
			_pts[2] = peakPts;

			_tweenId = LeanTween.moveSpline(Caster.gameObject, _pts, _duration).setEase(_tweeningType).setOnComplete(() =>
			{
				IsCompleted = true;
			}).id;
		}

		public override void Interrupt()
		{
			base.Interrupt();

			// Cancelling by the stored id stops movement, so the completion callback does not
			// fire.
			LeanTween.cancel(_tweenId);
			IsCompleted = true;
		}

	}
}
