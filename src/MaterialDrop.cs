/*
 * Shows a dropped material's sprite chosen by type, and on pickup plays a sound, turns off its
 * physics and destroys itself.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class MaterialDrop : MonoBehaviour
{
    public int type;
    public SpriteRenderer Sprite;

    void Start()
    {
        Sprite _materialSprite = Resources.Load<Sprite>("ImageMaterial/Material" + type);
        Sprite.sprite = _materialSprite;
    }

    public void RunScale()
    {
        MasterAudio.PlaySound("GamePlaySFX", 1f, null, 0.0f, "GetItem", null, false);
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().isKinematic = true;
        Destroy(gameObject);
    }
}
