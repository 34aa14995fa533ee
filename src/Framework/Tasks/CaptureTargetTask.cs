/*
 * Captures the caster's current enemy when it is within the checking radius. The target is
 * teleported 0.2 units down and a capture object is spawned at that spot. The object is switched
 * to the caster's team, gets attributes from the caster when a setter is assigned, and then
 * captures the target. With a positive delay, the capture gets false as its second argument and
 * the target's graphic is hidden after the delay. The task completes in Begin whether or not
 * anything was captured.
 */
using UnityEngine;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using Framework.Character;
using Framework.Attributes;

namespace Framework.Tasks
{
	public class CaptureTargetTask : SkillTask
	{
		[SerializeField]
		[Range(0f, 10f)]
		private float _checkingRadius;
		[SerializeField]
		private GameObject _blockObjectPrefab;
		[SerializeField]
		private BaseMinionAttributeSetter _attributeSetter;

		[SerializeField]
		[Range(0f, 10f)]
		private float _delayDisappear;

		private Actor _target;

		public override void Begin()
		{
			base.Begin();

			_target = Caster.TargetFinder.CurrentTargetEnemy;
			if (_target != null)
			{
				float sqrDistance = Vector3.SqrMagnitude(_target.CachedTransform.position - Caster.CachedTransform.position);
				if (sqrDistance <= _checkingRadius * _checkingRadius)
				{
					Vector3 tele = _target.CachedTransform.position;
					tele.y -= 0.2f;
					_target.MovementEngine.Teleport(tele);

					// The prefab needs both a CaptureTarget and an Actor component.
					CaptureTarget block = PoolFactory.Spawn<CaptureTarget>(_blockObjectPrefab, tele, Quaternion.identity);
					Actor minionActor = block.GetComponent<Actor>();
					minionActor.ChangeTeam(Caster.TeamId);

					if (_attributeSetter != null)
					{
						_attributeSetter.SetAttributes(minionActor, Caster);
					}

					if (_delayDisappear > 0f)
					{
						block.Capture(_target, false);
						LeanTween.delayedCall(_delayDisappear, () =>
						{
							// Checks _target again because the delayed call runs later and the
							// field may have changed.
							if (_target != null)
							{
								_target.SetActiveGraphic(false);							
							}						
						});
					}
					else
					{
						block.Capture(_target);
					}
				}
			}
			IsCompleted = true;
		}

	}
}
