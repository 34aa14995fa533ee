/*
 * Moves the caster along a LeanTween spline arc to a point offset from its position, with the x
 * offset mirrored to the facing side and the end point clamped by the movement engine; the task
 * completes when the tween finishes or is interrupted.
 */
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Tasks
{
	public class JumpToOffsetPosition : SkillTask
	{
		[SerializeField]
		private Vector3 _offset;

		[SerializeField]
		[Range(0, 10)]
		private float _height = 1f;

		[SerializeField]
		[Range(0, 10)]
		private float _peakOffset = 1f;

		[SerializeField]
		[Range(0, 10)]
		private float _duration;

		[SerializeField]
		private LeanTweenType _tweeningType = LeanTweenType.linear;

		[SerializeField]
		private bool _syncGraphicDirection;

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
			Vector3 value = _offset;
			value.x = _offset.x * Caster.MovementEngine.DirectionSign;
			Vector3 position = Caster.CachedTransform.position;
			Vector3 last = position + value;
			last = Caster.MovementEngine.Bound(last);
			Vector3 normalized = (last - position).normalized;
			if (_syncGraphicDirection)
			{
				Caster.MovementEngine.SyncGraphicDirection(normalized);
			}
			// Start and end are each written twice because a LeanTween spline treats its first and
			// last points as control points, so the arc begins and ends exactly on them; the peak
			// sits midway at start y plus _height, e.g. start (0,0) to end (2,0) with height 1
			// peaks at (1,1).
			_pts[0] = _pts[1] = position;
			_pts[3] = (_pts[4] = last);
			Vector3 vector = (_pts[0] + _pts[4]) / 2f;
			vector.z = _pts[0].z;
			vector.y = _pts[0].y + _height;
			_pts[2] = vector;
			_tweenId = LeanTween.moveSpline(Caster.gameObject, _pts, _duration).setEase(_tweeningType).setOnComplete((System.Action)delegate
			{
				base.IsCompleted = true;
			}).id;
		}

		public override void Interrupt()
		{
			base.Interrupt();
			// A cancelled tween does not run its completion callback by default, so IsCompleted is
			// set here directly.
			LeanTween.cancel(_tweenId);
			base.IsCompleted = true;
		}
	}
}
