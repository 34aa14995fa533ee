/*
 * Animates a pooled floating number that pops, rises, fades and returns to the pool. SetValue
 * picks the text and the animation by type. AfterScale runs the rise-and-fade after the pop, and
 * DestroyObject despawns the object when the rise ends. OnEnable restores scale and alpha because
 * a reused instance keeps the faded state of its last run.
 */
using DG.Tweening;
using Framework.Character;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TextmeshBlood : MonoBehaviour {
    #region Variable

    public int type;
    public int blood;
    public UnityEngine.UI.Text textMeshBlood;
    public GameObject iconBlood;

    private Transform _trans;

    #endregion

    #region Awake/OnEnable/Start and Init

    private void Awake() {
        _trans = transform;
    }
    
    private void OnEnable () {
        _trans.localScale = Vector3.one;
        Color tempcolor = textMeshBlood.color;
        tempcolor.a = 1f;
        textMeshBlood.color = tempcolor;
    }
    
    #endregion
    
    public void SetValue (int blood) {
        if (type < 2) {
            // Numbers with a prebuilt string in Constants.NumberString1Digit use it. Negative
            // values, or values past the end of the table, show a fixed fallback.
            if (blood >= 0 && blood < Constants.NumberString1Digit.Length) {
                textMeshBlood.text = Constants.NumberString1Digit[blood];    
            }
            else {
                textMeshBlood.text = "99999999";
            }
            
            _trans.DOScale(1.3f, 0.3f).SetEase(Ease.OutBack).OnComplete(AfterScale).SetDelay(0.1f);
            // Type 1 also pushes the icon up by 0.2 to 0.4 and sideways by up to 0.5.
            if (type == 1) {
                iconBlood.transform.DOLocalMove(iconBlood.transform.localPosition + new Vector3(Random.Range(-0.5f, 0.5f), 
                    Random.Range(0.2f, 0.4f), 0), 0.3f).SetEase(Ease.OutBack);
            }
        } else {
            // Type 6 keeps its current text and skips the pop. It grows to 1.2, rises 0.8 to 1.1
            // over one second and fades, then despawns.
            if (type == 6) {
                _trans.DOScale(1.2f, 0.5f).SetEase(Ease.Linear);
                _trans.DOMoveY(_trans.position.y + Random.Range(0.8f, 1.1f), 1f).SetEase(Ease.Linear).OnComplete(DestroyObject);
                textMeshBlood.DOFade(0,0.7f).SetEase(Ease.Linear).SetDelay(0.4f);
            } else {
                if (blood >= 0 && blood < Constants.NumberString1Digit.Length) {
                    textMeshBlood.text = Constants.NumberString1Digit[blood];    
                }
                else {
                    textMeshBlood.text = "99999";
                }
            
                // Other types use the shorter fallback and pop after a 0.2 s delay instead of 0.1
                // s.
                _trans.DOScale(1.3f, 0.3f).SetEase(Ease.OutBack).OnComplete(AfterScale).SetDelay(0.2f);
            }   
        }
    }

    private void DestroyObject () {
        PoolFactory.Despawn(gameObject);
    }

    private void AfterScale () {
        _trans.DOScale(1, 0.25f).SetEase(Ease.Linear);
        // Completing the rise despawns the object; the fade ends earlier, at about 0.65 s.
        _trans.DOMoveY(_trans.position.y + Random.Range(0.8f, 1.1f), 0.5f).SetEase(Ease.Linear).OnComplete(DestroyObject);
        textMeshBlood.DOFade(0,0.25f).SetEase(Ease.Linear).SetDelay(0.4f);
    }
}
