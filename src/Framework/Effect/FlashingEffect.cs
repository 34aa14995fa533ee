/*
 * Restarts the Animator's Fade state on layer 0 every time the object is enabled.
 */
using UnityEngine;

namespace Framework.Effect
{
    public class FlashingEffect : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        private void OnEnable()
        {
            _animator.Play("Fade", 0);
        }
    }
}
