/*
 * Health bar of a hero on the battle screen: once bound to an actor with Initialize it shows,
 * every frame, the actor's current and maximum health as text ("current/max", whole numbers) and
 * as the fill of an image. The bar hides when the actor is gone.
 */
using Framework.Character;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.UI
{
    public class TextHealthBar : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        [SerializeField]
        private Image _fill;

        private Actor _actor;

        public void Initialize(Actor actor)
        {
            _actor = actor;
            gameObject.SetActive(actor != null);
            Refresh();
        }

        private void LateUpdate()
        {
            Refresh();
        }

        private void Refresh()
        {
            if (_actor == null || _actor.Health == null)
            {
                return;
            }
            IHealth health = _actor.Health;
            float current = health.CurrentHealth > 0f ? health.CurrentHealth : 0f;
            if (_text != null)
            {
                _text.text = Mathf.CeilToInt(current) + "/" + Mathf.CeilToInt(health.MaxHealth);
            }
            if (_fill != null)
            {
                _fill.fillAmount = health.MaxHealth > 0f ? Mathf.Clamp01(current / health.MaxHealth) : 0f;
            }
        }
    }
}
