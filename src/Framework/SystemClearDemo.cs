/*
 * Plays the result screen: the Spine title drops in with a bounce and plays Victory or Defeat once
 * over a looping board animation, with fireworks on victory. When the title animation completes,
 * AnimComplete waits briefly, then moves the title away and reveals the score board; the buttons
 * quit the app or reload the demo scene.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Framework
{
    public class SystemClearDemo : MonoBehaviour
    {
        public GameObject effects;
        public RectTransform Board;
        public SkeletonGraphic skeletonWin;
        public SkeletonGraphic skeletonBoard;
        public bool isWin = true;

        private void Start() {
            Board.gameObject.SetActive(false);
            // Subscribing before the animations are set lets the one-shot Victory or Defeat
            // completion trigger the board reveal.
            skeletonWin.AnimationState.Complete += AnimComplete;
            var skeletonWinTransform = skeletonWin.GetComponent<RectTransform>();
            skeletonWinTransform.anchoredPosition = new Vector3(0, 200, 0);
            skeletonWinTransform.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBounce);
            if (isWin == false) {
                SetAnimBoardWinLose("Defeatscore", true);
                SetAnimSkeletonWinLose("Defeat", false);
            }
            else {
                SetAnimBoardWinLose("Victoryscore", true);
                SetAnimSkeletonWinLose("Victory", false);
                StartCoroutine(StartEffectFireWork());
            }
        }

        private IEnumerator StartEffectFireWork() {
            // Ten fireworks, each at an integer scale from 70 to 199 and a random spot within 750
            // by 350 of the centre, removed after five seconds and spawned 0.1 to 0.6 seconds
            // apart.
            for (int i = 0; i < 10; i++) {
                var effect = Instantiate(effects);
                effect.transform.SetParent(transform);
                var scale = Random.Range(70, 200);
                effect.transform.localScale = new Vector3(scale, scale, scale);
                effect.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-750, 750), Random.Range(-350, 350));
                Destroy(effect, 5f);
                yield return new WaitForSeconds(Random.Range(0.1f, 0.6f));
            }
        }

        private void AnimComplete(TrackEntry entry) {
            if (entry.animation.name == "Victory") {
                // VictoryIdle loops, and its repeated completions match neither name, so the board
                // reveal runs only once.
                SetAnimSkeletonWinLose("VictoryIdle", true);
                StartCoroutine(AfterAnim(1));
            }
            else if (entry.animation.name == "Defeat") {
                StartCoroutine(AfterAnim(0.5f));
            }
        }

        public void SetAnimSkeletonWinLose(string name, bool loop) {
            // Restarts only when track 0 isn't already playing that animation; track 0 needs a
            // current entry here.
            if (skeletonWin.AnimationState.GetCurrent(0).animation.name != name) {
                skeletonWin.AnimationState.SetAnimation(0, name, loop);
            }
        }

        public void SetAnimBoardWinLose(string name, bool loop) {
            if (skeletonBoard.AnimationState.GetCurrent(0).animation.name != name) {
                skeletonBoard.AnimationState.SetAnimation(0, name, loop);
            }
        }

        IEnumerator AfterAnim(float time) {
            yield return new WaitForSeconds(time);
            skeletonWin.transform.DOLocalMoveY(1500, 0.5f).SetEase(Ease.Linear);
            Board.gameObject.SetActive(true);
            Board.DOScale(1, 0.25f).SetEase(Ease.Linear);
            Board.DOAnchorPosY(-75, 0.25f).SetEase(Ease.Linear);
        }

        public void OnclickExit () {
            Application.Quit();
        }

        public void OnclickReplay () {
            // Sets GameManager's static indices before reloading the demo scene.
            GameManager.indexLoading = 0;
            GameManager.indexMain = 2;
            SceneManager.LoadScene("scene_demo");
        }
    }
}
