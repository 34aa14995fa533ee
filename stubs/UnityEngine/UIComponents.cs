// Stand-in for UnityEngine.UI: Graphic, MaskableGraphic, Text, Image, Selectable, Button, Toggle, Slider,
// InputField, ScrollRect, ContentSizeFitter, RectMask2D. They hold their values and fire their events
// (Button.onClick when invoked); nothing is drawn.
// As in Unity, UI components require a RectTransform, so adding one gives its object a RectTransform.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultGraphicMaterial;
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;
        private Material m_Material;

        private static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultGraphicMaterial == null)
                {
                    s_DefaultGraphicMaterial = new Material();
                    s_DefaultGraphicMaterial.name = "Default UI Material";
                }
                return s_DefaultGraphicMaterial;
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        // As Unity: with no material set (or set to null), the graphic reports the default UI material.
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rect to the sprite's pixel size (at the canvas' reference 100 pixels per unit).
        public override void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (sprite == null || rt == null) return;
            float scale = 100f / sprite.pixelsPerUnit;
            rt.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
        }
    }

    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual void Select() { EventSystem.current.SetSelected(gameObject); }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        // Unity's default range; scenes (which would set another) are not written.
        private const float MinValue = 0f;
        private const float MaxValue = 1f;
        private float m_Value;

        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, MinValue, MaxValue); }
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        // There is no keyboard: focusing the field changes nothing.
        public void ActivateInputField() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { m_NormalizedPosition.x = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { m_NormalizedPosition.y = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
    }
}
