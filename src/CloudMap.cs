/*
 * Animates a UI cloud. With type above 0 it picks a random sprite and speed, then tweens its
 * anchored position to x -1700 and 1400 units lower at a constant speed. When the tween ends it
 * jumps back to its start position and repeats. With type 0, Update instead moves it down one unit
 * per frame and wraps it back up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class CloudMap : MonoBehaviour
{
    public int type;
    int speed;
    RectTransform _rect;
    Image _img;
    public Sprite[] spriteCloud;
    int[] speedCloudAll = new int[] { 100, 130, 150, 160, 90 };
    Vector3 pos3;
    void Start()
    {
        if (type > 0)
        {
            _img = GetComponent<Image>();
            _rect = GetComponent<RectTransform>();
            pos3 = transform.position;
            RunCloud();
        }
    }
    void RunCloud()
    {
        type = Random.Range(1, spriteCloud.Length + 1);
        _img.sprite = spriteCloud[type - 1];
        _img.SetNativeSize();
        speed = speedCloudAll[type - 1];
        // The tween is speed-based, so the duration argument is a rate in units per second; for
        // type 2 it is a random integer from 130 to 159.
        _rect.DOAnchorPos(new Vector2(-1700, _rect.localPosition.y - 1400), Random.Range(speed, speed + 30), false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(Run);
    }
    void Run()
    {
        transform.position = pos3;
        RunCloud();
    }
    void Update()
    {
        if (type == 0)
        {
            transform.Translate(new Vector3(0, -1, 0));
            if (GetComponent<RectTransform>().anchoredPosition.y < -8400)
            {
                GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 805, 0);
            }
        }
    }
}
