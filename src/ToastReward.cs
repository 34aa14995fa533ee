using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Script này dùng để hiển thị thông báo phần thưởng nguyên liệu (tên và icon của nguyên liệu)
/// </summary>
public class ToastReward : MonoBehaviour
{
    public Transform _posIcon;
    public Text _nameMatTxt;
    /// <summary>
    /// Hiển thị toast phần thưởng nguyên liệu
    /// </summary>
    /// <param name="idMat">id nguyên liệu</param>
    /// <param name="count">Số lượng</param>
    public void ShowToast(int idMat, int count)
    {
        _nameMatTxt.text = ScriptLocalization.Get("InfoMaterial/info_mat_"+ idMat);
        GameObject _mat = Instantiate(Resources.Load("_MaterialShow/icon" + idMat) as GameObject, _posIcon);
        _mat.transform.localScale = Vector3.one;
        _mat.transform.localPosition = Vector3.zero;
        _mat.GetComponent<IconMaterial>().SetInfo(idMat, count, false);
    }
}
