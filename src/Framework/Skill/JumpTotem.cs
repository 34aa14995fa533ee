/*
 * When the linked SummonTotem reports that its chosen totem died, teleports the caster of this
 * GameObject's skill to the totem and casts that skill. Nothing happens while the caster's skill
 * engine is locked. A running cast is reset first so the new one starts fresh.
 */
using Framework.Character;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    public class JumpTotem : MonoBehaviour
    {

        [SerializeField]
        private SummonTotem _summonTotemSkill;

        private BaseSkill _skill;



        private void OnEnable()
        {
            _summonTotemSkill.OnChosenTotemDie += OnTotemDie;
        }

        private void OnDisable()
        {
            _summonTotemSkill.OnChosenTotemDie -= OnTotemDie;
        }

        private void Awake()
        {
            // The BaseSkill on this same GameObject; OnTotemDie depends on it being present.
            _skill = GetComponent<BaseSkill>();
        }

        private void OnTotemDie(Actor totem)
        {
            if (_skill.Caster.SkillEngine.IsLocked)
                return;

            if (_skill.IsExecuting)
                _skill.Reset();


            _skill.Caster.MovementEngine.Teleport(totem.CachedTransform.position);

            _skill.Cast();

            
        }


    }
}
