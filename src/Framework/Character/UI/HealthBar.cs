/*
 * Drives a world-space health bar made of two fill images. Initialize points the Canvas on this
 * object at the main camera and, if the images are unassigned, finds them by child name. The owner
 * then calls Tick every frame, and each image eases toward the health fraction at its own speed. A
 * lower _fadingSpeed makes the fading image trail the health image, so a recent loss shows as a
 * shrinking strip.
 */
using UnityEngine;
using UnityEngine.UI;

using Framework.Character;

namespace Framework.Character.UI
{
    public class HealthBar : MonoBehaviour
    {
        [SerializeField]  private Image _fadingBar;
        [SerializeField]  private Image _healthBar;

        [SerializeField]  private float _fadingSpeed;
        [SerializeField]  private float _healthSpeed;

        /// <summary>
        /// Shared by every bar and looked up only the first time any bar initializes. This avoids a
        /// Camera.main lookup per bar.
        /// </summary>
        static private Camera MainCamera;

        public void Initialize()
        {
            if (MainCamera == null)
            {
                MainCamera = Camera.main;
            }

            Canvas canvas = GetComponent<Canvas>();
            canvas.worldCamera = MainCamera;

            if (_fadingBar == null)
            {
                _fadingBar = transform.Find("FadingBar").GetComponent<Image>();
            }

            if (_healthBar == null)
            {
                _healthBar = transform.Find("HealthBar").GetComponent<Image>();
            }
        }

        public  void Tick(IHealth health)
        {
            // Mathf.Lerp clamps its factor to 1. At deltaTime 0.02 and speed 5 the image covers
            // 10% of the remaining gap each frame; at speed 60 or more it snaps straight to the
            // target.
            _fadingBar.fillAmount = Mathf.Lerp(_fadingBar.fillAmount, health.CurrentHealthPercentage, Time.deltaTime * _fadingSpeed);
            _healthBar.fillAmount = Mathf.Lerp(_healthBar.fillAmount, health.CurrentHealthPercentage, Time.deltaTime * _healthSpeed);
        }
    }
}
