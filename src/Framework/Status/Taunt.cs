/*
 * Taunts the parent Actor: for the status duration it keeps the actor that caused the status as
 * its target and does not pick another one. End lets the target finder choose freely again.
 */
namespace Framework.Status
{
    using Framework.Character;

    public class Taunt : BaseStatus
    {
        private Actor _actor;
        private Actor _taunter;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            _taunter = SourceGameObject != null ? SourceGameObject.GetComponentInParent<Actor>() : null;

            if (_actor != null && _taunter != null)
            {
                _actor.TargetFinder.IsUpdatingTargetEnemy = false;
                _actor.TargetFinder.CurrentTargetEnemy = _taunter;
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor == null)
            {
                return;
            }
            if (_taunter == null || _taunter.Die)
            {
                // The taunter is gone: the taunt has nothing left to hold.
                Stop();
                return;
            }
            _actor.TargetFinder.IsUpdatingTargetEnemy = false;
            _actor.TargetFinder.CurrentTargetEnemy = _taunter;
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.TargetFinder.IsUpdatingTargetEnemy = true;
                _actor.TargetFinder.ForceUpdateTarget();
            }
            _taunter = null;
        }
    }
}
