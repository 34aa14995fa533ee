/*
 * Demo controls for UI effects. They enable a mask at start, change the global time scale, switch
 * this object's canvas render mode, and capture an animator's child image before triggering its
 * Open or Capture animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIEffect_Demo : MonoBehaviour
    {
        [SerializeField] RectMask2D mask;

        void Start()
        {
            if (mask)
            {
                mask.enabled = true;
            }
        }

        public void SetTimeScale(float scale)
        {
            // This changes Time.timeScale for the whole game, not only for this demo.
            Time.timeScale = scale;
        }

        public void Open(Animator anim)
        {
            // The image is captured before the object is activated and the Open trigger is set.
            anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
            anim.gameObject.SetActive(true);
            anim.SetTrigger("Open");
        }

        public void Close(Animator anim)
        {
            anim.SetTrigger("Close");
        }

        public void Capture(Animator anim)
        {
            anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
            anim.SetTrigger("Capture");
        }

        public void SetCanvasOverlay(bool isOverlay)
        {
            // Requires a Canvas on this same object; false selects camera space.
            GetComponent<Canvas>().renderMode = isOverlay ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera;
        }
    }
}
