/*
 * Inspector-editable record pairing a skill with an array of attribute data, both read-only from
 * code.
 */
using Framework.Skill;
using System;
using UnityEngine;

namespace Framework.Attributes
{
    /// <summary>
    /// This holds the skill upgrade information.
    /// </summary>
    [Serializable]
    public class SkillAttributeData
    {
        [SerializeField]
        private BaseSkill _skill;

        [SerializeField]
        private AttributeData[] _skillAttributes;

        public BaseSkill Skill { get { return _skill; } }
        public AttributeData[] SkillAttributes { get { return _skillAttributes; } }
    }
}
