/*
 * Shows one warehouse item slot. SetImageMaterial turns the incoming type code into a separate
 * info id, loads the matching sprite and writes the count. The click handlers forward to the
 * owning WareHouseController or open an info dialog. Settext counts numberTrust down and removes
 * the slot at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MaterialWareHouse : MonoBehaviour {

    private int _idMaterial;
    private int numberTrust;
    public Image ImageMaterial;
    public Image ImageSoulHeroes;
    public Text _textNumber;
    public WareHouseController _wareHouse;

    // set image material in here 
    public void SetImageMaterial(int _typeMat, int _number) {
        // Kept apart from the label so Settext can count down from it.
        numberTrust = _number;
        if (_typeMat < 100) {
            // The type code and the info id differ: type 5 gives id 205, type 1002 gives id 5 and
            // 2000 gives 9. Any other code, such as 305 or 3007, is kept as is.
            _idMaterial = _typeMat + 200;
        }
        else if (_typeMat >= 1000 && _typeMat < 2000){
            _idMaterial = _typeMat - 997;
        }
        else if (_typeMat == 2000) {
            _idMaterial = 9;
        }
        else if (_typeMat == 2001) {
            _idMaterial = 15;
        }
        else {
            _idMaterial = _typeMat;
        }
        // Codes 300 to 349 share one base sprite and overlay a second image picked by the offset,
        // e.g. 305 loads "ImageSoulHeroes/5".
        if (_typeMat >= 300 && _typeMat < 350) {
            Sprite _sprite = Resources.Load<Sprite>("ImageMaterial/Material300");
            ImageMaterial.sprite = _sprite;
            ImageMaterial.SetNativeSize();
            Sprite _sprite2 = Resources.Load<Sprite>("ImageSoulHeroes/" + (_typeMat - 300));
            ImageSoulHeroes.gameObject.SetActive(true);
            ImageSoulHeroes.sprite = _sprite2;
            ImageSoulHeroes.SetNativeSize();
        }
        else {
            Sprite _sprite = Resources.Load<Sprite>("ImageMaterial/Material" + (_typeMat));
            ImageMaterial.sprite = _sprite;
            ImageMaterial.SetNativeSize();
        }

        _textNumber.text = _number.ToString();
    }

    public void OnclickOpenInven() {
        _wareHouse.ShowOpenInven(this);
    }

    public void OnclickShowUseEnergy() {
        _wareHouse.ShowUseEnergy();
    }

    public void Settext() {
        numberTrust--;
        // At zero or below, the whole slot object is destroyed instead of showing 0.
        if (numberTrust <= 0) {
            Destroy(this.gameObject);
        }
        else
            _textNumber.text = numberTrust.ToString();
    }

    public void OnclickShowInfo() {
        GameObject _materialinfo = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform.root);
        _materialinfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        // Passes the mapped id, not the raw type code.
        _materialinfo.GetComponent<DialogInfoMaterial>().ShowDialog(_idMaterial,0,false);
    }
}
