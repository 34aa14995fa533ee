/*
 * A composite skill that, when cast, casts one child skill picked at random from the chances and
 * then ends its own execution at once.
 */
using TelraNor.Util;
using UnityEngine;
namespace Framework.Skill
{
    public class ChanceCompositeSkill : BaseSkill
    {
        [SerializeField]
        private BaseSkill[] _skills;
        [SerializeField]
        private float[] _chances;


        protected override void OnCasting()
        {
            base.OnCasting();
            // The index chosen from _chances is used to read _skills, so both arrays must line up.
            int index = MathUtils.RandomCollectionIndexByChance(_chances);
            BaseSkill result = _skills[index];
            if(result != null) result.Cast();

            IsExecuting = false;
        }
    }
}
