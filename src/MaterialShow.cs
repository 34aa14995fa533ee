/*
 * Fills one material slot when it starts, picking a sprite by type and showing the count as "x"
 * plus _Number; clicking the slot passes typeMaterial and type to SystemMaterial.ShowInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialShow : MonoBehaviour
{
    public int idBoardMaterial;
    public int typeMaterial;
    public int type;
    public int _Number;
    public Image Image;
    public Text _textNumber;
    public SystemMaterial _systemMat;
    void Start()
    {
        SetInfoMaterial();
    }

    private void SetInfoMaterial()
    {
        if (idBoardMaterial == 0)
        {
            // Only board 0 loads a sprite: typeMaterial 1 with type 5 loads "Material105", 2 adds
            // 1000 and 0 adds nothing; any other value keeps the current sprite.
            switch (typeMaterial)
            {
                case 0:
                    SetImageMaterial(type);
                    break;
                case 1:
                    SetImageMaterial(type + 100);
                    break;
                case 2:
                    SetImageMaterial(type + 1000);
                    break;
            }

            Image.SetNativeSize();
        }
        _textNumber.text = "x" + _Number.ToString();
    }

    public void OnclickMySelf()
    {
        _systemMat.ShowInfo(typeMaterial, type);
    }
    private void SetImageMaterial(int _typeMat)
    {
        var newSprite = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
        Image.sprite = newSprite;
    }
}
