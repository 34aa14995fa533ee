/*
 * Heals the ice house's allies over time while a ColdFeet-tagged collider overlaps it. The trigger
 * callbacks switch _canHeal on and off, and Update counts time and broadcasts a heal for each ally
 * in sight once per period.
 */
using UnityEngine;

namespace Framework.Skill
{
    using Character;
    using TelraNor.EventSystem;

    public class IceHouseHealing : MonoBehaviour
    {
        [SerializeField]
        private Actor _iceHouse;
        
        [SerializeField]
        [Range( 0f, 1f)]
        private float _healthPercentage;

        private float _timer;

        [SerializeField]
        [Range( 0f, 10f)]
        private float _period;
        
        [SerializeField]
        private bool _canHeal;

        void OnEnable()
        {
            _timer = 0;
            // Healing always starts off when the object is enabled, whatever the inspector value
            // says.
            _canHeal = false;
        }

        void Update()
        {
            if( _canHeal)
            {
                _timer += Time.deltaTime;
                if( _timer >= _period)
                {
                    // With a period of 2 and a _healthPercentage of 0.1, an ally with 500 max
                    // health gets 50 sent every 2 seconds.
                    _timer = 0;

                    foreach( var a in _iceHouse.TargetFinder.InSightAllies)
                    {
                        Messenger.Broadcast<GameObject, float>( "buffh", a.gameObject, a.Health.MaxHealth * _healthPercentage);
                    }
                }
            }
        }

        private void OnTriggerStay2D( Collider2D other) 
        {
            if( !_canHeal && other.CompareTag( "ColdFeet"))
            {
                _canHeal = true;
            }    
        }
        private void OnTriggerExit2D(Collider2D other) 
        {
            if( _canHeal && other.CompareTag( "ColdFeet"))
            {
                // The timer is left as it is, so a partial period carries over when healing
                // resumes.
                _canHeal = false;
            }    
        }

    }
}
