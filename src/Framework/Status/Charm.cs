/*
 * Puts the parent Actor on the other side for the status duration. At start, input is turned off,
 * all skills are interrupted, and the team is swapped. Attack and damage-received modifiers are
 * added, and every skill except the normal attack is ignored. Execute keeps input off and the tint
 * magenta. End restores the saved input state, the original team, the modifiers and the skills.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.Attributes;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Status
{
    public class Charm : BaseStatus
    {
        #region INSPECTOR_VARIABLE

        [SerializeField, Layer]
        private int _newLayer;

        [SerializeField]
        private LayerMask _newEnemyMask;

        [SerializeField]
        private int _newTeamId;

        #endregion

        #region FIELDS

        private int _originalLayer;

        private LayerMask _originalEnemyMask;

        private int _originalTeamId;

        private Actor _actor;

        private bool _playerInputActive;

        private AttributeModifier _damageMod;

        private AttributeModifier _damageReceiveMod;

        #endregion

        #region MONOBEHAVIOR

        protected override void Awake()
        {
            base.Awake();
            // Both modifiers are built once with -0.9 of PercentAdd type and this status as
            // source, then reused every time the status starts.
            _damageMod = new AttributeModifier(-0.9f, AttributeModType.PercentAdd, this);
            _damageReceiveMod = new AttributeModifier(-0.9f, AttributeModType.PercentAdd, this);
        }

        #endregion

        #region IMPL_BASE_STATUS

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // The input state from before the charm is saved so End can restore it exactly,
                // instead of simply turning it on.
                _playerInputActive = _actor.PlayerInput.Active;
                _actor.PlayerInput.Active = false;
                
                // The team is recorded before SwapTeam, and End sets it back with ChangeTeam
                // rather than swapping a second time.
                _originalTeamId = _actor.TeamId;
                // Skills are interrupted before the team changes, so nothing started for the old
                // side keeps running.
                _actor.SkillEngine.InterrupAllSkills();
                
                _actor.SwapTeam();

                if (_actor.Attribute != null)
                {
                    _actor.Attribute.AddModifier("attack", _damageMod, this);
                    _actor.Attribute.AddModifier("dmg receive mul", _damageReceiveMod, this);
                }

                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
                    // Id -1 is the normal attack, which stays usable, so the charmed actor only
                    // fights with it.
                    if (skill.Id != -1)
                    {
                        skill.Ignore = true;
                    }
                }
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                // Input is forced off on every Execute, so anything that turned it back on during
                // the charm is overridden.
                _actor.PlayerInput.Active = false;

                _actor.AnimationEngine.SetTintColor(ColorValue.MAGENTA);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.PlayerInput.Active = _playerInputActive;
                _actor.AnimationEngine.SetTintColor(ColorValue.WHITE);

                _actor.ChangeTeam(_originalTeamId);

                if (_actor.Attribute != null)
                {
                    // These modifiers are removed by attribute name and instance, so other
                    // modifiers sourced from this status are not touched.
                    _actor.Attribute.RemoveModifier("attack", _damageMod);
                    _actor.Attribute.RemoveModifier("dmg receive mul", _damageReceiveMod);
                }

                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
                    if (skill.Id != -1)
                        skill.Ignore = false;
                }
            }
        }

        #endregion
    }
}
