/*
 * Runs a prize wheel screen. Pressing spin spends one ticket, and a weighted roll picks a prize
 * index. A coroutine then turns the wheel to that slice over a configured duration, grants the
 * prize, and shows its result panel a second later. The index idLucky links the roll, the stopping
 * angle, the reward switch and which result panel is shown, while ida carries the chosen material
 * slot from the reward into the sprite lookup. The buttons stay disabled from the spin press until
 * the result panel opens, and the currency labels refresh every frame while the ticket label
 * refreshes only when the count changes.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Obreria
{
    public class LuckyCircle : MonoBehaviour
    {
        [Header("UI Properties")]
        public Button spinButton;
        public Button backButton;
        public Text textDiamond;
        public Text textCoin;
        public Text textSoulStone;
        public Text textTicket;
        public const string COINS_COUNT = "COINS_COUNT";

        [Header("Fortune Wheel Properties"), Space(20)]
        public Transform wheelToRotate;
        public Transform wheelPartsParent;
        public Transform pointParent;
        public RectTransform top;
        public RectTransform leftBg;
        public RectTransform rightBg;
        public Image MaterialUp1;
        public Image MaterialUp2;
        public Image imgSpine;
        private int _selectReward = 0;
        private int _coins = 0;
        private int count;
        /// <summary>
        /// Pool of five audio sources created in Awake, so overlapping tick sounds can play at the
        /// same time.
        /// </summary>
        private AudioSource[] audSource;
        /// <summary>
        /// Slice objects found under wheelPartsParent, indexed by prize number when Awake lays them
        /// out.
        /// </summary>
        private LuckyChild[] wheelParts;
        public MainController _Main;

        /// <summary>
        /// True while RotateWheel runs; StartSpin ignores calls during that time.
        /// </summary>
        private bool spinning;
        private float anglePerReward;
        private float anglePerLight;
        /// <summary>
        /// One result panel per prize index; ShowNotificeBonus activates only the entry that
        /// matches idLucky.
        /// </summary>
        public GameObject[] bonusLuckyWheel;
        public GameObject NotificeBonus;
        public Spine.Unity.SkeletonGraphic Wendy;
        public Material _materialGray;

        /// <summary>
        /// Prize index from the last roll, read by the spin angle, ReceiveBonus and
        /// ShowNotificeBonus.
        /// </summary>
        private int idLucky;
        /// <summary>
        /// Material slot chosen by ReceiveBonus for prizes 2 and 6, which LoadImageMaterial later
        /// uses to pick the sprite.
        /// </summary>
        private int ida;

        private int cost = 300;

        /// <summary>
        /// Number of prizes in the shared config; it sets the slice angle and how many slices are
        /// laid out.
        /// </summary>
        public int rewardCount
        {
            get
            {
                return FortuneWheelConfig.Instance.prizes.Length;
            }
        }

        public int Coins
        {
            get
            {
                return this._coins;
            }
            set
            {
                this._coins = value;
            }
        }

        public int SelectedReward
        {
            get
            {
                return this._selectReward;
            }
            set
            {
                // Clamped to 0 through the prize count inclusive, so -3 stores 0 and any value
                // above the count stores the count.
                this._selectReward = Mathf.Clamp(value, 0, FortuneWheelConfig.Instance.prizes.Length);
            }
        }

        /// <summary>
        /// Spends one ticket and starts a spin; with no ticket it only shows a localized notice.
        /// The buttons and the gray spin image stay as set here until OpenButtonSpine runs after
        /// the result appears.
        /// </summary>
        public void onClickSpinNow()
        {
            if (GameManager.totalTicket >= 1)
            {
                GameManager.totalTicket -= 1;
                // Reports one spin to the mission system under id 1013.
                EventManager.TriggerEvent("MissionSystem", 1013, 1);
                spinButton.interactable = false;
                backButton.interactable = false;
                imgSpine.material = _materialGray;
                StartSpin();
                // The ticket label is refreshed here because Update does not redraw it.
                SettextTicket();
                SetSkeletonWendy("idleWait", true);
            }
            else
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/notEnougn_Ticket"), 0, 0, pointParent);
            }
        }

        private void Start()
        {
            AnimStart();
        }

        /// <summary>
        /// Slides the top bar and side panels into place over half a second; AnimEnd moves them
        /// back out.
        /// </summary>
        private void AnimStart()
        {
            top.DOAnchorPosY(467, 0.5f).SetEase(Ease.OutSine);
            leftBg.DOAnchorPosX(-644, 0.5f).SetEase(Ease.OutSine);
            rightBg.DOAnchorPosX(691, 0.5f).SetEase(Ease.OutSine);
        }

        private void AnimEnd()
        {
            top.DOAnchorPosY(900f, 0.25f).SetEase(Ease.Linear);
            leftBg.DOAnchorPosX(-1444, 0.25f).SetEase(Ease.Linear);
            // The screen is destroyed when the right panel's tween completes, and all three exit
            // tweens have the same length.
            rightBg.DOAnchorPosX(1344, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
        }

        private void DestroyObject()
        {
            Destroy(gameObject);
        }

        private void Awake()
        {
            this.spinning = false;
            // The integer division happens before the cast, so 12 prizes give 30 degrees; the
            // config must hold at least one prize.
            this.anglePerReward = (float)(360 / this.rewardCount);
            this.wheelParts = this.wheelPartsParent.GetComponentsInChildren<LuckyChild>();

            // Slice i is turned by -i × anglePerReward, e.g. slice 3 sits at -90 degrees with
            // 30-degree slices; there must be at least rewardCount LuckyChild children.
            for (int i = 0; i < this.rewardCount; i++)
            {
                this.wheelParts[i].transform.localEulerAngles = new Vector3(0, 0, i * -this.anglePerReward);
            }

            this.audSource = new AudioSource[5];

            // Creates five non-looping sources that PlayHitClip draws from.
            for (int i = 0; i < 5; i++)
            {
                AudioSource audSrc = this.gameObject.AddComponent<AudioSource>();
                audSrc.playOnAwake = false;
                audSrc.loop = false;
                this.audSource[i] = audSrc;
            }
            SettextTicket();
        }

        /// <summary>
        /// Changes the track 0 animation only when a different one is playing, so asking again for
        /// a looping state does not restart it; track 0 must already hold an animation.
        /// </summary>
        private void SetSkeletonWendy(string _name, bool _loop)
        {
            if (Wendy.AnimationState.GetCurrent(0).Animation.Name != _name)
            {
                Wendy.AnimationState.SetAnimation(0, _name, _loop);
            }
        }

        /// <summary>
        /// Rolls a value from 0 to 1000 and maps it through cumulative thresholds to a prize index,
        /// so each prize's chance is the width of its band over 1000.
        /// </summary>
        private void RandomLuckyCircle()
        {

            float nRandom = Random.Range(0, 1000f);
            // Band widths: prize 0 gets 179.89, 1 gets 50, 2 gets 150, 3 gets 10, 4 gets 195, 5
            // gets 5, 6 gets 100, 7 and 8 get 150 each, and 9 gets 10. A roll of 300 passes 229.89
            // but not 379.89, so it picks prize 2.
            if (nRandom < 179.89f)
            {
                idLucky = 0;
            }
            else
                    if (nRandom < 229.89f)
            {
                idLucky = 1;
            }
            else
                        if (nRandom < 379.89f)
            {
                idLucky = 2;
            }
            else
                            if (nRandom < 389.89f)
            {
                idLucky = 3;
            }
            else
                                if (nRandom < 584.89f)
            {
                idLucky = 4;
            }
            else
                                    if (nRandom < 589.89f)
            {
                idLucky = 5;
            }
            else
                                        if (nRandom < 689.89f)
            {
                idLucky = 6;
            }
            else
                                            if (nRandom < 839.89f)
            {
                idLucky = 7;
            }
            else
                                                if (nRandom < 989.89f)
            {
                idLucky = 8;
            }
            else
                                                    if (nRandom < 999.89f)
            {
                idLucky = 9;
            }
            else
                                                        if (nRandom < 999.99f)
            {
                idLucky = 10;
            }
            else
                                                            idLucky = 11;
        }

        public void StartSpin()
        {
            if (!this.spinning)
            {
                RandomLuckyCircle();
                // The target is whole turns plus the prize's slice offset, minus 4 to 13 degrees
                // because the int Range excludes its upper bound. With speedMultiplier 5, idLucky
                // 2, 30-degree slices and a jitter of 7, this gives 1800 + 60 - 7 = 1853.
                float angle = 360 * FortuneWheelConfig.Instance.speedMultiplier + this.idLucky * anglePerReward - Random.Range(4, 14);
                StartCoroutine(RotateWheel(FortuneWheelConfig.Instance.duration, angle));
            }
        }

        /// <summary>
        /// Eases the wheel from its current z angle toward maxAngle by sampling the config
        /// animation curve at the elapsed fraction of time, then grants the prize.
        /// </summary>
        private IEnumerator RotateWheel(float time, float maxAngle)
        {
            this.spinning = true;
            float timer = 0.0f;
            float startAngle = this.wheelToRotate.eulerAngles.z;
            // Turned into a delta from the current angle so the wheel ends at the absolute target;
            // starting at 40 with a target of 1853 turns it 1813 degrees.
            maxAngle = maxAngle - startAngle;
            while (timer < time)
            {
                float angle = maxAngle * FortuneWheelConfig.Instance.animationCurve.Evaluate(timer / time);
                this.wheelToRotate.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
                timer += Time.deltaTime;
                yield return 0;
            }

            // Snaps to the exact end angle, because the loop exits before the curve is sampled at
            // 1.
            this.wheelToRotate.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
            GivePrize();
        }

        /// <summary>
        /// Clears spinning, grants the prize at once, and opens the result panel one second later
        /// through Invoke by method name.
        /// </summary>
        private void GivePrize()
        {
            this.spinning = false;
            this.SelectedReward = 0;
            ReceiveBonus();
            Invoke("ShowNotificeBonus", 1f);
        }

        /// <summary>
        /// Restores the buttons and removes the gray material set in onClickSpinNow.
        /// </summary>
        private void OpenButtonSpine()
        {
            spinButton.interactable = true;
            backButton.interactable = true;
            imgSpine.material = null;
        }

        /// <summary>
        /// Shows the panel for idLucky and hides the others; prizes 2 and 6 also get their material
        /// icon, which relies on ReceiveBonus having set ida first.
        /// </summary>
        private void ShowNotificeBonus()
        {
            NotificeBonus.SetActive(true);
            MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "openPaperScroll",null, false);
            for (int i = 0; i < bonusLuckyWheel.Length; i++)
            {
                if (i == idLucky)
                {
                    bonusLuckyWheel[i].SetActive(true);
                    if(i == 2) {
                        LoadImageMaterial(MaterialUp1);
                    }
                    else if(i == 6) {
                        LoadImageMaterial(MaterialUp2);
                    }
                }
                else
                {
                    bonusLuckyWheel[i].SetActive(false);
                }
            }
            OpenButtonSpine();
        }

        private void LoadImageMaterial(Image _imgMaterial)
        {
            // Sprite names are built from 100 + ida, so slots 0–2 load Material100–Material102 and
            // slots 3–5 load Material103–Material105.
            Sprite _materialSprite = Resources.Load<Sprite>("ImageMaterial/Material" + (100 + ida));
            _imgMaterial.sprite = _materialSprite;
            _imgMaterial.SetNativeSize();
        }

        /// <summary>
        /// Closes the result panel and returns the character to its normal idle loop.
        /// </summary>
        public void OnclickCloseNoti()
        {
            NotificeBonus.SetActive(false);
            MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "closePaperScroll", null, false);
            SetSkeletonWendy("idle", true);
        }

        /// <summary>
        /// Adds the prize for idLucky to the GameManager totals and picks the character's reaction.
        /// </summary>
        private void ReceiveBonus()
        {
            // Set to 1 for prizes 3, 5, 9, 10 and 11, which play the victory animation; every
            // other prize plays the lose sound and animation.
            int testHero = 0;
            switch (idLucky)
            {
                case 0:
                    GameManager.totalCoin += 1000;
                    break;
                case 1:
                    GameManager.totalGem += 35;
                    break;
                case 2:
                    // The int Range excludes its upper bound, so one of slots 0, 1 or 2 gains two
                    // units.
                    ida = Random.Range(0, 3);
                    GameManager.MaterialUpgrade[ida] += 2;
                    break;
                case 3:
                    GameManager.MaterialCondition[0] += 1;
                    testHero = 1;
                    break;
                case 4:
                    GameManager.totalAncientToken += 10;
                    break;
                case 5:
                    GameManager.MaterialCondition[1] += 1;
                    testHero = 1;
                    break;
                case 6:
                    // Picks slot 3, 4 or 5; this prize also advances the ingot collection event by
                    // 2.
                    ida = Random.Range(3, 6);
                    GameManager.MaterialUpgrade[ida] += 2;
                    GameManager.progressCollectIngotEvent += 2;
                    break;
                case 7:
                    GameManager.totalStone += 20;
                    break;
                case 8:
                    GameManager.totalEnergy += 3;
                    break;
                case 9:
                    GameManager.totalStone += 300;
                    testHero = 1;
                    break;
                case 10:
                    // Spawns a chest opener set to chest 7 and parents it under pointParent.
                    GameObject Chest = Instantiate(Resources.Load("SelectMap/OpenChest")) as GameObject;
                    Chest.GetComponent<OpenChest>().idChest = 7;
                    SetChild(Chest);
                    testHero = 1;
                    break;
                case 11:
                    GameManager.totalGem += 1000;
                    testHero = 1;
                    break;
            }
            if (testHero == 0)
            {
                MasterAudio.PlaySound("UISFX", 1f, null, 0.0f, "WendySound", null, false);
                SetSkeletonWendy("idleLose", true);
            }
            else
            {
                SetSkeletonWendy("idleVictory", true);
            }
        }

        internal void HitStart(SpriteRenderer sp)
        {
            this.PlayHitClip();
        }

        /// <summary>
        /// Plays the tick on the first idle source; if all five are busy, the tick is skipped.
        /// </summary>
        public void PlayHitClip()
        {
            for (int i = 0; i < this.audSource.Length; i++)
            {
                if (!this.audSource[i].isPlaying)
                {
                    this.audSource[i].clip = FortuneWheelConfig.Instance.tingSound;
                    this.audSource[i].Play();
                    break;
                }
            }
        }

        private static LuckyCircle _instance;
        /// <summary>
        /// Finds the scene instance on first access and caches it.
        /// </summary>
        public static LuckyCircle Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LuckyCircle>();
                }
                return _instance;
            }
        }

        private void Update()
        {
            // Redrawn every frame with German number formatting, so 1234567 shows as 1.234.567.
            textCoin.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalCoin);
            textDiamond.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalGem);
            textSoulStone.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", GameManager.totalStone);
        }

        private void SettextTicket()
        {
            textTicket.text = "x" + GameManager.totalTicket.ToString();
        }

        /// <summary>
        /// Hides the screen without the exit animation or the red-point update that OnclickClose
        /// performs.
        /// </summary>
        public void OnclickBtnBack()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Updates the main screen's lucky-wheel red point when a MainController is linked, then
        /// slides the screen out and destroys it.
        /// </summary>
        public void OnclickClose()
        {
            if (_Main != null)
            {
                _Main.SetPointRedLuckyWheel();
            }
            AnimEnd();
        }

        public void OnclickShowInfo(int _idMat)
        {
            // Opens the material info dialog under the canvas root, shifted 200 units to the
            // right.
            GameObject Dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform.root);
            Dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
            Dialog.GetComponent<DialogInfoMaterial>().ShowDialog(_idMat, 0, false);
        }

        /// <summary>
        /// Parents the object under pointParent and resets its scale and position, since SetParent
        /// keeps the world transform by default.
        /// </summary>
        private void SetChild(GameObject child)
        {
            child.transform.SetParent(pointParent);
            child.transform.localScale = Vector3.one;
            child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            child.SetActive(true);
        }
    }
}
