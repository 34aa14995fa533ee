/*
 * Adds a status to the caster each time the linked BoneChain hits a target. The OnHitTarget
 * subscription is added and removed along with this skill's enable and disable calls.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Skill
{
	public class IronWill: BaseSkill
	{
		[SerializeField]
		private BoneChain _boneChain;
		public BoneChain BoneChain{
			get{ return _boneChain; }
			set{ _boneChain = value; }
		}
		[SerializeField]
		private GameObject _status;

		public override void UnityEnable()
		{
			base.UnityEnable();
			_boneChain.OnHitTarget += OnHit;
		}

		public override void UnityDisable()
		{
			base.UnityDisable();
			_boneChain.OnHitTarget -= OnHit;
		}

		private void OnHit()
		{
			// The status is added with this GameObject and its instance id as its source.
			Caster.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status, false);
		}
	}
}
