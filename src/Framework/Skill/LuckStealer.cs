/*
 * Dice skill that, when cast, rolls a dice model to a random face, then buffs damage by an amount
 * scaled by that face for a set number of casts of another monitored skill. Casting starts tweens
 * for scale, spin and a bounce. When the spin ends, the dice is turned so the chosen face points
 * back; OnExecuting then waits the show duration, hides the dice and writes the buff into the
 * effect that UnityAwake attached to the damage dealer. Each cast of the monitored skill is
 * counted, and the buff is cleared on the cast after the last buffed one.
 */
using UnityEngine;
using Framework.Character;
using Framework.Damage;
using TelraNor.Util;
using Framework.Status;

namespace Framework.Skill
{
    public class LuckStealer : BaseSkill
    {
        [SerializeField] private Transform _diceTrans;
        [SerializeField] private GameObject _effect;
        [SerializeField] private BaseSkill _skill;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private TemporaryAttributeEffect _damageEffect;
        [SerializeField] [Range(0f, 1f)] private float _baseBuffDamagePercentage;
        /// <summary>
        /// This is the number of monitored-skill casts that keep the buff; the cast after that
        /// clears it.
        /// </summary>
        [SerializeField] [Range(1, 10)] private int _buffedAttackNumber;
        [SerializeField] private float _jumpHeight = 0.5f;
        [SerializeField] private float _rollDuration = 1f;
        [SerializeField] private float _showResultDuration = 1f;
        /// <summary>
        /// Target rotation for the spin, reused from one cast to the next.
        /// </summary>
        private Vector3 _rot = Vector3.one;
        private Transform _trans;
        private float _timer;
        private int _castCount;
        private int _resultIndex;
        private bool _doneRolling;

        public override void UnityAwake()
        {
            base.UnityAwake();

            _trans = transform;

            // Counting runs for the object's lifetime; OnCasting resets the count so each roll
            // starts a fresh run.
            _skill.OnCastingEvent.AddListener(OnCastingMonitorSkill);
            _damageDealer.AddEffect(_damageEffect);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            _doneRolling = false;
            _castCount = 0;

            _diceTrans.localRotation = Quaternion.identity;
            _diceTrans.localPosition = Vector3.zero;
            _diceTrans.gameObject.SetActive(true);

            _timer = 0f;
            // The face index is drawn with the weights from RiskyDiceStatus and later selects a
            // child of the dice transform. The dice therefore needs at least as many children as
            // there are weights.
            _resultIndex = MathUtils.RandomCollectionIndexByChance(RiskyDiceStatus.IndexChances, false);

            // Each axis gets 3000 to 3003 quarter turns (the upper bound is excluded), so every
            // end angle is a multiple of 90 degrees. The final rotation is replaced when the spin
            // completes.
            int x_ = Random.Range(3000, 3004);
            int y_ = Random.Range(3000, 3004);
            int z_ = Random.Range(3000, 3004);
            _rot.x = x_ * 90;
            _rot.y = y_ * 90;
            _rot.z = z_ * 90;

            LeanTween.scale(_diceTrans.gameObject, Vector3.one, _rollDuration / 3f);
            LeanTween.rotate(_diceTrans.gameObject, _rot, _rollDuration).setOnComplete(OnRotationComplete);
            // The dice rises by the jump height over half the roll and ping-pongs back once, so
            // the bounce spans the whole roll.
            LeanTween.moveLocalY(_diceTrans.gameObject, _diceTrans.localPosition.y + _jumpHeight, _rollDuration / 2f).setEase(LeanTweenType.easeInBounce).setLoopPingPong(1);
        }

        private void OnRotationComplete()
        {
            _diceTrans.localRotation = Quaternion.identity;

            // Resetting to identity first gives the child's offset from the dice centre a known
            // direction. That direction is then rotated onto Vector3.back so the chosen face
            // points back.
            var result = _diceTrans.GetChild(_resultIndex);
            var direction = result.position - _diceTrans.position;
            var rotation = Quaternion.FromToRotation(direction, Vector3.back);
            _diceTrans.rotation = rotation;

            _doneRolling = true;

            if (_effect != null)
                _effect.SetActive(true);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_doneRolling)
            {
                _timer += Time.deltaTime;

                if (_timer >= _showResultDuration)
                {
                    _timer = 0f;
                    _doneRolling = false;

                    _diceTrans.gameObject.SetActive(false);

                    // The buff grows linearly with the face: with a base of 0.1, index 0 gives 0.1
                    // and index 3 gives 0.4.
                    float buffPercentage = _baseBuffDamagePercentage * (_resultIndex + 1);
                    _damageEffect.AttackerMods[0].Value = buffPercentage;

                    IsExecuting = false;
                }
            }
        }

        private void OnCastingMonitorSkill()
        {
            _castCount++;

            // On the last buffed cast only the effect is hidden. The buff value stays for that
            // attack and is zeroed on the following cast.
            if (_castCount == _buffedAttackNumber)
            {
                if (_effect != null)
                    _effect.SetActive(false);
            }
            if (_castCount == _buffedAttackNumber + 1)
            {
                _damageEffect.AttackerMods[0].Value = 0f;
            }
        }
    }
}
