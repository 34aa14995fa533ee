/*
 * Hold state of the carnivorous plant. It loops the hold animation with the graphic unflipped for
 * _duration seconds, then keeps requesting the spit animation. The actual spit-out runs in
 * OnSpitOut, driven by the "attack" animation event subscribed in Initialize. The held actor is
 * placed at _spitOutStart, shown, unlocked and set to idle, then tweened to _spitOutEnd over 0.1
 * seconds. After that it is reactivated and the plant goes to idle. HoldActor is expected to be
 * set by the attack state before entry.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using TelraNor.StateMachine;
using TelraNor.EventSystem;
using Framework.Damage;
using Framework.Skill;

namespace Framework.Character
{
    public class CarnivorousPlantHold : State<Actor>
    {
        #region public
        public Actor HoldActor { get; set; }
        #endregion

        #region protected
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _holdAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _spitAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _awakeIdleAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;

        [SerializeField, Range(0, 10)] private float _duration = 5;

        [SerializeField] private Transform _spitOutStart;
        [SerializeField] private Transform _spitOutEnd;
        private EventData _spitEventData;
        private float _timer;

        private bool _release;
        #endregion
        #region unity callback func
        #endregion
        #region protected func
        #endregion
        public override void Initialize()
        {
            base.Initialize();
            // The event is looked up by name; if the skeleton has no "attack" event, no
            // subscription is made and the spit-out step never runs.
            _spitEventData = machine.AnimationEngine.FindEvent("attack");
            if (_spitEventData != null)
            {
                machine.AnimationEngine.SubcribeEvent(OnSpitOut);
            }
        }
        public override void Enter()
        {
            base.Enter();
            _timer = 0;
            _release = false;
            // Clears any mirroring left over from the attack state.
            machine.GraphicTransform.localScale = Vector3.one;
            machine.AnimationEngine.ChangeAnimation(_holdAnimation, true);
        }
        public override void Exit()
        {
            base.Exit();
        }
        public override void Execute()
        {
            base.Execute();
            // _release flips once _timer reaches _duration; with the default of 5 s, the spit
            // animation is requested from the frame in which 5 s have accumulated.
            if (!_release)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    _timer = 0;
                    _release = true;
                }
            }
            else
            {
                if (machine.AnimationEngine.EnsureSetAnimation(_spitAnimation))
                {
                }
            }
        }
        #region private func
        private void OnSpitOut(TrackEntry trackEntry, Spine.Event e)
        {
            // Other events are ignored, and so is the attack event when a different animation
            // raises it.
            if (_spitEventData != e.data || !machine.AnimationEngine.IsPlaying(_spitAnimation))
                return;
            if (HoldActor != null)
            {
                HoldActor.CachedTransform.position = _spitOutStart.position;
                HoldActor.CachedTransform.rotation = _spitOutStart.rotation;
                HoldActor.SetActiveGraphic(true);
                HoldActor.AnimationEngine.Lock = false;
                HoldActor.AnimationEngine.ChangeAnimation("idle", true);
                LeanTween.move(HoldActor.gameObject, _spitOutEnd.position, 0.1f).setOnComplete(() =>
                {
                    // Reactivation waits for the tween to end, so the actor only becomes active at
                    // the landing point; clearing HoldActor stops a later event from spitting it
                    // again.
                    if (HoldActor != null)
                    {
                        HoldActor.SetActive(true);
                        HoldActor = null;
                    }
                    machine.ChangeState<CarnivorousPlantIdle>();
                });
            }
            
        }
        #endregion
    }
}
