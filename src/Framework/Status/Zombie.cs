/*
 * Turns the parent Actor into a zombie of the actor that caused the status (the soul control of
 * Shimon): for the status duration it joins that actor's team and fights for it with its normal
 * attack only, tinted green, out of the player's control. End gives it back its team, input and
 * skills.
 */
namespace Framework.Status
{
    using Framework.Character;

    public class Zombie : BaseStatus
    {
        private Actor _actor;
        private int _originalTeamId;
        private bool _playerInputActive;
        private bool _teamChanged;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            _teamChanged = false;
            Actor master = SourceGameObject != null ? SourceGameObject.GetComponentInParent<Actor>() : null;

            if (_actor != null)
            {
                _playerInputActive = _actor.PlayerInput.Active;
                _actor.PlayerInput.Active = false;
                _actor.SkillEngine.InterrupAllSkills();

                _originalTeamId = _actor.TeamId;
                if (master != null && master.TeamId != _actor.TeamId)
                {
                    _actor.ChangeTeam(master.TeamId);
                    _teamChanged = true;
                }

                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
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
                _actor.PlayerInput.Active = false;
                _actor.AnimationEngine.SetTintColor(ColorValue.GREEN);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.PlayerInput.Active = _playerInputActive;
                _actor.AnimationEngine.SetTintColor(ColorValue.WHITE);
                if (_teamChanged)
                {
                    _actor.ChangeTeam(_originalTeamId);
                }
                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
                    if (skill.Id != -1)
                    {
                        skill.Ignore = false;
                    }
                }
            }
        }
    }
}
